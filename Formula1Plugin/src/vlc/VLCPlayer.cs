using System.Windows.Forms;
using LibVlc;

namespace Player.vlc {
    /// <summary>
    /// Thin wrapper over one LibVlc instance; each method forwards to it, with the position/length
    /// conversions done here.
    /// </summary>
    public class VLCPlayer {

        private string currentURL;

        //True if user want to play
        private bool isPlaying;

        LibVlc.LibVlc vlcinstance = new LibVlc.LibVlc();

        public VLCPlayer() {
            vlcinstance.VlcInstallDir = "";
            vlcinstance.Initialize();
        }

        private void reportError() {
        }

        //Sets a panel which  the video use
        public void setPlayPanel(Panel panel) {
            vlcinstance.VideoOutput = panel;
        }

        //Set the url/video
        public void setURL(string url) {
            currentURL = url;
            vlcinstance.Stop();
            reportError();
            vlcinstance.PlaylistClear();
            reportError();
            vlcinstance.AddTarget(url);
            reportError();
        }

        //Retrieve the actual URL
        public string getURL() {
            return currentURL;
        }

        //Set the time
        public void setTime(int time) {
            // Converts seconds to a 0..1 fraction of the length, e.g. 30 of 120 gives 0.25. The
            // cast keeps the division in floating point.
            vlcinstance.PositionSet((float)time / vlcinstance.LengthGet);
            reportError();
        }

        //Retrieve the time in whole seconds
        public int getTime() {
            // Both values must be positive; otherwise -1 signals that no time is known yet.
            if (vlcinstance.PositionGet > 0 && vlcinstance.LengthGet > 0) {
                // Fraction times length back to seconds, e.g. 0.25 * 120 gives 30; the cast
                // truncates.
                int time = (int)(vlcinstance.PositionGet * vlcinstance.LengthGet);
                reportError();
                return time;
            }
            return -1;
        }

        public float getPosition() {
            if (vlcinstance.PositionGet > 0) {
                reportError();
                return vlcinstance.PositionGet;
            }
            return 0;
        }

        //Pause
        public void pause() {
            isPlaying = false;
            vlcinstance.Pause();
        }

        //Play
        public void play() {
            isPlaying = true;
            vlcinstance.Play();
        }

        //Stop
        public void stop() {
            isPlaying = false;
            vlcinstance.Stop();
        }

        //Retrieve the length of the video file in whole seconds
        public int getLength() {
            return vlcinstance.LengthGet;
        }

        /// <summary>
        /// Reads the engine's own state, not the isPlaying field set by play, pause and stop.
        /// </summary>
        public bool getIsPlaying() {
            return vlcinstance.IsPlaying;
        }

        /// <summary>
        /// Takes a fraction from 0 to 1, unlike setTime, which takes seconds.
        /// </summary>
        internal void setPosition(float position) {
            vlcinstance.PositionSet(position);
        }
    }
}
