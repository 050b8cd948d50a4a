/*
 * Lets the user pick a race from a web service list and download its event data for the media file
 * passed to setMediaPath. The caller sets the media path and the browser form before showing the
 * form: Load sends the media file name to the service, and downloadComplete refreshes the browser.
 * The race data is downloaded asynchronously to a fixed file in the application data folder. It is
 * then read by evx into a Match, given the media path, and stored with editdata.addMatch. A
 * failure while loading or saving shows a message and closes the form.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.ComponentModel;

namespace Player
{
    public partial class frmMatchData : Form
    {
        private Player.vlc.VLCPlayer previewPlayer = new vlc.VLCPlayer();
        private Formula1.editdataf1.AddService f1data = new Formula1.editdataf1.AddService();

        private frmBrowser browser;
        string matchpath;
        string mediapath;
        private Formula1.editdataf1.race[] races;
        public frmMatchData()
        {
            InitializeComponent();
        }

        private void frmMatchData_Load(object sender, EventArgs e)
        {
            try
            {
                races = f1data.getracesloguser(Path.GetFileName(mediapath), "");
                // Sorts newest first by comparing the second argument to the first. List box
                // indexes then line up with the races indexes, which btnSelectMatch_Click relies
                // on.
                Array.Sort(races, delegate(Formula1.editdataf1.race one, Formula1.editdataf1.race two)
                {
                    return two.date.CompareTo(one.date);
                });
                foreach (Formula1.editdataf1.race race in races)
                {
                    racelist.Items.Add(race.date + " - " + race.name);
                }
            }
            catch
            {
                MessageBox.Show("A connection to the internet was Unavailable");
                this.Close();
            }
        }

        public void setMediaPath(string filepath)
        {
            mediapath = filepath;
            // Shows only the part after the last backslash; with none, the whole path is shown.
            lblFilename.Text = mediapath.Substring(mediapath.LastIndexOf("\\") + 1);

        }

        public void btnSelectMatch_Click(object sender, EventArgs e)
        {
            // -1 means no row is selected.
            if (racelist.SelectedIndex == -1)
            {
                MessageBox.Show("Please select a match to download");
                return;
            }
            System.Environment.SpecialFolder folder = System.Environment.SpecialFolder.ApplicationData;
            matchpath = Environment.GetFolderPath(folder) + "\\PriveLor\\match.evx";
            // Not re-enabled here, because downloadComplete closes the form either way.
            btnSelectRace.Enabled = false;
            WebClient wc = new WebClient();
            wc.DownloadFileCompleted += new AsyncCompletedEventHandler(downloadComplete);
            try
            {
                // notes carries the media file name and the race name, URL-escaped. For example,
                // race.avi,Monaco becomes race.avi%2CMonaco.
                string filter = Path.GetFileName(mediapath) + "," + races[racelist.SelectedIndex].name;
                string URL = "http://www3.rentatro.example/dataproviders/f1/" + races[racelist.SelectedIndex].url + "&notes=" + Uri.EscapeDataString(filter);
                wc.DownloadFileAsync(new Uri(URL), matchpath);
            }
            catch
            {
                // Only errors raised while starting the download land here; the transfer itself
                // finishes in downloadComplete.
                MessageBox.Show("A connection to the internet was Unavailable");
            }

            }

        public void downloadComplete(object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                Player.data.editdata d = new Player.data.editdata();
                Player.data.evx reader = new data.evx();
                Player.data.Match m = reader.readevx(matchpath);
                m.setFilename(mediapath);
                d.addMatch(m);
                // browser must have been set with setBrowser. Otherwise this throws into the catch
                // after the match is already stored.
                browser.updatematchlist();
                this.Close();
            }
            catch
            {
                MessageBox.Show("There was an error downloading the event file");
                this.Close();
            }
        }

        public void setBrowser(frmBrowser browser)
        {
            this.browser = browser;
        }

        public void dispose(object sender, FormClosingEventArgs e)
        {
            // Stops the preview player however the form closes.
            previewPlayer.stop();
        }

        private void teamselect1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
    }
}
