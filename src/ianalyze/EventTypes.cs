/*
 * Defines the Begin, End and Step event-type names as string constants.
 */
namespace ianalyze
{
    public class EventTypes
    {
        public const string Begin = "Begin";
        public const string End = "End";
        public const string Step = "Step";
    }
}
