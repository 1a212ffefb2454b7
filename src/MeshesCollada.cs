/*
 * Hosts an OpenTK GL control in a Windows Forms window, drives a GLSV engine with it, and loads
 * one of four COLLADA scenes into that engine. The constructor swaps the designer-made GL control
 * for a new one wired to the same handlers. The control's Load event sets the loaded flag and
 * calls Init, which configures the observer, display and viewport, picks mono mode and loads the
 * first scene. Each Paint advances the scene through Dibuja and swaps buffers. Keys change vision
 * mode, eye, zoom, depth or scene, and a timer shows FPS from a frame time supplied from outside.
 */
namespace GLSVengine
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	using OpenTK;
	using OpenTK.Graphics;

	using GLSV;

	public class MeshesCollada : Form
	{
		private StatusStrip statusStrip1;

		private ToolStripStatusLabel toolStripStatusNowMode;
		private ToolStripStatusLabel toolStripStatusButtomSelected;
		private ToolStripStatusLabel toolStripStatusZoom;

		private ToolStripStatusLabel toolStripStatusX;
		private ToolStripStatusLabel toolStripStatusY;
		private ToolStripStatusLabel toolStripStatusZ;

		private System.Windows.Forms.Timer timer1;
		private ToolStripStatusLabel toolStripStatusFPS;
    private ColorDialog colorDialog1;
		/// <summary>
		/// Created only in Init, so it stays null until the GL control raises Load; Resize and
		/// Paint check loaded for that reason.
		/// </summary>
		private global::GLSV.GLSV _engine;
    private GLControl glControl1;
    private Boolean loaded = false;

		private Scene scene;
		/// <summary>
		/// Observer values passed to SetObserverParams in Init: eye separation 60, observer at z
		/// 400, near plane 10 and far plane 1000.
		/// </summary>
		double INTERAXIAL_MM = 60;
		double OBSERVER_Z = 400;
		double NEAR_MM = 10;
		double FAR_MM = 1000;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components = null;

	    /// <summary>
	    /// Required method for Designer support - do not modify
	    /// the contents of this method with the code editor.
	    /// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeshesCollada));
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
            this.glControl1 = new OpenTK.GLControl(new OpenTK.Graphics.GraphicsMode(new OpenTK.Graphics.ColorFormat(24), 24, 8, 0, new OpenTK.Graphics.ColorFormat(64), 2, true));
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
            this.glControl1.Location = new System.Drawing.Point(0, 2);
            this.glControl1.Name = "glControl1";
            this.glControl1.Size = new System.Drawing.Size(1016, 705);
            this.glControl1.TabIndex = 5;
            this.glControl1.VSync = false;
            this.glControl1.Load += new System.EventHandler(this.glControl1_Load);
            this.glControl1.Paint += new System.Windows.Forms.PaintEventHandler(this.glControl1_Paint);
            this.glControl1.Resize += new System.EventHandler(this.glControl1_Resize);
            this.glControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.glControl1_KeyDown);
            // 
            // MeshesCollada
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.ClientSize = new System.Drawing.Size(1016, 734);
            this.Controls.Add(this.glControl1);
            this.Controls.Add(this.statusStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MeshesCollada";
            this.Text = "GLSV engine";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion

		public MeshesCollada()
		{
			//
			// Requerido para admitir el Diseñador de Windows Forms
			//
			InitializeComponent();
      // Runs after InitializeComponent because it removes and replaces the control that method
      // created.
      this.initializeGLControlContext();
			// The label shows a bare "1.0" until the first zoom key, after which SetLabelZoom
			// writes "Zoom: " plus the value.
			toolStripStatusZoom.Text = "1.0";
		}

		private void initializeGLControlContext() {
			// The designer control is removed and disposed, so only the new control stays in the
			// form and receives events.
			this.Controls.Remove(this.glControl1);
			this.glControl1.Dispose();

			// Asks for the same pixel format as the designer control, with the stereo flag set to
			// true.
			this.glControl1 = new GLControl(new GraphicsMode(new ColorFormat(24), // RGB888
				24, // Depth
				8, // Stencil
				0, // Samples
				new ColorFormat(64), // Accumulator
				2, // 2 buffers
				true)); // Stereo vision


			this.glControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
			this.glControl1.BackColor = System.Drawing.Color.Black;
      this.glControl1.Location = new System.Drawing.Point(0, 0);
			this.glControl1.Name = "glControl1";
			this.glControl1.Size = new System.Drawing.Size(1016, 707);
			this.glControl1.TabIndex = 0;
			this.glControl1.VSync = false;
			// The handlers must be attached again because this is a new object; without Load, Init
			// would never run and loaded would stay false.
			this.glControl1.Load += new System.EventHandler(this.glControl1_Load);
			this.glControl1.Paint += new System.Windows.Forms.PaintEventHandler(this.glControl1_Paint);
			this.glControl1.Resize += new System.EventHandler(this.glControl1_Resize);
			this.glControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.glControl1_KeyDown);

			this.Controls.Add(this.glControl1);
		}

		/// <summary>
		/// Builds the engine and sets the observer, display and viewport before choosing a vision
		/// mode and loading the first scene.
		/// </summary>
		public void Init() {
			this._engine = new global::GLSV.GLSV();

			this._engine.SetObserverParams(new Vector3d(0.0, 0.0, OBSERVER_Z), new Vector3d(1.0, 0.0, 0.0), INTERAXIAL_MM, NEAR_MM, FAR_MM);

			this._engine.SetDisplayParams(new Vector3d(0.0, 0.0, 0.0), new Vector3d(1.0, 0.0, 0.0), new Vector3d(0.0, 0.0, 1.0),
				DISPLAY_WIDTH_MM, DISPLAY_HEIGHT_MM);

			// The viewport gets the control's current pixel size together with the full display
			// resolution of 1680 by 1050.
			this._engine.SetViewportParams(glControl1.Width, glControl1.Height, DISPLAY_WIDTH_PX, DISPLAY_HEIGHT_PX);

			this._engine.VisionMode = new MonoMode();

			this.LoadScene();
		}

		/// <summary>
		/// Display resolution and physical size handed to the engine in Init: 1680 by 1050 pixels
		/// over 260 by 160 millimetres.
		/// </summary>
		private const int DISPLAY_WIDTH_PX = 1680;
		private const int DISPLAY_HEIGHT_PX = 1050;
		private const double DISPLAY_WIDTH_MM = 260;
		private const double DISPLAY_HEIGHT_MM = 160;

		/// <summary>
		/// Each call adds 0.2 to the root's z Euler angle. For the second scene it also moves every
		/// mesh 0.1 per axis toward its stored target, stopping on an axis once within 0.1. For
		/// example, X at 5.35 with a target of 5.0 goes to 5.25, 5.15, 5.05, then stops because
		/// 0.05 is below 0.1.
		/// </summary>
		public void Dibuja() {
			this.scene.SceneRoot.EulerRotation += new Vector3d (0, 0, 0.2);
			if (this.scene2Loaded) {
				for (int i = 0; i < this.scene.Meshes.Count; i++) {
					// Indexes finPos by mesh index, so finPos must hold at least as many entries
					// as Meshes; LoadScene2 adds one per mesh.
					if (Math.Abs(this.scene.Meshes [i].Position.X - this.finPos[i].X) >= 0.1) {
						if (this.scene.Meshes[i].Position.X > this.finPos[i].X) {
							this.scene.Meshes [i].Position -= new Vector3d (0.1, 0.0, 0.0);
						} else {
							this.scene.Meshes [i].Position += new Vector3d (0.1, 0.0, 0.0);
						}
					}
					if (Math.Abs(this.scene.Meshes [i].Position.Y - this.finPos[i].Y) >= 0.1) {
						if (this.scene.Meshes[i].Position.Y > this.finPos[i].Y) {
							this.scene.Meshes [i].Position -= new Vector3d (0.0, 0.1, 0.0);
						} else {
							this.scene.Meshes [i].Position += new Vector3d (0.0, 0.1, 0.0);
						}
					}
					if (Math.Abs(this.scene.Meshes [i].Position.Z - this.finPos[i].Z) >= 0.1) {
						if (this.scene.Meshes[i].Position.Z > this.finPos[i].Z) {
							this.scene.Meshes [i].Position -= new Vector3d (0.0, 0.0, 0.1);
						} else {
							this.scene.Meshes [i].Position += new Vector3d (0.0, 0.0, 0.1);
						}
					}
				}
			}

			this._engine.DrawScene();
		}

		/// <summary>
		/// Loads scene2.dae from a resources folder four levels above the startup directory, places
		/// the root at z -10 with unit scale, and adds +90 on z and then -90 on x to the scene's
		/// current Rotation.
		/// </summary>
		public void LoadScene() {
			String path = Application.StartupPath;
      
			path += "\\..\\..\\..\\..\\resources\\meshes\\3dmax\\scene2.dae";

			this.scene = new Scene(this._engine);			
			this.scene.LoadScene(path);
			this._engine.AddSceneObject(this.scene);
			TextureManager.Instance.UnloadTexture(24);
			this.scene.SceneRoot.Position = new OpenTK.Vector3d(0.0, 0.0, -10);
			this.scene.SceneRoot.Scale = new OpenTK.Vector3d(1.0, 1.0, 1.0);
			this.scene.Rotation += new OpenTK.Vector3d(0.0, 0.0, 90.0);
			this.scene.Rotation += new OpenTK.Vector3d(-90.0, 0.0, 0.0);
		}

    /// <summary>
    /// Turns on a white light and a white viewport colour, then loads the motorcycle scene without
    /// its lights. It records each mesh's loaded position in finPos as the target Dibuja moves it
    /// back to, then moves the mesh to a random start.
    /// </summary>
    public void LoadScene2() {
			this._engine.EnableLight (1.0f, 1.0f, 1.0f, 1.0f);
      this._engine.SetViewportColor(1.0f, 1.0f, 1.0f, 1.0f);
			String path = Application.StartupPath;
			path += "\\..\\..\\..\\..\\resources\\meshes\\motorcycle2.dae";

			this.scene = new Scene(this._engine);
			this.scene.LoadSceneLights = false;
			this.scene.LoadScene(path);
			this._engine.AddSceneObject(this.scene);
			this.scene.SceneRoot.Position = new OpenTK.Vector3d(0.0, 0.0, -10);
			this.scene.SceneRoot.Scale = new OpenTK.Vector3d(3.0, 3.0, 3.0);
			this.scene.SceneRoot.EulerRotation = new OpenTK.Vector3d(-95.0, 0.0, 90.0);
			// A new list is made on every load, so targets from an earlier scene are never reused.
			this.finPos = new List<OpenTK.Vector3d>();
			Random random = new Random ();
			for (int i = 0; i < this.scene.Meshes.Count; i++) {
				this.finPos.Add(new OpenTK.Vector3d(this.scene.Meshes[i].Position.X, this.scene.Meshes[i].Position.Y, this.scene.Meshes[i].Position.Z));
				// Each coordinate is the difference of two values in [1, 60), so it falls between
				// -59 and 59. For example, draws of 0.5 and 0.25 give 30.5 minus 15.75, which is
				// 14.75.
				double x = 1.0 + random.NextDouble () * (60.0 - 1.0) - (1.0 + random.NextDouble () * (60.0 - 1.0));
				double y = 1.0 + random.NextDouble () * (60.0 - 1.0) - (1.0 + random.NextDouble () * (60.0 - 1.0));
				double z = 1.0 + random.NextDouble () * (60.0 - 1.0) - (1.0 + random.NextDouble () * (60.0 - 1.0));
				this.scene.Meshes[i].Position = new OpenTK.Vector3d(x, y, z);
			}
    }

		/// <summary>
		/// Loads the bicho mesh without its materials, places the root at the origin with scale 5,
		/// and sets the x and z angles while keeping the current y angle.
		/// </summary>
		public void LoadScene3() {
			this._engine.EnableLight (1.0f, 1.0f, 1.0f, 1.0f);
			this._engine.SetViewportColor(1.0f, 1.0f, 1.0f, 1.0f);
			String path = Application.StartupPath;
			path += "\\..\\..\\..\\..\\resources\\meshes\\bicho.dae";

			this.scene = new Scene(this._engine);
			this.scene.LoadMeshMaterial = false;
			this.scene.LoadScene(path);
			this._engine.AddSceneObject(this.scene);

			path = Application.StartupPath;
			path += "\\..\\..\\..\\..\\resources\\pictures\\bicho.jpg";

			this.scene.SceneRoot.Position = new OpenTK.Vector3d(0.0, 0.0, 0);
			this.scene.SceneRoot.Scale = new OpenTK.Vector3d(5.0, 5.0, 5.0);
			this.scene.SceneRoot.EulerRotation = new OpenTK.Vector3d(-95.0, this.scene.SceneRoot.EulerRotation.Y, 90.0);
		}

		/// <summary>
		/// Loads pie.dae with materials on and scene lights off, at scale 8, with the same angles
		/// as LoadScene3.
		/// </summary>
		public void LoadScene4() {
			this._engine.EnableLight(1.0f, 1.0f, 1.0f, 1.0f);
			this._engine.SetViewportColor(1.0f, 1.0f, 1.0f, 1.0f);
			String path = Application.StartupPath;
			path += "\\..\\..\\..\\..\\resources\\meshes\\pie.dae";

			this.scene = new Scene(this._engine);
			this.scene.LoadMeshMaterial = true;
			this.scene.LoadSceneLights = false;
			this.scene.LoadScene(path);
			this._engine.AddSceneObject(this.scene);

			this.scene.SceneRoot.Position = new OpenTK.Vector3d(0.0, 0.0, 0);
			this.scene.SceneRoot.Scale = new OpenTK.Vector3d(8.0, 8.0, 8.0);
			this.scene.SceneRoot.EulerRotation = new OpenTK.Vector3d(-95.0, this.scene.SceneRoot.EulerRotation.Y, 90.0);
		}

		#region events
		private void glControl1_Load(object sender, System.EventArgs e) {
			// Set before Init so that Resize or Paint events raised while Init runs are already
			// let through.
			this.loaded = true;
			this.Init();
		}

    private void glControl1_Resize(object sender, System.EventArgs e)
    {
			if (!this.loaded) return;
      
			// Keeps the engine viewport matched to the control size after the window is resized or
			// maximized.
			this._engine.Viewport.Resize(glControl1.Width, glControl1.Height);      
    }

    private void glControl1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
			if (!this.loaded) return;

			this.Dibuja();

			// Dibuja draws into the back buffer, and the swap shows that frame.
			glControl1.SwapBuffers();
    }

		/// <summary>
		/// Set true only by F2, because only LoadScene2 fills finPos with targets for Dibuja to
		/// use.
		/// </summary>
		private Boolean scene2Loaded = false;
		private List<OpenTK.Vector3d> finPos;
		
    private void glControl1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      // KeyData includes modifier keys, so Shift or Ctrl with a letter matches no case here.
      // Letters with empty cases are ignored.
      switch (e.KeyData)
      {            
				case Keys.Q: this._engine.EventsManager.KeyParalaxEvent(1); break;
				case Keys.A: this._engine.EventsManager.KeyParalaxEvent(-1); break;
				case Keys.Z: this._engine.VisionMode = new MonoMode(); break;
				case Keys.X: this._engine.VisionMode = new SideBySideMode(); break;
				case Keys.C: this._engine.VisionMode = new CrossEyeMode(); break;
				case Keys.V: this._engine.VisionMode = new AnaglyphMode(); break;
				case Keys.B: this._engine.VisionMode = new InterlacedMode(); break;
				case Keys.N: this._engine.VisionMode = new MonochannelStereoMode(); break;
				case Keys.M: this._engine.VisionMode = new QuadStereoMode(); break;
				case Keys.S: SwapEye(); break;
				case Keys.P: IncreaseZoom();  break;
				case Keys.L: DecreaseZoom();  break;
				// Observer and display move together by 10 on z, so the distance between them does
				// not change.
				case Keys.U: this._engine.Observer._position.Z += 10; this._engine.Display._position.Z += 10; break;
				case Keys.J: this._engine.Observer._position.Z -= 10; this._engine.Display._position.Z -= 10; break;
				// The root node is cleared before loading so the earlier scene is no longer drawn,
				// and the flag is set before the load so the next Dibuja uses the right branch.
				case Keys.F1: this._engine.RootNode.clear(); scene2Loaded = false; LoadScene(); break;
				case Keys.F2: this._engine.RootNode.clear(); scene2Loaded = true; LoadScene2(); break;
				case Keys.F3: this._engine.RootNode.clear(); scene2Loaded = false; LoadScene3(); break;
				case Keys.F4: this._engine.RootNode.clear(); scene2Loaded = false; LoadScene4(); break;
				case Keys.D: break;
				case Keys.E: break;
				case Keys.F: break;
				case Keys.G: break;
				case Keys.H: break;
				case Keys.I: break;
				case Keys.K: break;
				case Keys.O: break;
				case Keys.R: break;
				case Keys.T: break;
				case Keys.W: break;
				case Keys.Y: break;
      }
    }
    #endregion

		protected void SetLabelZoom(Double d) {
			this.toolStripStatusZoom.Text = "Zoom: " + d;
		}

		/// <summary>
		/// Stays at zero until SetSecondsPerFrame is called, and the timer writes nothing while it
		/// is zero.
		/// </summary>
		private TimeSpan _spf;
		public void SetSecondsPerFrame(TimeSpan spf) {
			this._spf = spf;
		}

    private void timer1_Tick(object sender, System.EventArgs e)
    {      
			// Runs every 500 ms. The value is frames per second from milliseconds per frame; for
			// example, 20 ms gives 1000 / 20 = 50.
			if (this._spf.Ticks > 0)
				this.toolStripStatusFPS.Text = "FPS: " + (1000/this._spf.TotalMilliseconds);
    }

		#region aux

		/// <summary>
		/// Acts only in mono mode, cycling the active eye from left to right to center and back to
		/// left. Any other value goes to left.
		/// </summary>
		private void SwapEye()
		{
			if(this._engine.VisionMode is MonoMode) {
				if (this._engine.Observer.ActiveEye == EActiveEye.LeftEye) {
					this._engine.Observer.ActiveEye = EActiveEye.RightEye;
				} else if (this._engine.Observer.ActiveEye == EActiveEye.RightEye) {
					this._engine.Observer.ActiveEye = EActiveEye.CenterEye;
        } else {
					this._engine.Observer.ActiveEye = EActiveEye.LeftEye;
        }
			}
		}

		/// <summary>
		/// Sends the same +1 parallax event as the Q key.
		/// </summary>
		private void IncreaseParalax()
		{
			this._engine.EventsManager.KeyParalaxEvent(1);
		}

		private void DecreaseParalax()
		{
			this._engine.EventsManager.KeyParalaxEvent(-1);
		}

		/// <summary>
		/// Each press adds 0.25 and shows the new value, so 1.0 becomes 1.25 and the label reads
		/// "Zoom: 1.25".
		/// </summary>
		private void IncreaseZoom()
		{
			this._engine.Viewport.Zoom += 0.25;
			SetLabelZoom(this._engine.Viewport.Zoom);
		}

		private void DecreaseZoom()
		{
			this._engine.Viewport.Zoom -= 0.25;
			SetLabelZoom(this._engine.Viewport.Zoom);
		}
		#endregion
	}
}
