using System;

namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// An object of a study that the display cannot show (a structured report, a key object note...),
    /// as the study operations service lists it for QC.
    /// </summary>
    [Serializable]
    public class NonDisplayableObjectElement
    {
        public long ObjectRef { get; set; }

        public string SopClassUid { get; set; }

        public string UidTitle { get; set; }
    }
}
