/*
 * Shows a licensing dialog where the user types a serial, which `licencer` validates, and then
 * reports whether the product is licensed, in trial or unlicensed. The constructor loads the
 * stored serial into the `serial` field. On Load and after each check, `updateLicenceStatus`
 * copies that field into the text box and picks the status message. A valid entry is saved and
 * becomes the new field value, while an invalid one is reverted. Closing the window only hides it,
 * so the same instance and its state are reused.
 */
namespace Player
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;
    using Microsoft.Win32;
    using Player.licensing.ellipter;
    using Player.Properties;

    public class frmLicensing : Form
    {
        private IContainer components;
        private Button btnCheckKey;
        private LinkLabel linkLabel1;
        private Label txtExpiry;
        private TextBox txtSerial;
        private Player.licensing.ellipter.licencer licencer = new Player.licensing.ellipter.licencer();
        private Label label1;
        /// <summary>
        /// Holds the last accepted serial. The text box is reset to it on every status refresh and
        /// after a rejected entry.
        /// </summary>
        private string serial = "";

        public frmLicensing()
        {
            this.InitializeComponent();
            this.serial = this.licencer.loadSerial();
        }

        private void btnCheckKey_Click(object sender, EventArgs e)
        {
            if (this.licencer.serialValid(this.txtSerial.Text))
            {
                this.licencer.saveSerial(this.txtSerial.Text);
                this.serial = this.txtSerial.Text;
                MessageBox.Show(Resources.ThankyouForLicensingTheProductPleaseRestartThePlayerToInstallTheLicense);
            }
            else
            {
                MessageBox.Show(Resources.TheLicenceYouHaveEnteredIsInvalid);
                // Puts back the last accepted serial so the box does not keep a rejected entry.
                this.txtSerial.Text = this.serial;
            }
            this.updateLicenceStatus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void frmLicensing_Load(object sender, EventArgs e)
        {
            this.updateLicenceStatus();
        }

        private void hideme(object sender, FormClosingEventArgs e)
        {
            this.Hide();
            // Cancelling the close keeps the form and its loaded serial alive, so it can be shown
            // again instead of being disposed.
            e.Cancel = true;
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmLicensing));
            this.txtSerial = new TextBox();
            this.btnCheckKey = new Button();
            this.txtExpiry = new Label();
            this.label1 = new Label();
            this.linkLabel1 = new LinkLabel();
            this.SuspendLayout();
            resources.ApplyResources(this.txtSerial, "txtSerial");
            this.txtSerial.Name = "txtSerial";
            resources.ApplyResources(this.btnCheckKey, "btnCheckKey");
            this.btnCheckKey.Name = "btnCheckKey";
            this.btnCheckKey.Text = Resources.License;
            this.btnCheckKey.UseVisualStyleBackColor = true;
            this.btnCheckKey.Click += new EventHandler(this.btnCheckKey_Click);
            resources.ApplyResources(this.txtExpiry, "txtExpiry");
            this.txtExpiry.Name = "txtExpiry";
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            resources.ApplyResources(this.linkLabel1, "linkLabel1");
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.TabStop = true;
            this.linkLabel1.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtExpiry);
            this.Controls.Add(this.btnCheckKey);
            this.Controls.Add(this.txtSerial);
            this.Name = "frmLicensing";
            this.Load += new EventHandler(this.frmLicensing_Load);
            this.FormClosing += new FormClosingEventHandler(this.hideme);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\PriveLor\Edit Media Player", true);
            string str = "";
            // If the key or its InstallType value is missing, `str` stays empty and the URL simply
            // ends in "?installtype=".
            if ((key != null) && (key.GetValue("InstallType") != null))
            {
                str = key.GetValue("InstallType").ToString();
            }
            string url = Resources.WWWProductPage + "?installtype=" + str;
            // Mono finds xdg-open for a URL but then never runs it, so on Unix it is called here.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                Process.Start("xdg-open", url);
            else
                Process.Start(url);
        }

        private void updateLicenceStatus()
        {
            this.txtSerial.Text = this.serial;
            // A valid serial takes precedence over the trial. Only when it fails is the trial end
            // date compared with now, and a date already passed falls through to the invalid
            // message.
            if (this.licencer.serialValid(this.serial))
            {
                this.txtExpiry.Text = string.Format(Resources.LicenceExpires0, this.licencer.getExpiry(this.serial).ToShortDateString());
            }
            else if (this.licencer.getTimeBombEndDate() > DateTime.Now)
            {
                this.txtExpiry.Text = string.Format(Resources.TrialEnds0, this.licencer.getTimeBombEndDate().ToShortDateString());
            }
            else
            {
                this.txtExpiry.Text = Resources.LicenceInvalid;
            }
        }
    }
}
