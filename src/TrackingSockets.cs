/*
 * Hosts an OpenTK GL control in a WinForms window, builds a GLSV scene (one light, a sphere and a
 * node of textured cubes) and moves the sphere and light to 3-D points read from a socket on a
 * background thread. The constructor swaps the designer's GL control for a fresh one wired to the
 * same handlers. The control's Load event sets loaded and calls Init, which sets up the engine,
 * builds the scene and starts the reader thread. Paint draws through Dibuja, and key presses
 * change vision mode, parallax, zoom, active eye and light positions, with the sphere object
 * serving as the lock that the reader thread, drawing and key handling share.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;

using OpenTK;

using GLSVengine;

using GLSV;



namespace GLSVengine { 
	public partial class TrackingSockets : Form
	{
        /// <summary>
        /// Set only through SetSecondsPerFrame and read by timer1_Tick; it stays at zero ticks
        /// until set, so the FPS label keeps its designer text "FPS:" until then.
        /// </summary>
        TimeSpan _spf;
        float angle;

        /// <summary>
        /// Pantalla 27 pulgadas res: WIDTH_MM = 598, HEIGHT_MM = 336
        /// Pantalla 22 pulgadas res: WIDTH_MM = 464, HEIGHT_MM = 292
        /// Pantalla 20 pulgadas res: WIDTH_MM = 428, HEIGHT_MM = 268
        /// </summary>
        private const int DISPLAY_WIDTH_PX = 1680;
        /// <summary>
        /// Display resolution in pixels, passed with the control's size to SetViewportParams.
        /// </summary>
        private const int DISPLAY_HEIGHT_PX = 1050;
        /// <summary>
        /// Physical display width and height in millimetres, passed to SetDisplayParams for a
        /// display centred at the origin.
        /// </summary>
        private const double DISPLAY_WIDTH_MM = 260;
        private const double DISPLAY_HEIGHT_MM = 160;

        /// <summary>
        /// Resize and Paint return early until the Load handler sets this, because _engine is null
        /// before Init runs.
        /// </summary>
        private bool loaded = false;

        /// <summary>
        /// Seleccione Distancia Interaxial para más profundidad (60mm), o para menos (40mm)
        /// </summary>
        private double INTERAXIAL_MM = 60; // 40, 60

        /// <summary>
        /// Distance in millimetres of the observer along +Z from the display at the origin; Init
        /// places the observer at (0, 0, OBSERVER_Z).
        /// </summary>
        double OBSERVER_Z = 400; // 300, 400, 500

        /// <summary>
        /// NEAR_MM and FAR_MM are passed as the last two arguments of SetObserverParams.
        /// </summary>
        double NEAR_MM = 10;

        double FAR_MM = 1000;
        


        /// <summary>
        /// Set by the FormClosed handler and checked by ReadPoints once per loop pass, so the
        /// reader loop ends after its current Receive returns.
        /// </summary>
        private bool killed = false;

        private String ip="127.0.0.1";
        /// <summary>
        /// The same port serves as the local port of the SocketConnection and as the port passed to
        /// each Receive call.
        /// </summary>
        private int puerto = 11000;
        /// <summary>
        /// Read from the "TrackerIp" app setting when the form is constructed; ConfigurationManager
        /// yields null if the key is missing, and that value is then passed unchanged to Receive.
        /// </summary>
        private String ip_tracking = System.Configuration.ConfigurationManager.AppSettings["TrackerIp"];


        /// <summary>
        /// Created in Init, so it is null until the GL control's Load event has fired.
        /// </summary>
        private GLSV.GLSV _engine;

        /// <summary>
        /// Both are created at the end of Init, after the scene is built, so the reader thread only
        /// ever sees the final esfera and luces.
        /// </summary>
        private Thread ReadThread;
        private SocketConnection conexion;


        /// <summary>
        /// luces is added to the scene in Init. luces2 is also built there but is not passed to
        /// AddSceneObject; only the light keys change its position.
        /// </summary>
        Light luces;
        Light luces2 = new Light();
        Cube cubo = new Cube();
        /// <summary>
        /// Also used as the lock object. Init replaces this instance before starting the reader
        /// thread, so from then on drawing, key handling and ReadPoints all lock the same object.
        /// Assigning a new sphere later would split them across two locks.
        /// </summary>
        Sphere esfera = new Sphere();

        /// <summary>
        /// initializeGLControlContext must follow InitializeComponent because it removes the
        /// control the designer code just created. The zoom label gets "1.0" without the "Zoom: "
        /// prefix that SetLabelZoom adds on the first zoom change.
        /// </summary>
        public TrackingSockets()
       	{
           InitializeComponent();
           initializeGLControlContext();
           toolStripStatusZoom.Text = "1.0";
      	}

        /// <summary>
        /// Removes and disposes the designer's GL control and adds a new one. The handlers have to
        /// be attached again because the new control is a different object. Without the Load
        /// handler, Init would never run.
        /// </summary>
        private void initializeGLControlContext()
        {
            
            this.Controls.Remove(this.glControl1);
            this.glControl1.Dispose();

            // OpenTK GraphicsMode arguments: 24-bit colour, 24-bit depth, 8-bit stencil, no
            // multisampling, 64-bit accumulation buffer, 2 buffers and stereo requested.
            glControl1 = new OpenTK.GLControl(new OpenTK.Graphics.GraphicsMode(new OpenTK.Graphics.ColorFormat(24), 24, 8, 0, new OpenTK.Graphics.ColorFormat(64), 2, true));
            
            this.glControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.glControl1.BackColor = System.Drawing.Color.Black;
            // Placed at (0, 0) with size 1016x707, unlike the designer's (0, 12) and 1016x697. The
            // anchors then stretch it with the form.
            this.glControl1.Location = new System.Drawing.Point(0, 0);
            this.glControl1.Name = "glControl1";
            this.glControl1.Size = new System.Drawing.Size(1016, 707);
            this.glControl1.TabIndex = 0;
            this.glControl1.VSync = false;
            this.glControl1.Load += new System.EventHandler(this.glControl1_Load);
            this.glControl1.Paint += new System.Windows.Forms.PaintEventHandler(this.glControl1_Paint);
            this.glControl1.Resize += new System.EventHandler(this.glControl1_Resize);
            this.glControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.glControl1_KeyDown);

            // Added only after its handlers are attached, so the Load event that triggers Init
            // reaches glControl1_Load.
            this.Controls.Add(this.glControl1);
        
        }


        /// <summary>
        /// Observer, display and viewport are configured first, then objects are added, and the
        /// socket and reader thread are started last so incoming points only touch objects that
        /// already exist. The viewport takes the control's size at this moment; later changes
        /// arrive through glControl1_Resize.
        /// </summary>
        public void Init()
        {
            _engine = new GLSV.GLSV();
            // Observer at (0, 0, 400) with (1, 0, 0) as its second vector, a 60 mm interaxial
            // distance and the near and far values.
            _engine.SetObserverParams(new Vector3d(0, 0, OBSERVER_Z), new Vector3d(1, 0, 0), INTERAXIAL_MM, NEAR_MM, FAR_MM);
            // Display centred at the origin, with (1, 0, 0) and (0, 0, 1) as its vectors and a
            // size of 260x160 mm.
            _engine.SetDisplayParams(new Vector3d(0, 0, 0), new Vector3d(1, 0, 0), new Vector3d(0, 0, 1), DISPLAY_WIDTH_MM, DISPLAY_HEIGHT_MM);
            _engine.SetViewportParams(glControl1.Width, glControl1.Height, DISPLAY_WIDTH_PX, DISPLAY_HEIGHT_PX);
            _engine.SetPointer3D();


            

            // The scene starts in mono mode, the same mode the Z key selects.
            _engine.VisionMode = new MonoMode();
           
            angle = 0.0f;
            float[] ambientLight = { 0.1f, 0.1f, 0.1f, 1.0f };
            float[] difusseLight = { 0.1f, 0.1f, 0.1f, 1.0f };
            float[] specularLight = { 1.0f, 1.0f, 1.0f, 1.0f };
            // luces sits at (0, 40, 20) on GL Light0 and luces2 at (0, 20, 40) on Light1. Both
            // take the same colour arrays.
            luces = new Light(new Vector3d(0,40,20), ambientLight, difusseLight,specularLight, (int)OpenTK.Graphics.OpenGL.LightName.Light0);
            luces2 = new Light(new Vector3d(0, 20, 40), ambientLight, difusseLight, specularLight, (int)OpenTK.Graphics.OpenGL.LightName.Light1);


            _engine.AddSceneObject(luces);

            float[] ambientLightMat = { 0.6f, 0.6f, 0.6f, 1.0f };
            float[] difusseLightMat = { 0.6f, 0.6f, 0.6f, 1.0f };
            float[] specularLightMat = { 1.0f, 1.0f, 1.0f, 1.0f };
            // The sphere starts at the same point as luces, and every later update moves the two
            // together, so it marks where the light is.
            esfera = new Sphere("s1",new Vector3d(0, 40, 20), 5, Color.Chocolate, 0);
            // Sets the X Euler angle to 30 and keeps the current Y and Z.
            esfera.EulerRotation = new Vector3d(30, esfera.EulerRotation.Y, esfera.EulerRotation.Z);
            esfera.Material.Ambient = ambientLightMat;
            esfera.Material.Diffuse = difusseLightMat;
            esfera.Material.Specular = specularLightMat;

            _engine.AddSceneObject(esfera);


            float[] ambientLightMat2 = { 0.3f, 0.3f, 0.3f, 1.0f };
            float[] difusseLightMat2 = { 0.3f, 0.3f, 0.3f, 1.0f };
            float[] specularLightMat2 = { 1.0f, 1.0f, 1.0f, 1.0f };

            // Node at the origin with zero rotation vectors, unit scale and an empty model list.
            // The engine reference is passed in.
            Node node1 = new Node("node1", new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), 0, new List<Model>(), _engine);
            // The 41 cubes below all have size 20 and all sit on a 40-unit grid spanning x from
            // -80 to 80, y from -40 to 40 and z from -40 to 80.
            node1.attachModel(new Cube("c", new Vector3d(-40, 0, -40), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(40, 0, -40), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(0, 0, -40), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(-40, 40, -40), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(40, 40, -40), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(0, 40, -40), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(-80, 0, -40), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(-80, 0, 0), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(-80, 0, 40), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(-80, 0, 80), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(-80, 40, -40), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(-80, 40, 0), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(-80, 40, 40), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(-80, 40, 80), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(-80, -40, 80), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));

            node1.attachModel(new Cube("c", new Vector3d(80, 0, -40), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(80, 0, 0), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(80, 0, 40), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(80, 0, 80), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(80, 40, -40), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(80, 40, 0), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(80, 40, 40), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(80, 40, 80), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(80, -40, 40), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(0, -40, 0), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(-40, -40, 0), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(40, -40, 0), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(0, -40, 40), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(-40, -40, 40), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(40, -40, 40), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(0, -40, 80), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(-40, -40, 80), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(40, -40, 80), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(0,40,0), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(-40, 40, 0), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(40, 40, 0), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(0, 40, 40), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(40, 40, 40), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(0, 40, 80), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(-40, 40, 80), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));
            node1.attachModel(new Cube("c", new Vector3d(40, 40, 80), 20, new Vector3d(0, 0, 0), new Vector3d(0, 0, 0), new Vector3d(1, 1, 1), Color.Red, 0));

            // Goes four directories up from the executable's folder, then into resources\pictures.
            // The backslash separators make this a Windows path.
            String path = Application.StartupPath;
            path += "\\..\\..\\..\\..\\resources\\pictures\\madera.jpg";


            // Every model attached above is a Cube, so the as-cast is never null here. Attaching
            // another model type to node1 would make c null and throw on c.Material.
            for (int i = 0; i < node1.count(); i++)
            {
                Cube c = node1.Models[i] as Cube;

                

                // Every cube shares the same three material arrays and loads the same texture
                // file.
                c.Material.Ambient = ambientLightMat2;
                c.Material.Diffuse = difusseLightMat2;
                c.Material.Specular = specularLightMat2;
                c.LoadGlTexture(path);
            }



            // Adds 20 to the node's X Euler angle and -10 to its Y angle, on top of the zero
            // rotation it was built with.
            node1.EulerRotation = node1.EulerRotation + new Vector3d(20, -10, 0);
            _engine.AddSceneObject(node1);

           // The Load handler set GL.ClearColor to SkyBlue before Init ran; this sets the engine's
           // own clear colour afterwards.
           _engine.ClearColor = Color.White;

            // Binds to the "LocalIp" app setting on puerto. The reader thread is started right
            // after, and it ends only when ReadPoints leaves its loop.
            conexion = new SocketConnection(System.Configuration.ConfigurationManager.AppSettings["LocalIp"], puerto);
            ReadThread = new Thread(new ThreadStart(ReadPoints));
            ReadThread.Start();
        }

		/// <summary>
		/// DrawScene runs under the esfera lock, so ReadPoints cannot move the sphere and light
		/// halfway through a frame.
		/// </summary>
		public void Dibuja()
        {
            int i = 0;
            while (i < _engine.RootNode.count() )
            {
                i++;
            }

            lock (esfera)
                _engine.DrawScene();
        }
       
        /// <summary>
        /// Loops on the reader thread until killed is set. Each Receive call yields a list of
        /// floats from the tracker address. Replies with fewer than three values are skipped, and
        /// any values past the third are ignored.
        /// </summary>
        private void ReadPoints()
        {
            while (!killed)
            {
             
                List<float> data= conexion.Receive(ip_tracking, puerto);
                
                if (data.Count >= 3)
                {
                    // Drawing and the light keys, on the UI thread, take the same lock.
                    lock (esfera)
                    {
                        // The Y value is negated on the way in: data [10, 20, 30] puts both the
                        // sphere and luces at (10, -20, 30).
                        esfera.Position = new Vector3d(data[0], -data[1], data[2] );
                        luces.Position = new Vector3d(data[0], -data[1], data[2] );
                    }
                }
            }
        }

       
        private void glControl1_Resize(object sender, EventArgs e)
        {
            if (!loaded)    return;
            // Passes the new control size to the engine's viewport.
            _engine.Viewport.Resize(glControl1.Width, glControl1.Height);
        }

        // OpenGL window need to be redrawn
        //
        private void glControl1_Paint(object sender, PaintEventArgs e)
        {
            if (!loaded)   return;

            // Draws into the back buffer and then swaps it to the screen; the control was created
            // with two buffers.
            Dibuja();
            glControl1.SwapBuffers();
         }

        /// <summary>
        /// Initialize. Called once at startup.
        /// </summary>
        private void glControl1_Load(object sender, EventArgs e) {
            
           // The flag is set before Init runs, and the GL clear colour is set on the control's
           // context before the engine is created.
           loaded = true;
           OpenTK.Graphics.OpenGL.GL.ClearColor(System.Drawing.Color.SkyBlue);
           Init();
            
         }

        /// <summary>
        /// Key pressed on glControl
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">Argumento de la pulsación</param>
        private void glControl1_KeyDown(object sender, KeyEventArgs e)
        {
            // The whole switch holds the esfera lock, so mode, zoom and position changes never
            // interleave with drawing or with ReadPoints. Q and A step parallax by +1 and -1, Z to
            // M pick a vision mode, S cycles the eye, P and L change zoom, and the numpad keys
            // move the lights or switch them on and off.
            lock (esfera)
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

                case Keys.NumPad8:
                    MoveLeftLights();
                    break;

                case Keys.NumPad9:
                    MoveRightLights();
                    break;

                case Keys.NumPad5:
                    MoveUpLights();
                    break;

                case Keys.NumPad6:
                    MoveDownLights();
                    break;

                case Keys.NumPad2:
                    LightsOn();
                    break;

                case Keys.NumPad3:
                    LightsOff();
                    break;

                case Keys.Add:
                    // Each press changes the cutoff by 10, and nothing here clamps the result.
                    luces.SpotCutOff += 10;
                    break;

                case Keys.Subtract:
                    luces.SpotCutOff -= 10;
                    break;



                    
                
                case Keys.O:
                    
                    break;

                case Keys.R:
                   
                    break;

                case Keys.T:
                    
                    break;

                case Keys.U:
                    
                    break;

                case Keys.W:


                    break;

                case Keys.Y:
        

                    break;

               

                case Keys.NumPad4:

                    break;

                case Keys.NumPad7:

                    break;

                case Keys.Multiply:

                    break;
                case Keys.Separator:
                    break;
            }
        }

        protected void SetLabelZoom(double x)
        {
           
            // After one press of P from 1.0 the label reads "Zoom: 1.25".
            toolStripStatusZoom.Text = "Zoom: " + x.ToString();
        }

        /// <summary>
        /// The FPS label shows 1000 divided by this value in milliseconds, refreshed on each timer
        /// tick.
        /// </summary>
        public void SetSecondsPerFrame(TimeSpan spf)
        {
            _spf = spf;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {


            // Runs every 500 ms per the designer settings. The tick check keeps a zero _spf from
            // dividing by zero: an spf of 20 ms shows "FPS: 50".
            if (_spf.Ticks > 0)
                toolStripStatusFPS.Text = "FPS: " + (1000 / _spf.TotalMilliseconds).ToString();
        }

        /// <summary>
        /// Acts only in mono mode, cycling Left to Right to Center and back to Left. Any other eye
        /// value also goes to Left. In the other modes the S key does nothing.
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

        /// <summary>
        /// IncreaseParalax and DecreaseParalax send the same +1 and -1 events as the Q and A key
        /// cases.
        /// </summary>
        private void IncreaseParalax()
        {
            _engine.EventsManager.KeyParalaxEvent(1);
        }

        private void DecreaseParalax()
        {
            _engine.EventsManager.KeyParalaxEvent(-1);
        }

        /// <summary>
        /// Zoom steps by 0.25 per press, and nothing here bounds it: 1.0 becomes 1.25 on P, and
        /// four L presses from 1.0 reach 0.0.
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
        /// Moves luces and the sphere 5 units along -X, and moves luces2 5 units along -Z.
        /// MoveRightLights mirrors this exactly.
        /// </summary>
        private void MoveLeftLights()
        {
            luces.Position -= new Vector3d(5, 0, 0);
            esfera.Position -= new Vector3d(5, 0, 0);
            luces2.Position -= new Vector3d(0, 0, 5);

        }

        private void MoveRightLights()
        {
            luces.Position += new Vector3d(5, 0, 0);
            esfera.Position += new Vector3d(5, 0, 0);
            luces2.Position += new Vector3d(0, 0, 5);
        }

        /// <summary>
        /// Only luces and the sphere move vertically; luces2 keeps its height in MoveUpLights and
        /// MoveDownLights.
        /// </summary>
        private void MoveUpLights()
        {
            luces.Position += new Vector3d(0, 5, 0);
            esfera.Position += new Vector3d(0, 5, 0);
        }

        private void MoveDownLights()
        {
            luces.Position -= new Vector3d(0, 5, 0);
            esfera.Position -= new Vector3d(0, 5, 0);
        }


        private void LightsOn()
        {
            // Passes 0.5, 0.5, 0.5 and 1.0 to the engine's light switch; LightsOff calls
            // DisableLight with no arguments.
            _engine.EnableLight(0.5f, 0.5f, 0.5f, 1.0f);
        }

        private void LightsOff()
        {
            _engine.DisableLight();
        }

		void Form1_FormClosed(object sender, FormClosedEventArgs e)
		{
            // killed is set before the connection closes, so once the reader's current Receive
            // returns, the loop sees the flag and stops.
            killed = true;
			conexion.Close();
		}
    }
}
