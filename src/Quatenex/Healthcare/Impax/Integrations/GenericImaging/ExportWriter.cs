/*
 * Runs an export on a background thread over its own native copy of the caller's stream handle.
 * Start checks the handle, copies it into memory allocated here, and records that copy so a second
 * Start fails. It then hands control to Main on a new thread. Per-item state sits in
 * objectIdentifiers and doneItem, which share indices, and MakeRemainingErrorContexts turns every
 * item not marked done into an error context.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Quatenex.Healthcare.Impax.Integrations.GenericImaging
{
    public partial class ExportWriter : IDisposable
    {
        private string transferSyntaxLEI;
        private bool is_cancelled;
        private IWriter writer;
        unsafe private void* input_streams_ptr;
        private ObjectIdentifiers[ ] objectIdentifiers;
        unsafe private bool* doneItem = null;
        private ExportType exportType;
		string dataType, dataType2;

		/// <summary>
		/// Starts the writing of the images.
		/// </summary>
		unsafe public void Start(ExportStreamHandle* input_streams)
        {
            // A zero first int marks the handle as empty, and it is rejected before any memory is
            // allocated.
            if (*(int*)input_streams == 0)
            {
                throw new ArgumentNullException("nullptr input stream.");
            }

            // This is non-null only after an earlier Start, so it blocks a second start.
            if (this.input_streams_ptr != null)
            {
                throw new InvalidOperationException("Can't re-start the ExportWriter");
            }

            var new_input_streams_ptr = (ExportStreamHandle*) Module1.AllocateMemory((uint) sizeof (ExportStreamHandle));
            ExportStreamHandle* handleCopy;

            try
            {
                if (new_input_streams_ptr != null)
                {
                    *(int*) new_input_streams_ptr = 0;
                    handleCopy = new_input_streams_ptr;
                }
                else
                {
                    handleCopy = null;
                }
            }
            catch
            {
                Module1.delete((void*) new_input_streams_ptr);
                throw;
            }

            // The copy is stored before the worker thread starts, so the field is already set when
            // Main begins.
            Module1.CopyExportStreamHandle(handleCopy, input_streams);
            input_streams_ptr = handleCopy;
            new System.Threading.Thread(new System.Threading.ThreadStart(this.Main)).Start();
        }

        private ExportContext MakeErrorContext(int index)
        {
            return new ExportContext(this.objectIdentifiers[index], true, this.dataType, this.transferSyntaxLEI);
        }

        private unsafe ExportContext[] MakeRemainingErrorContexts(bool* isOneError)
        {
            int count = this.objectIdentifiers.Length;
            int length = 0;
            // The first pass only sizes the array. For example, doneItem {true, false, false}
            // gives length 2, contexts for items 1 and 2, and a true flag.
            for (int position = 0; position < count; ++position)
            {
                if (!this.doneItem[position])
                    ++length;
            }
            var contextArray = new ExportContext[length];
            int contextIndex = 0;
            for (int itemIndex = 0; itemIndex < this.objectIdentifiers.Length; ++itemIndex)
            {
                if (!this.doneItem[itemIndex])
                {
                    contextArray[contextIndex] = this.MakeErrorContext(itemIndex);
                    ++contextIndex;
                }
            }
            *isOneError = length > 0;
            return contextArray;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Cleanup runs only on the explicit path, so a call with false does nothing.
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
