/*
 * Carries a carrier string, fixed at construction and exposed read-only, to handlers of a
 * distribution request initiation.
 */
namespace ZenlaDex.TextArea.EmbeddedReporting
{
    public class DistributionRequestInitiateEventArgs
    {
        private readonly string carrier;

        public DistributionRequestInitiateEventArgs(string carrier)
        {
            this.carrier = carrier;
        }

        public string Carrier { get { return carrier; } }
    }
}
