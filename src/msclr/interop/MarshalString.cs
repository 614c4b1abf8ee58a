/*
 * marshal_context turns managed strings into native character pointers through
 * MarshalHelper.marshal_as, passing along its _clean_up_list. On Dispose it disposes every
 * IDisposable entry in that list. HGlobalStringHandle copies a string into HGlobal memory as
 * UTF-16 and writes the address through a char** argument. NativeMemoryHandle frees its sbyte
 * buffer with DeleteArray. In both handles, Dispose(true) and Dispose(false) free the same memory.
 */
namespace msclr.interop
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    internal class context_node_base
    {
        public context_node_base() {}

        public static bool _Needs_Context = true;
    }

    internal partial class marshal_context : IDisposable
    {
        /// <summary>
        /// Entries that are not IDisposable are skipped by cleanUp.
        /// </summary>
        internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

        public marshal_context() {}

        /// <summary>
        /// The pointer comes from marshal_as using this context's list, so memory registered there
        /// is released when the context is disposed.
        /// </summary>
        public unsafe char* MarshalToUnmanaged(ref string _from)
        {
            char* result = MarshalHelper.marshal_as(ref _from, _clean_up_list);
            return result;
        }

        private void cleanUp()
        {
            foreach (object node in _clean_up_list) {
                IDisposable disposable = node as IDisposable;
                if (disposable != null) {
                    disposable.Dispose();
                }
            }
        }

        /// <summary>
        /// Only disposing == true runs cleanUp, and Dispose(false) leaves the list entries
        /// undisposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing) {
                cleanUp();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public partial class MarshalHelper
        {
            public MarshalHelper() {}
        }
    }

    internal class NativeMemoryHandle : context_node_base, IDisposable
    {
        private unsafe sbyte* _ptr;

        private void dispose()
        {
            free();
        }

        private unsafe void free()
        {
            // A null pointer skips DeleteArray.
            if (_ptr != null) {
                NativeMethods.DeleteArray((void*)_ptr);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing) {
                dispose();
            }
            else {
                free();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal class HGlobalStringHandle : context_node_base, IDisposable
    {
        private IntPtr _ip;

        /// <summary>
        /// For a null string StringToHGlobalUni returns IntPtr.Zero, so the caller receives a null
        /// pointer and free later skips FreeHGlobal.
        /// </summary>
        public unsafe HGlobalStringHandle(char** _to_object, string _from_object)
        {
            _ip = Marshal.StringToHGlobalUni(_from_object);
            *_to_object = (char*)_ip.ToPointer();
        }

        private void dispose()
        {
            free();
        }

        private void free()
        {
            if (_ip != IntPtr.Zero) {
                Marshal.FreeHGlobal(_ip);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing) {
                dispose();
            }
            else {
                free();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
