namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// Moves between patients in the display list; the implementation may switch patients on its
    /// own.
    /// </summary>
    public interface IPatientList
    {
        /// <summary>
        /// If Next is not available the display maybe changed automatically 
        /// to another patient
        /// 
        /// Note that DisplayList does not know the DisplayPatientIndex for the next Patient
        /// and it does not know if the DisplayList has more patients because it uses
        /// threading to get all patients of the WorkList availabe on DisplayList. So
        /// it is not possible to specify the next patient in a DisplayViewerList, but
        /// it is easy to see if DisplayList has another patient availabe.
        /// </summary>
        void NextPatient();

        /// <summary>
        /// If Previous is not available the display may be changed automatically 
        /// to another patient
        /// </summary>
        void PreviousPatient();
    }
}
