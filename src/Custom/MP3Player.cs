/*
 * Plays the audio of a single frame or of a channel's list of frames, with timed silent gaps
 * between them. A play request picks a frame whose file exists under AudioFolderRoot, prepares it
 * through the base decoder and calls OnMediaOpened, which waits the frame's FrontInterval before
 * starting the audio. When the base OnStop event fires, OnMediaEnded waits BackInterval, and the
 * frame timer's tick then replays the frame, moves to the next existing frame, waits the channel's
 * Interval before another pass, or stops. The repeat counters, the playing models and
 * _intervalType form the shared state that Stop resets.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Media;
using PETWpf.Models;
using System.Windows.Threading;
using Theme.Unofficial.ViewBase;
using System.Windows;

namespace PETWpf.Custom
{
    public class MP3Player : DSDecoderWrapper
    {
        /// <summary>
        /// Tells the shared frame timer which gap it is timing: the one before a frame's audio or
        /// the one after it. With Unknow, a tick does nothing.
        /// </summary>
        enum INTERVAL_TYPE { Unknow, FrameFrontInterval, FrameBackInterval }
        /// <summary>
        /// Holds Environment.TickCount when the audio starts, and OnMediaEnded turns it into
        /// elapsed milliseconds for the log.
        /// </summary>
        private int _tick;
        /// <summary>
        /// Count how many times the current frame and channel have played in this run. A start with
        /// resetRepeat sets them to 1, and Stop sets them to 0.
        /// </summary>
        private int _frameRepeatTimes;
        private int _channelRepeatTimes;
        /// <summary>
        /// Raised through the On... helpers at the end of the class, each time with the player as
        /// sender and a new empty EventArgs.
        /// </summary>
        public EventHandler FrameStopedEvent;
        public EventHandler ChannelStopedEvent;
        public EventHandler FrameStartedEvent;
        public EventHandler ChannelStartedEvent;
        public EventHandler PlaybackStartedEvent;
        public EventHandler PlaybackStopedEvent;
        /// <summary>
        /// The frame timer times the front and back gaps of a frame, and the channel timer times
        /// the pause between two passes of a channel. Each handler stops its timer on the first
        /// tick, so every Start gives one tick.
        /// </summary>
        private DispatcherTimer _frameTimer;
        private DispatcherTimer _channelTimer;
        private INTERVAL_TYPE _intervalType;


        public MP3Player()
        {
            _frameTimer = new DispatcherTimer();
            _channelTimer = new DispatcherTimer();
            _frameTimer.Tick += new EventHandler(OnFrameTimerTick);
            _channelTimer.Tick += new EventHandler(OnChannelTimerTick);
            // OnStop from the base decoder marks the end of a frame's audio and starts its back
            // interval.
            OnStop += this.OnMediaEnded;
            MediaFailed += this.OnMediaFailed;
            _intervalType = INTERVAL_TYPE.Unknow;
        }

        /// <summary>
        /// Ends the pause between channel passes. NextChannel counts the pass and returns the same
        /// channel, and Play with resetRepeat false restarts it at its first existing frame without
        /// resetting the counters.
        /// </summary>
        private void OnChannelTimerTick(object sender, EventArgs e)
        {
            _channelTimer.Stop();
            OnChannelStoped();
            ChannelModel next = NextChannel();
            int tick = Environment.TickCount;
            Console.Write("OnChannelTimerTick @" + tick.ToString() + "...\r\n");

            if (next != null)
            {
                Play(next, false);
            }
        }

        /// <summary>
        /// One handler serves both frame gaps. The timer is stopped first so the same Interval does
        /// not fire again while the next step runs.
        /// </summary>
        private void OnFrameTimerTick(object sender, EventArgs e)
        {
            _frameTimer.Stop();

            switch (_intervalType)
            {
                case INTERVAL_TYPE.Unknow:
                    return;

                // Back gap over: the code replays the frame or advances within the channel. When
                // no frame is left, it either waits the channel Interval before another pass or
                // stops everything.
                case INTERVAL_TYPE.FrameBackInterval:
                    int tick = Environment.TickCount;
                    Console.Write("FrameBackInterval @" + tick.ToString() + "...\r\n");
                    OnFrameStoped();
                    FrameModel next = NextFrame();

                    if (next != null)
                    {
                        Play(next, false);
                    }
                    else
                    {
                        if (IsChannelPlaying)
                        {
                            if (!IsChannelRepeatCompleted)
                            {
                                // TimeSpan(0, 0, n) reads Interval as whole seconds, so an
                                // Interval of 3 gives a 3 second pause.
                                _channelTimer.Interval = new TimeSpan(0, 0, PlayingChannelModel.Interval);
                                _channelTimer.Start();
                            }
                            else
                            {
                                Stop();
                            }
                        }
                        else
                        {
                            Stop();
                        }
                    }
                    break;

                // Front gap over: the prepared audio starts, and its start time is kept for the
                // length measurement in OnMediaEnded.
                case INTERVAL_TYPE.FrameFrontInterval:
                    int tick2 = Environment.TickCount;
                    Console.Write("FrameFrontInterval  @" + tick2.ToString() + "...\r\n");

                    Play();
                    this._tick = Environment.TickCount;
                    break;
            }
        }

        /// <summary>
        /// Shows the decoder's error text, then stops so that no timer carries on with the failed
        /// frame.
        /// </summary>
        private void OnMediaFailed(object sender, ExceptionEventArgs e)
        {
            ZallanexMessageBox.Show(e.ErrorException.Message, "ErrorMessageBoxTitle", MessageBoxButton.OK, MessageBoxImage.Error);
            Stop();
        }

        /// <summary>
        /// Called directly after Prepare by both Play overloads. It arms the front gap of the frame
        /// just set and raises FrameStartedEvent, and with no frame set it only logs.
        /// </summary>
        private void OnMediaOpened(object sender, EventArgs e)
        {
            if (IsFramePlaying)
            {
                _intervalType = INTERVAL_TYPE.FrameFrontInterval;
                _frameTimer.Interval = new TimeSpan(0, 0, PlayingFrameModel.FrontInterval);
                _frameTimer.Start();
                int tick = Environment.TickCount;
                Console.Write("OnMediaOpened @" + tick.ToString() + "....\r\n");
                OnFrameStarted();
            }
            else
            {
                int tick = Environment.TickCount;
                Console.Write("OnMediaOpened @" + tick.ToString() + "....Error\r\n");
            }
        }

        private void OnMediaEnded(object sender, EventArgs e)
        {
            if (IsFramePlaying)
            {
                // Example: a start at TickCount 1000 and an end at 4500 leave _tick at 3500 ms.
                _tick = Environment.TickCount - _tick;
                Console.Write("Actual playback time = " + _tick.ToString() + "....\r\n");
                _intervalType = INTERVAL_TYPE.FrameBackInterval;
                // BackInterval is read as seconds, and the tick handler then decides what plays
                // next.
                _frameTimer.Interval = new TimeSpan(0, 0, PlayingFrameModel.BackInterval);
                _frameTimer.Start();
                int tick = Environment.TickCount;
                Console.Write("OnMediaEnded @" + tick.ToString() + "....\r\n");
            }
            else
            {
                int tick = Environment.TickCount;
                Console.Write("OnMediaEnded @" + tick.ToString() + "....Error\r\n");
            }
        }

        /// <summary>
        /// Ends playback fully. The counters go back to 0 and both timers halt, the stopped events
        /// are raised while the playing models are still set, and then the models are cleared and
        /// the base decoder stopped.
        /// </summary>
        public void Stop()
        {
            _frameRepeatTimes = 0;
            _channelRepeatTimes = 0;
            _frameTimer.Stop();
            _channelTimer.Stop();
            OnFrameStoped();
            OnChannelStoped();
            OnPlaybackStoped();
            PlayingChannelModel = null;
            PlayingFrameModel = null;
            base.Stop();
        }

        /// <summary>
        /// Plays one frame and does nothing when its file is missing under AudioFolderRoot.
        /// resetRepeat true marks a fresh start, and false is used when the frame timer replays or
        /// advances.
        /// </summary>
        public void Play(FrameModel frame, bool resetRepeat)
        {
            if (ChangeFrame(frame))
            {
                if (resetRepeat)
                {
                    // A single frame started by the user ends any channel that is playing or in
                    // its channel pause.
                    _channelTimer.Stop();
                    if (IsChannelPlaying)
                    {
                        OnChannelStoped();
                    }
                    PlayingChannelModel = null;
                    OnPlaybackStarted();
                    // Counts the play about to start as the first one, so a RepeatTimes of 3 gives
                    // three plays.
                    _frameRepeatTimes = 1;
                }

                // Stops any current audio before the new file is prepared.
                base.Stop();
                Prepare(AudioFolderRoot + this.PlayingFrameModel.Name);
                OnMediaOpened(null, null);
            }

        }

        /// <summary>
        /// Plays a channel from its first frame that has a file, and does nothing when none has.
        /// resetRepeat false is used for a further pass, which keeps the pass count.
        /// </summary>
        public void Play(ChannelModel channel, bool resetRepeat)
        {
            if (ChangeChannel(channel))
            {
                if (resetRepeat)
                {
                    OnPlaybackStarted();
                    _frameRepeatTimes = 1;
                    _channelRepeatTimes = 1;
                }

                base.Stop();
                Prepare(AudioFolderRoot + this.PlayingFrameModel.Name);
                // ChannelStartedEvent comes before FrameStartedEvent, which OnMediaOpened raises.
                OnChannelStarted();
                OnMediaOpened(null, null);

            }
        }

        /// <summary>
        /// Returns what plays after the current frame ends. Example with RepeatTimes 2: after the
        /// first play the count goes from 1 to 2 and the same frame is returned, and after the
        /// second play the count is reset to 1 and the next frame is sought.
        /// </summary>
        private FrameModel NextFrame()
        {
            if (this.IsFrameRepeatCompleted)
            {
                _frameRepeatTimes = 1;
                if (IsChannelPlaying)
                {
                    // Searches forward from the current frame, skipping frames with no name or no
                    // file, and returns null at the end of the list to end the pass. Outside a
                    // channel there is no next frame.
                    int currentIndex = PlayingChannelModel.Frames.IndexOf(PlayingFrameModel);
                    while (true)
                    {
                        currentIndex++;
                        if (currentIndex >= PlayingChannelModel.Frames.Count)
                        {
                            return null;
                        }
                        var frameModel = PlayingChannelModel.Frames[currentIndex];
                        if (frameModel.Name != null && File.Exists(this.AudioFolderRoot + frameModel.Name))
                        {
                            return frameModel;
                        }
                    }
                }
                return null;
            }
            else
            {
                _frameRepeatTimes++;
                return PlayingFrameModel;
            }
        }

        /// <summary>
        /// Returns the same channel for another pass while passes remain, counting that pass. For
        /// example, RepeatTimes 2 gives one extra pass after the first.
        /// </summary>
        private ChannelModel NextChannel()
        {
            if (IsChannelPlaying && !IsChannelRepeatCompleted)
            {
                _channelRepeatTimes++;
                return PlayingChannelModel;
            }

            return null;
        }

        /// <summary>
        /// Sets the playing frame only when its file exists, and leaves the current frame unchanged
        /// otherwise.
        /// </summary>
        private bool ChangeFrame(FrameModel newFrame)
        {
            if (File.Exists(this.AudioFolderRoot + newFrame.Name))
            {
                PlayingFrameModel = newFrame;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Picks the first frame that has a name and an existing file. Returns true only if one is
        /// found, and only then is the channel the playing one.
        /// </summary>
        private bool ChangeChannel(ChannelModel newChannel)
        {
            foreach (var item in newChannel.Frames)
            {
                if (item.Name != null && ChangeFrame(item))
                {
                    PlayingChannelModel = newChannel;
                    return true;
                }
            }

            return false;
        }

        public FrameModel PlayingFrameModel { get; private set; }

        public ChannelModel PlayingChannelModel { get; private set; }

        public bool IsFramePlaying { get { return (PlayingFrameModel != null); } }

        public bool IsChannelPlaying { get { return (PlayingChannelModel != null); } }

        /// <summary>
        /// Both properties read the playing model's RepeatTimes, so the matching model must be set.
        /// A RepeatTimes of 0 or 1 counts as complete after one play.
        /// </summary>
        public bool IsFrameRepeatCompleted { get { return _frameRepeatTimes >= PlayingFrameModel.RepeatTimes; } }

        public bool IsChannelRepeatCompleted { get { return _channelRepeatTimes >= PlayingChannelModel.RepeatTimes; } }

        /// <summary>
        /// Frame names are appended to this prefix with + and no separator, so the separator has to
        /// be part of this value or of the name.
        /// </summary>
        public string AudioFolderRoot { get; set; }

        /// <summary>
        /// Each helper raises its event if a handler is attached, then logs the tick count to the
        /// console.
        /// </summary>
        private void OnFrameStarted()
        {
            if (FrameStartedEvent != null)
            {
                FrameStartedEvent(this, new EventArgs());
            }
            int tick = Environment.TickCount;
            Console.Write("OnFrameStarted @" + tick.ToString() + "...\r\n");
        }

        private void OnChannelStarted()
        {
            if (ChannelStartedEvent != null)
            {
                ChannelStartedEvent(this, new EventArgs());
            }
            int tick = Environment.TickCount;
            Console.Write("OnChannelStarted @" + tick.ToString() + "...\r\n");
        }

        private void OnFrameStoped()
        {
            if (FrameStopedEvent != null)
            {
                FrameStopedEvent(this, new EventArgs());
            }
            int tick = Environment.TickCount;
            Console.Write("OnFrameStoped @" + tick.ToString() + "...\r\n");
        }

        private void OnChannelStoped()
        {
            if (ChannelStopedEvent != null)
            {
                ChannelStopedEvent(this, new EventArgs());
            }
            int tick = Environment.TickCount;
            Console.Write("OnChannelStoped @" + tick.ToString() + "...\r\n");
        }

        private void OnPlaybackStarted()
        {
            if (PlaybackStartedEvent != null)
            {
                PlaybackStartedEvent(this, new EventArgs());
            }
            int tick = Environment.TickCount;
            Console.Write("OnPlaybackStarted @" + tick.ToString() + "...\r\n");
        }

        private void OnPlaybackStoped()
        {
            if (PlaybackStopedEvent != null)
            {
                PlaybackStopedEvent(this, new EventArgs());
            }
            int tick = Environment.TickCount;
            Console.Write("OnPlaybackStoped @" + tick.ToString() + "...\r\n");
        }
    }
}
