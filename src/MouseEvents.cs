/*
 * Runs a Windows Forms window whose OpenGL control hosts a GLSV engine scene of three textured
 * spheres, a 3D pointer and a status bar. The designer-built GL control is replaced in the
 * constructor by one with a stereo-capable pixel format, and its Load event then creates the
 * engine and scene through Init. After that, Paint draws each frame through Dibuja, which turns
 * every sphere slightly before the engine draws the scene. Keyboard handlers change vision mode,
 * active eye, parallax and zoom. Mouse handlers feed one shared MouseState into the engine's
 * events manager and copy the results back into the status labels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GLSV;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using OpenTK.Graphics;

namespace GLSVengine
{
    /// <summary>
    /// A single instance owns the engine, the mouse state and all status labels, and every handler
    /// below works on these same fields on the UI thread.
    /// </summary>
    public class MouseEvents : System.Windows.Forms.Form
    {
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
        /// Disposes the components container, which holds the timer created in InitializeComponent,
        /// before the base form releases its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MouseEvents));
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
            this.glControl1.MouseLeave += new System.EventHandler(this.glControl1_MouseLeave);
            this.glControl1.Paint += new System.Windows.Forms.PaintEventHandler(this.glControl1_Paint);
            this.glControl1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.glControl1_MouseMove);
            this.glControl1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.glControl1_MouseDown);
            this.glControl1.Resize += new System.EventHandler(this.glControl1_Resize);
            this.glControl1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.glControl1_MouseUp);
            this.glControl1.MouseEnter += new System.EventHandler(this.glControl1_MouseEnter);
            this.glControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.glControl1_KeyDown);
            this.glControl1.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.glControl1_MouseWheel);
            // 
            // MouseEvents
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.ClientSize = new System.Drawing.Size(1016, 734);
            this.Controls.Add(this.glControl1);
            this.Controls.Add(this.statusStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MouseEvents";
            this.Text = "GLSV engine";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Becomes true only in glControl1_Load, right before Init creates the engine; KeyDown,
        /// Resize and Paint return early while it is false because no engine or GL context exists
        /// yet.
        /// </summary>
        bool loaded = false;

        // Display configuration
        private int DISPLAY_WIDTH_PX = 1035;
        /// <summary>
        /// The display is given both in pixels and in millimetres, so the engine can relate screen
        /// pixels to physical size; here 1035 px span 260 mm, about 3.98 px per mm.
        /// </summary>
        private int DISPLAY_HEIGHT_PX = 632;
        private double DISPLAY_WIDTH_MM = 260;
        private double DISPLAY_HEIGHT_MM = 160;
        // Observer configuration
        private double INTERAXIAL_MM = 60;
        /// <summary>
        /// Together with the display placed at the origin in Init, this puts the observer 400 mm in
        /// front of the screen along Z, with clipping from 10 to 1000 mm.
        /// </summary>
        private double OBSERVER_Z = 400;
        private double NEAR_MM = 10;
        private double FAR_MM = 1000;

        // Engine
        private GLSV.GLSV _engine;

        /// <summary>
        /// Stays at the default zero TimeSpan until SetSecondsPerFrame is called, and only the
        /// status timer reads it.
        /// </summary>
        private System.TimeSpan _spf;

        /// <summary>
        /// One MouseState reused by every mouse handler, so flags such as ButtonRight carry over
        /// from one event to the next until another handler changes them.
        /// </summary>
        private GLSV.MouseState _mouse;


        public MouseEvents()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because it removes the designer-created GL
            // control from Controls and adds its own replacement.
            this.initializeGLControlContext();

            // Shows the starting zoom without the "Zoom: " prefix; SetLabelZoom writes the
            // prefixed form once the zoom first changes.
            this.toolStripStatusZoom.Text = "1.0";
        }

        private void initializeGLControlContext()
        {
            this.Controls.Remove(this.glControl1);
            this.glControl1.Dispose();
            // OpenTK GraphicsMode arguments: 24-bit color, 24-bit depth, 8-bit stencil, no
            // multisampling, 64-bit accumulation, two buffers and true to request a stereo pixel
            // format.
            this.glControl1 = new OpenTK.GLControl(new OpenTK.Graphics.GraphicsMode(new OpenTK.Graphics.ColorFormat(24),
                                                                                     24,
                                                                                     8,
                                                                                     0,
                                                                                     new OpenTK.Graphics.ColorFormat(64),
                                                                                     2,
                                                                                     true));
            // 
            // glControl1
            // 
            this.glControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.glControl1.BackColor = System.Drawing.Color.Black;
            this.glControl1.Location = new System.Drawing.Point(0, 0);
            this.glControl1.Name = "glControl1";
            this.glControl1.Size = new System.Drawing.Size(1016, 707);
            this.glControl1.TabIndex = 0;
            this.glControl1.VSync = false;
            // Handlers are attached to each control instance, so the new control needs the same
            // wiring as the designer one or it would never load, paint or take input.
            this.glControl1.Load += new System.EventHandler(this.glControl1_Load);
            this.glControl1.Paint += new System.Windows.Forms.PaintEventHandler(this.glControl1_Paint);
            this.glControl1.Resize += new System.EventHandler(this.glControl1_Resize);
            this.glControl1.MouseLeave += new System.EventHandler(this.glControl1_MouseLeave);
            this.glControl1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.glControl1_MouseMove);
            this.glControl1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.glControl1_MouseDown);
            this.glControl1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.glControl1_MouseUp);
            this.glControl1.MouseEnter += new System.EventHandler(this.glControl1_MouseEnter);
            this.glControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.glControl1_KeyDown);
            this.glControl1.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.glControl1_MouseWheel);
            this.Controls.Add(this.glControl1);
        }

        #region OpenGl Methods
        /// <summary>
        /// Initialize the engine, its vision mode and the scene
        /// </summary>
        public void Init()
        {
            // Initialize engine
            this._engine = new GLSV.GLSV();
            // The observer, display and viewport settings are all passed to the engine before the
            // pointer, the mouse state and the first vision mode are set up.
            _engine.SetObserverParams(new Vector3d(0, 0, OBSERVER_Z),
                                      new Vector3d(1, 0, 0),
                                      INTERAXIAL_MM,
                                      NEAR_MM,
                                      FAR_MM);
            _engine.SetDisplayParams(new Vector3d(0, 0, 0),
                                    new Vector3d(1, 0, 0),
                                    new Vector3d(0, 0, 1),
                                    DISPLAY_WIDTH_MM,
                                    DISPLAY_HEIGHT_MM);
            // Passes the control's current client size along with the configured display
            // resolution; glControl1_Resize later sends the new sizes to the viewport.
            _engine.SetViewportParams(this.glControl1.Width, this.glControl1.Height,
                                      DISPLAY_WIDTH_PX, DISPLAY_HEIGHT_PX);
            _engine.SetPointer3D();
            _mouse = new MouseState();
            _engine.VisionMode = new GLSV.AnaglyphMode();

            GLSV.Sphere s = new GLSV.Sphere("s", new Vector3d(0, 0, 0), 20, Color.White, 0);
            // Builds the texture path by going four folders up from the executable folder, so it
            // only resolves when the program runs from its build output inside the project tree.
            String path = System.Windows.Forms.Application.StartupPath;
            path += @"\..\..\..\..\resources\pictures\moon.jpg";
            s.LoadGlTexture(path);

            // All three spheres have radius 20, share the name "s" and load the same texture file,
            // and differ only in their centre position.
            GLSV.Sphere s2 = new GLSV.Sphere("s", new Vector3d(20, 40, 20), 20, Color.White, 0);
            s2.LoadGlTexture(path);

            GLSV.Sphere s3 = new GLSV.Sphere("s", new Vector3d(-20, -40, -40), 20, Color.White, 0);
            s3.LoadGlTexture(path);

            _engine.AddSceneObject(s);
            _engine.AddSceneObject(s2);
            _engine.AddSceneObject(s3);
        }

        /// <summary>
        /// Draw on the current buffer (the backbuffer) all the scene
        /// </summary>
        public void Dibuja()
        {
            // Finds spheres by runtime type, so any other scene object added to RootNode is drawn
            // but not turned.
            for (int i = 0; i < this._engine.RootNode.count(); i++)
            {
                if (this._engine.RootNode.model(i) is Sphere)
                {
                    Sphere _sp = this._engine.RootNode.model(i) as Sphere;
                    // Adds 0.2 to each Euler angle on every paint, so the spin speed follows the
                    // paint rate; 60 paints per second give 12 units per second on each axis.
                    _sp.EulerRotation += new Vector3d(.2, .2, .2);
                }
            }
            _engine.DrawScene();
        }
        #endregion OpenGl Methods

        private void glControl1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (!loaded) // Avoid OpenGL calls before control is loaded
                return;

            // Matches e.KeyData, which includes modifier keys, so Shift+Q or Ctrl+Z match no case
            // and are ignored.
            switch (e.KeyData)
            {
                case Keys.T:
                    // Flips the events manager between two ways of handling cursor movement versus
                    // parallax, each time T is pressed.
                    if (_engine.EventsManager.MoveCursorNotParalax)
                        _engine.EventsManager.MoveCursorNotParalax = false;
                    else
                        _engine.EventsManager.MoveCursorNotParalax = true;
                    break;

                // Q and A step parallax by +1 and -1 and then refresh the coordinate labels,
                // because the pointer's OpenGL coordinates change with it.
                case Keys.Q:
                    _engine.EventsManager.KeyParalaxEvent(1);
                    SetLabelMousePosition(this._engine.Pointer3D.CoordOpenGl);
                    break;

                case Keys.A:
                    _engine.EventsManager.KeyParalaxEvent(-1);
                    SetLabelMousePosition(this._engine.Pointer3D.CoordOpenGl);
                    break;
                // Mode vision
                case Keys.Z:
                    // Each key assigns a new vision-mode instance, so pressing the current mode's
                    // key again replaces it with a fresh object.
                    _engine.VisionMode = new GLSV.MonoMode();
                    break;
                case Keys.X:
                    _engine.VisionMode = new GLSV.SideBySideMode();
                    break;
                case Keys.C:
                    _engine.VisionMode = new GLSV.CrossEyeMode();
                    break;
                case Keys.V:
                    _engine.VisionMode = new GLSV.AnaglyphMode();
                    break;
                case Keys.B:
                    _engine.VisionMode = new GLSV.InterlacedMode();
                    break;
                case Keys.N:
                    _engine.VisionMode = new GLSV.MonochannelStereoMode();
                    break;
                case Keys.M:
                    _engine.VisionMode = new GLSV.QuadStereoMode();
                    break;
                case Keys.S:
                    this.SwapEye();
                    break;
                case Keys.P:
                    this.IncreaseZoom();
                    break;
                case Keys.L:
                    this.DecreaseZoom();
                    break;
                case Keys.O:
                    break;
                case Keys.R:
                    break;
                case Keys.U:
                    break;
                case Keys.W:
                    break;
                case Keys.Y:
                    break;
            }
        }


        /// <summary>
        /// Sets the zoom label of the windows form to the selected value
        /// </summary>
        /// <param name="d"> Zoom value</param>
        protected void SetLabelZoom(double d)
        {
            this.toolStripStatusZoom.Text = "Zoom: " + d;
        }

        /// <summary>
        /// Sets the 3dpoint label of the windows form to the selected value
        /// </summary>
        /// <param name="p">(X, Y, Z) 3D point</param>
        protected void SetLabelMousePosition(Vector3d p)
        {
            // Rounds each coordinate to two decimals for display only; the pointer keeps full
            // precision.
            this.toolStripStatusX.Text = "X: " + Math.Round(p.X, 2);
            this.toolStripStatusY.Text = "Y: " + Math.Round(p.Y, 2);
            this.toolStripStatusZ.Text = "Z: " + Math.Round(p.Z, 2);
        }

        /// <summary>
        /// Sets time from last frame
        /// </summary>
        /// <param name="spf"> Seconds per frame</param>
        public void SetSecondsPerFrame(TimeSpan spf)
        {
            _spf = spf;
        }

        /// <summary>
        /// Displays frames per second
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Runs every 500 ms and turns the last frame time into a rate, for example 16 ms gives
            // 1000 / 16 = 62.5; while no frame time is set, the label keeps its text.
            if (_spf.Ticks > 0)
                this.toolStripStatusFPS.Text = "FPS: " + (1000 / _spf.TotalMilliseconds);
        }


        /// <summary>
        /// Change the active eye in a tree mode vision: None, Left and Right
        /// </summary>
        private void SwapEye()
        {
            // In mono mode the active eye is never changed; in other modes each call steps Left to
            // Right to None and back to Left.
            if(!(_engine.VisionMode is GLSV.MonoMode)){
                if (_engine.Observer.ActiveEye == GLSV.EActiveEye.LeftEye)
                    _engine.Observer.ActiveEye = GLSV.EActiveEye.RightEye;
                else if (_engine.Observer.ActiveEye == GLSV.EActiveEye.RightEye)
                    _engine.Observer.ActiveEye = GLSV.EActiveEye.CenterEye;
                else
                    _engine.Observer.ActiveEye = GLSV.EActiveEye.LeftEye;
            }
        }

        #region Events
        /// <summary>
        /// Increases the paralax
        /// </summary>
        private void IncreaseParalax()
        {
            _engine.EventsManager.KeyParalaxEvent(1);
            SetLabelMousePosition(this._engine.Pointer3D.CoordOpenGl);
        }

        /// <summary>
        /// Decreases the paralax
        /// </summary>
        private void DecreaseParalax()
        {
            _engine.EventsManager.KeyParalaxEvent(-1);
            SetLabelMousePosition(this._engine.Pointer3D.CoordOpenGl);
        }

        /// <summary>
        /// Increase the zoom in the camera
        /// </summary>
        private void IncreaseZoom()
        {
            // Zoom moves in 0.25 steps with no bound checked here; from 1.0, two presses of P give
            // 1.5 and the label then reads "Zoom: 1.5".
            _engine.Viewport.Zoom += 0.25;
            this.SetLabelZoom(_engine.Viewport.Zoom);
        }

        /// <summary>
        /// Decreases the zoom in the camera
        /// </summary>
        private void DecreaseZoom()
        {
            _engine.Viewport.Zoom -= 0.25;
            this.SetLabelZoom(_engine.Viewport.Zoom);
        }
        #endregion Events

        #region GlControl Events
        private void glControl1_Resize(object sender, EventArgs e)
        {
            if (!loaded) // Avoid OpenGL calls before control is loaded
                return;

            // Sends the control's new client size to the viewport so that projection and mouse
            // mapping follow the window.
            this._engine.Viewport.Resize(this.glControl1.Width, this.glControl1.Height);
        }

        private void glControl1_Paint(object sender, PaintEventArgs e)
        {
            if (!loaded) // Avoid OpenGL calls before control is loaded
                return;

            Dibuja();
            // The context is double-buffered, so the frame drawn by Dibuja into the back buffer
            // becomes visible only after this swap.
            this.glControl1.SwapBuffers();
        }

        private void glControl1_Load(object sender, EventArgs e)
        {
            // Set before Init so the guarded handlers can run once the engine exists; Load fires
            // after the control's GL context is created.
            loaded = true;
            Init();
        }

        private void glControl1_MouseEnter(object sender, EventArgs e)
        {
            // Hides the system cursor while the engine's 3D pointer is shown inside the control,
            // and MouseLeave reverses both.
            this._engine.Pointer3D.Show();
            Cursor.Hide();
        }

        private void glControl1_MouseLeave(object sender, EventArgs e)
        {
            this._engine.Pointer3D.Hide();
            Cursor.Show();
        }

        private void glControl1_MouseMove(object sender, MouseEventArgs e)
        {
            // Movement is true only for the duration of this MouseEvent call, so later button or
            // wheel events are not reported as movement.
            _mouse.Movement = true;
            _mouse.WinCoord = new Vector2d(e.Location.X, e.Location.Y);
            // The events manager returns a window coordinate that replaces the raw mouse position
            // stored in the shared state.
            _mouse.WinCoord = this._engine.EventsManager.MouseEvent(_mouse);
            _mouse.Movement = false;
            SetLabelMousePosition(this._engine.Pointer3D.CoordOpenGl);
        }

        private void glControl1_MouseUp(object sender, MouseEventArgs e)
        {
            // Only the right button is tracked; other buttons leave ButtonRight and the engine
            // untouched.
            if (e.Button == MouseButtons.Right)
            {
                _mouse.ButtonRight = false;
                _mouse.WinCoord = new Vector2d(e.Location.X, e.Location.Y);
                _mouse.WinCoord = this._engine.EventsManager.MouseEvent(_mouse);
            }
        }

        private void glControl1_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                _mouse.ButtonRight = true;
                _mouse.WinCoord = new Vector2d(e.Location.X, e.Location.Y);
                _mouse.WinCoord = this._engine.EventsManager.MouseEvent(_mouse);
            }
        }

        private void glControl1_MouseWheel(object sender, MouseEventArgs e)
        {
            // WheelRolling is set only around this call; e.Delta gives the signed wheel amount,
            // positive when the wheel rolls away from the user.
            _mouse.WheelRolling = true;
            _mouse.Wheel = e.Delta;
            _mouse.WinCoord = new Vector2d(e.Location.X, e.Location.Y);
            _mouse.WinCoord = this._engine.EventsManager.MouseEvent(_mouse);
            _mouse.WheelRolling = false;

            // Moves the system cursor to the window coordinate returned by the engine, rounded to
            // whole pixels and converted to screen space, then updates the zoom and coordinate
            // labels to match.
            Cursor.Position = glControl1.PointToScreen(new System.Drawing.Point((int)Math.Round(_mouse.WinCoord.X, 0), (int)Math.Round(_mouse.WinCoord.Y, 0)));
            this.SetLabelZoom(_engine.Viewport.Zoom);
            SetLabelMousePosition(this._engine.Pointer3D.CoordOpenGl);
         }
        #endregion GlControl Events
    }
}
