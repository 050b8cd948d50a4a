/*
 * Lets the user mark where the race starts in the media file and writes that point as a sync
 * offset into every event of the match. The caller sets the match id and the browser before the
 * form loads. Load fetches the match, plays its media in a panel with embedded controls, and
 * schedules one screen capture of the video two seconds later. The start button stores the current
 * player time. Done turns that time into a millisecond offset from the first event's start, then
 * replaces the match in the database by deleting it and adding it again.
 */
using System;
using System.Windows.Forms;

namespace Player
{
    public partial class frmSync : Form
    {
        private Player.vlc.VLCPlayer syncPlayer = new vlc.VLCPlayer();
        /// <summary>
        /// Constructing editdata makes sure the database exists and the shared connection is open.
        /// </summary>
        private data.editdata data = new data.editdata();
        private MediaControls syncControls = new MediaControls();
        /// <summary>
        /// Seconds into the media where the race starts. 0 means not marked, which btnDone_Click
        /// and updatesynced both test.
        /// </summary>
        double offset1st;

        data.Match match;
        private frmBrowser browser = null;

        private int matchid;

        public frmSync()
        {
            InitializeComponent();
        }

        public void setBrowser(frmBrowser frmBrowser)
        {
            this.browser = frmBrowser;
        }

        public void setMatchID(int matchid)
        {
            this.matchid = matchid;
        }

        private void frmSync_Load(object sender, EventArgs e)
        {
            match = data.getMatch(matchid);
            syncPlayer.setURL(match.getFilename());
            syncPlayer.setPlayPanel(pnlSyncMedia);
            syncPlayer.play();
            syncControls.setPlayer(syncPlayer);
            syncControls.TopLevel = false;
            syncControls.Parent = pnlSyncControls;
            syncControls.Width = pnlSyncControls.Width;
            syncControls.Height = pnlSyncControls.Height;
            syncControls.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            syncControls.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            syncControls.Dock = DockStyle.Fill;
            syncControls.Show();
            //Get an image of the player this is used for preview purposes
            System.Windows.Forms.Timer snapTimer = new System.Windows.Forms.Timer();
            // A new timer is created on each load and stopped by its first tick, so the capture
            // runs once.
            snapTimer.Interval = 2000;
            snapTimer.Tick += new System.EventHandler(snapTimer_Tick);
            snapTimer.Start();
        }

        private void snapTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.Timer snapTimer = (System.Windows.Forms.Timer)sender;
                snapTimer.Stop();
                // Captures the on-screen area of the video panel, passing the media path along
                // with it.
                ui.screencapper.Capture(this.RectangleToScreen(pnlSyncMedia.Bounds), match.getFilename());
            }
            catch { }
        }


        private void btn1stkick_Click(object sender, EventArgs e)
        {
            // Player time in seconds, as the *1000 in btnDone_Click and the 2-second preview step
            // imply. getTime's -1, no time known yet, leaves the start unmarked.
            offset1st = Math.Max(0, syncPlayer.getTime());
            updatesynced();
        }

        /// <summary>
        /// Parses "m:ss" into seconds; for example, "12:34" gives 754. Returns -1 for text shorter
        /// than 4 characters or without a colon, seconds above 59, or more than two parts.
        /// </summary>
        private int getSeconds(string time)
        {
            char[] splitter = { ':' };
            string[] split = time.Split(splitter);
            if (time.Length < 4 || split.Length < 2)
            {
                return -1;
            }
            // Convert.ToInt32 throws on non-numeric parts such as "ab:cd" rather than returning
            // -1.
            if (Convert.ToInt32(split[1]) > 59)
            {
                MessageBox.Show("Invalid Time");
                return -1;
            }
            if (split.Length == 2)
            {
                int min = Convert.ToInt32(split[0]);
                int sec = Convert.ToInt32(split[1]);
                return min * 60 + sec;
            }
            return -1;
        }

        private void btnDone_Click(object sender, EventArgs e)
        {
            if (offset1st != 0)
            {
                data.Formula1Event[] events = match.getEvents();
                int firstStart = match.firstEvent().start;
                foreach (data.Formula1Event ev in events)
                {
                    // For example, a start marked at 95.5 s and a first event start of 30000 give
                    // 95500 - 30000 = 65500 for every event.
                    ev.syncoffset = Convert.ToInt32((offset1st * 1000) - firstStart);
                }

                // The match came from getMatch, so its ids match the stored rows. addMatch then
                // inserts fresh rows and writes the new ids back into the same objects.
                data.deleteMatch(match);
                data.addMatch(match);
                // browser must be set, or this throws after the database has already changed.
                browser.updatematchlist();
                browser.hideSync();
                dispose();
                Close();
            }
            else
            {
                MessageBox.Show("You Havn't Synced the start of the game.");
            }
        }

        private void btnPreview1st_Click(object sender, EventArgs e)
        {
            //subtract 2 seconds for a preview
            syncPlayer.setTime((int)(offset1st - 2));
            // The cast above truncates toward zero, so 95.7 s gives 93. A start under 2 s gives a
            // negative time.
            syncPlayer.play();
        }

        private void updatesynced()
        {
            // Only shows the synced state; nothing is reset when offset1st is 0.
            if (offset1st != 0)
            {
                lblStatus1st.Text = "Synced";
                btnPreview1st.Enabled = true;
                tick1st.Visible = true;
            }
        }

        private void chkFullMatch_CheckedChanged(object sender, EventArgs e)
        {
            updatesynced();
        }

        private void dispose(object sender, FormClosingEventArgs e)
        {
            dispose();
        }

        /// <summary>
        /// Runs again when Done or Cancel closes the form, by then without a player.
        /// </summary>
        public void dispose()
        {
            syncPlayer?.stop();
            syncPlayer = null;
            GC.Collect();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Nothing is written to the database on cancel; the match stays as loaded.
            dispose();
            browser.hideSync();
            Close();
        }
    }
}
