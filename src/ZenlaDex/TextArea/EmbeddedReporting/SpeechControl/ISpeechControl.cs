namespace ZenlaDex.TextArea.EmbeddedReporting.SpeechControl
{
    /// <summary>
    /// Provides the state of a speech control element.
    /// </summary>
    public interface ISpeechControl
    {
        /// <summary>
        /// Shared by the controller and the microphone, so both report the same kind of control
        /// state.
        /// </summary>
        Interactive.ControlState State { get; set; }
    }
}
