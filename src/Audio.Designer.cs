namespace GLSVengine
{
    partial class Audio
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Audio));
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
            this.glControl1.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.glControl1_MouseWheel);
            this.glControl1.MouseLeave += new System.EventHandler(this.glControl1_MouseLeave);
            this.glControl1.Paint += new System.Windows.Forms.PaintEventHandler(this.glControl1_Paint);
            this.glControl1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.glControl1_MouseMove);
            this.glControl1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.glControl1_MouseDown);
            this.glControl1.Resize += new System.EventHandler(this.glControl1_Resize);
            this.glControl1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.glControl1_MouseUp);
            this.glControl1.MouseEnter += new System.EventHandler(this.glControl1_MouseEnter);
            this.glControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.glControl1_KeyDown);
            // 
            // Audio
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.ClientSize = new System.Drawing.Size(1016, 734);
            this.Controls.Add(this.glControl1);
            this.Controls.Add(this.statusStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Audio";
            this.Text = "GLSV engine";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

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
    }
}
