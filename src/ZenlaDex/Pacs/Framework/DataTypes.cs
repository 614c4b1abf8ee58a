/*
 * Kinds of attribute value. Name through Priority take 0 to 14 implicitly, 15 is not assigned, and
 * DATATYPE_YESNO starts the explicit values at 16.
 */
using System;

namespace ZenlaDex.Pacs.Framework
{
    public enum DataTypes
    {
        Name,
        Date,
        Time,
        String,
        Integer,
        Long,
        Sex,
        Age,
        DicomAge,
        NonMvf,
        PacsStatusCode,
        UnixDateTime,
        LossyCompressedStatus,
        DateTimeVerified,
        Priority,

        // Data types no member above means
        DATATYPE_YESNO = 16,
        Enumerated = 17,
        GlobalFolderId = 18
    }
}
