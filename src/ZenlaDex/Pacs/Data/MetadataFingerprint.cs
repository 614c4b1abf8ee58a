using System;

namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// Fingerprint of a study's metadata, sent along with a study metadata request.
    /// </summary>
    [Serializable]
    public class MetadataFingerprint
    {
    }
}
