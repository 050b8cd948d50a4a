using System.Windows.Forms;

namespace Player.ui
{
    /// <summary>
    /// The right-click menu of one icon in the strip. Each item is named after its return data and
    /// hands its click to the running plug-in's EventMenuClick.
    /// </summary>
    public class iconcontextmenu
    {
        private ContextMenuStrip menu = new ContextMenuStrip();
        private PictureBox icon;

        public PlugIns.IPlugin runningPlugin { get; set; }

        public void setIcon(PictureBox icon)
        {
            this.icon = icon;
        }

        public void addItem(string text, string returndata)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text);
            item.Name = returndata;
            item.Click += runningPlugin.EventMenuClick;
            menu.Items.Add(item);
        }

        public void addContextMenu()
        {
            icon.ContextMenuStrip = menu;
        }
    }
}
