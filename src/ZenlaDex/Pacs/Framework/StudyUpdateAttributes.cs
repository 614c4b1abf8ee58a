/*
 * Attributes that an update can target. Status through PhysicianReadingStudy take 0 to 4, and the
 * explicit values continue from 5.
 */
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Pacs.Framework
{
    public enum StudyUpdateAttributes
    {
        Status,
        NumImages,
        Priority,
        Availability,
        PhysicianReadingStudy,

        // Attributes no member above means
        AssignedPhysician = 5,
        Report = 6,
        State = 7,
        UpdateIsOpenFlag = 8
    }
}
