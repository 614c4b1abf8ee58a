// Stand-in for the native image engine's helper functions (the client's Module1: memory, the control window, selection state,
// study identifiers, native strings and histograms) that the viewer bridge (StudyImageViewer, msclr/interop/index.cs)
// calls. The native blocks are plain unmanaged memory here; strings are UTF-16 kept in unmanaged memory.
using System;
using System.Runtime.InteropServices;

internal static unsafe partial class Module1
{
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.Pacs.ImageDisplay.Instrumentation");
    private static image_controller_class* imageController;

    /// <summary>
    /// The engine's error report to the instrumentation log.
    /// </summary>
    internal static void ReportError(string message, string detail)
    {
        log.Error(message + ": " + detail);
    }
    private static char* windowTitle;

    internal static void* AllocateMemory(uint size)
    {
        IntPtr block = Marshal.AllocHGlobal((int)Math.Max(size, 1u));
        byte* bytes = (byte*)block;
        for (uint index = 0; index < size; index++)
        {
            bytes[index] = 0;
        }
        return (void*)block;
    }

    internal static void FreeRaw(void* block)
    {
        if (block != null)
        {
            Marshal.FreeHGlobal((IntPtr)block);
        }
    }

    internal static void FreeBlock(void* block)
    {
        FreeRaw(block);
    }

    internal static void ReleaseGcHandle(GcHandleValue* value)
    {
        IntPtr handle = new IntPtr(*(int*)value);
        if (handle != IntPtr.Zero)
        {
            GCHandle.FromIntPtr(handle).Free();
            *(int*)value = 0;
        }
    }

    /// <summary>
    /// Builds the control window in the block given (one screen to start with) and returns it.
    /// </summary>
    internal static control_window_class* GetWindowParent(control_window_class* memory)
    {
        memory->screen_count = 1;
        return memory;
    }

    internal static void SetWindowTransferType(control_window_class* window, image_transfer_type_enum transferType)
    {
    }

    /// <summary>
    /// The window's title (the keyword of the viewer's memory logging).
    /// </summary>
    internal static char* GetWindowTitleText(control_window_class* window)
    {
        if (windowTitle == null)
        {
            windowTitle = (char*)Marshal.StringToHGlobalUni("StudyImageViewer");
        }
        return windowTitle;
    }

    /// <summary>
    /// The shared state of all screens.
    /// </summary>
    internal static image_controller_class* ImageController
    {
        get
        {
            if (imageController == null)
            {
                imageController = (image_controller_class*)AllocateMemory((uint)sizeof(image_controller_class));
                imageController->screen_to_sync = -1;
            }
            return imageController;
        }
    }

    internal static selection_state_class* CreateSelectionState()
    {
        return (selection_state_class*)AllocateMemory((uint)sizeof(selection_state_class));
    }

    internal static void CopyStringHolder(IntPtr* from, IntPtr* to)
    {
        *to = *from;
    }

    internal static void CopyHandleHolder(IntPtr* from, IntPtr* to)
    {
        *to = *from;
    }

    internal static void CopyHandleRefHolder(IntPtr* from, IntPtr* to)
    {
        *to = *from;
    }

    internal static void CopyTextHolder(IntPtr* from, IntPtr* to)
    {
        *to = *from;
    }

    #region native strings

    internal static char* GetUnicodeStringChars(unicode_string_class* value)
    {
        if (value == null || value->chars == IntPtr.Zero)
        {
            return EmptyChars();
        }
        return (char*)value->chars;
    }

    internal static char* GetUnicodeStringUtf8(unicode_string_class* value)
    {
        return GetUnicodeStringChars(value);
    }

    private static char* emptyChars;

    private static char* EmptyChars()
    {
        if (emptyChars == null)
        {
            emptyChars = (char*)Marshal.AllocHGlobal(2);
            *emptyChars = '\0';
        }
        return emptyChars;
    }

    #endregion

    #region study identifiers

    /// <summary>
    /// A study identifier block: study UID, cluster id (identifier text), capability (description), signature (name)
    /// and the study reference.
    /// </summary>
    private struct StudyIdentifierBlock
    {
        public unicode_string_class StudyUid;
        public unicode_string_class ClusterId;
        public unicode_string_class Capability;
        public unicode_string_class Signature;
        public long StudyRef;
    }

    private static StudyIdentifierBlock* Block(study_identifier_class* identifier)
    {
        return (StudyIdentifierBlock*)identifier->handle;
    }

    internal static unicode_string_class* GetStudyInstanceId(study_identifier_class* identifier)
    {
        return identifier == null || identifier->handle == IntPtr.Zero ? null : &Block(identifier)->StudyUid;
    }

    internal static unicode_string_class* GetStudyIdentifierText(study_identifier_class* identifier)
    {
        return identifier == null || identifier->handle == IntPtr.Zero ? null : &Block(identifier)->ClusterId;
    }

    internal static unicode_string_class* GetStudyDescription(study_identifier_class* identifier)
    {
        return identifier == null || identifier->handle == IntPtr.Zero ? null : &Block(identifier)->Capability;
    }

    internal static unicode_string_class* GetStudyName(study_identifier_class* identifier)
    {
        return identifier == null || identifier->handle == IntPtr.Zero ? null : &Block(identifier)->Signature;
    }

    internal static long GetStudyIdentifierValue(study_identifier_class* identifier)
    {
        return identifier == null || identifier->handle == IntPtr.Zero ? 0 : Block(identifier)->StudyRef;
    }

    /// <summary>
    /// Fills a study identifier from its parts (the strings are copied to unmanaged memory).
    /// </summary>
    internal static void SetStudyIdentifier(study_identifier_class* identifier, string studyUid, string clusterId, string capability, string signature, long studyRef)
    {
        if (identifier->handle == IntPtr.Zero)
        {
            identifier->handle = (IntPtr)AllocateMemory((uint)sizeof(StudyIdentifierBlock));
        }
        StudyIdentifierBlock* block = Block(identifier);
        SetString(&block->StudyUid, studyUid);
        SetString(&block->ClusterId, clusterId);
        SetString(&block->Capability, capability);
        SetString(&block->Signature, signature);
        block->StudyRef = studyRef;
    }

    internal static void SetString(unicode_string_class* target, string value)
    {
        if (target->chars != IntPtr.Zero)
        {
            Marshal.FreeHGlobal(target->chars);
        }
        target->chars = Marshal.StringToHGlobalUni(value ?? "");
    }

    #endregion

    #region histograms

    /// <summary>
    /// A histogram block: total flag, stored value range and the bin counts.
    /// </summary>
    private struct HistogramBlock
    {
        public int Total;
        public int Minimum;
        public int Maximum;
        public int BinCount;
        public int* Bins;
    }

    private static HistogramBlock* Block(histogram_class* histogram)
    {
        return (HistogramBlock*)histogram->handle;
    }

    internal static int GetHistogramTotal(histogram_class* histogram)
    {
        return histogram == null || histogram->handle == IntPtr.Zero ? 0 : Block(histogram)->Total;
    }

    internal static int GetHistogramMaximum(histogram_class* histogram)
    {
        return histogram == null || histogram->handle == IntPtr.Zero ? 0 : Block(histogram)->Maximum;
    }

    internal static int GetHistogramMinimum(histogram_class* histogram)
    {
        return histogram == null || histogram->handle == IntPtr.Zero ? 0 : Block(histogram)->Minimum;
    }

    internal static int* GetHistogramBins(histogram_class* histogram)
    {
        return histogram == null || histogram->handle == IntPtr.Zero ? null : Block(histogram)->Bins;
    }

    internal static int GetHistogramBinCount(histogram_class* histogram)
    {
        return histogram == null || histogram->handle == IntPtr.Zero ? 0 : Block(histogram)->BinCount;
    }

    /// <summary>
    /// The viewer's histogram of bin counts from stored value 0 on (the engine's block keeps the first stored value as its Maximum).
    /// </summary>
    internal static ZenlaDex.Pacs.ImageDisplay.Histogram NewHistogram(string units, int[] counts)
    {
        fixed (int* bins = counts)
        {
            HistogramBlock block = new HistogramBlock { Total = 1, Minimum = counts.Length - 1, Maximum = 0, BinCount = counts.Length, Bins = bins };
            histogram_class histogram = new histogram_class { handle = (IntPtr)(&block) };
            return new ZenlaDex.Pacs.ImageDisplay.Histogram(units, &histogram, null);
        }
    }

    /// <summary>
    /// Stored pixel value to modality value: the identity LUT (no rescale in the stand-in engine).
    /// </summary>
    internal static int convert_to_modality_pixel_value(presentation_lut_class* presentation, int storedValue)
    {
        return storedValue;
    }

    #endregion
}

namespace msclr
{
    /// <summary>
    /// The C++/CLI runtime's scoped monitor lock (msclr::lock): entered on construction, left on Dispose.
    /// </summary>
    internal sealed class @lock : IDisposable
    {
        private readonly object target;

        public @lock(object target)
        {
            this.target = target;
            System.Threading.Monitor.Enter(target);
        }

        public void Dispose()
        {
            System.Threading.Monitor.Exit(target);
        }
    }
}
