using System;

namespace Quatenex.Healthcare.Impax.Integrations
{
    /// <summary>
    /// Provides a shared memory interface as a wrapper over windows shared memory
    /// </summary>
    public interface ISharedMemory : IDisposable
    {
        /// <summary>
        /// The name of the shared memory object
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The native address of the shared memory object
        /// </summary>
        ulong NativeAddress { get; }

        /// <summary>
        /// The total size of shared memory that is reserved for this object
        /// </summary>
        uint Size { get; }

        /// <summary>
        /// Copies a part of the source buffer into the shared memory object. The sizes of the sourceOffset, destinOffset and copyBytes are restricted to the size
        /// of the source buffer and the size of the shared memory.
        /// </summary>
        /// <param name="sourceOffset">The begin of the source buffer from where to start copying</param>
        /// <param name="buffer">The source buffer that needs to be copied</param>
        /// <param name="destinOffset">The offset in file from where to start copying. The amount of bytes you can pack into one write call is maximized to (shared memory size - (destingOffset+1))/sizeof(byte)</param>
        /// <param name="copyBytes">The amount of bytes to copy</param>
        void FillBuffer(uint sourceOffset, byte[] buffer, uint destinOffset, uint copyBytes);
    }
}
