/*
 * Builds a Windows Forms window that hosts an OpenTK GL control and shows a lit, textured scene
 * through the GLSV engine, with keys that change stereo vision mode, parallax, zoom and the light.
 * The constructor runs the designer layout, then replaces the GL control with one created with an
 * explicit stereo-capable pixel format. The control's Load event builds the engine and scene in
 * Init, and the loaded flag keeps Resize and Paint away from the engine until then. Each Paint
 * draws the scene and swaps buffers, while a half-second timer turns the value given to
 * SetSecondsPerFrame into a frame-rate label. The light and a small sphere are always moved
 * together by the same step.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;

using GLSV;

namespace GLSVengine
{
    /// <summary>
    /// Main window of the demo: owns the engine, the scene objects it must reach again after setup
    /// (the light and the sphere), and the status-bar labels.
    /// </summary>
    public class LightMaterialTexture: Form
    {
        #region Private Variables

        /// <summary>
        /// Pixel resolution of the physical display; SetViewportParams receives it together with
        /// the control's current size.
        /// </summary>
        private const int DISPLAY_WIDTH_PX = 1680;
        private const int DISPLAY_HEIGHT_PX = 1050;
        /// <summary>
        /// Physical display size in millimetres, passed to SetDisplayParams so the engine can
        /// relate screen units to real distances.
        /// </summary>
        private const double DISPLAY_WIDTH_MM = 260.0;
        private const double DISPLAY_HEIGHT_MM = 160.00;

        private System.ComponentModel.IContainer components = null;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusNowMode;
        private ToolStripStatusLabel toolStripStatusButtomSelected;
        private ToolStripStatusLabel toolStripStatusZoom;
        private ToolStripStatusLabel toolStripStatusX;
        private ToolStripStatusLabel toolStripStatusY;
        private ToolStripStatusLabel toolStripStatusZ;

        /// <summary>
        /// Set in glControl1_Load just before Init; Resize and Paint return early while it is false
        /// because _engine is still null.
        /// </summary>
        private bool loaded = false;
        private GLSV.GLSV _engine;
        // Medidas escena
        private double INTERAXIAL_MM = 60.0;
        /// <summary>
        /// Observer distance from the display plane on the Z axis, in the same millimetre units as
        /// the display size.
        /// </summary>
        private double OBSERVER_Z = 200.0;
        /// <summary>
        /// Near and far clipping distances handed to the engine with the observer parameters.
        /// </summary>
        private double NEAR_MM = 10.0;
        private double FAR_MM = 1000.0;

        private System.Windows.Forms.Timer timer1;
        private ToolStripStatusLabel toolStripStatusFPS;
        /// <summary>
        /// Time per frame set through SetSecondsPerFrame; it stays zero until then, which
        /// timer1_Tick checks before dividing.
        /// </summary>
        private TimeSpan _spf;

        private ColorDialog colorDialog1;
        /// <summary>
        /// Light0 of the scene, created in Init; the key handler moves it and changes its spot
        /// cutoff, so it must not be used before Init has run.
        /// </summary>
        private Light luces;
        private Light luces2 = new Light();
        private Cube cubo = new Cube();
        private GLControl glControl1;
        /// <summary>
        /// Sphere replaced in Init by one placed at the light's height; it moves together with
        /// luces.
        /// </summary>
        private Sphere esfera = new Sphere();
        #endregion

        #region Constructors
        public LightMaterialTexture()
		{
            // The designer layout has to exist first, because initializeGLControlContext removes
            // the glControl1 it creates.
            InitializeComponent();

            initializeGLControlContext();
            // Overwrites the designer text "Zoom: " with the starting zoom; SetLabelZoom later
            // adds the prefix back.
            toolStripStatusZoom.Text = "1.0";
        }


        #endregion

        #region Control Methods
        protected override void Dispose(bool disposing)
        {
            // Only the timer is registered in components; the child controls are disposed by
            // base.Dispose through the form's Controls collection.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style layout: a status strip with FPS, mode, zoom and X/Y/Z labels, a 500 ms
        /// timer, and a first GL control that is replaced right after.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LightMaterialTexture));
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
            this.glControl1.Paint += new System.Windows.Forms.PaintEventHandler(this.glControl1_Paint);
            this.glControl1.Resize += new System.EventHandler(this.glControl1_Resize);
            this.glControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.glControl1_KeyDown);
            // 
            // LightMaterialTexture
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.ClientSize = new System.Drawing.Size(1016, 734);
            this.Controls.Add(this.glControl1);
            this.Controls.Add(this.statusStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LightMaterialTexture";
            this.Text = "GLSV engine";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Swaps the designer GL control for one whose context asks for a specific pixel format,
        /// and repeats its layout and event wiring on the new instance.
        /// </summary>
        private void initializeGLControlContext()
        {
            // The old control is removed and disposed first so that only one GL control, and one
            // GL context, remains on the form.
            this.Controls.Remove(glControl1);
            glControl1.Dispose();

            // Per OpenTK's GraphicsMode: 24-bit colour, 24-bit depth, 8-bit stencil, no
            // multisampling, a 64-bit accumulation buffer, two buffers and stereo on.
            glControl1 = new GLControl(new GraphicsMode(new ColorFormat(24), 24, 8, 0, new ColorFormat(64), 2, true));

            //
            // glControl1
            //
            this.glControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.glControl1.BackColor = System.Drawing.Color.Black;
            // Placed at the top-left at 1016x707, just above the status strip at y 710; the
            // anchors let it follow window resizes.
            this.glControl1.Location = new System.Drawing.Point(0, 0);
            this.glControl1.Name = "glControl1";
            this.glControl1.Size = new System.Drawing.Size(1016, 707);
            this.glControl1.TabIndex = 0;
            this.glControl1.VSync = false;            
            // Events belong to a control instance, so the handlers must be attached again here;
            // without this the new control would never call Init or draw.
            this.glControl1.Load += new System.EventHandler(this.glControl1_Load);
            this.glControl1.Paint += new System.Windows.Forms.PaintEventHandler(this.glControl1_Paint);
            this.glControl1.Resize += new System.EventHandler(this.glControl1_Resize);
            this.glControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.glControl1_KeyDown);
            // Load fires once the control has a handle and GL context, which is what drives Init.
            this.Controls.Add(glControl1);            
        }

        #region GLSV
        /// <summary>
        /// Sets up the engine and the scene; it runs from the Load handler so that a GL context
        /// exists before textures are loaded.
        /// </summary>
        public void Init()
        {
            _engine = new GLSV.GLSV();

            // Observer at (0, 0, 200) with a 60 mm eye separation and clipping planes 10 to 1000.
            _engine.SetObserverParams(new Vector3d(0.0, 0.0, OBSERVER_Z), new Vector3d(1.0, 0.0, 0.0), INTERAXIAL_MM, NEAR_MM, FAR_MM);
            _engine.SetDisplayParams(new Vector3d(0.0, 0.0, 0.0), new Vector3d(1.0, 0.0, 0.0), new Vector3d(0.0, 0.0, 1.0), DISPLAY_WIDTH_MM, DISPLAY_HEIGHT_MM);
            // Uses the control's current pixel size; later size changes reach the engine through
            // Viewport.Resize in glControl1_Resize.
            _engine.SetViewportParams(this.glControl1.Width, this.glControl1.Height, DISPLAY_WIDTH_PX, DISPLAY_HEIGHT_PX);
            _engine.SetPointer3D();
            // Starts in mono mode, which is also the only mode where SwapEye has any effect.
            _engine.VisionMode = new MonoMode();




            #region Luces
            // Low ambient and diffuse (0.1) with full specular, so surfaces are lit mostly through
            // highlights.
            float[] luzambiental = { 0.1f, 0.1f, 0.1f, 1.0f };
            float[] luzdifusa = { 0.1f, 0.1f, 0.1f, 1.0f };
            float[] luzespecular = { 1.0f, 1.0f, 1.0f, 1.0f };
            // Light at (0, 40, 20) bound to OpenGL Light0 through the enum's integer value.
            luces = new Light(new Vector3d(0, 40, 20), luzambiental, luzdifusa, luzespecular, (int)OpenTK.Graphics.OpenGL.LightName.Light0);
            _engine.AddSceneObject(luces);
            #endregion

            #region Figuras

            // Esfera accesoria


            float[] mAmbient3 = { 0.6f, 0.6f, 0.6f, 1.0f };
            // Sphere material: mid-grey ambient and diffuse (0.6) with full specular.
            float[] mDifusa3 = { 0.6f, 0.6f, 0.6f, 1.0f };
            float[] mSpecular3 = { 1.0f, 1.0f, 1.0f, 1.0f };

            //Luz accesoria


            esfera = new Sphere("s", new Vector3d(0.0f, 40.0f, 0.0f), 5, Color.Chocolate, 0);

            // Set after construction, so these values replace whatever material the Sphere
            // constructor sets up.
            esfera.Material.Ambient = mAmbient3;
            esfera.Material.Diffuse = mDifusa3;
            esfera.Material.Specular = mSpecular3;

            // The sphere sits at (0, 40, 0), 20 units behind the light on Z; the Move*Lights
            // methods keep that offset, for example after one NumPad6 press the light is at (5,
            // 40, 20) and the sphere at (5, 40, 0).
            _engine.AddSceneObject(esfera);

            // Shared material for every cube of both nodes: 0.3 ambient and diffuse, full
            // specular.
            float[] mAmbient = { 0.3f, 0.3f, 0.3f, 1.0f };
            float[] mDifusa = { 0.3f, 0.3f, 0.3f, 1.0f };
            float[] mSpecular = { 1.0f, 1.0f, 1.0f, 1.0f };


            // First group of cubes; each cube's position is given in this node's frame, so
            // rotating the node turns all of them together.
            Node node = new Node("node1", new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), 0, new List<Model>(), _engine);
            // 24 cubes of size 20 on a 40-unit grid: a back row at z -40 and two side walls at x
            // -80 and x 80, across heights -40, 0 and 40.
            node.attachModel(new Cube("c", new Vector3d(-40.0f, 0.0f, -40f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));
            node.attachModel(new Cube("c", new Vector3d(40.0f, 0.0f, -40f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));
            node.attachModel(new Cube("c", new Vector3d(0.0f, 0.0f, -40f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));

            node.attachModel(new Cube("c", new Vector3d(-40.0f, 40.0f, -40f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));
            node.attachModel(new Cube("c", new Vector3d(40.0f, 40.0f, -40f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));
            node.attachModel(new Cube("c", new Vector3d(0.0f, 40.0f, -40f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));

            node.attachModel(new Cube("c", new Vector3d(-80.0f, 0.0f, -40f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));
            node.attachModel(new Cube("c", new Vector3d(-80.0f, 0.0f, 0.0f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));
            node.attachModel(new Cube("c", new Vector3d(-80.0f, 0.0f, 40f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));
            node.attachModel(new Cube("c", new Vector3d(-80.0f, 0.0f, 80f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));

            node.attachModel(new Cube("c", new Vector3d(-80.0f, 40.0f, -40f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));
            node.attachModel(new Cube("c", new Vector3d(-80.0f, 40.0f, 0.0f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));
            node.attachModel(new Cube("c", new Vector3d(-80.0f, 40.0f, 40f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));
            node.attachModel(new Cube("c", new Vector3d(-80.0f, 40.0f, 80f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));
            node.attachModel(new Cube("c", new Vector3d(-80.0f, -40.0f, 80f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));

            node.attachModel(new Cube("c", new Vector3d(80.0f, 0.0f, -40f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));
            node.attachModel(new Cube("c", new Vector3d(80.0f, 0.0f, 0.0f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));
            node.attachModel(new Cube("c", new Vector3d(80.0f, 0.0f, 40f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));
            node.attachModel(new Cube("c", new Vector3d(80.0f, 0.0f, 80f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));

            node.attachModel(new Cube("c", new Vector3d(80.0f, 40.0f, -40f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));
            node.attachModel(new Cube("c", new Vector3d(80.0f, 40.0f, 0.0f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));
            node.attachModel(new Cube("c", new Vector3d(80.0f, 40.0f, 40f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));
            node.attachModel(new Cube("c", new Vector3d(80.0f, 40.0f, 80f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));
            node.attachModel(new Cube("c", new Vector3d(80.0f, -40.0f, 40f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));

            // Second node with 9 cubes at y -40 on a 3x3 grid, x in {-40, 0, 40} and z in {0, 40,
            // 80}.
            Node node2 = new Node("suelo", new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), 0, new List<Model>(), _engine);
            node2.attachModel(new Cube("c", new Vector3d(0.0f, -40.0f, 0.0f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));
            node2.attachModel(new Cube("c", new Vector3d(-40.0f, -40.0f, 0.0f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));
            node2.attachModel(new Cube("c", new Vector3d(40.0f, -40.0f, 0.0f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));

            node2.attachModel(new Cube("c", new Vector3d(0.0f, -40.0f, 40f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));
            node2.attachModel(new Cube("c", new Vector3d(-40.0f, -40.0f, 40f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));
            node2.attachModel(new Cube("c", new Vector3d(40.0f, -40.0f, 40f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));

            node2.attachModel(new Cube("c", new Vector3d(0.0f, -40.0f, 80f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));
            node2.attachModel(new Cube("c", new Vector3d(-40.0f, -40.0f, 80f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));
            node2.attachModel(new Cube("c", new Vector3d(40.0f, -40.0f, 80f), 20f, new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(0.0f, 0.0f, 0.0f), new Vector3d(1.0f, 1.0f, 1.0f), Color.Red, 0));

            // Texture path is resolved from the executable folder, four directories up, into
            // resources\pictures; it fails if the program runs from another folder layout.
            string PATH_TEXTURA = Application.StartupPath;
            PATH_TEXTURA += "\\..\\..\\..\\..\\resources\\pictures\\texture.jpg";

        
            // Every model attached above is a Cube, so the as-cast succeeds; another model type
            // here would make aux null and the next line would throw.
            for (int i = 0; i < node.count(); i++)
            {
                Cube aux = node.Models[i] as Cube;
                aux.Material.Ambient = mAmbient;
                aux.Material.Diffuse = mDifusa;
                aux.Material.Specular = mSpecular;
                // Loads texture.jpg once per cube, so this runs 24 times with the same file.
                aux.LoadGlTexture(PATH_TEXTURA);
            }
            // The same variable is reused for the second node's texture, madera.jpg.
            PATH_TEXTURA = Application.StartupPath;
            PATH_TEXTURA += "\\..\\..\\..\\..\\resources\\pictures\\madera.jpg";
            // Same material and texture setup for the 9 cubes of the second node.
            for (int i = 0; i < node2.count(); i++)
            {
                Cube aux = node2.Models[i] as Cube;
                aux.Material.Ambient = mAmbient;
                aux.Material.Diffuse = mDifusa;
                aux.Material.Specular = mSpecular;
                aux.LoadGlTexture(PATH_TEXTURA);
            }
            #region Giro
            // Both nodes receive the same offset of 20 on X and -10 on Y, so the two groups stay
            // aligned after rotating.
            node.EulerRotation = node.EulerRotation + new Vector3d(20f, -10f, 0f);
            node2.EulerRotation = node2.EulerRotation + new Vector3d(20f, -10f, 0f);
            #endregion

            // Nodes are added only after their cubes, materials and rotation are set.
            _engine.AddSceneObject(node);
            _engine.AddSceneObject(node2);

            #endregion
            // Fondo de escena blanco
            _engine.ClearColor = Color.White;



        }

        /// <summary>
        /// One frame of drawing; the caller, glControl1_Paint, presents it with SwapBuffers.
        /// </summary>
        public void Dibuja()
        {
            _engine.DrawScene();
        }
        #endregion
        #endregion


        /// <summary>
        /// Keyboard controls: Q/A change parallax, Z to M pick the vision mode, S cycles the eye,
        /// P/L zoom, the numeric keypad moves or switches the light, and +/- change the spot
        /// cutoff.
        /// </summary>
        private void glControl1_KeyDown(object sender, KeyEventArgs e)
        {
            
                // Compares the whole KeyData, modifiers included, so for example Shift+Q matches
                // no case.
                switch (e.KeyData)
                {

                    case Keys.Q:
                        // Same call as IncreaseParalax; +1 and -1 give the direction.
                        _engine.EventsManager.KeyParalaxEvent(1);
                        break;
                    case Keys.A:
                        _engine.EventsManager.KeyParalaxEvent(-1);
                        break;
                    
                    case Keys.Z:
                        // Each press creates a new mode object; SwapEye tests the type with is,
                        // not the instance.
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

                    case Keys.NumPad4:
                        MoveLeftLights();
                        break;

                    case Keys.NumPad6:
                        MoveRightLights();
                        break;

                    case Keys.NumPad8:
                        MoveUpLights();
                        break;

                    case Keys.NumPad5:
                        MoveDownLights();
                        break;

                    case Keys.NumPad2:
                        LightsOn();
                        break;

                    case Keys.NumPad3:
                        LightsOff();
                        break;

                    case Keys.Add:
                        // Changes the spot cutoff by 10 per press; this class does not clamp it.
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

                    case Keys.NumPad7:
                        break;



                    case Keys.Separator:
                        break;
                }

            }
        #region Private Methods
        /// <summary>
        /// Writes the zoom with its prefix, for example "Zoom: 1.25" after one P press from 1.0.
        /// </summary>
        protected void SetLabelZoom(double d)
        {
            toolStripStatusZoom.Text = "Zoom: " + d;
        }

        /// <summary>
        /// Public so whatever measures frame time can report it; the label only changes on the next
        /// timer tick.
        /// </summary>
        public void SetSecondsPerFrame(TimeSpan spf)
        {
            _spf = spf;
        }
        #endregion

        /// <summary>
        /// Runs every 500 ms and shows 1000 divided by the frame time in milliseconds, for example
        /// 20 ms gives "FPS: 50".
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Skips the division while no frame time has been set, so the label keeps its "FPS:"
            // text.
            if (_spf.Ticks > 0)
                toolStripStatusFPS.Text = "FPS: " + (1000 / _spf.TotalMilliseconds);
        }

        /// <summary>
        /// In mono mode cycles the active eye Left to Right to Center and back to Left; in every
        /// other mode it does nothing.
        /// </summary>
        private void SwapEye()
        {
            if (_engine.VisionMode is MonoMode)
            {
                if (_engine.Observer.ActiveEye == EActiveEye.LeftEye)
                {
                    _engine.Observer.ActiveEye = EActiveEye.RightEye;
                }
                else if (_engine.Observer.ActiveEye == EActiveEye.RightEye)
                {
                    // Any eye that is neither left nor right, center included, falls to the else
                    // branch and becomes LeftEye.
                    _engine.Observer.ActiveEye = EActiveEye.CenterEye;
                }
                else
                {
                    _engine.Observer.ActiveEye = EActiveEye.LeftEye;
                }
            }
        }

        /// <summary>
        /// Same effect as the Q key; the key handler calls the engine directly instead of this
        /// method.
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
        /// Steps the zoom by 0.25 and refreshes the label, for example 1.0 to 1.25.
        /// </summary>
        private void IncreaseZoom()
        {
            _engine.Viewport.Zoom += 0.25;
            SetLabelZoom(_engine.Viewport.Zoom);
        }

        private void DecreaseZoom()
        {
            // No lower bound is applied here, so four presses from 1.0 reach 0.
            _engine.Viewport.Zoom -= 0.25;
            SetLabelZoom(_engine.Viewport.Zoom);
        }

        /// <summary>
        /// Each of the four Move methods shifts light and sphere by the same 5 units along X or Y,
        /// so the sphere keeps marking the light's place.
        /// </summary>
        private void MoveLeftLights()
        {
            luces.Position -= new Vector3d(5f, 0f, 0f);
            esfera.Position -= new Vector3d(5f, 0f, 0f);

        }
        private void MoveRightLights()
        {
            luces.Position += new Vector3d(5f, 0f, 0f);
            esfera.Position += new Vector3d(5f, 0f, 0f);

        }
        private void MoveUpLights()
        {
            luces.Position += new Vector3d(0f, 5f, 0f);
            esfera.Position += new Vector3d(0f, 5f, 0f);

        }
        private void MoveDownLights()
        {
            luces.Position -= new Vector3d(0f, 5f, 0f);
            esfera.Position -= new Vector3d(0f, 5f, 0f);

        }

        private void LightsOn()
        {
            // Switches lighting on with an RGBA of 0.5, 0.5, 0.5, 1.0 given to the engine.
            _engine.EnableLight(0.5f, 0.5f, 0.5f, 1.0f);

        }
        private void LightsOff()
        {
            _engine.DisableLight();
        }

        /// <summary>
        /// Runs once the new control has its GL context, so Init can load textures and set up the
        /// scene.
        /// </summary>
        private void glControl1_Load(object sender, EventArgs e)
        {
            // The flag is set before Init; Resize and Paint run on this same UI thread and cannot
            // run during Init.
            loaded = true;
            Init();
        }

        private void glControl1_Resize(object sender, EventArgs e)
        {
            if (!loaded) return;

            // Keeps the engine's viewport in step with the control's pixel size as the maximised
            // window changes.
            _engine.Viewport.Resize(glControl1.Width, glControl1.Height);
        }

        private void glControl1_Paint(object sender, PaintEventArgs e)
        {
            if (!loaded) return;
            
            // Draws into the back buffer; without SwapBuffers nothing would show on screen.
            Dibuja();
            glControl1.SwapBuffers();
        }

    }
}
