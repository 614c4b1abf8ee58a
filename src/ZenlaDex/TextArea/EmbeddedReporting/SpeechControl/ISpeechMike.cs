/*
 * Speech control contract adding device activation, deactivation and an initialisation success
 * flag.
 */
namespace ZenlaDex.TextArea.EmbeddedReporting.SpeechControl
{
    public interface ISpeechMike : ISpeechControl
    {
        void ActivateControlDevice();
        void DeActivateControlDevice();

        bool InitialiseSuccessFul { get; }
    }
}
