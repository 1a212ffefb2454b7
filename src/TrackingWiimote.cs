/*
 * Hosts an OpenTK GLControl that draws a GLSV stereo scene with three spheres under one node, and
 * lets a Wiimote drive either the observer's head position (from IR points) or that node's tilt
 * (from the accelerometer). The constructor builds the designer controls and then swaps in a
 * freshly configured GL control. Its Load event sets loaded and calls Init. Each Paint runs Dibuja
 * and swaps buffers, and key presses change vision mode, parallax, zoom, active eye or Wiimote
 * mode. Wiimote reports are queued onto the UI thread with BeginInvoke, where the three mode flags
 * decide whether they update the observer or _node.
 */
using GLSV;
using OpenTK;
using OpenTK.Graphics;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WiimoteLib;

namespace GLSVengine
{
    public class TrackingWiimote : Form
    {
        /// <summary>
        /// Null until Init runs from the GL control's Load event; every handler below goes through
        /// it.
        /// </summary>
        GLSV.GLSV _engine;
        /// <summary>
        /// Only set through SetSecondsPerFrame; the timer shows a frame rate only once it is
        /// positive.
        /// </summary>
        TimeSpan _spf;

        /// <summary>
        /// Parent of the three spheres; WiiRotation eases its Euler angles toward the accelerometer
        /// tilt.
        /// </summary>
        Node _node;

        /// <summary>
        /// Replaced on every W, E or R press after disconnecting the previous one; disconnected in
        /// Dispose.
        /// </summary>
        Wiimote _wmDevice;

        /// <summary>
        /// Gates Resize and Paint so the engine is not touched before Init has created it.
        /// </summary>
        bool loaded = false;

        /// <summary>
        /// Select what each Wiimote report updates; each W, E or R press sets exactly one of the
        /// three to true.
        /// </summary>
        bool _wii1Punto = false;
        bool _wii2Puntos = false;
        bool _wiiAcelerometer = false;

        /// <summary>
        /// Screen size in pixels and in millimetres, passed to the engine so it can map between
        /// them; the other lengths below share the millimetre unit.
        /// </summary>
        int DISPLAY_WIDTH_PX = 1035;
        int DISPLAY_HEIGHT_PX = 632;
        double DISPLAY_WIDTH_MM = 260;
        double DISPLAY_HEIGHT_MM = 160;
        double INTERAXIAL_MM = 60;
        double OBSERVER_Z = 400;
        double NEAR_MM = 10;
        double FAR_MM = 1000;
        /// <summary>
        /// IR points centred on the camera with Y pointing up; kept between reports, so a sensor
        /// that is not found leaves its previous value in place.
        /// </summary>
        Vector2d wiiPixel1 = new Vector2d(0, 0);
        Vector2d wiiPixel2 = new Vector2d(0, 0);
        /// <summary>
        /// Focal length in IR-camera pixels, chosen so a point 384 pixels off centre lies 22.5
        /// degrees off axis: 384 / tan(22.5°) ≈ 384 / 0.4142 ≈ 927.1.
        /// </summary>
        double wiiPixelFocal = 384.0 / Math.Tan(22.5 / 180 * Math.PI);
        /// <summary>
        /// Real spacing of the two IR sources, in the same unit as observer Z; two-point tracking
        /// scales depth by it.
        /// </summary>
        double ledDistance = 60;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The designer sets up the controls first, because initializeGLControlContext removes and
        /// disposes the glControl1 that InitializeComponent created.
        /// </summary>
        public TrackingWiimote()
        {
            InitializeComponent();

            initializeGLControlContext();

            toolStripStatusZoom.Text = "1.0";
        }

        /// <summary>
        /// Rebuilds the GL control with the same graphics mode but at (0,0) and 1016x707. The new
        /// instance has no handlers, so Load, Paint, Resize and KeyDown must be wired again here or
        /// Init would never run.
        /// </summary>
        private void initializeGLControlContext( )
        {
            // Remove the GLcontroller from the form;
            this.Controls.Remove(glControl1);
            glControl1.Dispose();

            glControl1 = new GLControl(new OpenTK.Graphics.GraphicsMode( new OpenTK.Graphics.ColorFormat(24), 24, 8, 0, new OpenTK.Graphics.ColorFormat(64), 2, true));

            this.glControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)| System.Windows.Forms.AnchorStyles.Right)));
            this.glControl1.BackColor = System.Drawing.Color.Black;
            this.glControl1.Location = new System.Drawing.Point(0,0);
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
        /// Sets up the observer 400 mm out on Z with X as its horizontal axis, the display at the
        /// origin, and the viewport from the control and display pixel sizes. Anaglyph is the
        /// default mode. It then builds one node at the origin with unit scale holding the three
        /// spheres, and adds it to the scene.
        /// </summary>
        public void Init()
        {
            _engine = new GLSV.GLSV();
            _engine.SetObserverParams(new Vector3d(0, 0, OBSERVER_Z), new Vector3d(1, 0, 0), INTERAXIAL_MM, NEAR_MM, FAR_MM);

            _engine.SetDisplayParams(new Vector3d(0, 0, 0), new Vector3d(1, 0, 0), new Vector3d(0, 0, 1), DISPLAY_WIDTH_MM , DISPLAY_HEIGHT_MM);

            _engine.SetViewportParams(glControl1.Width, glControl1.Height, DISPLAY_WIDTH_PX, DISPLAY_HEIGHT_PX);
            _engine.SetPointer3D();

            _engine.VisionMode = new AnaglyphMode();

            List<Model> childsN1 = new List<Model>();

            Sphere s00m = new Sphere("s0", new Vector3d(0, 0, 0), 20, Color.White, 0);
            Sphere s01m = new Sphere("s1", new Vector3d(30, 0, -40), 20, Color.White, 0);
            Sphere s02m = new Sphere("s2", new Vector3d(-30, 0, -20), 20, Color.White, 0);
            childsN1.Add(s00m);
            childsN1.Add(s01m);
            childsN1.Add(s02m);

            _node = new Node("n1", new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), 0, childsN1, _engine);
            

            _engine.AddSceneObject(_node);

        }

        /// <summary>
        /// Each call adds 0.2 to all three Euler angles of every Sphere that is a direct model of
        /// the root node, then draws. The spin per second therefore follows the paint rate.
        /// </summary>
        public void Dibuja()
        {
            for (int i=0; i < _engine.RootNode.count();i++)
            {
                if (_engine.RootNode.model(i) is Sphere)
                {
                    Sphere s = _engine.RootNode.model(i) as Sphere;
                    s.EulerRotation += new Vector3d(0.2, .2, .2);
                }
            }
            _engine.DrawScene();
        }

        private void glControl1_Load(object sender, EventArgs e)
        {
            // Set before Init so Resize and Paint run from now on.
            loaded = true;
            Init();
        }

        private void glControl1_Resize(object sender, EventArgs e)
        {
            if (!loaded) return;
            // Keeps the engine viewport the same size as the control after the window is resized
            // or maximised.
            _engine.Viewport.Resize(glControl1.Width, glControl1.Height);
        }

        private void glControl1_Paint(object sender, PaintEventArgs e)
        {
            if (!loaded) return;
            Dibuja();
            // Presents the back buffer that DrawScene rendered into.
            glControl1.SwapBuffers();
        }


        private void glControl1_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyData includes modifier bits, so Shift+Q or Ctrl+Z match no case.
            switch (e.KeyData)
            {
                case Keys.Q: 
                    _engine.EventsManager.KeyParalaxEvent(1);
                    break;
                case Keys.A:
                    _engine.EventsManager.KeyParalaxEvent(-1);
                    break;
                case Keys.Z:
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
                case Keys.W:
                    // The mode flag is set even if TryWiiMote failed and showed its message box.
                    TryWiiMote();
                    _wii1Punto = true;
                    _wii2Puntos = false;
                    _wiiAcelerometer = false;
                    break;
                case Keys.E:
                    TryWiiMote();
                    _wii1Punto = false;
                    _wii2Puntos = true;
                    _wiiAcelerometer = false;
                    break;
                case Keys.R:
                    TryWiiMote();
                    _wii1Punto = false;
                    _wii2Puntos = false;
                    _wiiAcelerometer = true;
                    break;
            }
        }

        /// <summary>
        /// Drops any earlier device before making a new one. It then connects, requests IR plus
        /// accelerometer reports in continuous mode, lights LED 1 and subscribes to state changes.
        /// Any exception along the way ends in a message box instead of leaving the handler.
        /// </summary>
        protected void TryWiiMote()
        {
            if (_wmDevice != null) _wmDevice.Disconnect();
            try
            {
                _wmDevice = new Wiimote();
                _wmDevice.Connect();
                _wmDevice.SetReportType(InputReport.IRAccel, true);
                _wmDevice.SetLEDs(true, false, false, false);
                _wmDevice.WiimoteChanged += new EventHandler<WiimoteChangedEventArgs>(WmOnWiimoteChanged);

            }
            catch (Exception e)
            {
                MessageBox.Show("Cannot find a wii remote: " + e.Message);
            }

        }

        private void WmOnWiimoteChanged(Object sender, WiimoteChangedEventArgs args)
        {
            UpdateState(args);
        }

        private delegate void UpdateWiimoteStateDelegate(WiimoteChangedEventArgs args);
        public void UpdateState(WiimoteChangedEventArgs args)
        {
            // Invoke back onto the control
            UpdateWiimoteStateDelegate dlg = new UpdateWiimoteStateDelegate(UpdateWiimoteChanged);
            // BeginInvoke returns at once, so the Wiimote's event thread is not blocked; the
            // update then runs on the form's thread alongside Paint.
            this.BeginInvoke(dlg, new object[] { args });
            
        }

        private void UpdateWiimoteChanged(WiimoteChangedEventArgs args)
        {
            WiimoteState ws = args.WiimoteState;
            // Both tracking modes share WiiObserverTracking, which checks the flags again to
            // choose one or two points.
            if (_wii1Punto || _wii2Puntos)
            {
                WiiObserverTracking(ws);
            }
            if (_wiiAcelerometer)
            {
                WiiRotation(ws);
            }
        }

        /// <summary>
        /// Reads the four IR sensors in order. The first found goes to wiiPixel1, and each later
        /// found one overwrites wiiPixel2, so with sensors 0, 1 and 3 found, wiiPixel2 ends as
        /// sensor 3. Then it moves the observer from one or two points.
        /// </summary>
        private void WiiObserverTracking(WiimoteState ws)
        {
            bool pixelSetted = false;
            bool pixel2Setted = false;

            // Primero conseguimos las posiciones de los wiiPixels1 i 2
            if (ws.IRState.IRSensors[0].Found)
            {
                // Recentres the raw position on (512, 384) and flips Y so up is positive: raw
                // (612, 284) becomes (100, 100).
                wiiPixel1.X = ws.IRState.IRSensors[0].RawPosition.X - 512;
                wiiPixel1.Y = -ws.IRState.IRSensors[0].RawPosition.Y + 384;
                pixelSetted = true;
            }
            if (ws.IRState.IRSensors[1].Found)
            {
                if (pixelSetted)
                {
                    wiiPixel2.X = ws.IRState.IRSensors[1].RawPosition.X - 512;
                    wiiPixel2.Y = -ws.IRState.IRSensors[1].RawPosition.Y + 384;
                    pixel2Setted = true;
                }
                else
                {
                    wiiPixel1.X = ws.IRState.IRSensors[1].RawPosition.X - 512;
                    wiiPixel1.Y = -ws.IRState.IRSensors[1].RawPosition.Y + 384;
                    pixelSetted = true;
                }
            }
            if (ws.IRState.IRSensors[2].Found)
            {
                if (pixelSetted)
                {
                    wiiPixel2.X = ws.IRState.IRSensors[2].RawPosition.X - 512;
                    wiiPixel2.Y = -ws.IRState.IRSensors[2].RawPosition.Y + 384;
                    pixel2Setted = true;
                }
                else
                {
                    wiiPixel1.X = ws.IRState.IRSensors[2].RawPosition.X - 512;
                    wiiPixel1.Y = -ws.IRState.IRSensors[2].RawPosition.Y + 384;
                    pixelSetted = true;
                }
            }
            if (ws.IRState.IRSensors[3].Found)
            {
                if (pixelSetted)
                {
                    wiiPixel2.X = ws.IRState.IRSensors[3].RawPosition.X - 512;
                    wiiPixel2.Y = -ws.IRState.IRSensors[3].RawPosition.Y + 384;
                    pixel2Setted = true;
                }
                else
                {
                    wiiPixel1.X = ws.IRState.IRSensors[3].RawPosition.X - 512;
                    wiiPixel1.Y = -ws.IRState.IRSensors[3].RawPosition.Y + 384;
                    pixelSetted = true;
                }
            }

            // One point keeps the current depth and places X and Y by similar triangles. With Z =
            // 400 and x = 100, X = -400 · 100 / 927.1 ≈ -43.1.
            if (pixelSetted && _wii1Punto)
            {
                // Starts from a copy of the current position so Z survives in one-point mode.
                Vector3d pos = new Vector3d(_engine.Observer.Position);
                pos.X = - pos.Z * (wiiPixel1.X / wiiPixelFocal);
                pos.Y = - pos.Z * (wiiPixel1.Y / wiiPixelFocal);
                _engine.Observer.Position = pos;
            }
            // Two points give depth from their apparent spacing, Z = focal · 60 / distance: a
            // spacing of 139.06 pixels gives about 927.1 · 60 / 139.06 ≈ 400. X and Y then come
            // from the midpoint, the same way as in one-point mode.
            if (pixelSetted && pixel2Setted && _wii2Puntos)
            {
                Vector3d pos = new Vector3d(_engine.Observer.Position);
                pos.Z = wiiPixelFocal * ledDistance /Math.Sqrt(Math.Pow(wiiPixel2.X - wiiPixel1.X, 2) + Math.Pow(wiiPixel2.Y - wiiPixel1.Y, 2));
                pos.X = -pos.Z * ((wiiPixel2.X + wiiPixel1.X) / (2 * wiiPixelFocal));
                pos.Y = -pos.Z * ((wiiPixel2.Y + wiiPixel1.Y) / (2 * wiiPixelFocal));
                _engine.Observer.Position = pos;

                // Vector3d is a struct, so this is a copy; it is edited and assigned back to take
                // effect.
                Vector3d horizontal = _engine.Observer.Horizontal;
                horizontal.X = (wiiPixel2.X - wiiPixel1.X) / Math.Sqrt(Math.Pow(wiiPixel2.X - wiiPixel1.X, 2) + Math.Pow(wiiPixel2.Y - wiiPixel1.Y, 2));
                horizontal.Y = (wiiPixel2.Y - wiiPixel1.Y) / Math.Sqrt(Math.Pow(wiiPixel2.X - wiiPixel1.X, 2) + Math.Pow(wiiPixel2.Y - wiiPixel1.Y, 2));
                // Flips the direction so it always runs from the point with smaller camera X to
                // the larger, whichever sensor order they came in.
                if (wiiPixel1.X > wiiPixel2.X)
                {
                    horizontal.X = -horizontal.X;
                    horizontal.Y = -horizontal.Y;
                }
                // Keeps the horizontal axis in the screen plane before normalising.
                horizontal.Z = 0;
                horizontal.Normalize();
                _engine.Observer.Horizontal = horizontal;
            }

        }

        /// <summary>
        /// Turns accelerometer X and Y into target angles of -90 times the reading, so 0.5 gives
        /// -45. Each report then moves the node a twentieth of the way there: from 0 that is -2.25.
        /// This smooths noisy readings, and the Y angle is left unchanged.
        /// </summary>
        private void WiiRotation(WiimoteState ws)
        {
            Vector3d rotation = new Vector3d(_node.EulerRotation.X, _node.EulerRotation.Y, _node.EulerRotation.Z);
            rotation.X = -180f * ws.AccelState.Values.Y / 2;
            rotation.Z = -180f * ws.AccelState.Values.X / 2;
            _node.EulerRotation += new Vector3d((rotation.X - _node.EulerRotation.X) / 20, 0, (rotation.Z - _node.EulerRotation.Z) / 20);
        }

        protected void SetLabelZoom( double d)
        {
            // Shows the value with its prefix, for example "Zoom: 1.25".
            toolStripStatusZoom.Text = "Zoom: " + d;
        }

        public void SetSecondsPerFrame( TimeSpan spf )
        {
            _spf = spf;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The label refreshes every 500 ms from the last reported frame time: 20 ms shows 50
            // FPS. The positive-tick check skips the division while no time has been set.
            if (_spf.Ticks > 0)
                toolStripStatusFPS.Text = "FPS: " + (1000 / _spf.TotalMilliseconds).ToString();
        }

        /// <summary>
        /// Only mono mode uses a single eye. There each press cycles left, right, centre, then back
        /// to left; in other modes it does nothing.
        /// </summary>
        private void SwapEye()
        {
            if (_engine.VisionMode is MonoMode)
            {
                if (_engine.Observer.ActiveEye == EActiveEye.LeftEye)
                    _engine.Observer.ActiveEye = EActiveEye.RightEye;
                else if (_engine.Observer.ActiveEye == EActiveEye.RightEye)
                    _engine.Observer.ActiveEye = EActiveEye.CenterEye;
                else
                    _engine.Observer.ActiveEye = EActiveEye.LeftEye;
            }
        }

        private void IncreaseParalax()
        {
            _engine.EventsManager.KeyParalaxEvent( 1 );
        }

        private void DecreaseParalax()
        {
            _engine.EventsManager.KeyParalaxEvent( -1 );
        }

        private void IncreaseZoom()
        {
            // Steps of 0.25, with the label refreshed to the new value.
            _engine.Viewport.Zoom += 0.25;
            SetLabelZoom(_engine.Viewport.Zoom);
        }

        private void DecreaseZoom()
        {
            _engine.Viewport.Zoom -= 0.25;
            SetLabelZoom(_engine.Viewport.Zoom);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the Wiimote before the designer components and the base form are disposed.
            if (disposing && _wmDevice != null) _wmDevice.Disconnect();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrackingWiimote));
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
            this.glControl1 = new GLControl(new OpenTK.Graphics.GraphicsMode(new OpenTK.Graphics.ColorFormat(24), 24, 8, 0, new OpenTK.Graphics.ColorFormat(64), 2, true));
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
            this.toolStripStatusZoom.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top)
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right)
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.toolStripStatusZoom.Name = "toolStripStatusZoom";
            this.toolStripStatusZoom.Size = new System.Drawing.Size(49, 19);
            this.toolStripStatusZoom.Text = "Zoom: ";
            this.toolStripStatusZoom.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusX
            // 
            this.toolStripStatusX.AutoSize = false;
            this.toolStripStatusX.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top)
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right)
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.toolStripStatusX.Name = "toolStripStatusX";
            this.toolStripStatusX.Size = new System.Drawing.Size(60, 19);
            this.toolStripStatusX.Text = "X: ";
            this.toolStripStatusX.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusY
            // 
            this.toolStripStatusY.AutoSize = false;
            this.toolStripStatusY.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top)
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right)
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.toolStripStatusY.Name = "toolStripStatusY";
            this.toolStripStatusY.Size = new System.Drawing.Size(60, 19);
            this.toolStripStatusY.Text = "Y: ";
            this.toolStripStatusY.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusZ
            // 
            this.toolStripStatusZ.AutoSize = false;
            this.toolStripStatusZ.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top)
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right)
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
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
            this.glControl1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.glControl1.Location = new System.Drawing.Point(0, 12);
            this.glControl1.Name = "glControl1";
            this.glControl1.Size = new System.Drawing.Size(1016, 697);
            this.glControl1.TabIndex = 0;
            this.glControl1.VSync = false;
            this.glControl1.Load += new System.EventHandler(this.glControl1_Load);
            this.glControl1.Paint += new System.Windows.Forms.PaintEventHandler(this.glControl1_Paint);
            this.glControl1.Resize += new System.EventHandler(this.glControl1_Resize);
            this.glControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.glControl1_KeyDown);
            // 
            // TrackingWiimote
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.ClientSize = new System.Drawing.Size(1016, 734);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.glControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "TrackingWiimote";
            this.Text = "GLSV engine ";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Declared here but assigned twice, first by InitializeComponent and then by
        /// initializeGLControlContext.
        /// </summary>
        private GLControl glControl1;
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
    }
}
