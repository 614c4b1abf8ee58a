using System;

namespace ZenlaDex.Pacs.Framework
{
    /// <summary>
    /// Name is 0, so an unset DataTypes reads as Name; add new members at the end.
    /// </summary>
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

        // Other names the parts use for the same data types.
        date = Date,
        DateOnly = Date,
        time = Time,
        TimeOnly = Time,
        DICOM_PN = Name,
        PersonName = Name,
        PATIENT_NAME = Name,
        AGE = Age,
        GENDER = Sex,
        PRIORITY = Priority,
        STUDY_PRIORITY_IDENTIFIER = Priority,
        STUDY_STATUS = PacsStatusCode,

        // Names the work list engine and library use for the same data types
        DATATYPE_STRING = String,
        DicomString = String,
        DATATYPE_TIME = Time,
        DicomTime = Time,
        DATATYPE_SEX = Sex,
        DATATYPE_PRIORITYID = Priority,
        DATE = Date,
        DicomDate = Date,
        DicomName = DICOM_PN,
        Int = Integer,
        Int32 = Integer,
        DATATYPE_UINT = Integer,
        Int64 = Long,
        // Data types no member above means
        DATATYPE_DATETIME = 15,
        DATATYPE_YESNO = 16,
        Enumerated = 17,
        GlobalFolderId = 18
    }
}
