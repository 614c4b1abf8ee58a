namespace Quatenex.Healthcare.Impax.Integrations
{
    /// <summary>
    /// Interface for the writer that is used for the write callback when an object needs to be exported
    /// </summary>
    public interface IWriter
    {
        /// <summary>
        /// First function that is called at the write callback. This function indicates that the write is performed and the headers of the
        /// object can be written to the file already. No actual data is returned. In this function you need to provide the size of the shared memory
        /// that is needed to write your data to. 
        /// </summary>
        /// <param name="context">
        /// The context of the object that is actually to be returned
        /// </param>
        /// <param name="knownSize">
        /// This value can be 0 if the size of the frame is not known during this callback. If the size is known then
        /// it will be copied to this. The indication of the file size is needed to create a shared memory object
        /// that will be passed with the following write call. The size indication is a hint for preallocation of memory,
        /// but by no means an obligation to create the shared memory with this exact size. The actual shared memory is passed with the
        /// Write call. If the size is 0, then rather overestimate your needs for the shared memory during a Write call.
        /// </param>
        void Open(ExportContext context, int knownSize);

        /// <summary>
        /// Write function that is being called by the callback mechanism of Impax.
        /// </summary>
        /// <param name="context">
        /// The context of the object that is actually to be returned
        /// </param>
        /// <param name="memory">
        /// The shared memory holding all the data.
        /// </param>
        void Write(ExportContext context, ISharedMemory memory);

        /// <summary>
        /// This method is being called when the export for a given object is ended. After this point, no data of
        /// the specified object is being exported anymore. Note, it can happen that a cancelled object is being exported based
        /// on the asynchronous mechanism and the error reason "Cancelled" is just indicating that the cancelation has happened
        /// succesfully.
        /// </summary>
        /// <param name="context">
        /// The context of the object that ended
        /// </param>
        void Close(ExportContext context);

        /// <summary>
        /// This method is called when an error occured during the export of a specific object
        /// </summary>
        /// <param name="context">
        /// The context of the object that is actually to be returned
        /// </param>
        /// <param name="errorMessage">
        /// Indication why the export failed
        /// </param>
        void Error(ExportContext context, string errorMessage);

        /// <summary>
        /// This method is being called in the event of a cancel and when the cancel is processed.
        /// </summary>
        /// <param name="contexts">
        /// A list of contexts of the DICOM frames that will not be returned due to the cancel of the actual
        /// Export. This are all the outstanding objects.
        /// </param>
        /// <param name="errorMessage">
        /// Indication why the export was cancelled.
        /// </param>
        void Cancelled(ExportContext[] contexts, string errorMessage);
    }
}
