/*
 * Holds the plugin's shared static state: the player, this plugin instance and the host panel.
 * Setting the panel embeds a single browser form in it, created on first use. Up and Down key
 * presses adjust the rating filter instead of passing through.
 */
using System.Windows.Forms;
using Player.ui;

namespace Player
{
    public static class PluginData
    {

        private static PlugIns.IEventPlayer m_Player = null;

        public static string Name
        {
            get { return m_name; }
        }

        public static PlugIns.IEventPlayer Player
        {
            get
            {
                return m_Player;
            }
            set
            {
                m_Player = value;
            }
        }

        public static PlugIns.IPlugin thisPlugin { get; set; }

        private static string m_name = "Formula 1";
        private static frmBrowser Formula1UI = null;
        private static Panel m_pnlUI = null;
        public static Panel pnlUI
        {
            get
            {
                return m_pnlUI;
            }
            set
            {
                m_pnlUI = value;
                // The form is created once, so later panel assignments move the same form to the
                // new panel.
                if (Formula1UI == null)
                {
                    Formula1UI = new frmBrowser();
                }
                // A form must stop being top-level before it can be parented inside a panel.
                Formula1UI.TopLevel = false;
                Formula1UI.Parent = pnlUI;
                Formula1UI.Top = 0;
                Formula1UI.Left = 0;
                Formula1UI.Width = pnlUI.Width;
                Formula1UI.Height = pnlUI.Height;
                Formula1UI.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
                Formula1UI.FormBorderStyle = FormBorderStyle.None;
                Formula1UI.Dock = DockStyle.Fill;
                Formula1UI.Show();
            }
        }

        public static string handleKeyPress(string KeyCode)
        {
            bool keymap = true;
            switch (KeyCode)
			{
                case "Up":
                    global::Player.data.playerfilter.increaseRatingFilter();
                    keymap = false;
                    break;
                case "Down":
                    global::Player.data.playerfilter.decreaseRatingFilter();
                    keymap = false;
                    break;
				default:
					break;
			}

            // Handled keys return an empty string and all others return unchanged, e.g. "Up" gives
            // "" and "Left" gives "Left".
            return keymap ? KeyCode : "";
        }
    }
}
