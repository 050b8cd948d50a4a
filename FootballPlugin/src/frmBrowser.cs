/*
 * Lists the matches read through editdata in a list box above a strip of two buttons, and plays or
 * deletes the selected one. updatematchlist refills the matches array and the list together, so
 * item i always shows matches[i]. Both click handlers rely on that, and do nothing while no item
 * is selected.
 */
using System;
using System.Windows.Forms;
using Player.data;

namespace Player
{
    /// <summary>
    /// The football browser: the matches of the database, playing a match's events in the host
    /// and deleting a match.
    /// </summary>
    public class frmBrowser : Form
    {
        private editdata data = new editdata();
        /// <summary>
        /// Replaced only together with the list items, so any list index is always a valid index
        /// here.
        /// </summary>
        private Match[] matches = new Match[0];
        private ListBox lstMatches = new ListBox();
        private Button btnPlay = new Button();
        private Button btnDelete = new Button();

        public frmBrowser()
        {
            Text = "Football";
            ClientSize = new System.Drawing.Size(332, 458);
            lstMatches.Dock = DockStyle.Fill;
            Panel pnlButtons = new Panel();
            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.Height = 30;
            btnPlay.Text = "Play match";
            btnPlay.SetBounds(4, 3, 160, 24);
            btnPlay.Click += new EventHandler(btnPlay_Click);
            btnDelete.Text = "Delete match";
            btnDelete.SetBounds(168, 3, 160, 24);
            btnDelete.Click += new EventHandler(btnDelete_Click);
            pnlButtons.Controls.AddRange(new Control[] { btnPlay, btnDelete });
            // The Fill-docked list comes first in the collection, so WinForms docks it after the
            // bottom panel and it takes only the space left above.
            Controls.AddRange(new Control[] { lstMatches, pnlButtons });
            updatematchlist();
        }

        public void updatematchlist()
        {
            lstMatches.Items.Clear();
            matches = data.getMatches() ?? new Match[0];
            foreach (Match match in matches)
            {
                // Each newline-tab pair of describeMatch becomes ' - ', so a multi-line
                // description shows as one item.
                lstMatches.Items.Add(match.describeMatch().Replace("\n\t", " - "));
            }
        }

        private void btnPlay_Click(object sender, EventArgs e)
        {
            if (lstMatches.SelectedIndex == -1)
            {
                return;
            }
            // A match without events has none to play, so the host's playlist empties.
            filter.currentWholePlaylist = filter.play(matches[lstMatches.SelectedIndex].getEvents() ?? new FootballEvent[0]);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (lstMatches.SelectedIndex != -1)
            {
                data.deleteMatch(matches[lstMatches.SelectedIndex]);
                updatematchlist();
            }
        }
    }
}
