using System.Windows.Forms;

namespace Player
{
    /// <summary>
    /// The Football plug-in's shared state: its name, the host's player and the panel that holds
    /// its browser.
    /// </summary>
    public static class PluginData
    {
        private static frmBrowser FootballUI = null;
        private static Panel m_pnlUI = null;

        public static string Name
        {
            get { return "Football"; }
        }

        public static PlugIns.IEventPlayer Player { get; set; }

        public static PlugIns.IPlugin thisPlugin { get; set; }

        /// <summary>
        /// Assigning a panel embeds the one browser form in it.
        /// </summary>
        public static Panel pnlUI
        {
            get
            {
                return m_pnlUI;
            }
            set
            {
                m_pnlUI = value;
                if (FootballUI == null)
                {
                    FootballUI = new frmBrowser();
                }
                FootballUI.TopLevel = false;
                FootballUI.Parent = m_pnlUI;
                FootballUI.Width = m_pnlUI.Width;
                FootballUI.Height = m_pnlUI.Height;
                FootballUI.FormBorderStyle = FormBorderStyle.None;
                FootballUI.Dock = DockStyle.Fill;
                FootballUI.Show();
            }
        }

        /// <summary>
        /// Football has no key filter of its own, so every key goes back unchanged.
        /// </summary>
        public static string handleKeyPress(string KeyCode)
        {
            return KeyCode;
        }
    }
}
