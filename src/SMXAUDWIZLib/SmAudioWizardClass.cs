/*
 * Binds the COM class that runs the audio wizard to a managed type. Creating it with new activates
 * the COM object by its class id, and each member is an extern stub the runtime routes to that
 * object. It mirrors ISmAudioWizard with the same dispatch ids and declares _DSmAudioWizardEvents
 * as its event source, whose AudioWizardComplete call carries an SmXAudioWizardError result. The
 * members hold no managed logic, so nothing here checks or transforms the values passed through.
 */
namespace SMXAUDWIZLib {
    using System.Runtime.InteropServices;

    /// <summary>
    /// With ClassInterfaceType.None the runtime generates no class interface, so callers work
    /// through ISmAudioWizard and the event interface. FCanCreate marks the class as creatable.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("SMXAUDWIZLib._DSmAudioWizardEvents\0\0")]
    [System.Runtime.InteropServices.GuidAttribute("F7D5B270-AE31-11D4-88B0-0008C7691C18")]
    public class SmAudioWizardClass : ISmAudioWizard, SmAudioWizard, _DSmAudioWizardEvents_Event {
        
        /// <summary>
        /// extern with InternalCall gives the method no body; the runtime dispatches the call to
        /// the COM object. Pages takes SmXAudioWizardPages values, such as smxaudwdAll (15), the OR
        /// of all four page bits.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        public virtual extern void StartAudioWizard(SmXAudioWizardPages Pages);
        
        /// <summary>
        /// Dispatch id 2 must match ISmAudioWizard.InVolumeChannel, because late-bound callers find
        /// the property by this number. The same rule holds for every member below.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        public virtual extern int InVolumeChannel {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable | System.Runtime.InteropServices.TypeLibFuncFlags.FRequestEdit)]
            [System.Runtime.InteropServices.DispIdAttribute(2)]
            get;
            // The setter passes the value into the COM object ([In]); nothing in managed code
            // checks its range.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable | System.Runtime.InteropServices.TypeLibFuncFlags.FRequestEdit)]
            [System.Runtime.InteropServices.DispIdAttribute(2)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }

        [System.Runtime.InteropServices.DispIdAttribute(3)]
        public virtual extern int InVolumeMaster {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(3)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable | System.Runtime.InteropServices.TypeLibFuncFlags.FRequestEdit)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(3)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable | System.Runtime.InteropServices.TypeLibFuncFlags.FRequestEdit)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }

        /// <summary>
        /// Only a getter exists, so managed code only reads the code the COM object reports.
        /// Compare it against SmXAudioWizardError members rather than against raw numbers.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        public virtual extern SmXAudioWizardError LastError {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(4)]
            get;
        }
        
        /// <summary>
        /// The output pair, with ids 5 and 6, follows the same pattern as the input pair with ids 2
        /// and 3.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        public virtual extern int OutVolumeChannel {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(5)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable | System.Runtime.InteropServices.TypeLibFuncFlags.FRequestEdit)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(5)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable | System.Runtime.InteropServices.TypeLibFuncFlags.FRequestEdit)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }

        [System.Runtime.InteropServices.DispIdAttribute(6)]
        public virtual extern int OutVolumeMaster {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable | System.Runtime.InteropServices.TypeLibFuncFlags.FRequestEdit)]
            [System.Runtime.InteropServices.DispIdAttribute(6)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable | System.Runtime.InteropServices.TypeLibFuncFlags.FRequestEdit)]
            [System.Runtime.InteropServices.DispIdAttribute(6)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }

        /// <summary>
        /// Read-only like LastError; the interface declares no setter either.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        public virtual extern int SilenceDetectionLevel {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(7)]
            get;
        }
        
        /// <summary>
        /// Both accessors exchange an SmXLanguage value. A number not defined in that enum still
        /// converts, because a C# enum accepts any value of its underlying int.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        public virtual extern SmXLanguage UILanguage {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(8)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable | System.Runtime.InteropServices.TypeLibFuncFlags.FRequestEdit)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable | System.Runtime.InteropServices.TypeLibFuncFlags.FRequestEdit)]
            [System.Runtime.InteropServices.DispIdAttribute(8)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }

        /// <summary>
        /// Only a setter is declared, matching the interface, so the display name cannot be read
        /// back; the value is marshaled as a BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        public virtual extern string InputChannelDisplayName {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(9)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable | System.Runtime.InteropServices.TypeLibFuncFlags.FRequestEdit)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// Only a getter exists. The marshaler converts the returned BSTR to a managed string, and
        /// a null BSTR comes back as null.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        public virtual extern string RecordingDevice {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(10)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable | System.Runtime.InteropServices.TypeLibFuncFlags.FRequestEdit)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }
    }
}
