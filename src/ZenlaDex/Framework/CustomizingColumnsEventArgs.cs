/*
 * Carries whether column customizing has started or finished, passing the name CustomizingColumns
 * to the base constructor.
 */
namespace ZenlaDex.Framework
{
    public class CustomizingColumnsEventArgs : ApplicationEventArgs
    {
        public enum State
        {
            Started = 0,
            Finished,
        };

        public CustomizingColumnsEventArgs(State state)
            : base("CustomizingColumns")
        {
            CustomizingState = state;
        }

        /// <summary>
        /// Set only by the constructor, so it cannot change afterwards.
        /// </summary>
        public State CustomizingState { get; private set; }
    }
}
