/*
 * Declares an export contract with start and cancel operations, and gives SharedMemory a dispose
 * pattern where both explicit disposal and finalization end in FreeShared.
 */
namespace Quatenex.Healthcare.Impax.Integrations.GenericImaging
{
    public interface IGetExport
    {
        void Start(IWriter writer, ObjectIdentifiers[] objectIdentifiers, bool strictReturnOrder);
        void Cancel();
    }

    public partial class SharedMemory : ISharedMemory
    {
        private unsafe NativeCapsule* m_capsule;
        private unsafe NativeVisitor* m_visitor;
        private string m_shared_name;

        public virtual string Name
        {
            get { return m_shared_name; }
        }

        ~SharedMemory()
        {
            // Passing false marks the finalizer path, which calls FreeShared directly.
            Dispose(false);
        }

        /// <summary>
        /// Dispose() calls Dispose(true)
        /// Protected implementation of Dispose pattern.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            // Both branches reach FreeShared; only the explicit path goes through
            // DisposeUnManagedResources.
            if (disposing)
            {
                DisposeUnManagedResources();
            }
            else
            {
                FreeShared();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose, the finalizer is skipped, so ~SharedMemory does not reach
            // FreeShared a second time.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose of our unmanaged resources.
        /// </summary>
        private void DisposeUnManagedResources()
        {
            FreeShared();
        }
    }
}
