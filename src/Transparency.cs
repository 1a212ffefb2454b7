/*
 * Shows a WinForms window whose OpenTK control renders a stereoscopic scene of three textured, lit
 * cubes through the GLSV engine, and lets the keyboard change vision mode, parallax, zoom, light
 * position and cube transparency. The constructor builds the designer controls, then replaces the
 * GL control with one created with a stereo-capable graphics mode. When that control raises Load,
 * the loaded flag is set and Init creates the engine and scene. Each Paint then spins every cube,
 * draws and swaps buffers, and Resize forwards the control size to the engine viewport. A
 * half-second timer shows frames per second from the frame time passed to SetSecondsPerFrame.
 */
namespace GLSVengine
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using GLSV;
    using OpenTK;
    using OpenTK.Graphics.OpenGL;
    using System.Threading;

    public class Transparency : Form
    {
        /// <summary>
        /// Pixel and millimetre sizes of the physical display, passed to the engine in Init; for
        /// example, 1035 px over 260 mm is about 3.98 px per mm horizontally.
        /// </summary>
        const int DISPLAY_WIDTH_PX = 1035;
        const int DISPLAY_HEIGHT_PX = 632;
        const double DISPLAY_WIDTH_MM = 260;
        const double DISPLAY_HEIGHT_MM = 160;

        /// <summary>
        /// Observer geometry in millimetres, used by Init: eye separation, distance in front of the
        /// display along z, and near and far clipping distances.
        /// </summary>
        double INTERAXIAL_MM = 60;
        double OBSERVER_Z = 400;
        double NEAR_MM = 10;
        double FAR_MM = 1000;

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
        private OpenTK.GLControl glControl1;

        /// <summary>
        /// Stays null until Init runs from glControl1_Load, which is why Paint and Resize test
        /// loaded before using it.
        /// </summary>
        private global::GLSV.GLSV _engine;
        /// <summary>
        /// Defaults to a zero TimeSpan until SetSecondsPerFrame is called, so the timer leaves the
        /// FPS label unchanged until then.
        /// </summary>
        private TimeSpan _spf;

        /// <summary>
        /// Set in Init and used directly by TransparencyOn and TransparencyOff, while Dibuja,
        /// MoreTrans and LessTrans find the cubes again through the engine's root node.
        /// </summary>
        global::GLSV.Cube cubo, lCubo; // We keep a cube object to be able to rotate it.
        /// <summary>
        /// timer1 is created with the components container, so disposing the container here also
        /// releases the timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; the glControl1 created here uses a default graphics mode and is
        /// discarded by initializeGLControlContext right after this runs.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Transparency));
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
            this.glControl1 = new OpenTK.GLControl();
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
            this.glControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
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
            // Transparency
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.ClientSize = new System.Drawing.Size(1016, 734);
            this.Controls.Add(this.glControl1);
            this.Controls.Add(this.statusStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Transparency";
            this.Text = "GLSV engine";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        /// <summary>
        /// Container that owns timer1 and is released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Set by glControl1_Load just before Init; Paint and Resize do nothing while it is false.
        /// </summary>
        private bool loaded = false;
        /// <summary>
        /// Placeholder instance that Init replaces; MoveLeftLights and MoveRightLights move the
        /// replacement's Position.
        /// </summary>
        private Light luces = new Light();
        /// <summary>
        /// Like luces, this instance is replaced in Init before the keys that use it can act.
        /// </summary>
        private Cube rCubo = new Cube();

        /////////////////////////////////
        //Constructor

        public Transparency()
        {
            // Must run first, because initializeGLControlContext removes and disposes the
            // glControl1 instance that this call creates.
            InitializeComponent();

            //adjust the gl context to our needs (stereo)
            initializeGLControlContext();

            //update the label with the zoom default value
            toolStripStatusZoom.Text = "1.0";
        }


        /// <summary>
        /// Modify the GL context to suit our needs
        /// </summary>
        private void initializeGLControlContext()
        {
            //We need to remove the GLControl1 component to add her back with the right context
            this.Controls.Remove(this.glControl1);
            // The old control's event handlers go with it, so the new control below needs its own
            // handler wiring.
            this.glControl1.Dispose();

            // OpenTK GraphicsMode with 24-bit colour, 24-bit depth, 8-bit stencil, no
            // multisampling, a 64-bit accumulation buffer, two buffers and stereo set to true.
            glControl1 = new OpenTK.GLControl(new OpenTK.Graphics.GraphicsMode(new OpenTK.Graphics.ColorFormat(24), 24, 8, 0, new OpenTK.Graphics.ColorFormat(64), 2, true));

            // Anchored to all four sides, so the control resizes with the form and raises
            // glControl1_Resize.
            this.glControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.glControl1.BackColor = System.Drawing.Color.Black;
            // Placed at the top-left corner and 707 px tall, instead of the designer's offset of
            // 12 px and height of 697 px.
            this.glControl1.Location = new System.Drawing.Point(0, 0);
            this.glControl1.Name = "glControl1";
            this.glControl1.Size = new System.Drawing.Size(1016, 707);
            this.glControl1.TabIndex = 0;
            this.glControl1.VSync = false;
            // Load starts the scene setup, so without this line Init would never run and nothing
            // would be drawn.
            this.glControl1.Load += new System.EventHandler(this.glControl1_Load);
            this.glControl1.Paint += new System.Windows.Forms.PaintEventHandler(this.glControl1_Paint);
            this.glControl1.Resize += new System.EventHandler(this.glControl1_Resize);
            this.glControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.glControl1_KeyDown);

            // Re-added after the status strip, which InitializeComponent has already placed on the
            // form.
            this.Controls.Add(this.glControl1);
        }

        /// <summary>
        /// Runs from glControl1_Load, so the GL context exists when textures are loaded below; it
        /// sets observer, display and viewport geometry, picks anaglyph mode, and adds one light
        /// and three cubes.
        /// </summary>
        public void Init()
        {
            _engine = new global::GLSV.GLSV();

            // The observer stands 400 mm from the origin along z, with the eye axis along x, the
            // 60 mm separation and clipping from 10 to 1000 mm.
            _engine.SetObserverParams(new Vector3d(0, 0, OBSERVER_Z), new Vector3d(1, 0, 0), INTERAXIAL_MM, NEAR_MM, FAR_MM);

            // The display is centred at the origin and given its physical size in millimetres.
            _engine.SetDisplayParams(new Vector3d(0, 0, 0), new Vector3d(1, 0, 0), new Vector3d(0, 0, 1), DISPLAY_WIDTH_MM, DISPLAY_HEIGHT_MM);

            // Passes the control's current pixel size with the display's pixel resolution; later
            // size changes arrive through glControl1_Resize.
            _engine.SetViewportParams(this.glControl1.Width, this.glControl1.Height, DISPLAY_WIDTH_PX, DISPLAY_HEIGHT_PX);

            _engine.SetPointer3D();


            //Set by default the vision mode
            _engine.setVisionMode(VisionModes.ANAGLYPH);


            //We add lights

            float[] lightAmbientValues = new float[] { 0.6f, 0.6f, 0.6f, 1.0f };
            float[] lightDiffuseValues = new float[] { 0.6f, 0.6f, 0.6f, 1.0f };
            float[] lightSpecularValues = new float[] { 1.0f, 1.0f, 1.0f, 1.0f };

            // Light placed 40 units along z, bound to GL light 0, with grey ambient and diffuse
            // and white specular components.
            luces = new Light(new Vector3d(0, 0, 40), lightAmbientValues, lightDiffuseValues, lightSpecularValues, (int)OpenTK.Graphics.OpenGL.LightName.Light0);
            _engine.AddSceneObject(luces);

            //////////////////////////
            // ADDING SOME MODELS TO THE SCENE


            float[] cubeAmbientMaterialValues = new float[] { 0.6f, 0.6f, 0.6f, 1.0f };
            float[] cubeDiffuseMaterialValues = new float[] { 0.6f, 0.6f, 0.6f, 1.0f };
            float[] cubeSpecularMaterialValues = new float[] { 1.0f, 1.0f, 1.0f, 1.0f };

            // The three cubes differ in x position (0, -70 and 70), colour and texture; their
            // other constructor arguments are the same.
            cubo = new Cube("c1", new Vector3d(0, 0, 0), 20, new Vector3d(0, 0, 0), new Vector3d(30, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0);
            cubo.Material.Ambient = cubeAmbientMaterialValues;
            cubo.Material.Diffuse = cubeDiffuseMaterialValues;
            cubo.Material.Specular = cubeSpecularMaterialValues;
            // MoreTrans and LessTrans look for this exact Id, as well as leftCube and rightCube,
            // so renaming an Id breaks those keys for that cube.
            cubo.Id = "centerCube";
            // The texture path goes four directories up from the executable's folder, so it
            // resolves only when the program runs from a build folder at that depth.
            string tex = System.Windows.Forms.Application.StartupPath;
            tex += "\\..\\..\\..\\..\\resources\\pictures\\texture.jpg";
            cubo.LoadGlTexture(tex);

            //////////////LEFT CUBE
            lCubo = new Cube("c2", new Vector3d(-70, 0, 0), 20, new Vector3d(-70, 0, 0), new Vector3d(30, 0, 0), new Vector3d(1, 1, 1), Color.White, 0);

            lCubo.Material.Ambient = cubeAmbientMaterialValues;
            lCubo.Material.Diffuse = cubeDiffuseMaterialValues;
            lCubo.Material.Specular = cubeSpecularMaterialValues;

            lCubo.Id = "leftCube";

            tex = System.Windows.Forms.Application.StartupPath;
            tex += "\\..\\..\\..\\..\\resources\\pictures\\TextureL.png";
            lCubo.LoadGlTexture(tex);

            //////////////RIGHT CUBE
            rCubo = new Cube("c3", new Vector3d(70, 0, 0), 20, new Vector3d(70, 0, 0), new Vector3d(30, 0, 0), new Vector3d(1, 1, 1), Color.White, 0);

            rCubo.Material.Ambient = cubeAmbientMaterialValues;
            rCubo.Material.Diffuse = cubeDiffuseMaterialValues;
            rCubo.Material.Specular = cubeSpecularMaterialValues;

            rCubo.Id = "rightCube";

            tex = System.Windows.Forms.Application.StartupPath;
            tex += "\\..\\..\\..\\..\\resources\\pictures\\textureR.jpg";
            rCubo.LoadGlTexture(tex);

            //////////////

            _engine.AddSceneObject(cubo);
            _engine.AddSceneObject(lCubo);
            _engine.AddSceneObject(rCubo);

        }

        /// <summary>
        /// Called on every paint: adds 0.2 to the Y Euler rotation of every Cube in the root node,
        /// then draws, so the spin speed follows the paint rate.
        /// </summary>
        public void Dibuja() 
        {
            
            //Let's make the cube react to simulation
            for (int i = 0; i < _engine.RootNode.count(); i++)
			{
                if (_engine.RootNode.model(i) is Cube)
                {
                    Cube c = _engine.RootNode.model(i) as Cube;
                    c.EulerRotation += new Vector3d(0, 0.2, 0);
                }
			}

            //Draw the frame
            _engine.DrawScene();
        }


        /// <summary>
        /// Matches on KeyData, which includes modifier keys, so a key pressed with Shift or Ctrl
        /// matches none of these cases.
        /// </summary>
        private void glControl1_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyData)
            {
                case Keys.Q:
                    // Q raises and A lowers stereo parallax by one step through the engine's
                    // events manager.
                    _engine.EventsManager.KeyParalaxEvent(1);
                    break;
                case Keys.A:
                    _engine.EventsManager.KeyParalaxEvent(-1);
                    break;
                case Keys.Z:
                    // Keys Z through M each assign a new mode object on every press; S cycles the
                    // eye, and P and L change the zoom.
                    _engine.VisionMode = new MonoMode();
                    break;
                case Keys.X:
                    _engine.VisionMode = new SideBySideMode();
                    break;
                case Keys.C:
                    _engine.VisionMode = new CrossEyeMode();
                    break;
                case Keys.V:
                    _engine.VisionMode = new AnaglyphMode();
                    break;
                case Keys.B:
                    _engine.VisionMode = new InterlacedMode();
                    break;
                case Keys.N:
                    _engine.VisionMode = new MonochannelStereoMode();
                    break;
                case Keys.M:
                    _engine.VisionMode = new QuadStereoMode();
                    break;
                case Keys.S:
                    SwapEye();
                    break;
                case Keys.P:
                    IncreaseZoom();
                    break;
                case Keys.L:
                    DecreaseZoom();
                    break;



                // The number-pad keys move the light, switch transparency and lighting on or off,
                // and step the per-eye transparency values.
                case Keys.NumPad8:
                    MoveLeftLights();
                    break;
                case Keys.NumPad9:
                    MoveRightLights();
                    break;
                case Keys.NumPad5:
                    TransparencyOn();
                    break;
                case Keys.NumPad6:
                    TransparencyOff();
                    break;
                case Keys.NumPad2:
                    LightsOn();
                    break;
                case Keys.NumPad3:
                    LightsOff();
                    break;
                case Keys.NumPad4:
                    MoreTrans();
                    break;
                case Keys.NumPad7:
                    LessTrans();
                    break;
            }
        }

        protected void SetLabelZoom(double zoom)
        {
            // Writes a "Zoom: " prefix, while the constructor writes the bare text "1.0" into the
            // same label.
            toolStripStatusZoom.Text = "Zoom: " + zoom;
        }
        public void SetSecondsPerFrame(TimeSpan spf)
        {
            _spf = spf;
        }
        /// <summary>
        /// Runs every 500 ms; for example, a frame time of 20 ms shows "FPS: 50".
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (_spf.Ticks > 0)
                toolStripStatusFPS.Text = "FPS: " + (1000 / _spf.TotalMilliseconds);
        }


        /// <summary>
        /// Acts only in MonoMode and cycles the active eye from Right to Left, from Left to Center
        /// and from Center back to Right.
        /// </summary>
        private void SwapEye()
        {
            if (_engine.VisionMode is MonoMode)
            {
   
                if (_engine.Observer.ActiveEye == EActiveEye.RightEye)
                {
                    _engine.Observer.ActiveEye = EActiveEye.LeftEye;
                }
                else if (_engine.Observer.ActiveEye == EActiveEye.LeftEye)
                {
                    _engine.Observer.ActiveEye = EActiveEye.CenterEye;
                }
                else
                {
                    _engine.Observer.ActiveEye = EActiveEye.RightEye;
                }
            }
        }
        private void IncreaseParalax()
        {
            _engine.EventsManager.KeyParalaxEvent(1);
        }
        private void DecreaseParalax()
        {
            _engine.EventsManager.KeyParalaxEvent(-1);
        }
        /// <summary>
        /// Steps of 0.25, for example 1.0 to 1.25; the label is refreshed from the engine's value
        /// after the change.
        /// </summary>
        private void IncreaseZoom()
        {
            _engine.Viewport.Zoom += 0.25;
            SetLabelZoom(_engine.Viewport.Zoom);
        }
        private void DecreaseZoom()
        {
            _engine.Viewport.Zoom -= 0.25;
            SetLabelZoom(_engine.Viewport.Zoom);
        }

        /// <summary>
        /// Each press shifts the light 5 units along x.
        /// </summary>
        private void MoveLeftLights()
        {
            luces.Position -= new Vector3d(5, 0, 0);
        }
        private void MoveRightLights()
        {
            luces.Position += new Vector3d(5, 0, 0);
        }
        /// <summary>
        /// Sets the flag on the three cubes held in fields, not on other objects in the scene.
        /// </summary>
        private void TransparencyOn()
        {
            cubo.IsTransparent = true;
            lCubo.IsTransparent = true;
            rCubo.IsTransparent = true;
        }
        private void TransparencyOff()
        {
            cubo.IsTransparent = false;
            lCubo.IsTransparent = false;
            rCubo.IsTransparent = false;
        }
        private void LightsOn()
        {
            // Passes grey RGBA values of 0.5 with full alpha to the engine.
            _engine.EnableLight(0.5f, 0.5f, 0.5f, 1.0f);
        }
        private void LightsOff()
        {
            _engine.DisableLight();
        }
        /// <summary>
        /// For each cube found by Id, subtracts 0.1 from one value: the single-eye transparency for
        /// the centre cube, the left-eye value for the left cube and the right-eye value for the
        /// right cube.
        /// </summary>
        private void MoreTrans()
        {
            for (int i = 0; i < _engine.RootNode.count(); i++)
            {
                if (_engine.RootNode.model(i).Id == "centerCube")
                {
                    Cube c = _engine.RootNode.model(i) as Cube;
                    // The guard is checked before subtracting, so a value of 0.05 becomes -0.05
                    // rather than stopping at zero.
                    if (c.EyeSingleTransparency > 0.0)
                    {
                        c.EyeSingleTransparency -= 0.1f;
                    }
                }
                if (_engine.RootNode.model(i).Id == "leftCube")
                {
                    Cube c = _engine.RootNode.model(i) as Cube;
                    if (c.EyeLeftTransparency > 0.0)
                    {
                        c.EyeLeftTransparency -= 0.1f;
                    }
                }
                if (_engine.RootNode.model(i).Id == "rightCube")
                {
                    Cube c = _engine.RootNode.model(i) as Cube;
                    if (c.EyeRightTransparency > 0.0)
                    {
                        c.EyeRightTransparency -= 0.1f;
                    }
                }

            }

        }
        /// <summary>
        /// Reverse of MoreTrans: adds 0.1 to the same three per-cube values while each is below
        /// 1.0.
        /// </summary>
        private void LessTrans()
        {
            for (int i = 0; i < _engine.RootNode.count(); i++)
            {
                if (_engine.RootNode.model(i).Id == "centerCube")
                {
                    Cube c = _engine.RootNode.model(i) as Cube;
                    // Checked before adding, so 0.95 becomes 1.05.
                    if (c.EyeSingleTransparency < 1.0f)
                    {
                        c.EyeSingleTransparency += 0.1f;
                    }
                }
                if (_engine.RootNode.model(i).Id == "leftCube")
                {
                    Cube c = _engine.RootNode.model(i) as Cube;
                    if (c.EyeLeftTransparency < 1.0f)
                    {
                        c.EyeLeftTransparency += 0.1f;
                    }
                }
                if (_engine.RootNode.model(i).Id == "rightCube")
                {
                    Cube c = _engine.RootNode.model(i) as Cube;
                    if (c.EyeRightTransparency < 1.0f)
                    {
                        c.EyeRightTransparency += 0.1f;
                    }
                }

            }

        }

        /// <summary>
        /// Draws only after Load has created the scene, then swaps the front and back buffers to
        /// show the frame.
        /// </summary>
        private void glControl1_Paint(object sender, PaintEventArgs e)
        {
            if (loaded)
            {
                Dibuja();
                glControl1.SwapBuffers();
            }
        }

        /// <summary>
        /// loaded is set before Init, so a Paint or Resize raised during Init already passes its
        /// loaded check.
        /// </summary>
        private void glControl1_Load(object sender, EventArgs e)
        {
            loaded = true;
            Init();
        }

        /// <summary>
        /// Keeps the engine viewport matched to the control's pixel size after the form is resized,
        /// for example when it opens maximized.
        /// </summary>
        private void glControl1_Resize(object sender, EventArgs e)
        {
            if (loaded)
                _engine.Viewport.Resize(this.glControl1.Width, this.glControl1.Height);
        }
    }
}
