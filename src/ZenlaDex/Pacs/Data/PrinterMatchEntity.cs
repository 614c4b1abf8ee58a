/*
 * Defines the colour types and a rule that matches a station name and modality to separate
 * grayscale and colour printer and preset choices.
 */
using ZenlaDex.Data;

namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// Members start at 1, so an unset ColourType reads as 0 and matches neither member.
    /// </summary>
    public enum RequestColourTypeEnum
    {
        grayscale = 1,
        colour = 2,
    }

    /// <summary>
    /// Each selection is kept twice: as a numeric reference and as a display string, with nothing
    /// here keeping the two in agreement.
    /// </summary>
    public class PrinterMatchEntity : EntityBase
    {
        public string StationNameToMatch { get; set; }
        public string ModalityToMatch { get; set; }
        public RequestColourTypeEnum ColourType { get; set; }
        public long SelectedGrayscalePrinterAERef { get; set; }
        public long SelectedGrayscalePresetRef { get; set; }
        public long SelectedColourPrinterAERef { get; set; }
        public long SelectedColourPresetRef { get; set; }
        public string SelectedGrayscalePrinter { get; set; }
        public string SelectedGrayscalePreset { get; set; }
        public string SelectedColourPrinter { get; set; }
        public string SelectedColourPreset { get; set; }
    }
}
