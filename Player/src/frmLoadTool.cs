/*
 * Hosts plug-ins beside an embedded player window. A folder scan creates every concrete public
 * IPlugin class and registers each into the list box. Choosing one from the list hands it the
 * player and the left-hand panel and marks it as the player's running plug-in. Keys then reach the
 * player three ways: through KeyDown, through ProcessCmdKey for keys a focused button would take,
 * and through ProcessKeyPreview for the Space release. All three act only while a plug-in is
 * running.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using PlugIns;
using Player;
using Player.Properties;
using skincrafter;

namespace AddEditor.ui
{
    /// <summary>
    /// The main window: the plug-ins of the plug-in folder listed by Name, the chosen plug-in's
    /// panel, and the player beside them.
    /// </summary>
    public class frmLoadTool : Form, IPluginHost
    {
        private skinFile skin;
        /// <summary>
        /// One player instance serves the whole form: it is shown on the right and handed to every
        /// plug-in chosen.
        /// </summary>
        private frmPlayer player = new frmPlayer();
        private frmLicensing licensing = new frmLicensing();
        private ListBox lstPlugins = new ListBox();
        private Panel pnlPlugin = new Panel();
        private Button btnLicence = new Button();
        private Button btnClearFilter = new Button();

        public frmLoadTool(skinFile skin)
        {
            this.skin = skin;
            this.Text = Resources.Player;
            this.ClientSize = new System.Drawing.Size(1000, 560);
            // With KeyPreview on, the form's KeyDown sees keys before the focused child does, so
            // plug-in keys work wherever the focus sits.
            this.KeyPreview = true;
            this.KeyDown += new KeyEventHandler(frmLoadTool_KeyDown);

            Panel pnlLeft = new Panel();
            pnlLeft.Dock = DockStyle.Left;
            pnlLeft.Size = new System.Drawing.Size(340, 560);
            btnLicence.Text = Resources.License;
            btnLicence.SetBounds(4, 4, 100, 26);
            btnLicence.Click += new EventHandler(btnLicence_Click);
            btnClearFilter.Text = Resources.ClearFilter;
            btnClearFilter.SetBounds(110, 4, 100, 26);
            btnClearFilter.Click += new EventHandler(btnClearFilter_Click);
            lstPlugins.SetBounds(4, 34, 332, 60);
            // The list holds the plug-in objects themselves and shows their Name property.
            lstPlugins.DisplayMember = "Name";
            lstPlugins.SelectedIndexChanged += new EventHandler(lstPlugins_SelectedIndexChanged);
            pnlPlugin.SetBounds(4, 98, 332, 458);
            pnlPlugin.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pnlLeft.Controls.AddRange(new Control[] { btnLicence, btnClearFilter, lstPlugins, pnlPlugin });

            // A form must stop being top-level before it can be added to another control's
            // Controls; otherwise Add throws.
            player.TopLevel = false;
            player.FormBorderStyle = FormBorderStyle.None;
            player.Dock = DockStyle.Fill;
            // The player is added before pnlLeft, so the left panel is docked first and the Fill
            // player takes only the remaining width.
            this.Controls.Add(player);
            this.Controls.Add(pnlLeft);
            player.Show();
        }

        /// <summary>
        /// Creates every public class of the folder's assemblies that implements IPlugin.
        /// </summary>
        public void setInitialPluginDirectory(string dir)
        {
            // Only the folder's top level is scanned, and the extension test is case-sensitive, so
            // a file ending in .DLL is skipped.
            foreach (string file in Directory.GetFiles(dir))
            {
                if (!file.EndsWith(".dll") && !file.EndsWith(".exe"))
                {
                    continue;
                }
                // A file that is not a loadable assembly makes LoadFrom throw. Nothing here
                // catches it, so the scan ends at that file.
                foreach (Type type in Assembly.LoadFrom(file).GetExportedTypes())
                {
                    if (type.IsClass && !type.IsAbstract && typeof(IPlugin).IsAssignableFrom(type))
                    {
                        // CreateInstance needs a public parameterless constructor; a plug-in class
                        // without one throws here.
                        Register((IPlugin)Activator.CreateInstance(type));
                    }
                }
            }
        }

        /// <summary>
        /// There is no duplicate check, so registering the same plug-in twice lists it twice, and
        /// the result is always true.
        /// </summary>
        public bool Register(IPlugin ipi)
        {
            lstPlugins.Items.Add(ipi);
            return true;
        }

        private void lstPlugins_SelectedIndexChanged(object sender, EventArgs e)
        {
            IPlugin plugin = (IPlugin)lstPlugins.SelectedItem;
            // SelectedItem is null when the selection is cleared, and nothing changes then.
            if (plugin == null)
            {
                return;
            }
            // Another plug-in's browser may still sit in the panel.
            foreach (Control control in pnlPlugin.Controls)
            {
                control.Hide();
            }
            // The key handlers below act only once runningPlugin is set. setPanel receives the
            // pnlPlugin field itself by reference, so a plug-in that assigns its parameter
            // replaces this form's panel.
            player.runningPlugin = plugin;
            plugin.Player = player;
            plugin.setPanel(ref pnlPlugin);
        }

        private void frmLoadTool_KeyDown(object sender, KeyEventArgs e)
        {
            // Other keys go by their enumeration name, so Keys.Right arrives as "Right".
            if (player.runningPlugin != null)
            {
                // Mono names Keys.Return "Enter"; the player expects "Return".
                player.HandleKeyPress(e.KeyCode == Keys.Return ? "Return" : e.KeyCode.ToString());
            }
        }

        /// <summary>
        /// A focused button uses the arrows to move the focus, so they never reach KeyDown, and
        /// Space and Return to click itself, so they go to the player alone.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // keyData carries the modifier bits, so Shift+Left or Ctrl+Space matches none of these
            // and takes the normal path. Returning true keeps the button from acting on the key.
            if (Control.FromHandle(msg.HWnd) is Button && player.runningPlugin != null &&
                (keyData == Keys.Left || keyData == Keys.Right || keyData == Keys.Up || keyData == Keys.Down ||
                 keyData == Keys.Space || keyData == Keys.Return))
            {
                player.HandleKeyPress(keyData == Keys.Return ? "Return" : keyData.ToString());
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Mono's button clicks itself when Space comes up, even if ProcessCmdKey took the press.
        /// </summary>
        protected override bool ProcessKeyPreview(ref Message msg)
        {
            // The key-up message's WParam carries the key code. Returning true swallows the
            // release before the button sees it.
            if (msg.Msg == 0x101 && (Keys)(int)msg.WParam == Keys.Space &&
                Control.FromHandle(msg.HWnd) is Button && player.runningPlugin != null)
            {
                return true;
            }
            return base.ProcessKeyPreview(ref msg);
        }

        private void btnLicence_Click(object sender, EventArgs e)
        {
            licensing.Show();
        }

        private void btnClearFilter_Click(object sender, EventArgs e)
        {
            // askClearFilter gives false when its question is cancelled, and the filtered playlist
            // then stays as it is.
            if (player.askClearFilter())
            {
                player.updateeventPlaylist(player.getWholePlaylist());
            }
        }
    }
}
