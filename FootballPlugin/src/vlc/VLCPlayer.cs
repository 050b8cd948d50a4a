/*
 * Wraps a LibVlc instance that draws into a WinForms panel, and turns its 0-to-1 playback position
 * into times and back. The constructor starts the library. setURL stops playback and replaces the
 * playlist with a single target, and play then starts it. Both time methods work from LengthGet:
 * getTime returns -1 and setTime does nothing until the length is positive. reportError has no
 * body, so calls made through it report nothing.
 */
using System.Windows.Forms;

namespace Player.vlc
{
    public class VLCPlayer
    {
        private string currentURL;
        /// <summary>
        /// Set by play, pause and stop, but getIsPlaying asks the library and does not read this
        /// field.
        /// </summary>
        private bool isPlaying;
        private LibVlc.LibVlc vlcinstance = new LibVlc.LibVlc();
        public VLCPlayer()
        {
            // An empty install directory is passed to the library before Initialize.
            vlcinstance.VlcInstallDir = "";
            vlcinstance.Initialize();
        }

        private void reportError()
        {
        }

        public void setPlayPanel(Panel panel)
        {
            // The video is drawn into this panel.
            vlcinstance.VideoOutput = panel;
        }

        public void setURL(string url)
        {
            currentURL = url;
            // Stops playback before clearing the playlist, so the old target is no longer playing
            // when the new one is added.
            vlcinstance.Stop();
            reportError();
            vlcinstance.PlaylistClear();
            reportError();
            vlcinstance.AddTarget(url);
            reportError();
        }

        public string getURL()
        {
            return currentURL;
        }

        /// <summary>
        /// Takes a time in the same units as LengthGet and turns it into a 0-1 fraction; with
        /// length 90000 and time 45000 the position is 0.5. Does nothing while the length is not
        /// known yet.
        /// </summary>
        public void setTime(int time)
        {
            if (vlcinstance.LengthGet > 0)
                vlcinstance.PositionSet((float)time / vlcinstance.LengthGet);
            reportError();
        }

        public int getTime()
        {
            // Position 0 counts as unknown, so at the very start of the media this returns -1
            // rather than 0.
            if (vlcinstance.PositionGet > 0 && vlcinstance.LengthGet > 0)
            {
                // With length 90000 and position 0.25 this gives 22500. Any fraction is dropped by
                // the cast.
                int output = (int)(vlcinstance.PositionGet * vlcinstance.LengthGet);
                reportError();
                return output;
            }
            else
                return -1;
        }

        public float getPosition()
        {
            // Returns 0 for any position that is not above zero.
            if (vlcinstance.PositionGet > 0)
            {
                reportError();
                return vlcinstance.PositionGet;
            }
            else
                return 0;
        }

        public void pause()
        {
            isPlaying = false;
            vlcinstance.Pause();
        }

        public void play()
        {
            isPlaying = true;
            vlcinstance.Play();
        }

        public void stop()
        {
            isPlaying = false;
            vlcinstance.Stop();
        }

        public int getLength()
        {
            return vlcinstance.LengthGet;
        }

        public bool getIsPlaying()
        {
            return vlcinstance.IsPlaying;
        }

        /// <summary>
        /// Takes a 0-to-1 fraction and passes it on directly, with no check on the length.
        /// </summary>
        internal void setPosition(float position)
        {
            vlcinstance.PositionSet(position);
        }
   }
}
