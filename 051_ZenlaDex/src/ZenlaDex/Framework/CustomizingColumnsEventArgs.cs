namespace ZenlaDex.Framework
{
    public class CustomizingColumnsEventArgs : ApplicationEventArgs
    {
        public enum State
        {
            Started = 0,
            Finished,

            // Names the work list engine uses for the same states
            Initializing = Started,
            Completed = Finished
        };

        public CustomizingColumnsEventArgs(State state)
            : base("CustomizingColumns")
        {
            CustomizingState = state;
        }

        public State CustomizingState { get; private set; }
    }
}
