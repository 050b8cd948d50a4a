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
        private static frmBrowser FootballUI = null;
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
                // The form is created once; each later panel assignment re-parents the same
                // instance.
                if (FootballUI == null)
                {
                    FootballUI = new frmBrowser();
                }
                // A form must stop being top-level before it can take a control as Parent,
                // otherwise Windows Forms throws.
                FootballUI.TopLevel = false;
                // pnlUI reads m_pnlUI, so the assignment above has to come first.
                FootballUI.Parent = pnlUI;
                FootballUI.Top = 0;
                FootballUI.Left = 0;
                FootballUI.Width = pnlUI.Width;
                FootballUI.Height = pnlUI.Height;
                FootballUI.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
                FootballUI.FormBorderStyle = FormBorderStyle.None;
                FootballUI.Dock = DockStyle.Fill;
                FootballUI.Show();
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

            // Up and Down are consumed and answered with an empty string; any other key code goes
            // back unchanged.
            return keymap ? KeyCode : "";
        }
    }
}
