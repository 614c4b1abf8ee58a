#region

using System;
using System.Threading;
using log4net;
using Microsoft.DirectX;
using Microsoft.DirectX.AudioVideoPlayback;

#endregion

namespace ZenlaDex.Pacs.Sound
{
    /// <summary>
    /// Wave player controller that uses the Microsoft.DirectX.AudioVideoPlayback.Audio DirectX class to play the wav file.
    /// </summary>
    public class DirectXAVPlaybackWavePlayController : BaseWavePlayController
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
        readonly Audio player;

        Thread reviewThread;
        private double reviewStart;
        private double reviewDuration;

        /// <summary>
        /// If creating the Audio object fails, the error is only logged and player stays null, so
        /// every member below checks player before use and becomes a no-op or returns 0.
        /// </summary>
        public DirectXAVPlaybackWavePlayController(string filename)
            : base(filename)
        {
            try
            {
                player = new Audio(filename);
                Initialize();
            }
            catch (Exception e)
            {
                if (e is DirectXException)
                {
                    DirectXException directXException = (DirectXException)e;
                    log.Error("DirectXAVPlaybackWavePlayController(): Error creating Audio object." 
                        + Environment.NewLine + "DirectXException.ErrorCode = " + directXException.ErrorCode 
                        + Environment.NewLine + "DirectXException.ErrorString = " + directXException.ErrorString, e);
                }
                else
                {
                    log.Error("DirectXAVPlaybackWavePlayController(): Error creating Audio object: " + e.Message, e);
                }
            }
        }

        /// <summary>
        /// Waits for a running review to finish before stopping and disposing the main player,
        /// because the review thread reads player.Volume and CurrentPosition.
        /// </summary>
        public override void Dispose()
        {
            if (reviewThread != null)
            {
                if (reviewThread.IsAlive)
                {
                    reviewThread.Join();
                }
            }
            // Stop also turns off the progress timer, so it runs only while the player is not
            // already stopped.
            if (player != null && !player.Disposed && (player.State != StateFlags.Stopped))
            {
                Stop();
            }
            if (player != null && !player.Disposed)
            {
                player.Dispose();
            }
            base.Dispose();
        }

        /// <summary>
        /// Starts the playing of the wav file.
        /// </summary>
        public override void Play()
        {
            if (player != null && !player.Disposed)
            {
                // A zero-length file is stopped instead of played, so the progress timer never
                // starts for it.
                if (player.Duration > 0)
                {
                    StartProgressUpdateTimer();
                    player.Play();
                }
                else
                {
                    // Stop if the audio file is empty.
                    player.Stop();
                    StopProgressUpdateTimer();
                }
            }
        }

        /// <summary>
        /// Reviews a given period of time that ends with the current audio position.
        /// </summary>
        /// <param name="duration">The review period length.</param>
        public override void Review(double duration)
        {
            // Calculate the start of the audio review:
            double start = CurrentPosition - duration;
            if (start < 0)
            {
                start = 0;
            }
            ReviewAt(start, duration);
        }

        /// <summary>
        /// Reviews the audio at a given start time for a certain duration.
        /// </summary>
        /// <param name="start">The time to start the review.</param>
        /// <param name="duration">The duration of the playback.</param>
        public override void ReviewAt(double start, double duration)
        {
            // Only one review runs at a time: if one is still playing, this call blocks until it
            // ends and then returns without starting a new one.
            if (player != null && !player.Disposed)
            {
                if (reviewThread != null)
                {
                    if (reviewThread.IsAlive)
                    {
                        reviewThread.Join();
                        return; // Don't start another review.
                    }
                }
                reviewThread = new Thread(ReviewThread);
                reviewThread.Name = "Audio Position Review";
                // The start and duration are passed through fields, so they are set before the
                // thread starts and read only by that thread.
                reviewStart = start;
                reviewDuration = duration;
                reviewThread.Start();
            }
        }

        /// <summary>
        /// Stops the wav file playback.
        /// </summary>
        public override void Stop()
        {
            if (player != null && !player.Disposed)
            {
                player.Stop();
            }
            StopProgressUpdateTimer();
        }

        public override void Pause()
        {
            if (player != null && !player.Disposed)
            {
                player.Pause();
            }
            StopProgressUpdateTimer();
        }

        /// <summary>
        /// The current position of the wav file playback.
        /// </summary>
        public override double CurrentPosition
        {
            get
            {
                if (player != null && !player.Disposed)
                {
                    return player.CurrentPosition;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                if (player != null && !player.Disposed)
                {
                    player.CurrentPosition = value;
                }
            }
        }

        /// <summary>
        /// The total length of the wav file.
        /// </summary>
        public override double Duration
        {
            get
            {
                if (player != null && !player.Disposed)
                {
                    return player.Duration;
                }
                else
                {
                    return 0;
                }
            }
        }

        private void Initialize()
        {
            SetupEventHandlers();
        }

        private void SetupEventHandlers()
        {
            if (player != null && !player.Disposed)
            {
                player.Ending += player_Ending;
            }
        }

        /// <summary>
        /// Plays the review on a second Audio instance opened on the same file, so the main
        /// player's position and state are left alone.
        /// </summary>
        private void ReviewThread()
        {
            Audio tempPlayer = null;
            try
            {
                tempPlayer = new Audio(Filename);
                tempPlayer.CurrentPosition = reviewStart;
                tempPlayer.Volume = player.Volume;
                tempPlayer.Play();

                // The sleep is capped at the time from the review start to the main player's position
                // in milliseconds, so with a 5 second review from 0 at position 3.0 it sleeps 3000 ms.
                // Stop and Dispose in the finally
                // block end the playback even after an error.
                int playTime = (int)(reviewDuration * 1000);
                int remainingTime = Math.Max(0, (int)((CurrentPosition - reviewStart) * 1000));
                if (remainingTime < playTime)
                {
                    playTime = remainingTime; // Only play up to the current position.
                }
                log.Debug("ReviewThread: playTime: '" + playTime + "' milliseconds");
                Thread.Sleep(playTime);
            }
            catch (Exception e)
            {
                log.Error("ReviewThread: Error while reviewing audio: " + e.Message, e);
            }
            finally
            {
                if (tempPlayer != null)
                {
                    tempPlayer.Stop();
                    tempPlayer.Dispose();
                }
            }
        }

        /// <summary>
        /// Raised by the player when playback reaches the end of the file.
        /// </summary>
        private void player_Ending(object sender, EventArgs e)
        {
            OnPlayerEnding();
            // Make sure the timer is off.
            StopProgressUpdateTimer();
        }
    }
}
