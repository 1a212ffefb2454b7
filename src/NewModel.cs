/*
 * Hosts a Windows Forms window with an OpenTK GL control that shows a small stereoscopic demo
 * scene. The constructor builds the designer controls and then replaces the GL control with one
 * created for a specific graphics mode. When that control loads, Init sets up the engine and adds
 * two textured spheres and a plane. Each paint turns the models a little, draws the scene and
 * swaps buffers. Keys change the vision mode, parallax, active eye and zoom, and a timer shows
 * frames per second on the status bar.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using GLSV;
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Input;
using OpenTK.Graphics.OpenGL;

namespace GLSVengine
{
    public class NewModel : System.Windows.Forms.Form
    {
        private GLSV.GLSV _engine;
        /// <summary>
        /// Stays false until the GL control's Load handler has run Init. Until then _engine is
        /// null, so the paint, resize and key handlers return early.
        /// </summary>
        private bool loaded = false;
        /// <summary>
        /// Physical screen size in pixels and millimeters. The observer sits OBSERVER_Z mm from the
        /// display origin with eyes INTERAXIAL_MM apart, and NEAR_MM and FAR_MM give the clipping
        /// range.
        /// </summary>
        private int DISPLAY_WIDTH_PX = 1035;
        private int DISPLAY_HEIGHT_PX = 632;
        private double DISPLAY_WIDTH_MM = 260;
        private double DISPLAY_HEIGHT_MM = 160;
        private double INTERAXIAL_MM = 60;
        private double OBSERVER_Z = 400;
        private double NEAR_MM = 10;
        private double FAR_MM = 10000;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusNowMode;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusButtomSelected;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusZoom;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusX;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusY;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusZ;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusFPS;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private TimeSpan _spf;
        private OpenTK.GLControl glControl1;
        private System.ComponentModel.IContainer components = null;

        public NewModel()
        {
            InitializeComponent();
            this.initializeGLControlContext();

            toolStripStatusZoom.Text = "1.0";
        }

        private void initializeGLControlContext()
        {
            // The control made in InitializeComponent is removed and disposed, and a new one is
            // created with a chosen GraphicsMode. All four handlers are attached again because
            // they belong to the old control object.
            this.Controls.Remove(glControl1);
            glControl1.Dispose();

            // Establece el espacio de color, con antialiasing
            this.glControl1 = new GLControl(
                new GraphicsMode(new ColorFormat(24), 24, 8, 0, new ColorFormat(64),
                2, true));

            this.glControl1.Anchor =
                ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.glControl1.BackColor = System.Drawing.Color.Black;
            this.glControl1.Location = new System.Drawing.Point(0, 0);
            this.glControl1.Name = "glControl1";
            this.glControl1.Size = new System.Drawing.Size(1016, 707);
            this.glControl1.TabIndex = 0;
            this.glControl1.VSync = false;
            this.glControl1.Load += new System.EventHandler(this.glControl1_Load);
            this.glControl1.Paint += new System.Windows.Forms.PaintEventHandler(this.glControl1_Paint);
            this.glControl1.Resize += new System.EventHandler(this.glControl1_Resize);
            this.glControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.glControl1_KeyDown);
            this.Controls.Add(this.glControl1);
        }


        /// <summary>
        /// Rutina de inicialización
        /// </summary>
        public void Init()
        {
            //Definiendo el motor
            _engine = new GLSV.GLSV();

            //Incializando parametros observador, pantalla y viewport
            _engine.SetObserverParams(new Vector3d(0, 0, OBSERVER_Z),
                                      new Vector3d(1, 0, 0),
                                      INTERAXIAL_MM,
                                      NEAR_MM,
                                      FAR_MM);

            // The display lies at the origin, with its X axis along +X and its normal along +Z,
            // facing the observer placed at +Z.
            _engine.SetDisplayParams(new Vector3d(0, 0, 0),
                                     new Vector3d(1, 0, 0),
                                     new Vector3d(0, 0, 1),
                                     DISPLAY_WIDTH_MM,
                                     DISPLAY_HEIGHT_MM);

            // The viewport maps the control's current pixel size onto the display's full pixel
            // size. The Resize handler later updates the control size.
            _engine.SetViewportParams(this.glControl1.Width,
                                      this.glControl1.Height,
                                      DISPLAY_WIDTH_PX,
                                      DISPLAY_HEIGHT_PX);

            //Incializando puntero 3D. Es dependiente de los dos anteriores
            _engine.SetPointer3D();

            _engine.VisionMode = new AnaglyphMode();
            
            GLSV.Sphere S1 = new Sphere("s", new Vector3d(0, 0, 30), 20, System.Drawing.Color.White, 0);
            // The texture path is relative to the startup folder, four levels up. Both spheres
            // load the same image.
            string imageRoute = Application.StartupPath;
            imageRoute += "\\..\\..\\..\\..\\resources\\pictures\\moon.jpg";
            S1.LoadGlTexture(imageRoute);

            GLSV.Sphere S2 = new Sphere("s", new Vector3d(30, 0, 40), 20, System.Drawing.Color.White, 0);
            S2.LoadGlTexture(imageRoute);

            _engine.AddSceneObject(S1);
            _engine.AddSceneObject(S2);
            _engine.AddSceneObject(new GLSV.Plane(new Vector3d(-80, 0, 80), 30, System.Drawing.Color.White, 0));
            
        }


        /// <summary>
        /// Called on every paint. Rotation builds up each frame (spheres by 0.2 on each axis,
        /// planes by 0.2 about Y), so the spin speed depends on how often paints happen.
        /// </summary>
        public void Dibuja()
        {
            for (int i = 0; i < _engine.RootNode.count(); i++)
            {
                if (this._engine.RootNode.model(i) is Sphere)
                {
                    Sphere s = this._engine.RootNode.model(i) as Sphere;
                    s.EulerRotation += new Vector3d(0.2, 0.2, 0.2);
                }

                if (this._engine.RootNode.model(i) is Plane)
                {
                    Plane p = this._engine.RootNode.model(i) as Plane;
                    p.EulerRotation += new Vector3d(0, 0.2, 0);
                }
            }       

            // All models are updated before the scene is drawn, so this frame already shows the
            // new angles.
            this._engine.DrawScene();  //Dibuja cada pasada de dibujado
        }


        private void glControl1_Load(object sender, EventArgs e)
        {
            loaded = true;
            Init();
        }

        private void glControl1_Paint(object sender, PaintEventArgs e)
        {
            if (!loaded) return;
            Dibuja();
            // Drawing goes to the back buffer; SwapBuffers shows it once the frame is complete.
            glControl1.SwapBuffers();
        }

        private void glControl1_Resize(object sender, EventArgs e)
        {
            if (!loaded) return;
            _engine.Viewport.Resize(this.glControl1.Width, this.glControl1.Height);
        }

        private void glControl1_KeyDown(object sender, KeyEventArgs e)
        {
            if (!loaded) return;
            // KeyData includes modifier keys, so Shift+Q or Ctrl+Q matches no case here and does
            // nothing.
            switch (e.KeyData)
            {
                case Keys.Q: _engine.EventsManager.KeyParalaxEvent(1); break;
                case Keys.A: _engine.EventsManager.KeyParalaxEvent(-1); break;
                // Each vision-mode key assigns a new mode object to the engine, replacing the one
                // it had before.
                case Keys.Z: _engine.VisionMode = new MonoMode(); break;
                case Keys.X: _engine.VisionMode = new SideBySideMode(); break;
                case Keys.C: _engine.VisionMode = new CrossEyeMode(); break;
                case Keys.V: _engine.VisionMode = new AnaglyphMode(); break;
                case Keys.B: _engine.VisionMode = new InterlacedMode(); break;
                case Keys.N: _engine.VisionMode = new MonochannelStereoMode(); break;
                case Keys.M: _engine.VisionMode = new QuadStereoMode(); break;
                case Keys.S: SwapEye(); break;
                case Keys.P: IncreaseZoom(); break;
                case Keys.L: DecreaseZoom(); break;
                // These keys are handled with no action.
                case Keys.O: break;
                case Keys.R: break;
                case Keys.T: break;
                case Keys.U: break;
                case Keys.W: break;
                case Keys.Y: break;
            }
        }

        #region utilities
        protected void SetLabelZoom(double d)
        {
            toolStripStatusZoom.Text = "Zoom: " + d;
        }

        /// <summary>
        /// Stores the last frame time given by the caller. The timer reads it to show FPS.
        /// </summary>
        public void SetSecondsPerFrame(TimeSpan spf)
        {
            _spf = spf;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Runs every 500 ms. A zero time is skipped so the label never shows infinity. For
            // example, 20 ms per frame shows "FPS: 50".
            if (_spf.Ticks > 0)
                toolStripStatusFPS.Text = "FPS: " + (1000 / _spf.TotalMilliseconds);
        }


        #region keys
        private void SwapEye()
        {
            // Swapping eyes only takes effect in mono mode: right and left swap, and any other
            // value becomes the right eye.
            if (_engine.VisionMode is MonoMode)
            {
                if (_engine.Observer.ActiveEye == EActiveEye.RightEye) _engine.Observer.ActiveEye = EActiveEye.LeftEye;
                else if (_engine.Observer.ActiveEye == EActiveEye.LeftEye) _engine.Observer.ActiveEye = EActiveEye.RightEye;
                else _engine.Observer.ActiveEye = EActiveEye.RightEye;
            }
        }

        /// <summary>
        /// Do the same as the Q and A keys: ask the events manager for a parallax step of +1 or -1.
        /// </summary>
        private void IncreaseParalax()
        {
            _engine.EventsManager.KeyParalaxEvent(1);
        }

        private void DecreaseParalax()
        {
            _engine.EventsManager.KeyParalaxEvent(-1);
        }

        private void IncreaseZoom()
        {
            // Zoom changes by 0.25 per key press with no limit here; for example, one press from
            // 1.0 gives 1.25 and four presses of L from 1.0 give 0.
            _engine.Viewport.Zoom += 0.25;
            SetLabelZoom(_engine.Viewport.Zoom);
        }

        private void DecreaseZoom()
        {
            _engine.Viewport.Zoom -= 0.25;
            SetLabelZoom(_engine.Viewport.Zoom);
        }


        #endregion

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout. The timer starts enabled with a 500 ms interval. The GL control
        /// made here is replaced later by initializeGLControlContext in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewModel));
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusFPS = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusNowMode = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusButtomSelected = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusZoom = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusX = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusY = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusZ = new System.Windows.Forms.ToolStripStatusLabel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.glControl1 = new GLControl();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusFPS,
            this.toolStripStatusNowMode,
            this.toolStripStatusButtomSelected,
            this.toolStripStatusZoom,
            this.toolStripStatusX,
            this.toolStripStatusY,
            this.toolStripStatusZ});
            this.statusStrip1.Location = new System.Drawing.Point(0, 710);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1016, 24);
            this.statusStrip1.TabIndex = 4;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusFPS
            // 
            this.toolStripStatusFPS.Name = "toolStripStatusFPS";
            this.toolStripStatusFPS.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.toolStripStatusFPS.Size = new System.Drawing.Size(29, 19);
            this.toolStripStatusFPS.Text = "FPS:";
            this.toolStripStatusFPS.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusNowMode
            // 
            this.toolStripStatusNowMode.AutoSize = false;
            this.toolStripStatusNowMode.Name = "toolStripStatusNowMode";
            this.toolStripStatusNowMode.Size = new System.Drawing.Size(100, 19);
            this.toolStripStatusNowMode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusButtomSelected
            // 
            this.toolStripStatusButtomSelected.AutoSize = false;
            this.toolStripStatusButtomSelected.Name = "toolStripStatusButtomSelected";
            this.toolStripStatusButtomSelected.Size = new System.Drawing.Size(703, 19);
            this.toolStripStatusButtomSelected.Spring = true;
            this.toolStripStatusButtomSelected.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusZoom
            // 
            this.toolStripStatusZoom.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.toolStripStatusZoom.Name = "toolStripStatusZoom";
            this.toolStripStatusZoom.Size = new System.Drawing.Size(49, 19);
            this.toolStripStatusZoom.Text = "Zoom: ";
            this.toolStripStatusZoom.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusX
            // 
            this.toolStripStatusX.AutoSize = false;
            this.toolStripStatusX.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.toolStripStatusX.Name = "toolStripStatusX";
            this.toolStripStatusX.Size = new System.Drawing.Size(60, 19);
            this.toolStripStatusX.Text = "X: ";
            this.toolStripStatusX.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusY
            // 
            this.toolStripStatusY.AutoSize = false;
            this.toolStripStatusY.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.toolStripStatusY.Name = "toolStripStatusY";
            this.toolStripStatusY.Size = new System.Drawing.Size(60, 19);
            this.toolStripStatusY.Text = "Y: ";
            this.toolStripStatusY.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusZ
            // 
            this.toolStripStatusZ.AutoSize = false;
            this.toolStripStatusZ.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.toolStripStatusZ.Name = "toolStripStatusZ";
            this.toolStripStatusZ.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.toolStripStatusZ.Size = new System.Drawing.Size(60, 17);
            this.toolStripStatusZ.Text = "Z: ";
            this.toolStripStatusZ.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // glControl1
            // 
            this.glControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.glControl1.BackColor = System.Drawing.Color.Black;
            this.glControl1.Location = new System.Drawing.Point(0, 12);
            this.glControl1.Name = "glControl1";
            this.glControl1.Size = new System.Drawing.Size(1016, 697);
            this.glControl1.TabIndex = 5;
            this.glControl1.VSync = false;
            this.glControl1.Load += new System.EventHandler(this.glControl1_Load);
            this.glControl1.Paint += new System.Windows.Forms.PaintEventHandler(this.glControl1_Paint);
            this.glControl1.Resize += new System.EventHandler(this.glControl1_Resize);
            this.glControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.glControl1_KeyDown);
            // 
            // NewModel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.ClientSize = new System.Drawing.Size(1016, 734);
            this.Controls.Add(this.glControl1);
            this.Controls.Add(this.statusStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "NewModel";
            this.Text = "GLSV engine";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }

}
