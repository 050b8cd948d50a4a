/*
 * Hands the host's plug-in calls on to the static PluginData holder and to the filter's menu
 * handler. The player, the panel and key presses all go through PluginData. The instance itself is
 * recorded in PluginData.thisPlugin only when the host reads Name.
 */
using PlugIns;
using System.Windows.Forms;
using Player.ui;
using Player.vlc;
using System.Data.SQLite;
using System;
using System.Security.Permissions;
using Player.data;


namespace Player
{
    public class FootballPlugin : IPlugin
    {
        public string Name
        {
            get
            {
                // Each read stores this instance again before the name is returned.
                PluginData.thisPlugin = this;
                return PluginData.Name;
            }
        }

        public void ShowHide()
        {

        }

        public IEventPlayer Player
        {
            set
            {
                // The setter only stores the player; it has no getter, so code that needs the
                // player reads PluginData.Player.
                PluginData.Player = value;
            }
        }

        public void EventMenuClick(object sender, System.EventArgs e)
        {
            global::Player.data.filter.handleIconFilter(sender, e);
        }

        public void setPanel(ref System.Windows.Forms.Panel pnlUI)
        {
            // Only the reference passed in is stored, so PluginData works on the host's panel
            // rather than a new one.
            PluginData.pnlUI = pnlUI;
            
        }

        public string handleKeypress(string keycode)
        {
            return PluginData.handleKeyPress(keycode);
        }
    }
}
