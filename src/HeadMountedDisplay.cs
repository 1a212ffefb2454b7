/*
 * Shows a textured solar-system scene in stereo through the GLSV engine and turns the virtual
 * display with head orientation read from an InertiaCube2 over VRPN. The constructor swaps in a
 * new GLControl whose Load event calls Init. Init sets up the observer, display and viewport,
 * registers the tracker, takes a reset reading and builds the scene, and the loaded flag keeps
 * Resize, Paint and DoubleClick idle until then. Each Paint runs Dibuja, which advances the planet
 * rotations, polls the tracker so the display axes follow the head relative to the reset pose,
 * draws, and swaps buffers. Keys switch vision mode, eye, zoom, parallax and observer position.
 */
using GLSV;
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using VRPNClassLib;

namespace GLSVengine
{
    /// <summary>
    /// This is an example of a Head-Mounted Display, implemented by using a normal display and tracking the
    /// head with an InertiaCube2. 
    /// In our case, tracking the head is only tracking the orientation of the observer.
    /// </summary>
    public partial class HeadMountedDisplay : Form
    {
        //Display physical parameters.
        private const int DISPLAY_WIDTH_PX = 800;
        /// <summary>
        /// The physical size below has the same 4:3 shape as this 800x600 pixel size (1422/1067 ≈
        /// 800/600 ≈ 1.333), about 1.78 mm per pixel across, so a change to one pair should keep
        /// the other in proportion.
        /// </summary>
        private const int DISPLAY_HEIGHT_PX = 600;
        private const double DISPLAY_WIDTH_MM = 1422.0f;
        private const double DISPLAY_HEIGHT_MM = 1067.0f;

        //Observer physical parameters.
        private double INTERAXIAL_MM = 60.0f;
        /// <summary>
        /// Used twice: as the observer's starting Z in Init, and as the fixed distance the display
        /// is kept in front of the observer after every head update or move.
        /// </summary>
        private double OBSERVER_Z = 2388.0;
        /// <summary>
        /// Near and far clipping distances in millimetres; the star sphere below has radius 100000,
        /// which stays inside the 150000 far distance while the observer is near the origin.
        /// </summary>
        private double NEAR_MM = 10;
        private double FAR_MM = 150000;

        /// <summary>
        /// Step in millimetres for each numeric-pad move; one press of NumPad8 takes the observer
        /// from Z 2388 to 2368.
        /// </summary>
        private double INCREMENT = 20;

        //The GLSV engine.
        private GLSV.GLSV _engine;
        //Render time per frame.
        private TimeSpan _spf;

        //Boolean to indicate when the scene is loaded.
        private bool loaded = false;

        //Light
        private Light luces2 = new Light();
        //3D objects
        private Cube cubo = new Cube();
        /// <summary>
        /// These three field objects are not placed in the scene; loadScene builds its own spheres
        /// and light is not attached there.
        /// </summary>
        private Sphere esfera = new Sphere();

        //Controller for the InertiaCube
        //The device is created
        VRPNController controllerInertia = new VRPNController("InertiaCube2@localhost");
        //The InertiaCube is created
        InertiaCube2_Tracker inertia = new InertiaCube2_Tracker(0);

        //Matrix that will store the orientation of the head.
        private double[] rotT;
        //The CI quaternions
        private Vector3d ejeX = new Vector3d(1, 0, 0);
        private Vector3d ejeY = new Vector3d(0, 1, 0);
        /// <summary>
        /// Reference axes in world space; updateTraker rotates ejeX into the new horizontal and
        /// ejeZ into the new display perpendicular.
        /// </summary>
        private Vector3d ejeZ = new Vector3d(0, 0, 1);

        /// <summary>
        /// Holds the inverse of the head pose captured at reset; Init calls resetInertia, which
        /// overwrites this before updateTraker first uses it.
        /// </summary>
        private Quaternion resetQ = new Quaternion();

        /// <summary>
        /// Constructor of the window.
        /// </summary>
        public HeadMountedDisplay()
        {
            // The designer builds a GLControl without a Load handler, so it is discarded in the
            // next call and rebuilt with one.
            InitializeComponent();
            // Without this replacement the Load event is never wired, loaded stays false, Init
            // never runs and every paint returns early.
            this.initializeGLControlContext();
        }

        /// <summary>
        /// Removes and disposes the designer control before creating the new one so only one
        /// GLControl sits in the form's Controls collection.
        /// </summary>
        private void initializeGLControlContext()
        {
            this.Controls.Remove(this.glControl1);
            this.glControl1.Dispose();
            // Same graphics mode as the designer control: 24-bit colour, 24-bit depth, 8-bit
            // stencil, a 64-bit accumulation buffer, two buffers and stereo enabled, which the
            // quad-stereo mode chosen in Init relies on.
            this.glControl1 = new OpenTK.GLControl(new OpenTK.Graphics.GraphicsMode(new ColorFormat(24), 24, 8, 0, new ColorFormat(64), 2, true));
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
            // Load is the hook that sets loaded and calls Init, so the engine is created only once
            // the GL context exists.
            this.glControl1.Load += new System.EventHandler(this.glControl1_Load);
            this.glControl1.Paint += new System.Windows.Forms.PaintEventHandler(this.glControl1_Paint);
            this.glControl1.Resize += new System.EventHandler(this.glControl1_Resize);
            this.glControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.glControl1_KeyDown);
            this.glControl1.DoubleClick += new System.EventHandler(this.glControl1_DoubleClick);

            this.Controls.Add(this.glControl1);
        }

        /// <summary>
        /// A method to init the GLSV engine. It will set all the necessary parameters of the engine.
        /// </summary>
        public void Init() //Start GLSV 
        {
            // Init must run before any engine member is used; until then _engine is null, which is
            // why the event handlers test loaded first.
            _engine = new GLSV.GLSV();

            // The observer starts 2388 mm in front of the display along +Z with (1,0,0) as its
            // horizontal, matching the display placed at the origin facing +Z on the next line.
            _engine.SetObserverParams(new Vector3d(0.0f, 0.0f, OBSERVER_Z), new Vector3d(1, 0, 0),INTERAXIAL_MM, NEAR_MM, FAR_MM);
            _engine.SetDisplayParams(new Vector3d(0, 0, 0), new Vector3d(1, 0, 0), new Vector3d(0, 0, 1), DISPLAY_WIDTH_MM, DISPLAY_HEIGHT_MM);
            // Uses the control's current pixel size, which is known here because Init runs from
            // the Load event.
            _engine.SetViewportParams(glControl1.Width, glControl1.Height, DISPLAY_WIDTH_PX, DISPLAY_HEIGHT_PX);
            _engine.SetPointer3D();
            _engine.VisionMode = new QuadStereoMode();

            //Add the device to current controller
            controllerInertia.addDevice(inertia);
            // The device must be added to the controller first, because resetInertia pumps the
            // controller and reads this device.
            this.resetInertia();

            // Built last because the scene nodes take the configured engine and the audio player
            // belongs to it.
            this.loadScene();
        }

        /// <summary>
        /// A method to create and load the scene.
        /// </summary>
        public void loadScene()
        {
            String path = Application.StartupPath;
            // Resources are found by climbing four folders up from the executable's folder, so the
            // build output must stay at that depth below the resources folder.
            path += @"\..\..\..\..\resources\sounds\DvorakSinfonia9_OSPA.mp3";
            _engine.Audio2D.Load(path);
            _engine.Audio2D.Play(Loops.LOOP_FOREVER);

            // The Id strings given here ("earth", "earthSystem", and so on) are what Dibuja
            // matches to animate each body, so renaming one here stops its motion.
            Sphere tierra = new Sphere("earth", new Vector3d(0.0f, 0.0f, 0.0f),
                100.0, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(-90.0f,0,0), new Vector3d(1.0f, 1.0f, 1.0f), Color.White,0);
            path = Application.StartupPath;
            path += @"\..\..\..\..\resources\pictures\earth.jpg";
            tierra.LoadGlTexture(path);

            Sphere luna = new Sphere("moon", new Vector3d(0.0f, 0.0f, 0.0f),
                30.0, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(-90.0f, 0, 0), new Vector3d(1.0f, 1.0f, 1.0f), Color.White,0);
            path = Application.StartupPath;
            path += @"\..\..\..\..\resources\pictures\moon.jpg";
            luna.LoadGlTexture(path);
            

            //Moon system
            Node moonSystem = new Node("moonSystem", new Vector3d(250.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), 
                new Vector3d(0, 0, 0), new Vector3d(0.8, 0.8, 0.8), 0, new List<Model>(), _engine);
            // Dibuja reads the moon as child 0 of this node, so attach order matters.
            moonSystem.attachModel(luna);
            //Earth and Moon systems
            Node earthSystem = new Node("earthSystem", new Vector3d(700.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), 
                new Vector3d(0, 0, 0), new Vector3d(0.8, 0.8, 0.8), 0, new List<Model>(), _engine);
            earthSystem.attachModel(tierra);
            // Attach order fixes the indices Dibuja uses: earth sphere at 0, moon system at 1.
            earthSystem.attachModel(moonSystem);

            Sphere venus = new Sphere("venus", new Vector3d(0.0f, 0.0f, 0.0f),
                50.0, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(-90.0f, 0, 0), new Vector3d(1.0f, 1.0f, 1.0f), Color.White,0);
            path = Application.StartupPath;
            path += @"\..\..\..\..\resources\pictures\venus.jpg";
            venus.LoadGlTexture(path);
            //Venus system
            Node venusSystem = new Node("venusSystem", new Vector3d(400.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), 
                new Vector3d(0, 0, 0), new Vector3d(0.8, 0.8, 0.8), 0, new List<Model>(), _engine);
            venusSystem.attachModel(venus);


            Sphere mercurio = new Sphere("mercury", new Vector3d(0.0f, 0.0f, 0.0f),
                40.0, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(-90.0f, 0, 0), new Vector3d(1.0f, 1.0f, 1.0f), Color.White,0);
            path = Application.StartupPath;
            path += @"\..\..\..\..\resources\pictures\mercury.jpg";
            mercurio.LoadGlTexture(path);
            //Mercury system
            Node mercurySystem = new Node("mercurySystem", new Vector3d(200.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), 
                new Vector3d(0, 0, 0), new Vector3d(0.8, 0.8, 0.8), 0, new List<Model>(), _engine);
            mercurySystem.attachModel(mercurio);

            Sphere marte = new Sphere("mars", new Vector3d(0.0f, 0.0f, 0.0f),
                80.0, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(-90.0f, 0, 0), new Vector3d(1.0f, 1.0f, 1.0f), Color.White,0);
            path = Application.StartupPath;
            path += @"\..\..\..\..\resources\pictures\mars.jpg";
            marte.LoadGlTexture(path);
            //Mars system
            Node marsSystem = new Node("marsSystem", new Vector3d(1300.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), 
                new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), 0, new List<Model>(), _engine);
            marsSystem.attachModel(marte);

            Sphere sol = new Sphere("sun", new Vector3d(0.0f, 0.0f, 0.0f),
                100.0, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(-90.0f, 0, 0), new Vector3d(1.0f, 1.0f, 1.0f), Color.White,0);
            path = Application.StartupPath;
            path += @"\..\..\..\..\resources\pictures\sun.jpg";
            sol.LoadGlTexture(path);
            Sphere espacio = new Sphere("stars", new Vector3d(0.0f, 0.0f, 0.0f),
                100000.0, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(-90.0f, 0, 0), new Vector3d(1.0f, 1.0f, 1.0f), Color.White,0);
            path = Application.StartupPath;
            path += @"\..\..\..\..\resources\pictures\stars1.jpg";
            espacio.LoadGlTexture(path);
            
            //Solar system
            Node solarSystem = new Node("solarSystem", new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), 
                new Vector3d(20, 0, 0), new Vector3d(1, 1, 1), 0, new List<Model>(), _engine);
            
            // The sun must stay the first child, because Dibuja spins solar.model(0) as the sun;
            // attaching another model first would make that cast return null and throw.
            solarSystem.attachModel(sol);
            solarSystem.attachModel(espacio);
            solarSystem.attachModel(earthSystem);
            solarSystem.attachModel(venusSystem);
            solarSystem.attachModel(mercurySystem);
            // Each planet system sits at its own X offset from the sun (Mercury 200, Venus 400,
            // Earth 700, Mars 1300), so turning a system node swings its planet around the shared
            // origin.
            solarSystem.attachModel(marsSystem);

            //Call to the engine - Load the solar system scene
            _engine.AddSceneObject(solarSystem);
            }

        /// <summary>
        /// Takes the current head orientation as the new zero; it is called once from Init and
        /// again whenever Y is pressed.
        /// </summary>
        public void resetInertia()
        {
            //VRPN frames and sends report
            this.controllerInertia.mainloop();
            //Store the quaternion in rotT
            this.rotT = this.inertia.getQuaternion();


            // InertiaCube quaternion
            Quaternion rotInertia = new Quaternion((float)this.rotT[1], (float)-this.rotT[2], (float)-this.rotT[0], (float)this.rotT[3]);
            // The component mapping must stay identical to the one in updateTraker, or the stored
            // reset pose would no longer cancel a later reading taken in the same pose.
            this.resetQ = rotInertia;
            // For a unit quaternion the conjugate is the inverse, so resetQ undoes the orientation
            // held at the moment of reset.
            this.resetQ.Conjugate();          
             

        }

        /// <summary>
        /// Called once per frame from Dibuja; it pumps VRPN, reads the latest orientation and
        /// rotates the display frame to follow it.
        /// </summary>
        public void updateTraker()
        {
            //VRPN frames and sends report
            this.controllerInertia.mainloop();
            //Store the quaternion in rotT
            this.rotT = this.inertia.getQuaternion();


            // InertiaCube quaternion
            Quaternion rotInertia = new Quaternion((float)this.rotT[1], (float)-this.rotT[2], (float)-this.rotT[0], (float)this.rotT[3]);

            // Rotated axis
            Vector3d axis;

            // Update observer horizontal vector
            axis = this.ejeX;
            // The axis is rotated by the live reading and then by the stored inverse reset pose,
            // so it reflects only the head movement since the last reset.
            axis = GLSV.RotationUtils.MultiplyQuatVec3(rotInertia, axis);
            axis = GLSV.RotationUtils.MultiplyQuatVec3(this.resetQ, axis);
            // Normalizing guards against small length drift from the two rotations before the axis
            // is handed to the engine.
            axis.Normalize();
            this._engine.Observer.Horizontal = axis;
            // Observer and display share the same horizontal so the eye separation stays parallel
            // to the screen edge.
            this._engine.Display.Horizontal = axis;

            // Update display perpendicular vector
            axis = this.ejeZ;
            axis = GLSV.RotationUtils.MultiplyQuatVec3(rotInertia, axis);
            axis = GLSV.RotationUtils.MultiplyQuatVec3(this.resetQ, axis);
            axis.Normalize();

            // Only the display perpendicular comes from ejeZ; the observer's own forward direction
            // is not set here.
            this._engine.Display.Perpendicular = axis;
            // Keeps the display OBSERVER_Z mm in front of the observer along the new
            // perpendicular; e.g. observer (0,0,2388) with perpendicular (0,0,1) puts the display
            // at (0,0,0), as Init placed it.
            this._engine.Display.Position = this._engine.Observer.Position - this._engine.Display.Perpendicular*this.OBSERVER_Z;
        }

        /// <summary>
        /// Method to draw in the main viewport using the GLSV engine.
        /// </summary>
        public void Dibuja()
        {
            // Finds the solar-system node among the engine's root children by its Id rather than
            // by index.
            for (int i = 0; i < _engine.RootNode.count(); i++)
            {
                if (_engine.RootNode.model(i).Id.Equals("solarSystem"))
                {
                    Node solar=_engine.RootNode.model(i) as Node;
                    // Relies on loadScene having attached the sun first.
                    Sphere sol = solar.model(0) as Sphere;
                    // Every frame adds a fixed step, so the speed of motion depends on how often
                    // Paint fires; after 100 frames the sun's Z angle has grown by 5.
                    sol.EulerRotation += new Vector3d(0, 0, 0.05);
                    for (int j = 0; j < solar.count(); j++)
                    {
                        if (solar.model(j).Id.Equals("earthSystem"))
                        {
                            Node earth = solar.model(j) as Node;
                            // Decreasing the system node's Y angle turns the whole Earth-Moon
                            // group around the sun, while the sphere's own Z step below spins the
                            // planet.
                            earth.EulerRotation -= new Vector3d(0, 0.05, 0);

                            Sphere tierra = earth.model(0) as Sphere;
                            tierra.EulerRotation += new Vector3d(0, 0, 0.15);

                            // Index 1 is the moon system, matching the attach order in loadScene;
                            // a different order makes this cast null and the next line throw.
                            Node moonSystem = earth.model(1) as Node;
                            moonSystem.EulerRotation -= new Vector3d(0, 0.05, 0);

                            Sphere moon = moonSystem.model(0) as Sphere;
                            moon.EulerRotation += new Vector3d(0, 0, 0.3);
                        }
                        if (solar.model(j).Id.Equals("venusSystem"))
                        {
                            Node venusSystem = solar.model(j) as Node;
                            // Orbit steps per frame are Mercury 0.09, Venus 0.07, Earth 0.05 and
                            // Mars 0.04, so inner planets sweep round faster.
                            venusSystem.EulerRotation -= new Vector3d(0, 0.07, 0);

                            Sphere venus = venusSystem.model(0) as Sphere;
                            venus.EulerRotation += new Vector3d(0, 0, 0.15);
                        }
                        if (solar.model(j).Id.Equals("mercurySystem"))
                        {
                            Node mercurySystem = solar.model(j) as Node;
                            mercurySystem.EulerRotation -= new Vector3d(0, 0.09, 0);

                            Sphere mercury = mercurySystem.model(0) as Sphere;
                            mercury.EulerRotation += new Vector3d(0, 0, 0.2);
                        }
                        if (solar.model(j).Id.Equals("marsSystem"))
                        {
                            Node marsSystem = solar.model(j) as Node;
                            marsSystem.EulerRotation -= new Vector3d(0, 0.04, 0);

                            Sphere mars = marsSystem.model(0) as Sphere;
                            mars.EulerRotation += new Vector3d(0, 0, 0.15);
                        }
                    }
                 }
            }
            // Head tracking is refreshed after the animation and before drawing, so each frame is
            // drawn with the latest head pose.
            this.updateTraker();
            //Once the scene is created and updated, then is drawn by the GLSV engine.
            _engine.DrawScene();
        }

        /// <summary>
        /// Load event of the myGLControl.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void glControl1_Load(object sender, EventArgs e)
        {
            // Set before Init, so a Resize or Paint raised while Init runs passes its guard.
            loaded = true;
            GL.ClearColor(Color.SkyBlue);

            Init();
        }

        /// <summary>
        /// Method called when the Control is resized.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void glControl1_Resize(object sender, EventArgs e)
        {
            // Before Load, _engine is still null and the Resize call below would throw.
            if (!loaded) return;
            //Event to resize the viewport => prints a proportional image on a resized window. 
            _engine.Viewport.Resize(glControl1.Width, glControl1.Height);

        }

        /// <summary>
        /// Method called when the OpenGL control wants to draw itself in the formulary.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void glControl1_Paint(object sender, PaintEventArgs e)
        {
            //Some OpenGL context sanity checks
            if (!loaded) return;
            // Drawing happens only when the control paints; the scene advances one animation step
            // per paint.
            this.Dibuja();
            //SWAP buffers in WinForms
            glControl1.SwapBuffers();
        }

        /// <summary>
        /// Method called when double-clicking
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void glControl1_DoubleClick(object sender, EventArgs e)
        {
            //Some OpenGL context sanity checks
            if (!loaded) return;
            // Switches to a borderless maximized window and stretches the GL control over it, then
            // resizes the viewport to match.
            this.FormBorderStyle = FormBorderStyle.None;
            this.WindowState = FormWindowState.Maximized;
            glControl1.Width = this.Width;
            glControl1.Height = this.Height;
            _engine.Viewport.Resize(glControl1.Width, glControl1.Height);
        }

        /// <summary>
        /// Method called when a key is down.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void glControl1_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyData includes modifier flags, so a key held with Shift, Ctrl or Alt matches none
            // of these cases and is ignored.
            switch (e.KeyData)
            {
                case Keys.Q:
                    // Q and A step the engine's parallax up or down by one unit.
                    this._engine.EventsManager.KeyParalaxEvent(1);
                    break;
                case Keys.A:
                    this._engine.EventsManager.KeyParalaxEvent(-1);
                    break;
                case Keys.Z:
                    // Z, X, C, V, B, N and M each replace the vision mode with a new instance, so
                    // switching back to quad stereo builds a fresh QuadStereoMode object.
                    this._engine.VisionMode = new GLSV.MonoMode();
                    break;
                case Keys.X:
                    this._engine.VisionMode = new GLSV.SideBySideMode();
                    break;
                case Keys.C:
                    this._engine.VisionMode = new GLSV.CrossEyeMode();
                    break;
                case Keys.V:
                    this._engine.VisionMode = new GLSV.AnaglyphMode();
                    break;
                case Keys.B:
                    this._engine.VisionMode = new GLSV.InterlacedMode();
                    break;
                case Keys.N:
                    this._engine.VisionMode = new GLSV.MonochannelStereoMode();
                    break;
                case Keys.M:
                    this._engine.VisionMode = new GLSV.QuadStereoMode();
                    break;
                case Keys.S:
                    // S only has an effect in mono mode; see SwapEye.
                    this.SwapEye();
                    break;
                case Keys.P:
                    this.IncreaseZoom();
                    break;
                case Keys.L:
                    this.DecreaseZoom();
                    break;

                case Keys.NumPad8:
                    // NumPad8/2 move along Z, 4/6 along X and 9/3 along Y, in world axes
                    // regardless of head orientation.
                    this.MoveForward();
                    break;
                case Keys.NumPad2:
                    this.MoveBackward();
                    break;
                case Keys.NumPad4:
                    this.MoveLeft();
                    break;
                case Keys.NumPad6:
                    this.MoveRight();
                    break;
                case Keys.NumPad9:
                    this.MoveUp();
                    break;
                case Keys.NumPad3:
                    this.MoveDown();
                    break;
                case Keys.Y:
                    // Y takes the current head pose as straight ahead again.
                    this.resetInertia();
                    break;
                case Keys.O:
                    // The remaining listed keys do nothing.
                    break;
                case Keys.R:
                    break;
                case Keys.T:
                    break;
                case Keys.U:
                    break;
                case Keys.W:
                    break;
                case Keys.LWin:
                    break;
                case Keys.RWin:
                    break;
                case Keys.Apps:
                    break;
                case (Keys)94:
                    break;
                case Keys.Sleep:
                    break;
                case Keys.NumPad0:
                    break;
                case Keys.NumPad1:
                    break;
                case Keys.NumPad5:
                    break;
                case Keys.NumPad7:
                    break;

            }
        }

        /// <summary>
        /// Method to set the current render Time per frame.
        /// </summary>
        /// <param name="spf"></param>
        public void SetSecondsPerFrame(TimeSpan spf)
        {
            // Stores the given frame time.
            _spf = spf;
        }

        //Auxiliary things

        private void SwapEye()
        {
            // In the stereo modes the key is ignored and the active eye is unchanged.
            if (_engine.VisionMode is GLSV.MonoMode)
            {
                // Cycles Left, Right, Center and back to Left; any other eye value also lands on
                // Left.
                if (_engine.Observer.ActiveEye == GLSV.EActiveEye.LeftEye)
                {
                    _engine.Observer.ActiveEye = GLSV.EActiveEye.RightEye;
                }
                else if (_engine.Observer.ActiveEye == GLSV.EActiveEye.RightEye)
                {
                    _engine.Observer.ActiveEye = GLSV.EActiveEye.CenterEye;
                }
                else
                {
                    _engine.Observer.ActiveEye = GLSV.EActiveEye.LeftEye;
                }
            }


        }

        private void IncreaseParalax()
        {
            // Same engine call that the Q key makes, stepping parallax by +1; the next method
            // steps it by -1 like the A key.
            this._engine.EventsManager.KeyParalaxEvent(1);
        }

        private void DecreaseParalax()
        {
            this._engine.EventsManager.KeyParalaxEvent(-1);
        }

        private void IncreaseZoom()
        {
            // Each press changes zoom by 0.25 with no limit here; four presses of P add 1.0 and
            // four of L take it away.
            _engine.Viewport.Zoom += 0.25;
        }
        private void DecreaseZoom()
        {
            _engine.Viewport.Zoom -= 0.25;
        }

        private void MoveForward()
        {
            // Writes the engine's position field directly, then recomputes the display so it stays
            // OBSERVER_Z mm ahead; from Z 2388 with perpendicular (0,0,1) the display moves to Z
            // -20.
            this._engine.Observer._position.Z -= INCREMENT;
            this._engine.Display.Position = this._engine.Observer.Position - this._engine.Display.Perpendicular * OBSERVER_Z;
        }
        private void MoveBackward()
        {
            // Each of these move methods follows the same pattern: change one coordinate of the
            // observer by INCREMENT, then place the display again relative to the new position.
            this._engine.Observer._position.Z += INCREMENT;
            this._engine.Display.Position = this._engine.Observer.Position - this._engine.Display.Perpendicular * OBSERVER_Z;
        }
        private void MoveLeft()
        {
            // X moves left and right in world space, so after the head turns, left may not match
            // the view's left.
            this._engine.Observer._position.X -= INCREMENT;
            this._engine.Display.Position = this._engine.Observer.Position - this._engine.Display.Perpendicular * OBSERVER_Z;
        }
        private void MoveRight()
        {
            this._engine.Observer._position.X += INCREMENT;
            this._engine.Display.Position = this._engine.Observer.Position - this._engine.Display.Perpendicular * OBSERVER_Z;
        }
        private void MoveUp()
        {
            // Y moves the observer up by 20 mm and re-places the display so the gap between them
            // along the perpendicular stays 2388 mm.
            this._engine.Observer._position.Y += INCREMENT;
            this._engine.Display.Position = this._engine.Observer.Position - this._engine.Display.Perpendicular * OBSERVER_Z;
        }
        private void MoveDown()
        {
            this._engine.Observer._position.Y -= INCREMENT;
            this._engine.Display.Position = this._engine.Observer.Position - this._engine.Display.Perpendicular * OBSERVER_Z;
        }
    }
}
