/*
 * Lists the races stored through editdata and lets the user add, sync, delete, watch and play the
 * selected one, or search its events by criteria. updatematchlist rebuilds the matches array and
 * the list box together, so selectedMatch maps a list index straight to its race and gives null
 * when nothing is selected. Selecting a race hands its events to filter.setPlaylist and shows its
 * preview. The criteria, the any/all choice and the search all work on filter's state, and play
 * turns Formula1Event arrays into Event arrays for PluginData.Player. Adding and syncing happen in
 * frmMatchData and frmSync, which get this browser through setBrowser.
 */
using System;
using System.Windows.Forms;
using Player.data;
using Player.ui;

namespace Player
{
    /// <summary>
    /// The race browser: the races of the database with their preview, adding, syncing and
    /// deleting a race, and playing its events or a search of them in the host. Without the host's
    /// player, the controls that need it stay disabled.
    /// </summary>
    public class frmBrowser : Form
    {
        private editdata data = new editdata();
        /// <summary>
        /// Kept index for index with lstRaces, since both are refilled only in updatematchlist.
        /// </summary>
        private Match[] matches = new Match[0];
        /// <summary>
        /// Assigned only in btnSync_Click, so hideSync needs a sync to have been started.
        /// </summary>
        private frmSync sync;
        private ListBox lstRaces = new ListBox();
        private PictureBox picPreview = new PictureBox();
        private Button btnAdd = new Button();
        private Button btnSync = new Button();
        private Button btnDelete = new Button();
        private Button btnPlay = new Button();
        private Button btnWatch = new Button();
        private ComboBox cboField = new ComboBox();
        private ComboBox cboOperator = new ComboBox();
        private ComboBox cboValue = new ComboBox();
        private Button btnAddCriteria = new Button();
        private ListBox lstCriteria = new ListBox();
        private RadioButton rbAll = new RadioButton();
        private RadioButton rbAny = new RadioButton();
        private Button btnSearch = new Button();
        private Button btnClearCriteria = new Button();

        public frmBrowser()
        {
            Text = "Formula 1";
            ClientSize = new System.Drawing.Size(332, 458);
            lstRaces.SetBounds(4, 4, 324, 134);
            lstRaces.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lstRaces.SelectedIndexChanged += new EventHandler(lstRaces_SelectedIndexChanged);
            picPreview.SetBounds(4, 142, 160, 120);
            picPreview.SizeMode = PictureBoxSizeMode.Zoom;
            addButton(btnAdd, "Add race video", 168, 142, btnAdd_Click);
            addButton(btnSync, "Sync race", 168, 166, btnSync_Click);
            addButton(btnDelete, "Delete race", 168, 190, btnDelete_Click);
            addButton(btnPlay, "Play events", 168, 214, btnPlay_Click);
            addButton(btnWatch, "Watch video", 168, 238, btnWatch_Click);

            cboField.SetBounds(4, 270, 80, 21);
            cboOperator.SetBounds(88, 270, 90, 21);
            cboValue.SetBounds(182, 270, 100, 21);
            foreach (ComboBox combo in new ComboBox[] { cboField, cboOperator, cboValue })
            {
                combo.DropDownStyle = ComboBoxStyle.DropDownList;
            }
            cboField.Items.AddRange(filter.getCriteriaFields());
            cboField.SelectedIndexChanged += new EventHandler(cboField_SelectedIndexChanged);
            addButton(btnAddCriteria, "Add", 286, 269, btnAddCriteria_Click);
            // Narrowed so the Add button spans 286 to 328, four pixels inside the 332-wide form.
            btnAddCriteria.Width = 42;
            lstCriteria.SetBounds(4, 296, 324, 80);
            rbAll.Text = "Match all";
            rbAll.Checked = true;
            rbAll.SetBounds(4, 380, 90, 22);
            rbAny.Text = "Match any";
            rbAny.SetBounds(98, 380, 90, 22);
            addButton(btnSearch, "Search", 4, 406, btnSearch_Click);
            addButton(btnClearCriteria, "Clear", 168, 406, btnClearCriteria_Click);
            // Buttons are left out here because addButton has already added each one.
            Controls.AddRange(new Control[] { lstRaces, picPreview, cboField, cboOperator, cboValue, lstCriteria, rbAll, rbAny });

            // PluginData.Player is read only here: a browser built without one keeps play, watch
            // and search disabled even if a player appears later.
            btnPlay.Enabled = btnWatch.Enabled = btnSearch.Enabled = PluginData.Player != null;
            updatematchlist();
        }

        /// <summary>
        /// Gives every button the same 160 by 22 size, so only its text, position and handler
        /// differ.
        /// </summary>
        private void addButton(Button button, string text, int x, int y, EventHandler click)
        {
            button.Text = text;
            button.SetBounds(x, y, 160, 22);
            button.Click += click;
            Controls.Add(button);
        }

        /// <summary>
        /// Lists the races of the database with their date and whether they are synced.
        /// </summary>
        public void updatematchlist()
        {
            lstRaces.Items.Clear();
            matches = data.getMatches() ?? new Match[0];
            foreach (Match match in matches)
            {
                // A race X dated D that isSynced shows as 'X - D (synced)'.
                lstRaces.Items.Add(match.getRaceName() + " - " + match.getDate() + (match.isSynced() ? " (synced)" : " (not synced)"));
            }
            // Cleared because the refilled list has no selection to preview.
            picPreview.Image = null;
        }

        public void hideSync()
        {
            sync.Hide();
            // Gives back the Sync button that btnSync_Click turned off while the sync form was
            // open.
            btnSync.Enabled = true;
        }

        private Match selectedMatch()
        {
            return lstRaces.SelectedIndex == -1 ? null : matches[lstRaces.SelectedIndex];
        }

        private void lstRaces_SelectedIndexChanged(object sender, EventArgs e)
        {
            Match match = selectedMatch();
            if (match != null)
            {
                // Each selection also replaces filter's playlist with this race's events, before
                // anything is played.
                picPreview.Image = screencapper.Retrieve(match.getFilename());
                filter.setPlaylist(match.getEvents());
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // A video already stored is refused before frmMatchData opens, so one file never gets
            // a second race.
            if (data.fileInDB(dialog.FileName))
            {
                MessageBox.Show("This video is already in the database");
                return;
            }
            frmMatchData matchData = new frmMatchData();
            matchData.setMediaPath(dialog.FileName);
            matchData.setBrowser(this);
            // Shown modeless and given this browser, so the handler returns at once and the rest
            // is left to frmMatchData.
            matchData.Show();
        }

        private void btnSync_Click(object sender, EventArgs e)
        {
            Match match = selectedMatch();
            if (match != null)
            {
                // A new sync form is made on each click; the disabled button keeps a second one
                // from opening meanwhile.
                sync = new frmSync();
                sync.setBrowser(this);
                sync.setMatchID(match.getID());
                btnSync.Enabled = false;
                sync.Show();
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            Match match = selectedMatch();
            if (match != null)
            {
                data.deleteMatch(match);
                updatematchlist();
            }
        }

        private void btnWatch_Click(object sender, EventArgs e)
        {
            Match match = selectedMatch();
            if (match != null)
            {
                PluginData.Player.justPlay(match.getFilename());
            }
        }

        private void btnPlay_Click(object sender, EventArgs e)
        {
            Match match = selectedMatch();
            if (match != null)
            {
                play(match.getEvents());
            }
        }

        /// <summary>
        /// Hands the events to the host as the playlist; the filter keeps the whole race.
        /// </summary>
        private void play(Formula1Event[] events)
        {
            // The whole list comes from getInitialPlaylist and the playlist from events, so after
            // a search the two differ.
            filter.currentWholePlaylist = toEvents(filter.getInitialPlaylist());
            PluginData.Player.runningPlugin = PluginData.thisPlugin;
            PluginData.Player.Playlist = toEvents(events);
        }

        /// <summary>
        /// The output keeps the input's order and length; an empty input gives an empty array.
        /// </summary>
        private static Event[] toEvents(Formula1Event[] events)
        {
            Event[] output = new Event[events.Length];
            for (int i = 0; i < events.Length; i++)
            {
                output[i] = events[i].toEvent;
            }
            return output;
        }

        private void cboField_SelectedIndexChanged(object sender, EventArgs e)
        {
            string field = (string)cboField.SelectedItem;
            cboOperator.Items.Clear();
            cboOperator.Items.AddRange(filter.getCriteriaOperators(field));
            cboValue.Items.Clear();
            // Values are offered only when the filter has an initial playlist; otherwise the value
            // box stays empty, and btnAddCriteria_Click then adds nothing.
            if (filter.getInitialPlaylist() != null)
            {
                cboValue.Items.AddRange(filter.getCriteriaValues(field));
            }
        }

        private void btnAddCriteria_Click(object sender, EventArgs e)
        {
            if (cboField.SelectedItem != null && cboOperator.SelectedItem != null && cboValue.SelectedItem != null)
            {
                filter.addCriteria((string)cboField.SelectedItem, (string)cboOperator.SelectedItem, (string)cboValue.SelectedItem);
                // The list shows the three choices joined by spaces, e.g. 'Rating greater than 3'.
                lstCriteria.Items.Add(cboField.SelectedItem + " " + cboOperator.SelectedItem + " " + cboValue.SelectedItem);
            }
        }

        private void btnClearCriteria_Click(object sender, EventArgs e)
        {
            // Both are cleared together so the list keeps showing exactly the filter's criteria.
            filter.clearCriteria();
            lstCriteria.Items.Clear();
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            if (selectedMatch() != null)
            {
                // The any/all choice is read when searching, not when criteria are added, and a
                // race must be selected even though the filter supplies the events.
                filter.setmatchAny(rbAny.Checked);
                play(filter.getPlaylist());
            }
        }
    }
}
