/*
 * Plays a playlist of events into the video panel and shows one clickable icon per event in a
 * scrollable strip. Each icon panel and its picture are named "icon-N", where N is the event's
 * playlist index. playIcon parses that number back out, and highlightIcon matches panels by it.
 * Key presses are first mapped to an action name by the running plugin. That action either plays
 * from a position or moves a keyboard cursor, drawn as a red border beside the yellow border of
 * the playing event. A timer polls the player so the Play and Pause buttons follow its actual
 * state. runningPlugin must be set before a playlist is shown, because icon paths and context
 * menus read it.
 */
using System;
using System.Windows.Forms;
using PlugIns;
using System.Drawing;
using Player.ui;
using Player.Properties;

namespace Player
{
    public partial class frmPlayer : System.Windows.Forms.Form, IEventPlayer
    {
        private data.player player = new data.player();
        /// <summary>
        /// The list last loaded through seteventPlaylist; it is kept while a search swaps in a
        /// filtered eventPlaylist.
        /// </summary>
        private data.Event[] initialPlaylist;
        private data.Event[] eventPlaylist;
        /// <summary>
        /// Set once the user scrolls the icon strip; after that highlightIcon no longer scrolls the
        /// playing event into view by itself.
        /// </summary>
        private bool hasScrolled = false;
        /// <summary>
        /// -1 means no keyboard cursor; otherwise it is the playlist index of the red-bordered
        /// icon.
        /// </summary>
        private int cursorindex = -1;
        private int cureventindex = 0;
        /// <summary>
        /// These hold the values from the last highlightIcon call, so repeated calls with the same
        /// indexes skip the repaint.
        /// </summary>
        private int lastcursorindex;
        private int lasteventindex;

        public frmPlayer()
        {
            // InitializeComponent must run first so that pnlVideo exists before it is handed to
            // the player.
            this.InitializeComponent();
            this.player.setPlayerWindow(this);
            this.player.setPlayerPanel(pnlVideo);
        }

        private void doClose(System.Object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // Wired to FormClosed in the designer, so the player is released when the window
            // closes.
            this.player.dispose();
        }

        # region IEventPLayer implementation        
        private PlugIns.IPlugin m_runningPlugin { get; set; }

        public PlugIns.IPlugin runningPlugin
        {
            get
            {
                return m_runningPlugin;
            }
            set
            {
                this.m_runningPlugin = value;
            }
        }
        
        public data.Event[] getWholePlaylist()
        {
            return initialPlaylist;
        }

        public data.Event[] getCurrentPlaylist()
        {
            return eventPlaylist;
        }

        /// <summary>
        /// The setter goes through seteventPlaylist, so assigning through the interface also
        /// replaces initialPlaylist and restarts playback at index 0.
        /// </summary>
        data.Event[] IEventPlayer.Playlist
        {
            get
            {
                return this.eventPlaylist;
            }
            set
            {
                this.seteventPlaylist(value);
            }
        }

        // set Playlist from .fdp file
        public void seteventPlaylist(data.Event[] newEventPlaylist)
        {
            // With null the field is cleared, but the player and the icon strip keep the previous
            // playlist.
            eventPlaylist = newEventPlaylist;

            if (this.eventPlaylist != null)
            {
                initialPlaylist = this.eventPlaylist;
                // The player gets the playlist first, because buildIconLine reads it back from the
                // player rather than from this field.
                this.player.setPlaylist(this.eventPlaylist);
                this.player.playEventsFrom(0);
                this.buildIconLine();
            }
        }

        //need not set initialPlaylist because this method is called from search plugin
        public void updateeventPlaylist(data.Event[] newEventPlaylist)
        {
            // Same as seteventPlaylist, but initialPlaylist is left alone so getWholePlaylist
            // still returns the unfiltered list.
            eventPlaylist = newEventPlaylist;

            if (this.eventPlaylist != null)
            {
                this.player.setPlaylist(this.eventPlaylist);
                this.player.playEventsFrom(0);
                this.buildIconLine();
            }
        }

        public void justPlay(string path)
        {
            deleteIconLine();
            this.player.setPlaylist(null);
            // Plays a single path through the static data.player.justPlay after clearing the icons
            // and the instance playlist.
            data.player.justPlay(path);
        }

        #endregion    

        /// <summary>
        /// Builds a line of icons according to the playlist.
        /// </summary>
        ///
        public void buildIconLine()
        {
            // The old strip is removed first; the new panels are then numbered from 0 again.
            deleteIconLine();
            // The new strip has no highlighted icon yet.
            this.lasteventindex = -1;

            eventPlaylist = this.player.getPlaylist();

            int i = 0;
            if (eventPlaylist != null)
            {
                foreach (Player.data.Event data in eventPlaylist)
                {
                    Panel pnlIcon = new Panel();
                    pnlIcon.SuspendLayout();
                    pnlIcon.Name = "icon-" + i.ToString();
                    // Panels are laid 80 px apart horizontally, so event 3 starts at x = 240.
                    pnlIcon.Location = new System.Drawing.Point(80 * i, 5);
                    pnlIcon.Size = new System.Drawing.Size(80, 68);
                    pnlIcon.BorderStyle = System.Windows.Forms.BorderStyle.None;
                    pnlIcon.BackColor = System.Drawing.Color.Transparent;
                    //Rating
                    if (data.rating > 0)
                    {
                        PictureBox stern1 = new PictureBox();
                        stern1.ImageLocation = "Images/star.gif";
                        stern1.Location = new System.Drawing.Point(0, 6);
                        stern1.Name = "icon-" + i + "s1";
                        stern1.Size = new System.Drawing.Size(15, 15);
                        stern1.BackColor = System.Drawing.Color.Transparent;
                        pnlIcon.Controls.Add(stern1);
                    }
                    if (data.rating > 1)
                    {
                        PictureBox stern2 = new PictureBox();
                        stern2.ImageLocation = "Images/star.gif";
                        stern2.Location = new System.Drawing.Point(0, 18);
                        stern2.Name = "icon-" + i + "s2";
                        stern2.Size = new System.Drawing.Size(15, 15);
                        stern2.BackColor = System.Drawing.Color.Transparent;
                        pnlIcon.Controls.Add(stern2);
                    }
                    if (data.rating > 2)
                    {
                        PictureBox stern3 = new PictureBox();
                        stern3.ImageLocation = "Images/star.gif";
                        stern3.Location = new System.Drawing.Point(0, 30);
                        stern3.Name = "icon-" + i + "s3";
                        stern3.Size = new System.Drawing.Size(15, 15);
                        stern3.BackColor = System.Drawing.Color.Transparent;
                        pnlIcon.Controls.Add(stern3);
                    }
                    if (data.rating > 3)
                    {
                        PictureBox stern4 = new PictureBox();
                        stern4.ImageLocation = "Images/star.gif";
                        stern4.Location = new System.Drawing.Point(0, 42);
                        stern4.Name = "icon-" + i + "s4";
                        stern4.Size = new System.Drawing.Size(15, 15);
                        stern4.BackColor = System.Drawing.Color.Transparent;
                        pnlIcon.Controls.Add(stern4);
                    }
                    if (data.rating > 4)
                    {
                        PictureBox stern5 = new PictureBox();
                        stern5.ImageLocation = "Images/star.gif";
                        stern5.Location = new System.Drawing.Point(0, 54);
                        stern5.Name = "icon-" + i + "s5";
                        stern5.Size = new System.Drawing.Size(15, 15);
                        stern5.BackColor = System.Drawing.Color.Transparent;
                        pnlIcon.Controls.Add(stern5);
                    }
                    //Icon
                    PictureBox pb = new PictureBox();
                    pb.Click += playIcon;
                    // Icons are loaded from "Icons/<plugin name>/<iconpath>"; this dereferences
                    // m_runningPlugin, which must be set by now.
                    pb.ImageLocation = "Icons/" + m_runningPlugin.Name + "/" + data.iconpath;
                    pb.Location = new System.Drawing.Point(15, 6);
                    // The picture gets the same name as its panel; playIcon relies on this to know
                    // which event was clicked.
                    pb.Name = "icon-" + i;
                    pb.Size = new System.Drawing.Size(60, 58);

                    //Icon with Events
                    pnlIcon.Controls.Add(pb);

                    #region Tooltip

                    // start and stop are divided by 1000 to get seconds; for example, start 65000
                    // with leadin 5000 shows as 00:01:00.
                    TimeSpan starttime = TimeSpan.FromSeconds((data.start - data.leadin) / 1000);
                    TimeSpan stoptime = TimeSpan.FromSeconds((data.stop + data.leadout) / 1000);
                    ToolTip pbToolTip = new ToolTip();
                    pbToolTip.SetToolTip(pb, data.name + "\n" + starttime.ToString() + " - " + stoptime.ToString());
                    // The tooltip goes with its icon when deleteIconLine disposes the strip.
                    pb.Disposed += delegate { pbToolTip.Dispose(); };

                    #endregion Tooltip

                    #region contextmenu
                    //create new Icon contextmenu
                    iconcontextmenu contextm = new Player.ui.iconcontextmenu();

                    //set runningPlugin
                    contextm.runningPlugin = m_runningPlugin;
           
                    contextm.setIcon(pb);

                    // With no event menu the icon still gets a context menu, just without extra
                    // items.
                    if(data.eventmenu != null) {
                    foreach (Player.data.EventMenuItem item in data.eventmenu)
                    {
                      // create a new sub contextmenu item
                      contextm.addItem(item.text, item.returndata);
                    }
                    }

                    //add sub contextmenu items to the icon's context menu
                    contextm.addContextMenu();

                    #endregion contextmenu

                    // Reading Handle creates the panel's window handle, so skinning can be turned
                    // off for that window.
                    if (Program.applySkin)
                        Program.SkinOb.ExcludeWnd(pnlIcon.Handle.ToInt32(), true);

                    pnlIcon.ResumeLayout(false);
                    pnlIcon.PerformLayout();

                    //Icon added in Iconline
                    iconPanel.Controls.Add(pnlIcon);
                    i++;
                }
            }

            //Seting Number of Events
            lblNumEvents.Text = this.player.getNumEvents() + Resources.Events;
        }


        /// <summary>
        /// Deletes the iconline.
        /// </summary>
        public void deleteIconLine()
        {
            // Disposing a control removes it from its parent's Controls, so index 0 is disposed
            // until the list is empty. Disposing a panel also disposes its pictures, which in turn
            // disposes their tooltips.
            while (iconPanel.Controls.Count != 0)
            {
                iconPanel.Controls[0].Dispose();
            }
        }

        /// <summary>
        /// Plays icon which was clicked.
        /// </summary>
        ///
        public void playIcon(object sender, EventArgs e)
        {
            PictureBox pb = (PictureBox)sender;

            string iconname = pb.Name;

            char[] sep = { '-' };

            string[] iconnumber = iconname.Split(sep);

            // A picture named "icon-7" splits into "icon" and "7", so playback starts from event
            // 7.
            int num = Convert.ToInt32(iconnumber[1]);

            this.player.playEventsFrom(num);
        }

        /// <summary>
        /// Is used if a Highlighting of a partial event should be done.
        /// </summary>
        public void highlightIcon(int eventindex)
        {

            // don't redo this step if the cursorindex hasn't changed
            if (this.lastcursorindex != this.cursorindex ||
                this.lasteventindex != eventindex)
            {
                this.lasteventindex = eventindex;
                this.lastcursorindex = this.cursorindex;

                
                foreach (Control control in iconPanel.Controls)
                {
                    if (control is Panel)
                    {
                        Panel pnlIcon = (Panel)control;
                        if (pnlIcon.Name == "icon-" + eventindex)
                        {
                            // Following the playing event only happens while the user has neither
                            // scrolled nor placed a cursor; the cursor's panel is always scrolled
                            // into view.
                            if (!hasScrolled && this.cursorindex == -1)
                                iconPanel.ScrollControlIntoView(pnlIcon);
                            // Each handler is removed before it is added, so a panel never carries
                            // duplicate handlers. Removing a handler that isn't attached does
                            // nothing.
                            pnlIcon.Paint -= icon_DrawBorder;
                            pnlIcon.Paint -= cursor_DrawBorder;

                            pnlIcon.Paint += icon_DrawBorder;
                            pnlIcon.Invalidate();
                        }
                        else if (pnlIcon.Name == "icon-" + this.cursorindex)
                        {
                            iconPanel.ScrollControlIntoView(pnlIcon);
                            pnlIcon.Paint -= icon_DrawBorder;
                            pnlIcon.Paint -= cursor_DrawBorder;
                            pnlIcon.Paint += cursor_DrawBorder;
                            pnlIcon.Invalidate();
                        }
                        else
                        {
                            // Every other panel loses both borders, clearing whatever the previous
                            // call drew.
                            pnlIcon.Paint -= cursor_DrawBorder;
                            pnlIcon.Paint -= icon_DrawBorder;
                            pnlIcon.Invalidate();
                        }
                    }
                }
            }
        }

        private void icon_DrawBorder(Object sender, PaintEventArgs e)
        {
            Panel pnlIcon = (Panel)sender;
            ControlPaint.DrawBorder(e.Graphics, pnlIcon.ClientRectangle, Color.Yellow, ButtonBorderStyle.Solid);

        }

        private void cursor_DrawBorder(Object sender, PaintEventArgs e)
        {
            Panel pnlIcon = (Panel)sender;
            ControlPaint.DrawBorder(e.Graphics, pnlIcon.ClientRectangle, Color.Red, ButtonBorderStyle.Solid);

        }



        private void btnPause_Click(object sender, EventArgs e)
        {
            // The buttons are swapped at once; the timer brings them back in line if the player's
            // state differs.
            this.btnPlay.Visible = true;
            this.btnPause.Visible = false;
            getFocusBack();
            player.pause();
        }

        private void btnPlay_Click(object sender, EventArgs e)
        {
            this.btnPause.Visible = true;
            this.btnPlay.Visible = false;
            getFocusBack();
            player.play();
        }

        private void btnPrev_Click(object sender, EventArgs e)
        {
            getFocusBack();
            player.previous();
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            getFocusBack();
            player.next();
        }

        private void tmrCheckPlaystate_Tick(object sender, EventArgs e)
        {
            // This catches state changes the buttons didn't cause, such as playback ending on its
            // own.
            if (this.player.getIsPlaying())
            {
                this.btnPause.Visible = true;
                this.btnPlay.Visible = false;
            }
            else
            {
                this.btnPause.Visible = false;
                this.btnPlay.Visible = true;
            }
        }

        private void frmPlayer_Load(object sender, EventArgs e)
        {
        }

        #region KeyHandling

        /// <summary>
        /// Stops Playback.
        /// </summary>
        public void stop()
        {
            player.stop();
        }

        private void iconsScrolled(object sender, ScrollEventArgs e)
        {
            // Once set, this flag stays true for the life of the form.
            this.hasScrolled = true;
        }

        public void getFocusBack()
        {
            // This requires the form to have a Parent; focus moves there after each button click.
            this.Parent.Focus();
        }


        public void HandleKeyPress(string KeyCode)
        {
            // The plugin maps the raw key to an action name; only "Space", "Return", "Left" and
            // "Right" are acted on, and nothing happens while eventPlaylist is null.
            string selectedEvent = this.m_runningPlugin.handleKeypress(KeyCode);
            if (eventPlaylist != null)
            {

                switch (selectedEvent)
                {
                    // Space plays only the one event at the cursor, or the current event if there
                    // is no cursor. Return plays from that index onward. Both then clear the
                    // cursor.
                    case "Space":
                        this.cureventindex = this.player.getCurrentEventIndex();
                        if (this.cursorindex != -1)
                        {
                            this.player.playEvent(cursorindex);
                        }
                        else
                        {
                            this.player.playEvent(cureventindex);
                        }
                        this.cursorindex = -1;
                        break;
                    case "Return":
                        this.cureventindex = this.player.getCurrentEventIndex();
                        if (this.cursorindex != -1)
                        {

                            this.player.playEventsFrom(cursorindex);
                        }
                        else
                        {
                            this.player.playEventsFrom(cureventindex);
                        }
                        this.cursorindex = -1;
                        break;

                    case "Left":
                        this.cureventindex = this.player.getCurrentEventIndex();

                        // The cursor starts from the current event. With event 4 playing, the
                        // first Right gives cursor 5, so icon 4 is yellow and icon 5 is red. There
                        // is no clamping here, and an index past either end matches no panel.
                        if (this.cursorindex == -1)
                        {
                            this.cursorindex = this.cureventindex;
                        }
                        this.cursorindex--;
                        this.highlightIcon(cureventindex);
                        break;

                    case "Right":
                        this.cureventindex = this.player.getCurrentEventIndex();
                        if (this.cursorindex == -1)
                        {
                            this.cursorindex = this.cureventindex;
                        }

                        this.cursorindex++;
                        this.highlightIcon(cureventindex);


                        break;
                }
            }
        }
        #endregion KeyHandling

        public bool askClearFilter()
        {
            // Returns true only for OK; Cancel or closing the box gives false.
            DialogResult dr = MessageBox.Show(Properties.Resources.ThisWillResetTheActiveFilterS, Properties.Resources.Alert, MessageBoxButtons.OKCancel);
            
            //ok was selected
            if (dr == DialogResult.OK)
                return true;
            else//cancel or x was selected
                return false;
        }
    }
}
