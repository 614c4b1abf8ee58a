using System.Windows.Forms;
 
namespace ZenlaDex.TextArea.EmbeddedReporting.SpeechControl
{
    /// <summary>
    /// Provides the functionality that a SpeechController has to provide for 
    /// management of the control.
    /// </summary>
    public interface ISpeechController : ISpeechControl
    {
        /// <summary>
        /// Used to wire the SpeechController instance to the SpeechMike instance.
        /// </summary>
        SpeechMike Mike { set; get; }

        /// <summary>
        /// Used to wire the SpeechController instance to the ButtonSet instance.
        /// </summary>
        SpeechButtonSet ButtonSet { get; set; }

        /// <summary>
        /// Used to wire the SpeechController instance to the StatusLabel instance.
        /// </summary>
        SpeechStatusLabel StatusLabel { get; set; }
    }
}
