namespace Player
{
    partial class frmMatchData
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMatchData));
            this.racelist = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnSelectRace = new System.Windows.Forms.Button();
            this.lblFilename = new System.Windows.Forms.Label();
            this.pnlPreview = new System.Windows.Forms.Panel();
            this.pnlPreviewControls = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // racelist
            // 
            this.racelist.FormattingEnabled = true;
            resources.ApplyResources(this.racelist, "racelist");
            this.racelist.Name = "racelist";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnSelectRace
            // 
            resources.ApplyResources(this.btnSelectRace, "btnSelectRace");
            this.btnSelectRace.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnSelectRace.Name = "btnSelectRace";
            this.btnSelectRace.UseVisualStyleBackColor = true;
            this.btnSelectRace.Click += new System.EventHandler(this.btnSelectMatch_Click);
            // 
            // lblFilename
            // 
            resources.ApplyResources(this.lblFilename, "lblFilename");
            this.lblFilename.Name = "lblFilename";
            // 
            // pnlPreview
            // 
            resources.ApplyResources(this.pnlPreview, "pnlPreview");
            this.pnlPreview.Name = "pnlPreview";
            // 
            // pnlPreviewControls
            // 
            resources.ApplyResources(this.pnlPreviewControls, "pnlPreviewControls");
            this.pnlPreviewControls.Name = "pnlPreviewControls";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // frmMatchData
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.pnlPreviewControls);
            this.Controls.Add(this.pnlPreview);
            this.Controls.Add(this.lblFilename);
            this.Controls.Add(this.btnSelectRace);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.racelist);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMatchData";
            this.ShowIcon = false;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmMatchData_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.dispose);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ListBox racelist;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnSelectRace;
        private System.Windows.Forms.Label lblFilename;
        private System.Windows.Forms.Panel pnlPreview;
        private System.Windows.Forms.Panel pnlPreviewControls;
        private System.Windows.Forms.PictureBox pictureBox1;
    }
}
