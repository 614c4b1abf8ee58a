using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Pacs.Framework
{
    /// <summary>
    /// Status is 0; IWorkList.UpdateStudyAttribute pairs one of these with an untyped value.
    /// </summary>
    public enum StudyUpdateAttributes
    {
        Status,
        NumImages,
        Priority,
        Availability,
        PhysicianReadingStudy,

        // Names the areas use for the same attributes
        StudyStatus = Status,
        PacsStatus = Status,
        Radiologist = PhysicianReadingStudy,
        ReadBy = PhysicianReadingStudy,
        StudyReadingPhysician = PhysicianReadingStudy,
        PhysicalStudyReading = PhysicianReadingStudy,
        Physician = PhysicianReadingStudy,
        UpdateRadiologist = PhysicianReadingStudy,
        UpdateStudyPriority = Priority,
        // Attributes no member above means
        AssignedPhysician = 5,
        Report = 6,
        State = 7,
        UpdateIsOpenFlag = 8
    }
}
