using ZenlaDex.Data;

namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// this class is related to default ERMF value for modality and body part
    /// </summary>
    public class DefaultModalityERMFSetting
    {
        /// <summary>
        /// the modality to match
        /// </summary>
        public string Modality { get; set; }

        /// <summary>
        /// body part to match
        /// </summary>
        public string BodyPart { get; set; }

        /// <summary>
        /// shd apply ERMF
        /// </summary>
        public int ERMFFlag { get; set; }
    }
}
