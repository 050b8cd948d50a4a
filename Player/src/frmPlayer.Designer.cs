namespace Player
{
    partial class frmPlayer
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel iconPanel;
        private System.Windows.Forms.Button btnPrev;
        private System.Windows.Forms.Button btnPlay;
        private System.Windows.Forms.Button btnPause;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Label lblNumEvents;
        private System.Windows.Forms.Panel pnlVideo;
        private System.Windows.Forms.Timer tmrCheckPlaystate;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPlayer));
            this.iconPanel = new System.Windows.Forms.Panel();
            this.btnPrev = new System.Windows.Forms.Button();
            this.btnPlay = new System.Windows.Forms.Button();
            this.btnPause = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.lblNumEvents = new System.Windows.Forms.Label();
            this.pnlVideo = new System.Windows.Forms.Panel();
            this.tmrCheckPlaystate = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // iconPanel
            // 
            resources.ApplyResources(this.iconPanel, "iconPanel");
            this.iconPanel.BackColor = System.Drawing.Color.Transparent;
            this.iconPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.iconPanel.Name = "iconPanel";
            this.iconPanel.Scroll += new System.Windows.Forms.ScrollEventHandler(this.iconsScrolled);
            // 
            // btnPrev
            // 
            resources.ApplyResources(this.btnPrev, "btnPrev");
            this.btnPrev.FlatAppearance.BorderSize = 0;
            this.btnPrev.ForeColor = System.Drawing.Color.White;
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.UseVisualStyleBackColor = true;
            this.btnPrev.Click += new System.EventHandler(this.btnPrev_Click);
            // 
            // btnPlay
            // 
            resources.ApplyResources(this.btnPlay, "btnPlay");
            this.btnPlay.FlatAppearance.BorderSize = 0;
            this.btnPlay.ForeColor = System.Drawing.Color.White;
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.UseVisualStyleBackColor = true;
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            // 
            // btnPause
            // 
            resources.ApplyResources(this.btnPause, "btnPause");
            this.btnPause.FlatAppearance.BorderSize = 0;
            this.btnPause.ForeColor = System.Drawing.Color.White;
            this.btnPause.Name = "btnPause";
            this.btnPause.UseVisualStyleBackColor = true;
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.FlatAppearance.BorderSize = 0;
            this.btnNext.ForeColor = System.Drawing.Color.White;
            this.btnNext.Name = "btnNext";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // lblNumEvents
            // 
            resources.ApplyResources(this.lblNumEvents, "lblNumEvents");
            this.lblNumEvents.BackColor = System.Drawing.Color.Transparent;
            this.lblNumEvents.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblNumEvents.Name = "lblNumEvents";
            // 
            // pnlVideo
            // 
            resources.ApplyResources(this.pnlVideo, "pnlVideo");
            this.pnlVideo.BackColor = System.Drawing.Color.Transparent;
            this.pnlVideo.ForeColor = System.Drawing.Color.Transparent;
            this.pnlVideo.Name = "pnlVideo";
            // 
            // tmrCheckPlaystate
            // 
            this.tmrCheckPlaystate.Enabled = true;
            this.tmrCheckPlaystate.Tick += new System.EventHandler(this.tmrCheckPlaystate_Tick);
            // 
            // frmPlayer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.DarkGray;
            this.Controls.Add(this.pnlVideo);
            this.Controls.Add(this.lblNumEvents);
            this.Controls.Add(this.btnPlay);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.iconPanel);
            this.Controls.Add(this.btnPause);
            this.Controls.Add(this.btnPrev);
            this.KeyPreview = true;
            this.Name = "frmPlayer";
            this.Load += new System.EventHandler(this.frmPlayer_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.doClose);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
