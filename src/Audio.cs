/*
 * Drives a stereoscopic demo window: a GL control hosts the engine, and each Paint calls Dibuja to
 * move the observer, audio listener and scene-two sprites, then draws and swaps buffers. Mouse
 * handlers pass a shared MouseState to the engine's events manager and write the corrected window
 * coordinates back into it. Key presses switch vision modes, parallax, volume and listener source,
 * and reload scenes with F1 or F2. Init must run first, from the control's Load event, because
 * every other handler uses the engine it creates; the loaded flag keeps Paint and Resize out until
 * then.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GLSV;
using OpenTK;


namespace GLSVengine
{
    public partial class Audio : Form
    {
        #region Miembros
        /// <summary>Miembro que apunta al engine.</summary>
        private GLSV.GLSV _engine;
        private bool loaded = false;

        /// <summary>
        /// Pixel size of the physical display, handed to SetViewportParams together with the
        /// control's current size.
        /// </summary>
        private int DISPLAY_WIDTH_PX = 1680; //0.3465m
        private int DISPLAY_HEIGHT_PX = 1050; //0.2165m
        /// <summary>
        /// Physical display size, observer distance, interaxial separation and near/far planes,
        /// passed unchanged to the engine's observer and display setup in Init.
        /// </summary>
        private double DISPLAY_WIDTH_MM = 260;
        private double DISPLAY_HEIGHT_MM = 160;
        private double INTERAXIAL_MM = 60;
        private double OBSERVER_Z = 400;
        private double NEAR_MM = 10;
        private double FAR_MM = 1000;

        /// <summary>Tiempo que más recientemente tardó en producirse un fotograma.</summary>
        private TimeSpan _spf;

        /// <summary>
        /// Volume given to the first 3D sound on H and G, changed by 0.1 per press; nothing here
        /// bounds it before it reaches AjustVolume.
        /// </summary>
        private float volume = 1;

        /// <summary>
        /// Dibuja overwrites all three components every frame, so the value set in Init only holds
        /// until the first frame is drawn.
        /// </summary>
        private Vector3d posicion;

        /// <summary>
        /// Angle in degrees, advanced by 0.2 per frame; it sets the observer's X sweep.
        /// </summary>
        private double angle;

        /// <summary>Objeto que almacena el estado del puntero del ratón. Permite gestionar los eventos.</summary>
        private GLSV.MouseState _mouse = new GLSV.MouseState();

        /// <summary>
        /// Guards every use of saberNode, tieNode and vaderNode, which only exist once LoadScene2
        /// has run.
        /// </summary>
        private Boolean scene2Loaded = false;
        /// <summary>
        /// When true the 3D audio listener follows the observer; when false it follows the 3D
        /// pointer. L toggles it.
        /// </summary>
        private Boolean _changeListener = true;

        GLSV.Node saberNode;
        GLSV.Node tieNode;
        GLSV.Node vaderNode;
        /// <summary>
        /// Set by T and cleared in Dibuja once the tie node has crossed X = 2500; while set, the
        /// tie node and its sound advance each frame.
        /// </summary>
        private Boolean tie = false;

        #endregion

        public Audio()
        {
            InitializeComponent();

            //fix the GLControl context thing
            initializeGLControlContext();

            // Placeholder only; SetLabelZoom replaces it with "Zoom: " and the value after the
            // first wheel event.
            toolStripStatusZoom.Text = "1.0";
        }

        /// <summary>
        /// Replaces the designer-created GL control with one built from an explicit GraphicsMode:
        /// 24-bit colour, 24-bit depth, 8-bit stencil, no multisampling, 64-bit accumulation, two
        /// buffers and stereo enabled. The old instance's event wiring goes with it, so every
        /// handler is reattached here, and the control must be added back to Controls to appear.
        /// </summary>
        private void initializeGLControlContext()
        {
            Controls.Remove(glControl1);
            glControl1.Dispose();
            glControl1 = new OpenTK.GLControl(new OpenTK.Graphics.GraphicsMode(new OpenTK.Graphics.ColorFormat(24), 24, 8, 0, new OpenTK.Graphics.ColorFormat(64), 2, true));
            glControl1.Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right);
            glControl1.BackColor = Color.Black;
            glControl1.Location = new System.Drawing.Point(0, 0);
            glControl1.Name = "glControl1";
            glControl1.Size = new System.Drawing.Size(1016, 707);
            glControl1.TabIndex = 0;
            glControl1.VSync = false;
            glControl1.Load += new System.EventHandler(this.glControl1_Load);
            glControl1.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.glControl1_MouseWheel);
            glControl1.MouseLeave += new System.EventHandler(this.glControl1_MouseLeave);
            glControl1.Paint += new System.Windows.Forms.PaintEventHandler(this.glControl1_Paint);
            glControl1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.glControl1_MouseMove);
            glControl1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.glControl1_MouseDown);
            glControl1.Resize += new System.EventHandler(this.glControl1_Resize);
            glControl1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.glControl1_MouseUp);
            glControl1.MouseEnter += new System.EventHandler(this.glControl1_MouseEnter);
            glControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(glControl1_KeyDown);
            Controls.Add(glControl1);
        }
        /// <summary>Inicializa el engine.</summary>

        public void Init()
        {
            // Order matters: observer, display and viewport are set before the vision mode and
            // before LoadScene, which adds objects and the 3D pointer to this engine.
            _engine = new GLSV.GLSV();
            _engine.SetObserverParams(new Vector3d(0, 0, OBSERVER_Z), new Vector3d(1, 0, 0), INTERAXIAL_MM, NEAR_MM, FAR_MM);
            _engine.SetDisplayParams(new Vector3d(0, 0, 0), new Vector3d(1, 0, 0), new Vector3d(0, 0, 1), DISPLAY_WIDTH_MM, DISPLAY_HEIGHT_MM);
            _engine.SetViewportParams(glControl1.Width, glControl1.Height, DISPLAY_WIDTH_PX, DISPLAY_HEIGHT_PX);
            _engine.VisionMode = new GLSV.MonoMode();

            angle = 0;

            posicion = new Vector3d(500, 0, 400);

            LoadScene();
        }

        /// <summary>
        /// Scene one: background music and a 1680 by 1050 picture placed behind the display plane
        /// at Z = -50.
        /// </summary>
        public void LoadScene()
        {
            _engine.SetPointer3D();

            // Releases whatever 2D track was loaded before, so reloading the scene does not leave
            // a previous track attached.
            _engine.Audio2D.Destroy();

            String soundPath = Application.StartupPath;

            soundPath += "\\..\\..\\..\\..\\resources\\sounds\\Icarus.mp3";

            _engine.Audio2D.Load(soundPath);

            _engine.Audio2D.Play(GLSV.Loops.LOOP_OFF);

            _engine.Audio2D.Volume = 100;


            // A fresh MouseState keeps button or wheel flags from the previous scene out of the
            // next mouse event.
            _mouse = new GLSV.MouseState();

            String picturePath = Application.StartupPath;
            picturePath += "\\..\\..\\..\\..\\resources\\pictures\\shanghai.jpg";

            Texture pictureTex = new Texture(picturePath, new Vector3d(0, 0, -50), new Vector3d(1, 0, 0), new Vector3d(0, 0, 1), new Vector2d(1680, 1050), true, 0);

            _engine.AddSceneObject(pictureTex);
        }

        /// <summary>
        /// Scene two: a backdrop, three transparent sprites on their own nodes and three 3D sounds.
        /// F2 clears the root node before calling this, and scene2Loaded is already true, so the
        /// next Dibuja starts moving these nodes.
        /// </summary>
        public void LoadScene2()
        {
            _engine.Audio2D.Destroy();

            _engine.SetPointer3D();
            _engine.Pointer3D.Hide();

            _mouse = new GLSV.MouseState();

            string deathStarPath = Application.StartupPath;
            deathStarPath += "\\..\\..\\..\\..\\resources\\pictures\\Death-Star.jpg";

            Texture _deathStarModel = new Texture(deathStarPath, new Vector3d(0, 0, -50), new Vector3d(1, 0, 0), new Vector3d(0, 0, 1), new Vector2d(1680, 1050), true, 0);
            _engine.AddSceneObject(_deathStarModel);

            string tiePath = Application.StartupPath;
            tiePath += "\\..\\..\\..\\..\\resources\\pictures\\tie.png";

            Texture _tieModel = new Texture(tiePath, new Vector3d(0, 0, 0), new Vector3d(1, 0, 0), new Vector3d(0, 0, 1), new Vector2d(200, 200), true, 0);
            _tieModel.IsTransparent = true;


            // The tie node starts far to the left at X = -1000; T resets it there and Dibuja moves
            // it right.
            tieNode = new GLSV.Node("tieNode", new Vector3d(-1000, 200, -40), new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), 0, new List<Model>(), _engine);

            tieNode.attachModel(_tieModel);
            _engine.AddSceneObject(tieNode);

            string vaderPath = Application.StartupPath;
            vaderPath += "\\..\\..\\..\\..\\resources\\pictures\\darthvader.png";

            Texture _vaderModel = new Texture(vaderPath, new Vector3d(0, 0, 0), new Vector3d(1, 0, 0), new Vector3d(0, 0, 1), new Vector2d(600, 400), true, 0);
            _vaderModel.IsTransparent = true;


            vaderNode = new GLSV.Node("tieNode", new Vector3d(0, 0, -25), new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), 0, new List<Model>(), _engine);

            vaderNode.attachModel(_vaderModel);
            _engine.AddSceneObject(vaderNode);

            string saberPath = Application.StartupPath;
            saberPath += "\\..\\..\\..\\..\\resources\\pictures\\lightsaber.png";

            Texture _saberModel = new Texture(saberPath, new Vector3d(0, 0, 0), new Vector3d(1, 0, 0), new Vector3d(0, 0, 1), new Vector2d(200, 200), true, 0);
            _saberModel.IsTransparent = true;

            // Scale starts at zero, so the saber is invisible at first; Dibuja grows it by 0.1 per
            // frame until its X scale is no longer below 1.
            saberNode = new GLSV.Node("saberNode", new Vector3d(0, 0, -25), new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), 0, new List<Model>(), _engine);

            saberNode.attachModel(_saberModel);

            _engine.AddSceneObject(saberNode);

            string soundPathSaber = Application.StartupPath;
            soundPathSaber += "\\..\\..\\..\\..\\resources\\sounds\\litesabr.wav";


            // The ListSounds indices used below, in Dibuja and in the key handler rely on the
            // order of these three AddSound calls: saber, tie, then idle.
            _engine.Audio3D.AddSound(new Vector3d(0, 0, 0), soundPathSaber, 1);



            string soundPathTie = Application.StartupPath;
            soundPathTie += "\\..\\..\\..\\..\\resources\\sounds\\tie.wav";


            _engine.Audio3D.AddSound(new Vector3d(-100, 0, 0), soundPathTie, 2);

            string soundPathTieoff = Application.StartupPath;
            soundPathTieoff += "\\..\\..\\..\\..\\resources\\sounds\\idle.wav";

            _engine.Audio3D.AddSound(new Vector3d(0, 0, 0), soundPathTieoff, 3);

            _engine.Audio3D.ListSounds[0].Play(GLSV.Loops.LOOP_FOREVER);

            _engine.Audio3D.ListSounds[2].Play(GLSV.Loops.LOOP_OFF);


        }

        /// <summary>
        /// Runs once per Paint: it updates the observer, points the 3D listener, animates scene-two
        /// nodes and then draws, so every change made here shows in the same frame.
        /// </summary>
        public void Dibuja()
        {

            angle += 0.2;

            // The observer sweeps along X between -10 and 10 at a fixed Y and Z; for example angle
            // 0 gives X = 10 and angle 90 gives X = 0, and one full sweep takes 1800 frames.
            posicion.X = 10 * Math.Cos(angle * Math.PI / 180);

            posicion.Y = 1;
            posicion.Z = 10;

            _engine.Observer.Position = new Vector3d(posicion);

            // Skipped while no 3D sounds exist, as in scene one.
            if (_engine.Audio3D.ListSounds.Count > 0)
            {
                // Up is Horizontal crossed with the reversed display normal, and forward is up
                // crossed with Horizontal. For example, Horizontal (1,0,0) and a
                // Perpendicular of (0,0,1) give up (0,1,0) and forward (0,0,-1).
                Vector3d listenerUp = Vector3d.Cross(_engine.Observer.Horizontal, -_engine.Display.Perpendicular);
                listenerUp.Normalize();

                Vector3d listenerForward = Vector3d.Cross(listenerUp, _engine.Observer.Horizontal);
                listenerForward.Normalize();


                if (_changeListener)
                    _engine.Audio3D.SetListener(_engine.Observer.Position, listenerForward, listenerUp);
                else
                {
                    _engine.Audio3D.SetListener(_engine.Pointer3D.Position, listenerForward, listenerUp);
                }

            }





            if (scene2Loaded)
            {
                // The saber sits just below and right of the 3D pointer, and the idle sound is
                // moved to it so that sound tracks the pointer.
                saberNode.Position = new Vector3d(_engine.Pointer3D.Position.X + 10, _engine.Pointer3D.Position.Y - 50, _engine.Pointer3D.Position.Z - 1);
                _engine.Audio3D.ListSounds[2].setPosition(saberNode.Position);
                // Vader mirrors the pointer through the origin in X and Y and keeps its own Z; a
                // pointer at (30, -20) puts it at (-30, 20).
                vaderNode.Position = new Vector3d(_engine.Pointer3D.Position.X * -1, _engine.Pointer3D.Position.Y * -1, vaderNode.Position.Z);

                if (saberNode.Scale.X < 1) saberNode.Scale += new Vector3d(0.1, 0.1, 0.1);
                if (tie)
                {
                    // Each frame the tie moves 12 right and 2 down, and its scale grows 0.01 in X
                    // and Y. From X = -1000 it passes 2500 after 292 frames, at X = 2504, with
                    // scale rising from 0.2 to about 3.12.
                    tieNode.Position += new Vector3d(12, -2, 0.00001);
                    tieNode.Center = tieNode.Position;
                    tieNode.Scale += new Vector3d(0.01, 0.01, 0);
                    Vector3d posSound = _engine.Audio3D.ListSounds[1].getPosition();
                    // The tie sound moves 0.7 in X and 0.2 in Z per frame, so over those 292
                    // frames it goes from X = -100 to about 104 and from Z = -20 to about 38.
                    _engine.Audio3D.ListSounds[1].setPosition(new Vector3d(posSound.X + 0.7, posSound.Y, posSound.Z + 0.2));
                    if (tieNode.Position.X > 2500) tie = false;
                }

            }


            // Draws with the state updated above; glControl1_Paint swaps buffers afterwards.
            _engine.DrawScene();

        }

        private void glControl1_MouseEnter(object sender, EventArgs e)
        {
            Cursor.Hide();
        }

        private void glControl1_MouseLeave(object sender, EventArgs e)
        {
            // Hides the 3D pointer when the mouse leaves and restores the system cursor hidden on
            // enter.
            _engine.Pointer3D.Hide();
            Cursor.Show();
        }

        //--------------------------------------
        /// <summary>Evento que controla el giro del ratón.</summary>
        //--------------------------------------
        private void glControl1_MouseWheel(object sender, MouseEventArgs e)
        {
            // WheelRolling is set only for the duration of the engine call, so later move or
            // button events are not read as wheel input.
            _mouse.WheelRolling = true;
            _mouse.Wheel = e.Delta;
            _mouse.WinCoord = new Vector2d(e.Location.X, e.Location.Y);
            // The engine returns corrected window coordinates, which replace the raw ones in the
            // shared state.
            _mouse.WinCoord = _engine.EventsManager.MouseEvent(_mouse);
            _mouse.WheelRolling = false;

            // Moves the system cursor to the corrected point, rounded to whole pixels, so it
            // matches the engine's pointer.
            Cursor.Position = glControl1.PointToScreen(new Point((int)Math.Round(_mouse.WinCoord.X, 0), (int)Math.Round(_mouse.WinCoord.Y, 0)));


            SetLabelZoom(_engine.Viewport.Zoom);
            SetLabelMousePosition(_engine.Pointer3D.CoordOpenGl);
        }

        //--------------------------------------
        /// <summary>Evento que controla el movimiento del ratón.</summary>
        //--------------------------------------
        private void glControl1_MouseMove(object sender, MouseEventArgs e)
        {
            // Same pattern as the wheel: flag set, coordinates passed in, corrected coordinates
            // stored, flag cleared.
            _mouse.Movement = true;
            _mouse.WinCoord = new Vector2d(e.Location.X, e.Location.Y);
            _mouse.WinCoord = _engine.EventsManager.MouseEvent(_mouse);
            _mouse.Movement = false;
            SetLabelMousePosition(_engine.Pointer3D.CoordOpenGl);
        }

        private void glControl1_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the right button is tracked; ButtonRight stays true from press to release, so
            // moves in between carry it.
            if (e.Button == MouseButtons.Right)
            {
                _mouse.ButtonRight = true;
                _mouse.WinCoord = new Vector2d(e.Location.X, e.Location.Y);
                _mouse.WinCoord = _engine.EventsManager.MouseEvent(_mouse);
            }
        }

        private void glControl1_MouseUp(object sender, MouseEventArgs e)
        {

            if (e.Button == MouseButtons.Right)
            {
                _mouse.ButtonRight = false;
                _mouse.WinCoord = new Vector2d(e.Location.X, e.Location.Y);
                _mouse.WinCoord = _engine.EventsManager.MouseEvent(_mouse);
            }

        }
        protected void SetLabelMousePosition(Vector3d p)
        {
            // Coordinates are rounded to two decimals for display.
            toolStripStatusX.Text = "X: " + Math.Round(p.X, 2);
            toolStripStatusY.Text = "Y: " + Math.Round(p.Y, 2);
            toolStripStatusZ.Text = "Z: " + Math.Round(p.Z, 2);
        }

        //--------------------------------------
        /// <summary>Evento de control de teclas.</summary>
        //--------------------------------------
        private void glControl1_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyData includes modifier keys, so Shift or Ctrl with a letter matches none of these
            // cases.
            switch (e.KeyData)
            {
                case Keys.Q:
                    _engine.EventsManager.KeyParalaxEvent(1);
                    break;

                case Keys.A:
                    _engine.EventsManager.KeyParalaxEvent(-1);
                    break;

                case Keys.Z:
                    // Each mode key creates a new mode object and replaces the current one.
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
                    SwapEye();
                    break;
                case Keys.H:
                    volume += 0.1f;
                    if (_engine.Audio3D.ListSounds.Count > 0)
                        _engine.Audio3D.ListSounds[0].AjustVolume(volume);
                    break;
                case Keys.G:
                    volume -= 0.1f;
                    if (_engine.Audio3D.ListSounds.Count > 0)
                        _engine.Audio3D.ListSounds[0].AjustVolume(volume);
                    break;
                case Keys.E:
                    _engine.Audio2D.Destroy();
                    break;
                case Keys.L:
                    if (_changeListener)
                        _changeListener = false;
                    else
                        _changeListener = true;
                    break;
                case Keys.F1:

                    // Clearing the root node and the 3D sounds before loading keeps the two scenes'
                    // objects from piling up and scene two's sounds from playing on in scene one.
                    _engine.RootNode.clear();
                    _engine.Audio3D.Destroy();

                    scene2Loaded = false;

                    LoadScene();

                    break;
                case Keys.F2:

                    _engine.RootNode.clear();

                    scene2Loaded = true;

                    LoadScene2();


                    break;

                case Keys.T:
                    if (scene2Loaded)
                    {
                        // Puts the tie back at its start position with scale 0.2, moves its sound
                        // back, and starts the looping tie sound; it does nothing before scene two
                        // is loaded.
                        tieNode.Position = new Vector3d(-1000, 200, -40);
                        tieNode.Center = tieNode.Position;
                        tieNode.Scale = new Vector3d(0.2, 0.2, 0.2);

                        tie = true;
                        _engine.Audio3D.ListSounds[1].setPosition(new Vector3d(-100, 0, -20));
                        _engine.Audio3D.ListSounds[1].Play(GLSV.Loops.LOOP_FOREVER);
                    }

                    break;

                case Keys.D:
                    break;

                case Keys.F:
                    break;
                case Keys.I:
                    break;
                case Keys.J:
                    break;
                case Keys.K:
                    break;
                case Keys.O:
                    break;

                case Keys.P:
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

        protected void SetLabelZoom(double d)
        {
            toolStripStatusZoom.Text = "Zoom: " + d;
        }

        /// <summary>
        /// Stores the latest frame duration, which timer1_Tick turns into frames per second.
        /// </summary>
        public void SetSecondsPerFrame(TimeSpan spf)
        {
            _spf = spf;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Runs every 500 ms; a 16 ms frame shows 62.5. While no frame time is set, the label
            // keeps its text.
            if (_spf.Ticks > 0)
                toolStripStatusFPS.Text = "FPS: " + (1000.0 / _spf.TotalMilliseconds);
        }

        /// <summary>
        /// Swaps the active eye only in mono mode; any eye value other than left or right becomes
        /// left.
        /// </summary>
        private void SwapEye()
        {
            if (_engine.VisionMode is MonoMode)
            {
                if (_engine.Observer.ActiveEye == GLSV.EActiveEye.LeftEye)
                    _engine.Observer.ActiveEye = GLSV.EActiveEye.RightEye;
                else if (_engine.Observer.ActiveEye == GLSV.EActiveEye.RightEye)
                    _engine.Observer.ActiveEye = GLSV.EActiveEye.LeftEye;
                else
                    _engine.Observer.ActiveEye = GLSV.EActiveEye.LeftEye;
            }
        }

        #region funciones de prueba

        private void IncreaseParalax()
        {
            _engine.EventsManager.KeyParalaxEvent(1);
        }

        private void DecreaseParalax()
        {
            _engine.EventsManager.KeyParalaxEvent(-1);
        }

        /// <summary>
        /// Steps the viewport zoom by 0.25 and refreshes the status label.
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

        #endregion


        /// <summary>
        /// The flag is set before Init so Paint and Resize can use the engine from here on.
        /// </summary>
        private void glControl1_Load(object sender, EventArgs e)
        {
            loaded = true;
            Init();
        }

        private void glControl1_Paint(object sender, PaintEventArgs e)
        {
            // Paint can arrive before Load has created the engine, so it is ignored until then.
            if (!loaded)
                return;
            Dibuja();
            glControl1.SwapBuffers();
        }

        private void glControl1_Resize(object sender, EventArgs e)
        {
            if (!loaded)
                return;
            // Keeps the engine's viewport in step with the control's new pixel size.
            _engine.Viewport.Resize(glControl1.Width, glControl1.Height);
        }
    }
}
