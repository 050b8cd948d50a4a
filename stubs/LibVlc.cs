// Stand-in for the LibVlc wrapper that VLCPlayer was written against: only the members VLCPlayer
// calls, handed on to LibVLCSharp and Debian's libvlc, so playback, position and length are real.
using System;
using System.Windows.Forms;
using LibVLCSharp.Shared;

namespace LibVlc
{
    public class LibVlc
    {
        private static LibVLC engine;
        private MediaPlayer mediaPlayer;
        private string target;

        public string VlcInstallDir { get; set; }

        public void Initialize()
        {
            if (engine == null)
            {
                Core.Initialize();
                engine = new LibVLC();
            }
            mediaPlayer = new MediaPlayer(engine);
        }

        public Panel VideoOutput
        {
            set { mediaPlayer.XWindow = (uint)value.Handle.ToInt64(); }
        }

        public void AddTarget(string url)
        {
            target = url;
        }

        public void PlaylistClear()
        {
            target = null;
            mediaPlayer.Media = null;
        }

        public void Play()
        {
            if (mediaPlayer.Media == null && target != null)
            {
                mediaPlayer.Media = new Media(engine, target, target.Contains("://") ? FromType.FromLocation : FromType.FromPath);
            }
            // libvlc ignores Play on a media that has ended; stopping first starts it again.
            if (mediaPlayer.State == VLCState.Ended)
            {
                mediaPlayer.Stop();
            }
            mediaPlayer.Play();
        }

        public void Pause()
        {
            mediaPlayer.SetPause(true);
        }

        public void Stop()
        {
            mediaPlayer.Stop();
        }

        public bool IsPlaying
        {
            get { return mediaPlayer.IsPlaying; }
        }

        /// <summary>
        /// Whole seconds, 0 while the length is not known yet.
        /// </summary>
        public int LengthGet
        {
            get { return (int)Math.Max(0, mediaPlayer.Length / 1000); }
        }

        public float PositionGet
        {
            get { return mediaPlayer.Position; }
        }

        public void PositionSet(float position)
        {
            mediaPlayer.Position = position;
        }
    }
}
