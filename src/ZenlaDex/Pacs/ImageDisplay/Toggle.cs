/*
 * Explicit int IDs for toggled display options; none of them repeats a value used in Feature.
 */
namespace ZenlaDex.Pacs.ImageDisplay
{
    public enum Toggle : int
    {
        DemographicsLayout      = 2007,
        ViewKeyImagesOnly       = 2331,
        SeriesWindow            = 2066,
        ImageNagivation         = 2164,
        MarkupShow              = 2024,
        DemographicsShow        = 2011,
        DictationWindow         = 2292
    }
}
