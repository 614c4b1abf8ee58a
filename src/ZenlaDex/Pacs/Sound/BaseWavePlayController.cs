namespace ZenlaDex.Pacs.Sound
{
    /// <summary>
    /// Base Player controler API that supports basic play/review/pause/stop functions.
    /// </summary>
    public abstract class BaseWavePlayController : BaseWaveController
    {
         /// <summary>
        /// Event that occurs when play is ending
        /// </summary>
        public event PlayEndingDelegate PlayEnding;
        /// <summary>
        /// Handlers take no arguments, so a subscriber learns only that playback is ending, not
        /// which file or why.
        /// </summary>
        public delegate void PlayEndingDelegate();
        protected BaseWavePlayController(string filename)
            : base(filename)
        {
        }

        /// <summary>
        /// OnPlayerEnding event
        /// </summary>
        protected void OnPlayerEnding()
        {
            // Only raises the event when at least one handler is attached, so a player with no
            // subscribers ends quietly.
            if (PlayEnding != null)
                PlayEnding();
        }

      
        public abstract void Play();
        public abstract void Review(double duration);
        public abstract void ReviewAt(double start, double duration);
        public abstract void Stop();
        public abstract void Pause();
    }
}
