/*
 * Delegate signatures for set-aside list notifications: one patient added (with its add action) or
 * removed, all patients removed, and an update status flag.
 */
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.CycleControl
{
    public delegate void SetAsidePatientAdded(PatientStudyList patient, AddItemAction action);
    public delegate void SetAsidePatientRemoved(PatientStudyList patient);

    public delegate void SetAsideAllPatientsRemoved();
    public delegate void SetAsideUpdateStatus(bool started);
}
