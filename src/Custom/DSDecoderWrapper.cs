using System;
using System.Windows.Media;

namespace PETWpf.Custom
{
    /// <summary>
    /// Decodes and plays one audio clip at a time with the framework's media player. OnStop is
    /// raised only when a clip plays to its end, not when it is stopped.
    /// </summary>
    public class DSDecoderWrapper
    {
        private MediaPlayer _player = new MediaPlayer();

        public event EventHandler OnStop;
        public event EventHandler<ExceptionEventArgs> MediaFailed;

        public DSDecoderWrapper()
        {
            _player.MediaEnded += OnMediaEnded;
            _player.MediaFailed += (sender, e) =>
            {
                if (MediaFailed != null)
                {
                    MediaFailed(this, e);
                }
            };
        }

        public void Prepare(string file)
        {
            _player.Open(new Uri(file, UriKind.Absolute));
        }

        public void Play()
        {
            _player.Play();
        }

        public void Stop()
        {
            _player.Stop();
            _player.Close();
        }

        private void OnMediaEnded(object sender, EventArgs e)
        {
            _player.Stop();
            if (OnStop != null)
            {
                OnStop(this, e);
            }
        }
    }
}
