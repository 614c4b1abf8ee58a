/*
 * Sets up an export against an image server. The constructor copies the caller's ImageServerHandle
 * into memory it allocates, so the instance keeps its own copy. It then allocates a lock block and
 * stores whatever EnterCriticalLock returns for it. The instance starts neither started nor
 * cancelled, with no ExportWriter yet. Dispose passes cleanup to ReleaseResources only when called
 * explicitly.
 */
using System;
using System.Runtime.InteropServices;

namespace Quatenex.Healthcare.Impax.Integrations.GenericImaging
{
    public partial class GetExport : IGetExport, IDisposable
    {
        unsafe private void* imageServerPointerToRef = null;
        private ExportType exportType;
        private ExportWriter exportWriter = null;
        unsafe private void* native_export = null;
        unsafe private mitra_critical_lock_class* @lock = null;
        private bool startedOrCancelled = false;

        unsafe public GetExport(ExportType exportType, ImageServerHandle* image_server)
        {
            this.exportType = exportType;

            ImageServerHandle* __imageServerPointerToRef = (ImageServerHandle*)Module1.AllocateMemory((uint)sizeof(ImageServerHandle));
            ImageServerHandle* __imageServerPointerToRef_0;

            try
            {
                if (__imageServerPointerToRef != null)
                {
                    *(int*)__imageServerPointerToRef = 0;
                    __imageServerPointerToRef_0 = __imageServerPointerToRef;
                }
                else
                {
                    __imageServerPointerToRef_0 = null;
                }
            }
            catch
            {
                // If setup throws, the newly allocated block is freed before the exception
                // propagates.
                Module1.delete((void*)__imageServerPointerToRef);
                throw;
            }

            this.imageServerPointerToRef = (void*)__imageServerPointerToRef_0;

            Module1.CopyImageServerHandle(__imageServerPointerToRef_0, image_server);

            mitra_critical_lock_class* __lock = (mitra_critical_lock_class*)Module1.AllocateMemory((uint)sizeof(mitra_critical_lock_class));
            mitra_critical_lock_class* __lock_1;

            try
            {
                if (__lock != null)
                {
                    // The field holds EnterCriticalLock's return value, and a failed allocation
                    // leaves it null.
                    __lock_1 = Module1.EnterCriticalLock(__lock);
                }
                else
                {
                    __lock_1 = null;
                }
            }
            catch
            {
                Module1.delete((void*)__lock);
                throw;
            }

            this.@lock = __lock_1;
            this.startedOrCancelled = false;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Managed cleanup happens only when disposing is true.
            if (disposing)
                ReleaseResources();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
