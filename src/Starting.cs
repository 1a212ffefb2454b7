/*
 * Hosts an OpenGL control inside a Windows Forms window, builds a stereoscopic scene through the
 * GLSV engine once that control loads, and redraws it on each paint. The constructor lays out the
 * controls, then swaps in a GL control created with an explicit graphics mode, whose Load event
 * sets loaded and runs Init. Init sets the observer, display and viewport in millimetres and
 * pixels, adds a skybox, a duck model node with a detached copy, a light node and a looping 3D
 * sound, and only then sets sceneLoaded. Paint draws through Dibuja, swaps buffers and shows the
 * rate handed in by SetSecondsPerFrame. Keys switch vision modes and filters and move the eye,
 * camera, light and model, while the trackbars set anaglyph glasses colours.
 */
using GLSV;
using OpenTK;
using OpenTK.Audio;
using OpenTK.Audio.OpenAL;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GLSVengine
{
    public class Starting : System.Windows.Forms.Form
    {

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusNowMode;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusButtomSelected;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusZoom;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusX;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusY;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusZ;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusFPS;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.TrackBar trackBarR_l;
        private System.Windows.Forms.TrackBar trackBarG_l;
        private System.Windows.Forms.TrackBar trackBarG_r;
        private System.Windows.Forms.TrackBar trackBarB_r;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private OpenTK.GLControl glControl1;

        /// <summary>
        /// minodo carries the Collada model and is the position the looping sound follows each
        /// frame; lightNode carries the first light and is moved by the number and O/I/K keys.
        /// </summary>
        Node minodo, lightNode;
        GLSV.GLSV _engine;
        /// <summary>
        /// Milliseconds between consecutive Dibuja calls, measured against last.
        /// </summary>
        double delta = 0;
        DateTime last = DateTime.Now;
        /// <summary>
        /// loaded turns true when the GL control loads, before Init runs; sceneLoaded turns true
        /// only at the end of Init, so a paint that arrives during Init finds loaded set but
        /// returns early inside Dibuja.
        /// </summary>
        bool loaded = false;
        bool sceneLoaded = false;

        /// <summary>
        /// Display resolution and physical size. With these values one pixel spans about 475/1680 ≈
        /// 0.28 mm across and 295/1050 ≈ 0.28 mm down.
        /// </summary>
        int DISPLAY_WIDTH_PX = 1680;
        int DISPLAY_HEIGHT_PX = 1050;
        double DISPLAY_WIDTH_MM = 475;
        double DISPLAY_HEIGHT_MM = 295;
        /// <summary>
        /// Eye separation, and the observer's distance in front of the display, which Init centres
        /// at the origin facing +z.
        /// </summary>
        double INTERAXIAL_MM = 60;
        double OBSERVER_Z = 600;
        /// <summary>
        /// Near and far clipping distances, in millimetres like the rest of the scene.
        /// </summary>
        double NEAR_MM = 5;
        double FAR_MM = 3000;

        /// <summary>
        /// Holds the rate handed in from outside and shown in the status strip; the idle loop
        /// passes round(1000 / milliseconds since its last pass), so a 16 ms gap shows 63.
        /// </summary>
        int _spf; // Segundos por frame

        float alpha = 0.0f;
        /// <summary>
        /// Set to a depth filter in Init; the G key builds its own instance instead of reusing this
        /// one.
        /// </summary>
        Filter depthf;
        Cube cubo;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components stays null unless something is added to it, so the check avoids a null
            // call; managed parts are released only when disposing is true.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Starting));
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusFPS = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusNowMode = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusButtomSelected = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusZoom = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusX = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusY = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusZ = new System.Windows.Forms.ToolStripStatusLabel();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.trackBarR_l = new System.Windows.Forms.TrackBar();
            this.trackBarG_l = new System.Windows.Forms.TrackBar();
            this.trackBarG_r = new System.Windows.Forms.TrackBar();
            this.trackBarB_r = new System.Windows.Forms.TrackBar();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.glControl1 = new OpenTK.GLControl();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarR_l)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarG_l)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarG_r)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarB_r)).BeginInit();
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
            // trackBarR_l
            // 
            this.trackBarR_l.Location = new System.Drawing.Point(174, 12);
            this.trackBarR_l.Maximum = 255;
            this.trackBarR_l.Name = "trackBarR_l";
            this.trackBarR_l.Size = new System.Drawing.Size(104, 45);
            this.trackBarR_l.TabIndex = 5;
            this.trackBarR_l.TickFrequency = 5;
            this.trackBarR_l.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.trackBarR_l.Scroll += new System.EventHandler(this.trackBarR_l_Scroll);
            // 
            // trackBarG_l
            // 
            this.trackBarG_l.Location = new System.Drawing.Point(402, 13);
            this.trackBarG_l.Maximum = 255;
            this.trackBarG_l.Name = "trackBarG_l";
            this.trackBarG_l.Size = new System.Drawing.Size(104, 45);
            this.trackBarG_l.TabIndex = 7;
            this.trackBarG_l.TickFrequency = 5;
            this.trackBarG_l.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.trackBarG_l.Scroll += new System.EventHandler(this.trackBarG_l_Scroll);
            // 
            // trackBarG_r
            // 
            this.trackBarG_r.Location = new System.Drawing.Point(639, 13);
            this.trackBarG_r.Maximum = 255;
            this.trackBarG_r.Name = "trackBarG_r";
            this.trackBarG_r.Size = new System.Drawing.Size(104, 45);
            this.trackBarG_r.TabIndex = 8;
            this.trackBarG_r.TickFrequency = 5;
            this.trackBarG_r.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.trackBarG_r.Scroll += new System.EventHandler(this.trackBarG_r_Scroll);
            // 
            // trackBarB_r
            // 
            this.trackBarB_r.Location = new System.Drawing.Point(863, 13);
            this.trackBarB_r.Maximum = 255;
            this.trackBarB_r.Name = "trackBarB_r";
            this.trackBarB_r.Size = new System.Drawing.Size(104, 45);
            this.trackBarB_r.TabIndex = 9;
            this.trackBarB_r.TickFrequency = 5;
            this.trackBarB_r.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.trackBarB_r.Scroll += new System.EventHandler(this.trackBarB_r_Scroll);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(79, 27);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 19);
            this.label1.TabIndex = 10;
            this.label1.Text = "RED LEFT";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(284, 27);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(112, 19);
            this.label2.TabIndex = 11;
            this.label2.Text = "GREEN LEFT";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(512, 28);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(121, 19);
            this.label3.TabIndex = 12;
            this.label3.Text = "GREEN RIGHT";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(749, 28);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(108, 19);
            this.label4.TabIndex = 13;
            this.label4.Text = "BLUE RIGHT";
            // 
            // glControl1
            // 
            this.glControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.glControl1.BackColor = System.Drawing.Color.Black;
            this.glControl1.Location = new System.Drawing.Point(0, -1);
            this.glControl1.Name = "glControl1";
            this.glControl1.Size = new System.Drawing.Size(1016, 710);
            this.glControl1.TabIndex = 0;
            this.glControl1.VSync = false;
            this.glControl1.Load += new System.EventHandler(this.glControl1_Load);
            this.glControl1.Paint += new System.Windows.Forms.PaintEventHandler(this.glControl1_Paint);
            this.glControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.glControl1_KeyDown);
            this.glControl1.Resize += new System.EventHandler(this.glControl1_Resize);
            // 
            // Starting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ClientSize = new System.Drawing.Size(1016, 734);
            this.Controls.Add(this.glControl1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.trackBarB_r);
            this.Controls.Add(this.trackBarG_r);
            this.Controls.Add(this.trackBarG_l);
            this.Controls.Add(this.trackBarR_l);
            this.Controls.Add(this.statusStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Starting";
            this.Text = "GLSV engine";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarR_l)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarG_l)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarG_r)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarB_r)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// InitializeComponent must run first because initializeGLControlContext removes and
        /// disposes the glControl1 it creates.
        /// </summary>
        public Starting()
        {
            InitializeComponent();
            initializeGLControlContext();
            toolStripStatusZoom.Text = "1.0";
        }

        /// <summary>
        /// Replaces the laid-out GL control with one using OpenTK's GraphicsMode: 24-bit colour,
        /// 24-bit depth, 8-bit stencil, no multisampling, 64-bit accumulation, two buffers and
        /// stereo enabled. The new control has none of the old one's handlers, so Load, Paint,
        /// Resize and KeyDown are attached again here.
        /// </summary>
        void initializeGLControlContext()
        {
            this.Controls.Remove(glControl1);
            glControl1.Dispose();
            glControl1 = new GLControl(new GraphicsMode(new ColorFormat(24), 24, 8, 0, new ColorFormat(64), 2, true));
            this.glControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.glControl1.BackColor = System.Drawing.Color.Black;
            // y 66 places the GL view below the trackbar row, which ends near y 58.
            this.glControl1.Location = new System.Drawing.Point(0, 66);
            this.glControl1.Name = "glControl1";
            this.glControl1.Size = new System.Drawing.Size(1016, 646);
            this.glControl1.TabIndex = 0;
            this.glControl1.VSync = false;
            this.glControl1.Load += new System.EventHandler(this.glControl1_Load);
            this.glControl1.Paint += new System.Windows.Forms.PaintEventHandler(this.glControl1_Paint);
            this.glControl1.Resize += new System.EventHandler(this.glControl1_Resize);
            this.glControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.glControl1_KeyDown);
            this.Controls.Add(this.glControl1);
        }

        /// <summary>
        /// Runs from the GL control's Load handler. Observer, display and viewport are configured
        /// before any scene object is created with _engine.
        /// </summary>
        public void Init()
        {
            _engine = new GLSV.GLSV();
            // Observer at (0,0,600) with its eye axis along x, 60 mm between eyes, clipping from 5
            // to 3000 mm.
            _engine.SetObserverParams(new Vector3d(0, 0, OBSERVER_Z), new Vector3d(1, 0, 0), INTERAXIAL_MM, NEAR_MM, FAR_MM);
            // Display centred at the origin, horizontal along x, facing +z, 475 by 295 mm.
            _engine.SetDisplayParams(new Vector3d(0, 0, 0), new Vector3d(1, 0, 0), new Vector3d(0, 0, 1), DISPLAY_WIDTH_MM, DISPLAY_HEIGHT_MM);
            // Viewport gets the control's current pixel size plus the full display resolution;
            // glControl1_Resize keeps the first pair current afterwards.
            _engine.SetViewportParams(glControl1.Width, glControl1.Height, DISPLAY_WIDTH_PX, DISPLAY_HEIGHT_PX);
            _engine.ShaderMode = true;

            _engine.setVisionMode(VisionModes.MONO_SHADERS);

            #region Skybox
            String pathskybox = System.Windows.Forms.Application.StartupPath + "\\resources\\pictures\\skyboxes\\space\\";
            // Six DDS faces named front, back, left, right, down and up, with 2500 as the size
            // argument.
            Skybox skybox1 = new Skybox(pathskybox + "front.dds", pathskybox + "back.dds", pathskybox + "left.dds", pathskybox + "right.dds",
                pathskybox + "down.dds", pathskybox + "up.dds", 2500, false, _engine);
            _engine.AddSceneObject(skybox1);
            Vector3d position1 = new Vector3d(0, 0, 0);
	        #endregion

            depthf = new DepthFilter(0.5f, 35f, _engine);

            Vector3d size = new Vector3d(0, 0, 0);
            //--------------- nodo
            String cm = System.Windows.Forms.Application.StartupPath;
	        cm += "\\resources\\meshes\\grunt.obj";
	        String cp = System.Windows.Forms.Application.StartupPath;
            cp += "\\resources\\pictures\\grunt.DDS";

            minodo = new Node("minodo", new Vector3d(0), 0, new List<Model>(), _engine);
            String path = System.Windows.Forms.Application.StartupPath;
            path += "\\resources\\meshes\\collada\\";

            // Duck model loaded from the collada folder at one tenth scale and attached to minodo.
            ColladaShaderModel box1 = new ColladaShaderModel("cabeza",new Vector3d(0,0,0),
								new Vector3d(.1,.1,.1),0,path,"duck.dae",_engine);
             minodo.attachModel(box1);
              // Copy of box1 shifted 500 to the left and added to the scene directly, so it is not
              // among minodo's models.
              ColladaShaderModel box2 = new ColladaShaderModel(box1,"copia");

              box2.Position += new Vector3d(-500, 0, 0);
              _engine.AddSceneObject(box2);
            // The node is moved down 60 and its Center is then set to that new position.
            minodo.Position += new Vector3d(0, -60, 0);

            minodo.Center = minodo.Position;
            _engine.AddSceneObject(minodo);
            //-------------
            String cptext = System.Windows.Forms.Application.StartupPath;
            cptext += "\\resources\\pictures\\balon.DDS";
            TextureShaderModel t = new TextureShaderModel(cptext, new Vector3d(0), new Vector3d(1, 0, 0),new Vector3d(0,0,1),
                                                        new Vector2d(100, 100), true, 0, true, _engine);

            cptext = System.Windows.Forms.Application.StartupPath;
            cptext += "\\resources\\pictures\\textcolors.DDS";

            TextureShaderModel box = new TextureShaderModel(cptext,new Vector3d(0,0, -200), new Vector3d(1, 0, 0),new Vector3d(0,0,1),
                                                        new Vector2d(1000, 1000), true, 0, true, _engine);

            float[] color_amb = new float[] { 1.0f, 1.0f, 1.0f, 1.0f };
            float[] color_difspec = new float[] { 1.0f, 1.0f, 1.0f, 1.0f };

            // White light at (0,20,150) with 300 as its range argument; only this light is
            // attached to lightNode, so the movement keys act on it alone.
            LightForShader l1 = new LightForShader(new Vector3d(  0, 20, 150),
                300.0f, color_difspec, color_amb);
            color_difspec = new float[] { 0.0f, 1.0f, 1.0f, 1.0f };
            LightForShader l2 = new LightForShader(new Vector3d(100, 0, 100),
                 200.0f, color_difspec, color_amb);

            lightNode = new Node("nl",new Vector3d(0),0,new List<Model>(), _engine);
            lightNode.attachModel(l1);

            _engine.AddSceneObject(lightNode);

            Vector3d euler = new Vector3d(90,0,0);

            Quaternion qq = RotationUtils.QuatfromEuler(euler, l1.RotOrder);
            Vector4d finalaxis = RotationUtils.AxisAnglefromQuat(qq);

            _engine.Audio2D.Destroy();

            #region CORGUE
            String path_audio = System.Windows.Forms.Application.StartupPath;
            path_audio += "\\resources\\audio\\music1.mp3";
            #endregion

            // The cast throws if getVisionMode does not return a MonoShaderMode after this call.
            _engine.setVisionMode(VisionModes.MONO_SHADERS);
            MonoShaderMode shader = (MonoShaderMode)_engine.getVisionMode();

            path_audio = System.Windows.Forms.Application.StartupPath;
            path_audio += "\\resources\\audio\\tie.wav";
            // This is the first sound added, so it sits at index 0, the index Dibuja and the Play
            // call below rely on.
            _engine.Audio3D.AddSound(minodo.Position, path_audio, 0);

            // Listener axes from the observer and display: with horizontal (1,0,0) and
            // perpendicular (0,0,1), up = (1,0,0) × (0,0,-1) = (0,1,0) and forward = up ×
            // horizontal = (0,0,-1), facing the display from z 600.
            Vector3d up = Vector3d.Cross(_engine.Observer.Horizontal, -_engine.Display.Perpendicular);
            up.Normalize();
            Vector3d forward = Vector3d.Cross(up, _engine.Observer.Horizontal);
            forward.Normalize();

            _engine.Audio3D.SetListener(_engine.Observer.Position, forward, up);
            _engine.Audio3D.ListSounds[0].Play(Loops.LOOP_FOREVER);
            // Set last, so Dibuja never draws a partly built scene, and stays false if any step
            // above throws.
            sceneLoaded = true;
        }

        public void Dibuja()
        {
            if (!sceneLoaded) return;
            delta = (DateTime.Now - last).TotalMilliseconds;
            last = DateTime.Now;
            // Moves the sound to minodo every frame, so F1 and F2 moves are heard as well as seen.
            _engine.Audio3D.ListSounds[0].setPosition(minodo.Position);
            GL.ClearColor(Color.Red);
            _engine.DrawScene();
            
        }

        /// <summary>
        /// loaded guards against paints before the engine exists; SwapBuffers shows the frame drawn
        /// into the back buffer.
        /// </summary>
        private void glControl1_Paint(object sender, PaintEventArgs e)
        {
            if (!loaded) return;
            Dibuja();
            glControl1.SwapBuffers();
            toolStripStatusFPS.Text = "FPS: " + _spf;
        }

        /// <summary>
        /// loaded is set before Init, so input handlers pass their guard while Init is still
        /// running.
        /// </summary>
        private void glControl1_Load(object sender, EventArgs e)
        {
            loaded = true;
            Init();
            
        }

        /// <summary>
        /// Before Load, _engine is still null, hence the guard.
        /// </summary>
        private void glControl1_Resize(object sender, EventArgs e)
        {
            if (!loaded) return;
            _engine.Viewport.Resize(glControl1.Width, glControl1.Height);
        }

        /// <summary>
        /// KeyData includes modifier bits, so Shift+Q or Ctrl+Q match none of these cases.
        /// </summary>
        private void glControl1_KeyDown(object sender, KeyEventArgs e)
        {
            if (!loaded) return;
            switch (e.KeyData)
            {
                case Keys.Q:
                    _engine.EventsManager.KeyParalaxEvent(1);
                    break;
                case Keys.A:
                    _engine.EventsManager.KeyParalaxEvent(-1);
                    break;
                // Z, X, C, V and B each select a vision mode in the engine.
                case Keys.Z:
                    _engine.setVisionMode(VisionModes.MONO_SHADERS);
                    break;
                case Keys.X:
                    _engine.setVisionMode(VisionModes.RIGHT);
                    break;
                case Keys.C:
                    _engine.setVisionMode(VisionModes.INTERLEAVED_SHADERS);
                    break;
                case Keys.V:
                    _engine.setVisionMode(VisionModes.ANAGLYPH);
                    break;
                case Keys.B:
                    _engine.setVisionMode(VisionModes.OCULUS_RIFT_SHADERS);
                    break;
                case Keys.N:
                    // N and M change the root node's Euler rotation by one unit about y.
                    _engine.RootNode.EulerRotation += new Vector3d(0, 1, 0);
                    break;
                case Keys.M:
                    _engine.RootNode.EulerRotation -= new Vector3d(0, 1, 0);
                    break;
                case Keys.S:
                    SwapEye();
                    break;
                case Keys.P:
                    // P and L tilt observer and display together by one degree about the x axis.
                    moverCamaraUP(1);
                    break;
                case Keys.L:
                    moverCamaraUP(-1);
                    break;
                case Keys.W:
                    minodo.Visible = !minodo.Visible;
                    break;
                case Keys.F:
                    // The filter keys act only in modes implementing Filtrable; elsewhere they do
                    // nothing.
                    if (_engine.VisionMode is Filtrable)
                    {
                        Filtrable fi = (Filtrable)_engine.VisionMode;
                        fi.setFilter(ShaderFilters.NO_FILTER);
                        fi.enableFilter();
                    }
                    break;

                case Keys.G:
                    if (_engine.VisionMode is Filtrable)
                    {
                        Filtrable fi = (Filtrable)_engine.VisionMode;
                        // Each press creates a new DepthFilter with the same arguments as Init's
                        // depthf.
                        fi.setFilter(new DepthFilter(0.5f, 35f, _engine));
                        fi.enableFilter();
                    }
                    break;

                case Keys.D:
                    if (_engine.VisionMode is Filtrable)
                    {
                        Filtrable fi = (Filtrable)_engine.VisionMode;
                        String path1 = System.Windows.Forms.Application.StartupPath + "\\shaders" + "\\filters" + "\\";
                        // Two-pass filter from the shaders folder: blur shaders first, sepia
                        // second, all under the filters path.
                        Filter doubff = new DoublePassFilter(
                      path1 + "blur.vert",
                      path1 + "sepia.vert",
                      path1 + "blur.frag",
                      path1 + "sepia.frag", _engine);
                        fi.setFilter(doubff);
                        fi.enableFilter();
                    }
                    break;

                case Keys.H:
                    if (_engine.VisionMode is Filtrable)
                    {
                        Filtrable fi = (Filtrable)_engine.VisionMode;
                        // Toggling needs a filter to have been set by F, G or D first.
                        if (fi.getFilter() != null)
                        {
                            fi.toggleFilter();
                        }
                    }
                    break;
                case Keys.J:
                    if (_engine.VisionMode is QuadStereoShaderMode)
                    {
                        ((QuadStereoShaderMode)_engine.VisionMode).swapDrawBuffers();
                    }
                    break;
                case Keys.O:
                    // O/I, 9/K and 8/0 move the light node by 10 along x, y and z.
                    lightNode.Position += new Vector3d(10, 0, 0);
                    break;
                case Keys.I:
                    lightNode.Position += new Vector3d(-10, 0, 0);
                    break;
                case Keys.D9:
                    lightNode.Position += new Vector3d(0, 10, 0);
                    break;
                case Keys.K:
                    lightNode.Position += new Vector3d(0, -10, 0);
                    // K also switches both faces to wireframe, and nothing in this switch sets
                    // fill mode back.
                    GL.PolygonMode(MaterialFace.Front, PolygonMode.Line); //Wireframe
                    GL.PolygonMode(MaterialFace.Back, PolygonMode.Line);
                    break;
                case Keys.D8:
                    lightNode.Position += new Vector3d(0, 0, 10);
                    break;
                case Keys.D0:
                    lightNode.Position += new Vector3d(0, 0, -10);
                    break;

                case Keys.F1:
                    // F1 and F2 move the model node 10 along x.
                    minodo.Position -= new Vector3d(10, 0, 0);
                    break;
                case Keys.F2:
                    minodo.Position += new Vector3d(10, 0, 0);
                    break;

                case Keys.Escape:
                    this.Close();
                    break;

                case Keys.D1:

                    break;
                case Keys.D2:

                    break;

                case Keys.D3:

                    break;

                case Keys.D4:
                    break;

                case Keys.D5:

                    break;
                case Keys.D6:
                    break;

                case Keys.D7:

                    break;
            
                case (Keys)58:
                    break;
                case (Keys)59:
                    break;
                case (Keys)60:
                    break;
                case (Keys)61:
                    break;
                case (Keys)62:
                    break;
                case (Keys)63:
                    break;
                case Keys.E:
                    break;
                case Keys.R:
                    break;
                case Keys.T:
                    break;
                case Keys.U:
                    break;
                case Keys.Y:
                    break;
            }
        }

        /// <summary>
        /// Prefixes the status text with "Zoom: ", so 1.25 shows as "Zoom: 1.25".
        /// </summary>
        protected void SetLabelZoom(double d)
        {
            toolStripStatusZoom.Text = "Zoom: " + d;
        }

        /// <summary>
        /// Rotates observer position and the observer and display axes by the same quaternion about
        /// world y, keeping them aligned with each other while the display centre stays put. At 90
        /// degrees the observer at (0,0,600) moves to (600,0,0).
        /// </summary>
        private void moverCamara(float grados)
        {
            Quaterniond q = Quaterniond.FromAxisAngle(new Vector3d(0, 1, 0), grados * Math.PI / 180.0);
            _engine.Observer.Position = Vector3d.Transform(_engine.Observer.Position, q);
            _engine.Observer.Horizontal = Vector3d.Transform(_engine.Observer.Horizontal, q);
            _engine.Display.Horizontal = Vector3d.Transform(_engine.Display.Horizontal, q);
            _engine.Display.Perpendicular = Vector3d.Transform(_engine.Display.Perpendicular, q);
        }

        /// <summary>
        /// Same rotation about world x. One degree takes the observer from (0,0,600) to about
        /// (0,-10.47,599.9), leaving a horizontal of (1,0,0) unchanged.
        /// </summary>
        private void moverCamaraUP(float grados)
        {
            Quaterniond q = Quaterniond.FromAxisAngle(new Vector3d(1, 0, 0), grados * Math.PI / 180.0);
            _engine.Observer.Position = Vector3d.Transform(_engine.Observer.Position, q);
            _engine.Observer.Horizontal = Vector3d.Transform(_engine.Observer.Horizontal, q);
            _engine.Display.Horizontal = Vector3d.Transform(_engine.Display.Horizontal, q);
            _engine.Display.Perpendicular = Vector3d.Transform(_engine.Display.Perpendicular, q);
        }

        /// <summary>
        /// In mono modes the eye cycles left → right → centre → left, and any other value goes to
        /// left; in other modes the key does nothing.
        /// </summary>
        private void SwapEye()
        {
            if (_engine.VisionMode is MonoMode || _engine.VisionMode is MonoShaderMode)
            {
                if (_engine.Observer.ActiveEye == EActiveEye.LeftEye)
                {
                    _engine.Observer.ActiveEye = EActiveEye.RightEye;
                }
                else if (_engine.Observer.ActiveEye == EActiveEye.RightEye)
                {
                    _engine.Observer.ActiveEye = EActiveEye.CenterEye;
                }
                else
                {
                    _engine.Observer.ActiveEye = EActiveEye.LeftEye;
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

        private void IncreaseZoom()
        {
            // Zoom moves in 0.25 steps, e.g. 1.0 to 1.25, and the label is refreshed from the
            // engine's value.
            _engine.Viewport.Zoom += 0.25;
            SetLabelZoom(_engine.Viewport.Zoom);
        }

        private void DecreaseZoom()
        {
            _engine.Viewport.Zoom -= 0.25;
            SetLabelZoom(_engine.Viewport.Zoom);
        }

        public void SetSecondsPerFrame(int spf)
        {
            _spf = spf;
        }

        /// <summary>
        /// Each of the four trackbars calls setFilter, which reads all four values at once.
        /// </summary>
        private void trackBarR_l_Scroll(object sender, EventArgs e)
        {
            setFilter();
        }

        private void trackBarG_l_Scroll(object sender, EventArgs e)
        {
            setFilter();
        }

        private void trackBarG_r_Scroll(object sender, EventArgs e)
        {
            setFilter();
        }

        private void trackBarB_r_Scroll(object sender, EventArgs e)
        {
            setFilter();
        }

        /// <summary>
        /// Trackbar values run 0 to 255 and reach the observer's glasses colours only while the
        /// engine is in anaglyph mode; in other modes slider moves are ignored.
        /// </summary>
        public void setFilter()
        {
            if (_engine.VisionMode is AnaglyphMode)
                _engine.Observer.SetFiltersRGBglasses(trackBarR_l.Value, trackBarG_l.Value, trackBarG_r.Value, trackBarB_r.Value);
        }
    }
}
