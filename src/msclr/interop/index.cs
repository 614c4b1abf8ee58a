/*
 * Wraps native viewer data and resources in managed objects. GcHandleValue copies a handle stored
 * as a 32-bit integer. The marshalling context and holder types release native memory when they
 * are disposed. Histogram, ScreenToolbars and Utils copy values out of native structures into
 * managed fields at construction, so later reads don't touch native memory. TclScriptAsyncRunner
 * queues scripts under a lock, and a worker thread started in its constructor processes them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Instrumentation;

#pragma warning disable 1591

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct GcHandleValue
{
   /// <summary>
   /// Reads the handle stored in source as an int and allocates a new normal GCHandle to the same
   /// target object. It stores that handle's value in target, so target owns an independent handle
   /// that must be freed on its own.
   /// </summary>
   public static unsafe void CloneGcHandle(GcHandleValue* target, GcHandleValue* source)
   {
      IntPtr intPtr = new IntPtr(*(int*)source);
      IntPtr copy;
      GCHandle handle = (GCHandle)intPtr;
      copy = (IntPtr)GCHandle.Alloc(handle.Target);
      *(int*)target = copy.ToInt32();
   }

   public static unsafe void FreeHandle(GcHandleValue* value)
   {
      Module1.ReleaseGcHandle(value);
   }
}

namespace msclr.interop
{
   internal class context_node_base
   {
      /// <summary>
      /// A static flag set to true; it is shared by every class derived from context_node_base.
      /// </summary>
      public static bool _Needs_Context = true;
   }

   internal class marshal_context : IDisposable
   {
      /// <summary>
      /// Holds objects to release when the context is disposed; entries that don't implement
      /// IDisposable stay in the list but are skipped.
      /// </summary>
      internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();
      
      /// <summary>
      /// Disposes entries from first to last; an empty list does nothing. Entries are not removed,
      /// so the list keeps its contents after this call.
      /// </summary>
      private void _Dispose()
      {
         LinkedList<object>.Enumerator enumerator = this._clean_up_list.GetEnumerator();
         if (enumerator.MoveNext())
         {
            do
            {
               IDisposable disposable = enumerator.Current as IDisposable;
               if (disposable != null)
               {
                  disposable.Dispose();
               }
            }
            while (enumerator.MoveNext());
         }
      }
      
      /// <summary>
      /// When disposing is false nothing is released.
      /// </summary>
      protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
      {
         if (disposing)
         {
            this._Dispose();
         }
      }
      
      public void Dispose()
      {
         this.Dispose(true);
         GC.SuppressFinalize(this);
      }
   }

   internal class NativeBufferHolder : context_node_base, IDisposable
   {
      /// <summary>
      /// Both branches free the same block through FreeBlock, so the result is the same whichever
      /// path makes the call.
      /// </summary>
      protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
      {
         if (disposing)
         {
            Module1.FreeBlock((void*)this._ptr);
         }
         else
         {
            Module1.FreeBlock((void*)this._ptr);
         }
      }
      
      public void Dispose()
      {
         this.Dispose(true);
         GC.SuppressFinalize(this);
      }

      private unsafe sbyte* _ptr;
   }

   internal class UnmanagedStringHolder : context_node_base, IDisposable
   {
      /// <summary>
      /// Both branches free the HGlobal block only when _ip is non-zero. That check covers a null
      /// source string, since StringToHGlobalUni returns IntPtr.Zero for null.
      /// </summary>
      protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
      {
         if (disposing)
         {
            if (this._ip != IntPtr.Zero)
            {
               Marshal.FreeHGlobal(this._ip);
            }
         }
         else
         {
            if (this._ip != IntPtr.Zero)
            {
               Marshal.FreeHGlobal(this._ip);
            }
         }
      }
      
      /// <summary>
      /// Copies the string into a new HGlobal block as null-terminated UTF-16 and writes its
      /// address into the caller's pointer slot. That pointer stays valid only until this holder is
      /// disposed.
      /// </summary>
      public unsafe UnmanagedStringHolder(char** _to_object, string _from_object)
      {
         IntPtr intPtr = Marshal.StringToHGlobalUni(_from_object);
         this._ip = intPtr;
         *_to_object = (char*)this._ip.ToPointer();
      }
      
      public void Dispose()
      {
         this.Dispose(true);
         GC.SuppressFinalize(this);
      }

      private IntPtr _ip;
   }
}
namespace ZenlaDex.Pacs.ImageDisplay
{
   public class ButtonDetails
   {
      public int FeatureID
      {
         get
         {
            return this.m_FeatureID;
         }
         set
         {
            this.m_FeatureID = value;
         }
      }
      
      public int FeatureGroupFlags
      {
         get
         {
            return this.m_FeatureGroupFlags;
         }
         set
         {
            this.m_FeatureGroupFlags = value;
         }
      }
      
      /// <summary>
      /// The three state lists are null until this setter runs, so it must be set before any add
      /// method. Setting it again discards everything added so far. A negative value makes the
      /// ArrayList constructor throw.
      /// </summary>
      public int NumberOfStates
      {
         get
         {
            return this.m_NumberOfStates;
         }
         set
         {
            this.m_NumberOfStates = value;
            // The value is only an initial capacity: the lists can grow past it, and nothing
            // checks adds against NumberOfStates.
            this.m_StateBitmaps = new ArrayList(value);
            this.m_StateBitmapIdentifiers = new ArrayList(value);
            this.m_StateTooltips = new ArrayList(value);
         }
      }
      
      public string ContextHelpString
      {
         get
         {
            return this.m_ContextHelpString;
         }
         set
         {
            this.m_ContextHelpString = value;
         }
      }
      
      public string ShortText
      {
         get
         {
            return this.m_ShortText;
         }
         set
         {
            this.m_ShortText = value;
         }
      }
      
      /// <summary>
      /// Appends to the list created by NumberOfStates. It throws NullReferenceException if that
      /// property was never set.
      /// </summary>
      public void addStateBitmap(Bitmap bmp)
      {
         this.m_StateBitmaps.Add(bmp);
      }
      
      public void addStateTooltip(string text)
      {
         this.m_StateTooltips.Add(text);
      }
      
      public void addStateBitmapIdentifier(string id)
      {
         this.m_StateBitmapIdentifiers.Add(id);
      }

      private int m_FeatureID;
      private int m_FeatureGroupFlags;
      private int m_NumberOfStates;
      private ArrayList m_StateBitmaps;
      private ArrayList m_StateBitmapIdentifiers;
      private ArrayList m_StateTooltips;
      private string m_ContextHelpString;
      private string m_ShortText;
   }

   public class Histogram : IHistogram
   {
      public virtual bool HasHistogram
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get
         {
            return this.m_hasHistogram;
         }
      }
      
      public virtual int MinValue
      {
         get
         {
            return this.m_minValue;
         }
      }
      
      public virtual int MaxValue
      {
         get
         {
            return this.m_maxValue;
         }
      }
      
      public virtual string Units
      {
         get
         {
            return this.m_units;
         }
      }
      
      public virtual Dictionary<int, uint> Values
      {
         get
         {
            return this.m_values;
         }
      }
      
      /// <summary>
      /// Copies the native histogram into a dictionary keyed by modality pixel value. Bin counts
      /// that convert to the same key are summed.
      /// </summary>
      public unsafe Histogram(string units, histogram_class* histogram, presentation_lut_class* presentation)
      {
         this.m_units = units;
         this.m_values = new Dictionary<int, uint>();
         int pixelValue;
         // HasHistogram is true only when GetHistogramTotal returns exactly 1.
         bool hasHistogram = Module1.GetHistogramTotal(histogram) == 1;
         this.m_hasHistogram = hasHistogram;
         this.m_minValue = Module1.convert_to_modality_pixel_value(presentation, Module1.GetHistogramMaximum(histogram));
         this.m_maxValue = Module1.convert_to_modality_pixel_value(presentation, Module1.GetHistogramMinimum(histogram));
         int* bins = Module1.GetHistogramBins(histogram);
         int bin = 0;
         // The bin count is read again on each pass. With a count of zero or less, the loop is
         // skipped and Values stays empty.
         if (0 < Module1.GetHistogramBinCount(histogram))
         {
            do
            {
               // Bin index bin is offset from the value returned by GetHistogramMaximum, then
               // converted. For example, if bins 5 and 6 both map to 100 with counts 3 and 4, the
               // entry for 100 ends up holding 7.
               pixelValue = Module1.convert_to_modality_pixel_value(presentation, Module1.GetHistogramMaximum(histogram) + bin);
               uint existing;
               if (this.m_values.TryGetValue(pixelValue, out existing))
               {
                  // Counts are cast from int to uint before being added to the existing total.
                  this.m_values[pixelValue] = (uint)bins[bin] + existing;
               }
               else
               {
                  this.m_values[pixelValue] = (uint)bins[bin];
               }
               bin++;
            }
            while (bin < Module1.GetHistogramBinCount(histogram));
         }
      }
      
      /// <summary>
      /// Creates an instance with no histogram. Values is an empty dictionary rather than null,
      /// MinValue and MaxValue are zero, and Units is null.
      /// </summary>
      public Histogram()
      {
         this.m_values = new Dictionary<int, uint>();
      }

      private string m_units;
      private Dictionary<int, uint> m_values;
      private bool m_hasHistogram;
      private int m_minValue;
      private int m_maxValue;
   }

   public partial class Utils
   {
      /// <summary>
      /// Fills the passed GlobalStudyId in place, and only when validate_gsid returns 1. Otherwise
      /// the object is left as the caller gave it.
      /// </summary>
      public static unsafe void GlobalStudyIdFromStudyIdClass(study_identifier_class* study_identifier, GlobalStudyId globalStudyId)
      {
         if (validate_gsid(study_identifier, globalStudyId) == 1)
         {
            // Each string is copied from a null-terminated char pointer, so the managed values
            // don't depend on the native object afterwards.
            string studyUid = new string(Module1.GetUnicodeStringUtf8(Module1.GetStudyInstanceId(study_identifier)));
            string clusterId = new string(Module1.GetUnicodeStringUtf8(Module1.GetStudyIdentifierText(study_identifier)));
            string capability = new string(Module1.GetUnicodeStringUtf8(Module1.GetStudyDescription(study_identifier)));
            string signature = new string(Module1.GetUnicodeStringUtf8(Module1.GetStudyName(study_identifier)));
            // StudyRef is assigned first, and the four text fields follow in a fixed mapping.
            // Instance id goes to StudyUid, identifier text to ClusterId, description to
            // Capability and name to Signature.
            globalStudyId.StudyRef = Module1.GetStudyIdentifierValue(study_identifier);
            globalStudyId.ClusterId = clusterId;
            globalStudyId.StudyUid = studyUid;
            globalStudyId.Capability = capability;
            globalStudyId.Signature = signature;
         }
      }
   }

   public class ScreenToolbars
   {
      public string TopToolbarXml
      {
         get
         {
            return this.topToolbar;
         }
      }
      
      public string StudyNavToolbarXml
      {
         get
         {
            return this.studyNavToolbar;
         }
      }
      
      public string ContextToolbarXml
      {
         get
         {
            return this.contextToolbar;
         }
      }
      
      public int ScreenIndex
      {
         get
         {
            return this.screenIndex;
         }
      }
      
      public bool Visible
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get
         {
            return this.visible;
         }
      }
      
      public ZenlaDex.Clinical.Data.GlobalStudyId StudyContext
      {
         get
         {
            return this.gsid;
         }
      }
      
      public string Modality
      {
         get
         {
            return this.modality;
         }
      }
      
      public string BodyPart
      {
         get
         {
            return this.bodyPart;
         }
      }
      
      /// <summary>
      /// Reads fields at fixed byte offsets, so the native struct's layout must match exactly. The
      /// three toolbar strings start at offsets 0, 56 and 112, the screen index is at 168 and the
      /// visible flag is a single byte at 172.
      /// </summary>
      public unsafe ScreenToolbars(screen_toolbar_state* toolbars)
      {
         this.screenIndex = *(int*)((byte*)toolbars + 168);
         bool isVisible = *((byte*)toolbars + 172) != 0;
         this.visible = isVisible;
         // The string at offset 0 is the study navigation toolbar, not the top toolbar; the top
         // toolbar is at offset 56.
         this.studyNavToolbar = new string(Module1.GetUnicodeStringChars((unicode_string_class*)toolbars));
         this.topToolbar = new string(Module1.GetUnicodeStringChars((unicode_string_class*)((byte*)toolbars + 56)));
         this.contextToolbar = new string(Module1.GetUnicodeStringChars((unicode_string_class*)((byte*)toolbars + 112)));
         // The study id is created empty before filling. If validation fails inside
         // GlobalStudyIdFromStudyIdClass, StudyContext keeps default values instead of being null.
         ZenlaDex.Clinical.Data.GlobalStudyId globalStudyId = new ZenlaDex.Clinical.Data.GlobalStudyId();
         this.gsid = globalStudyId;
         // The pointer at offset 176 takes a pointer's size (4 bytes in a 32-bit process). Modality and
         // body part follow it (at 180 and 236 there), again 56 bytes apart.
         Utils.GlobalStudyIdFromStudyIdClass(*(study_identifier_class**)((byte*)toolbars + 176), globalStudyId);
         this.modality = new string(Module1.GetUnicodeStringChars((unicode_string_class*)((byte*)toolbars + 176 + IntPtr.Size)));
         // The body part sits 56 bytes after the modality, matching the spacing of the toolbar
         // strings.
         this.bodyPart = new string(Module1.GetUnicodeStringChars((unicode_string_class*)((byte*)toolbars + 232 + IntPtr.Size)));
      }

      private string studyNavToolbar;
      private string topToolbar;
      private string contextToolbar;
      private int screenIndex;
      private bool visible;
      private ZenlaDex.Clinical.Data.GlobalStudyId gsid;
      private string modality;
      private string bodyPart;
   }

   public partial class TclScriptAsyncRunner : Control
   {
      public delegate void TclScriptBeginEvent(string id, Timestamp timestamp);
      
      public class TclScript
      {
         public string Id;
         public string Text;
         
         public TclScript(string id, string text)
         {
            this.Id = id;
            this.Text = text;
         }
      }
      
      private delegate string RunViewerTclCommand(string command);
      
      public delegate void TclScriptEndEvent(string id, Timestamp timestamp, string output);
      
      /// <summary>
      /// Cdecl signatures match Tcl's object command procedures (client data, interpreter, argument
      /// count and argument array), so native code can call them.
      /// </summary>
      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      private unsafe delegate int InsideCommandDelegate(void* clientData, Tcl_Interp* interpreter, int count, Tcl_Obj** values);

      [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
      private unsafe delegate int PassToViewerCommandDelegate(void* clientData, Tcl_Interp* interpreter, int count, Tcl_Obj** values);

      public event TclScriptBeginEvent TclScriptBegin
      {
         // Synchronized add and remove lock on this instance, so concurrent subscribers don't lose
         // each other's handlers.
         [MethodImpl(MethodImplOptions.Synchronized)]
         add
         {
            this.m_tclScriptBegin = (TclScriptBeginEvent)Delegate.Combine(this.m_tclScriptBegin, value);
         }
         [MethodImpl(MethodImplOptions.Synchronized)]
         remove
         {
            this.m_tclScriptBegin = (TclScriptBeginEvent)Delegate.Remove(this.m_tclScriptBegin, value);
         }
      }
      
      protected void raise_TclScriptBegin(String value0, Timestamp value1)
      {
         // Copies the delegate to a local first, so a concurrent remove can't leave it null
         // between the check and the call.
         TclScriptBeginEvent tclScriptBeginEvent = this.m_tclScriptBegin;
         if (tclScriptBeginEvent != null)
         {
            tclScriptBeginEvent.Invoke(value0, value1);
         }
      }
      
      public event TclScriptEndEvent TclScriptEnd
      {
         [MethodImpl(MethodImplOptions.Synchronized)]
         add
         {
            this.m_tclScriptEnd = (TclScriptEndEvent)Delegate.Combine(this.m_tclScriptEnd, value);
         }
         [MethodImpl(MethodImplOptions.Synchronized)]
         remove
         {
            this.m_tclScriptEnd = (TclScriptEndEvent)Delegate.Remove(this.m_tclScriptEnd, value);
         }
      }
      
      protected void raise_TclScriptEnd(String value0, Timestamp value1, String value2)
      {
         TclScriptEndEvent tclScriptEndEvent = this.m_tclScriptEnd;
         if (tclScriptEndEvent != null)
         {
            tclScriptEndEvent.Invoke(value0, value1, value2);
         }
      }

      public TclScriptAsyncRunner()
      {
         // Creates the window handle on the constructing thread, binding the control to that
         // thread before the worker starts.
         this.CreateHandle();
         // The lock and queue are assigned before Start, so the worker thread sees both set.
         this.m_queueLock = new object();
         Queue<TclScript> queue = new Queue<TclScript>();
         this.m_queue = queue;
         Thread thread = new Thread(new ThreadStart(this.ProcessQueue));
         this.m_worker = thread;
         thread.Start();
      }
      
      protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
      {
         if (disposing)
         {
            try
            {
               // Base disposal runs in finally, so the control is disposed even if Abort throws.
               this.m_worker.Abort();
            }
            finally
            {
               base.Dispose(true);
            }
         }
         else
         {
            base.Dispose(false);
         }
      }
      
      /// <summary>
      /// Rejects null, empty and whitespace-only text with the same ArgumentException. The script
      /// id is not checked and may be null.
      /// </summary>
      public void QueueScript(string scriptId, string scriptText)
      {
         if (!string.IsNullOrEmpty(scriptText))
         {
            if (scriptText.Trim().Length > 0)
            {
               // Monitor.Pulse requires the calling thread to own m_queueLock. That lock is held
               // from this object's creation until its Dispose in the finally block.
               msclr.@lock @lock = new msclr.@lock(this.m_queueLock);
               try
               {
                  TclScript tclScript = new TclScript(scriptId, scriptText);
                  this.m_queue.Enqueue(tclScript);
                  // Wakes one thread waiting on m_queueLock, if any, after the script is already
                  // in the queue.
                  Monitor.Pulse(this.m_queueLock);
               }
               finally
               {
                  ((IDisposable)@lock).Dispose();
               }
               return;
            }
         }
         throw new ArgumentException("Given script text is null or blank.");
      }

      private TclScriptBeginEvent m_tclScriptBegin;
      private TclScriptEndEvent m_tclScriptEnd;
      
      private object m_queueLock;
      private Queue<TclScript> m_queue;
      private Thread m_worker;
      /// <summary>
      /// Kept as fields holding Tcl command callbacks of the two shapes declared above.
      /// </summary>
      private PassToViewerCommandDelegate m_passToViewerCommandDelegate;
      private InsideCommandDelegate m_insideCommandDelegate;
   }

   public class DisplayStudyInfoUtils
   {
      public DisplayStudyInfoUtils()
      {
      }
   }
}
