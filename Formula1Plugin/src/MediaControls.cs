/*
 * Drives a VLCPlayer from a borderless strip of play and pause buttons, a position bar and a time
 * label. setPlayer must come before any button or bar use, since the handlers call through the
 * player field. It also starts the timer that runs followPlayer every 250 ms, and disposing the
 * form stops that timer.
 */
using System;
using System.Windows.Forms;
using Player.vlc;

namespace Player
{
    /// <summary>
    /// Borderless controls for a VLCPlayer: play, pause, a position bar that follows the player
    /// and moves it, and the time in seconds.
    /// </summary>
    public class MediaControls : Form
    {
        private VLCPlayer player;
        private Button btnPlay = new Button();
        private Button btnPause = new Button();
        private TrackBar trkPosition = new TrackBar();
        private Label lblTime = new Label();
        private Timer tmrPosition = new Timer();

        public MediaControls()
        {
            FormBorderStyle = FormBorderStyle.None;
            ClientSize = new System.Drawing.Size(480, 36);
            btnPlay.Text = "Play";
            btnPlay.SetBounds(2, 4, 60, 26);
            btnPlay.Click += delegate { player.play(); };
            btnPause.Text = "Pause";
            btnPause.SetBounds(64, 4, 60, 26);
            btnPause.Click += delegate { player.pause(); };
            trkPosition.Maximum = 1000;
            trkPosition.TickStyle = TickStyle.None;
            trkPosition.SetBounds(128, 2, 270, 30);
            trkPosition.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // The bar runs from 0 to 1000, so dragging it to 250 sends setPosition 0.25.
            trkPosition.Scroll += delegate { player.setPosition((float)trkPosition.Value / trkPosition.Maximum); };
            lblTime.SetBounds(402, 8, 76, 20);
            lblTime.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Controls.AddRange(new Control[] { btnPlay, btnPause, trkPosition, lblTime });
            tmrPosition.Interval = 250;
            tmrPosition.Tick += new EventHandler(followPlayer);
            Disposed += delegate { tmrPosition.Stop(); };
        }

        public void setPlayer(VLCPlayer player)
        {
            this.player = player;
            tmrPosition.Start();
        }

        private void followPlayer(object sender, EventArgs e)
        {
            // A position of 0.4 puts the bar at 400; the cast truncates any fraction.
            trkPosition.Value = (int)(player.getPosition() * trkPosition.Maximum);
            // Negative times show as zero, and 75 seconds shows as 00:01:15.
            lblTime.Text = TimeSpan.FromSeconds(Math.Max(0, player.getTime())).ToString();
        }
    }
}
