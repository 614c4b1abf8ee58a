using System;

namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// One item of the work list library the service returns for a work list type
    /// (GetWorklistMetaDataByType); the proxy names it so the serializer can read the items.
    /// </summary>
    [Serializable]
    public class WorkListLibraryMetaData
    {
    }
}
