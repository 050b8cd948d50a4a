namespace Player
{
    partial class frmSync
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSync));
            this.btn1stkick = new System.Windows.Forms.Button();
            this.btnDone = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tab1st = new System.Windows.Forms.TabPage();
            this.btnPreview1st = new System.Windows.Forms.Button();
            this.lblStatus1st = new System.Windows.Forms.Label();
            this.tick1st = new System.Windows.Forms.PictureBox();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.button5 = new System.Windows.Forms.Button();
            this.textBox3 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.button6 = new System.Windows.Forms.Button();
            this.pnlSyncControls = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblSyncInfo = new System.Windows.Forms.Label();
            this.pnlSyncMedia = new System.Windows.Forms.Panel();
            this.tabControl1.SuspendLayout();
            this.tab1st.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tick1st)).BeginInit();
            this.groupBox10.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn1stkick
            // 
            resources.ApplyResources(this.btn1stkick, "btn1stkick");
            this.btn1stkick.Name = "btn1stkick";
            this.btn1stkick.UseVisualStyleBackColor = true;
            this.btn1stkick.Click += new System.EventHandler(this.btn1stkick_Click);
            // 
            // btnDone
            // 
            resources.ApplyResources(this.btnDone, "btnDone");
            this.btnDone.Name = "btnDone";
            this.btnDone.UseVisualStyleBackColor = true;
            this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tab1st);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
            // 
            // tab1st
            // 
            this.tab1st.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.tab1st, "tab1st");
            this.tab1st.Controls.Add(this.btn1stkick);
            this.tab1st.Controls.Add(this.btnPreview1st);
            this.tab1st.Controls.Add(this.lblStatus1st);
            this.tab1st.Controls.Add(this.tick1st);
            this.tab1st.Name = "tab1st";
            // 
            // btnPreview1st
            // 
            resources.ApplyResources(this.btnPreview1st, "btnPreview1st");
            this.btnPreview1st.Name = "btnPreview1st";
            this.btnPreview1st.UseVisualStyleBackColor = true;
            this.btnPreview1st.Click += new System.EventHandler(this.btnPreview1st_Click);
            // 
            // lblStatus1st
            // 
            resources.ApplyResources(this.lblStatus1st, "lblStatus1st");
            this.lblStatus1st.Name = "lblStatus1st";
            // 
            // tick1st
            // 
            resources.ApplyResources(this.tick1st, "tick1st");
            this.tick1st.Name = "tick1st";
            this.tick1st.TabStop = false;
            // 
            // groupBox10
            // 
            this.groupBox10.Controls.Add(this.button5);
            this.groupBox10.Controls.Add(this.textBox3);
            this.groupBox10.Controls.Add(this.label5);
            resources.ApplyResources(this.groupBox10, "groupBox10");
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.TabStop = false;
            // 
            // button5
            // 
            resources.ApplyResources(this.button5, "button5");
            this.button5.Name = "button5";
            this.button5.UseVisualStyleBackColor = true;
            // 
            // textBox3
            // 
            resources.ApplyResources(this.textBox3, "textBox3");
            this.textBox3.Name = "textBox3";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // button6
            // 
            resources.ApplyResources(this.button6, "button6");
            this.button6.Name = "button6";
            this.button6.UseVisualStyleBackColor = true;
            // 
            // pnlSyncControls
            // 
            resources.ApplyResources(this.pnlSyncControls, "pnlSyncControls");
            this.pnlSyncControls.Name = "pnlSyncControls";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblSyncInfo
            // 
            resources.ApplyResources(this.lblSyncInfo, "lblSyncInfo");
            this.lblSyncInfo.Name = "lblSyncInfo";
            // 
            // pnlSyncMedia
            // 
            resources.ApplyResources(this.pnlSyncMedia, "pnlSyncMedia");
            this.pnlSyncMedia.Name = "pnlSyncMedia";
            // 
            // frmSync
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.lblSyncInfo);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.pnlSyncControls);
            this.Controls.Add(this.pnlSyncMedia);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.btnDone);
            this.Name = "frmSync";
            this.Load += new System.EventHandler(this.frmSync_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.dispose);
            this.tabControl1.ResumeLayout(false);
            this.tab1st.ResumeLayout(false);
            this.tab1st.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tick1st)).EndInit();
            this.groupBox10.ResumeLayout(false);
            this.groupBox10.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btn1stkick;
        private System.Windows.Forms.Button btnDone;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tab1st;
        private System.Windows.Forms.GroupBox groupBox10;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.TextBox textBox3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.Button btnPreview1st;
        private System.Windows.Forms.Label lblStatus1st;
        private System.Windows.Forms.PictureBox tick1st;
        private System.Windows.Forms.Panel pnlSyncControls;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblSyncInfo;
        private System.Windows.Forms.Panel pnlSyncMedia;
    }
}
