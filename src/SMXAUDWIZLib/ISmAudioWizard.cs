/*
 * Declares the managed view of a dual COM interface for an audio setup wizard. It has one method
 * that starts the wizard on chosen pages, and properties for input and output volume, the last
 * error, a silence level, the UI language, the input channel's display name and the recording
 * device. SmAudioWizardClass forwards each of these members to the COM object under the same
 * dispatch ids. Because the interface is imported, the declaration order of its members fixes
 * their vtable slots, so members must not be reordered, inserted or removed.
 */
namespace SMXAUDWIZLib {
    
    /// <summary>
    /// The Guid is the interface id used when querying the COM object. ComImport means no managed
    /// code implements this interface. FDual with FDispatchable lets callers reach it either
    /// through its vtable or through IDispatch by dispatch id.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("F7D5B271-AE31-11D4-88B0-0008C7691C18")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface ISmAudioWizard {
        
        /// <summary>
        /// Pages takes SmXAudioWizardPages values, which are separate bits; smxaudwdAll equals
        /// their OR (1|2|4|8 = 15).
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void StartAudioWizard(SmXAudioWizardPages Pages);
        
        /// <summary>
        /// The dispatch id appears on the property and on each accessor. FBindable and FRequestEdit
        /// mark the property as bindable and as sending a request-edit notification before a
        /// change.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        int InVolumeChannel {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable | System.Runtime.InteropServices.TypeLibFuncFlags.FRequestEdit)]
            [System.Runtime.InteropServices.DispIdAttribute(2)]
            get;
            // In marshals the new value only into the COM call, never back out.
            [param: System.Runtime.InteropServices.In]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable | System.Runtime.InteropServices.TypeLibFuncFlags.FRequestEdit)]
            [System.Runtime.InteropServices.DispIdAttribute(2)]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        int InVolumeMaster {
            [System.Runtime.InteropServices.DispIdAttribute(3)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable | System.Runtime.InteropServices.TypeLibFuncFlags.FRequestEdit)]
            get;
            [param: System.Runtime.InteropServices.In]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable | System.Runtime.InteropServices.TypeLibFuncFlags.FRequestEdit)]
            [System.Runtime.InteropServices.DispIdAttribute(3)]
            set;
        }
        
        /// <summary>
        /// Only a getter is declared, so managed code can read the error code but never set it; its
        /// values are listed in SmXAudioWizardError.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        SmXAudioWizardError LastError {
            [System.Runtime.InteropServices.DispIdAttribute(4)]
            get;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        int OutVolumeChannel {
            [System.Runtime.InteropServices.DispIdAttribute(5)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable | System.Runtime.InteropServices.TypeLibFuncFlags.FRequestEdit)]
            get;
            [param: System.Runtime.InteropServices.In]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable | System.Runtime.InteropServices.TypeLibFuncFlags.FRequestEdit)]
            [System.Runtime.InteropServices.DispIdAttribute(5)]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        int OutVolumeMaster {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable | System.Runtime.InteropServices.TypeLibFuncFlags.FRequestEdit)]
            [System.Runtime.InteropServices.DispIdAttribute(6)]
            get;
            [param: System.Runtime.InteropServices.In]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable | System.Runtime.InteropServices.TypeLibFuncFlags.FRequestEdit)]
            [System.Runtime.InteropServices.DispIdAttribute(6)]
            set;
        }
        
        /// <summary>
        /// A read-only int with no setter, like LastError.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        int SilenceDetectionLevel {
            [System.Runtime.InteropServices.DispIdAttribute(7)]
            get;
        }
        
        /// <summary>
        /// The language is exchanged as an SmXLanguage value, whose members carry fixed numbers,
        /// with smxDefault being 0.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        SmXLanguage UILanguage {
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable | System.Runtime.InteropServices.TypeLibFuncFlags.FRequestEdit)]
            [System.Runtime.InteropServices.DispIdAttribute(8)]
            get;
            [param: System.Runtime.InteropServices.In]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable | System.Runtime.InteropServices.TypeLibFuncFlags.FRequestEdit)]
            [System.Runtime.InteropServices.DispIdAttribute(8)]
            set;
        }
        
        /// <summary>
        /// Write-only: only a setter exists, so reading this property in C# fails to compile. The
        /// string is passed to COM as a BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        string InputChannelDisplayName {
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [param: System.Runtime.InteropServices.In]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable | System.Runtime.InteropServices.TypeLibFuncFlags.FRequestEdit)]
            [System.Runtime.InteropServices.DispIdAttribute(9)]
            set;
        }
        
        /// <summary>
        /// Read-only; the marshaler converts the BSTR the COM object returns into a managed string.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        string RecordingDevice {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FBindable | System.Runtime.InteropServices.TypeLibFuncFlags.FRequestEdit)]
            [System.Runtime.InteropServices.DispIdAttribute(10)]
            get;
        }
    }
}
