/*
 * Forwards the host's plugin calls to static state: the player and panel go to PluginData, menu
 * clicks go to the icon filter, and key presses go to PluginData.
 */
using System;
using System.Windows.Forms;

namespace Player
{
    public class AmericanFootballPlugin : PlugIns.IPlugin
    {


        #region IPlugin Members

        public string Name
        {
            get
            {
                // Reading Name records this instance, which handleIconFilter later passes to the
                // player as its running plugin.
                PluginData.thisPlugin = this;
                return PluginData.Name;
            }
        }

        public void ShowHide() { }

        public PlugIns.IEventPlayer Player
        {
            set { PluginData.Player = value; }
        }

        #endregion

        public void EventMenuClick(object sender, EventArgs e)
        {
            global::Player.data.filter.handleIconFilter(sender, e);
        }

        public void setPanel(ref Panel pnlUI)
        {
            PluginData.pnlUI = pnlUI;
        }

        public string handleKeypress(string keycode)
        {
            return PluginData.handleKeyPress(keycode);
        }
    }
}
