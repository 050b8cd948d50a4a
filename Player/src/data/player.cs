using System;
using System.Windows.Forms;
using Player.vlc;

namespace Player.data
{
    /// <summary>
    /// Plays the events of a playlist through one shared VLCPlayer. Event times are in
    /// milliseconds; each event runs from start - leadin to stop + leadout.
    /// </summary>
    public class player
    {
        private static VLCPlayer vlcPlayer = new VLCPlayer();
        private Timer tmrEvent = new Timer();
        private frmPlayer window;
        private Event[] playlist;
        private int current = -1;
        /// <summary>
        /// False while one event plays alone (playEvent): it stops at its end.
        /// </summary>
        private bool playOn;
        /// <summary>
        /// Where the media must be moved once it plays, in ms; -1 for none.
        /// </summary>
        private int pendingSeek = -1;
        /// <summary>
        /// Set by a seek until the media reports a time inside the event again.
        /// </summary>
        private bool seeking;

        public player()
        {
            tmrEvent.Interval = 100;
            tmrEvent.Tick += new EventHandler(checkEvent);
        }

        public void setPlayerWindow(frmPlayer window)
        {
            this.window = window;
        }

        public void setPlayerPanel(Panel panel)
        {
            vlcPlayer.setPlayPanel(panel);
        }

        /// <summary>
        /// Stops what plays, so an empty playlist plays nothing.
        /// </summary>
        public void setPlaylist(Event[] playlist)
        {
            stop();
            this.playlist = playlist;
            current = -1;
        }

        public Event[] getPlaylist()
        {
            return playlist;
        }

        public int getNumEvents()
        {
            return playlist == null ? 0 : playlist.Length;
        }

        public int getCurrentEventIndex()
        {
            return current;
        }

        public void playEventsFrom(int index)
        {
            playOn = true;
            startEvent(index);
        }

        public void playEvent(int index)
        {
            playOn = false;
            startEvent(index);
        }

        public void previous()
        {
            startEvent(current - 1);
        }

        public void next()
        {
            startEvent(current + 1);
        }

        /// <summary>
        /// Resumes; once the playlist has run out, it plays the last event again.
        /// </summary>
        public void play()
        {
            if (!tmrEvent.Enabled && current >= 0)
            {
                startEvent(current);
            }
            else
            {
                vlcPlayer.play();
            }
        }

        public void pause()
        {
            vlcPlayer.pause();
        }

        public void stop()
        {
            tmrEvent.Stop();
            vlcPlayer.stop();
        }

        public bool getIsPlaying()
        {
            return vlcPlayer.getIsPlaying();
        }

        public void dispose()
        {
            stop();
        }

        /// <summary>
        /// Plays a whole file, outside any playlist.
        /// </summary>
        public static void justPlay(string path)
        {
            vlcPlayer.setURL(path);
            vlcPlayer.play();
        }

        /// <summary>
        /// Switches file when the event lies in another one, and seeks unless the event follows
        /// on from the one playing (isSequential), which then simply plays on.
        /// </summary>
        private void startEvent(int index)
        {
            if (playlist == null || index < 0 || index >= playlist.Length)
            {
                return;
            }
            Event ev = playlist[index];
            bool follows = current >= 0 && index == current + 1 && tmrEvent.Enabled && vlcPlayer.getIsPlaying()
                && ev.isSequential(playlist[current]);
            current = index;
            if (ev.filepath != vlcPlayer.getURL())
            {
                vlcPlayer.setURL(ev.filepath);
            }
            if (!follows)
            {
                pendingSeek = Math.Max(0, ev.start - ev.leadin);
            }
            vlcPlayer.play();
            tmrEvent.Start();
        }

        private int getTimeMs()
        {
            return (int)(vlcPlayer.getPosition() * vlcPlayer.getLength() * 1000);
        }

        private void checkEvent(object sender, EventArgs e)
        {
            Event ev = playlist[current];
            int end = ev.stop + ev.leadout;
            if (pendingSeek >= 0)
            {
                // The media takes a position only once it plays and knows its length.
                if (vlcPlayer.getIsPlaying() && vlcPlayer.getLength() > 0)
                {
                    vlcPlayer.setPosition(pendingSeek / (vlcPlayer.getLength() * 1000f));
                    pendingSeek = -1;
                    seeking = true;
                }
                return;
            }
            window.highlightIcon(current);
            if (seeking)
            {
                seeking = getTimeMs() >= end;
            }
            else if (getTimeMs() >= end)
            {
                if (playOn && current + 1 < playlist.Length)
                {
                    startEvent(current + 1);
                }
                else
                {
                    stop();
                }
            }
        }
    }
}
