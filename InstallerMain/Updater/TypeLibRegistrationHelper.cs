namespace ZenlaDex.PACS.Client.Updater {

  using System;
  using System.Reflection;
  using System.IO;
  using System.Runtime.InteropServices;
  using System.Runtime.InteropServices.ComTypes;

  /// <summary>
  /// This class registers or unregisters an assembly's type library
  /// with the TypeLibConverter.
  /// </summary>
  public class TypeLibRegistrationHelper {
    #region Interop

    /// <summary>
    /// Command to load the type library
    /// </summary>
    /// <param name="libPath">
    /// path to the type library
    /// </param>
    /// <param name="ITypLib">
    /// unmanaged type library
    /// </param>
    [DllImport("oleaut32.dll", PreserveSig = false)]
    private static extern void LoadTypeLib([MarshalAs(UnmanagedType.LPWStr)] string libPath,
                                          ref IntPtr ITypLib);

    /// <summary>
    /// Command to register the type library
    /// </summary>
    /// <param name="ITypLib">
    /// an unmanaged type library whose type information is located in
    /// the <paramref name="libPath"/> file parameter
    /// </param>
    /// <param name="libPath">
    /// path to the type library file
    /// </param>
    /// <param name="helpDir">
    /// directory to help file
    /// </param>
    [DllImport("oleaut32.dll", PreserveSig = false)]
    private static extern void RegisterTypeLib(IntPtr ITypLib, [MarshalAs(UnmanagedType.LPWStr)] string libPath, [MarshalAs(UnmanagedType.LPWStr)] string helpDir);

    /// <summary>
    /// Command to Unregister the type library
    /// </summary>
    /// <param name="libID">
    /// id for the library, passed by reference
    /// </param>
    /// <param name="wVerMajor">
    /// major version number
    /// </param>
    /// <param name="wVerMinor">
    /// minor version number
    /// </param>
    /// <param name="LCID">
    /// Locale id
    /// </param>
    /// <param name="syskind">
    /// syskind identifier for the architecture and platform to unregister
    /// </param>
    [DllImport("oleaut32.dll", PreserveSig = false)]
    private static extern void UnRegisterTypeLib(ref Guid libID,
                                                  Int16 wVerMajor,
                                                  Int16 wVerMinor,
                                                  int LCID,
                                                  System.Runtime.InteropServices.ComTypes.SYSKIND syskind);

    #endregion Interop

    #region Constructor

    /// <summary>
    /// hidden parameterless constructor for a static class.
    /// There is no danger of inadvertantly creating an instance
    /// of this class since the parameterless constructor is
    /// not public.
    /// </summary>
    private TypeLibRegistrationHelper() {
    }

    #endregion Constructor

    /// <summary>
    /// Dynamically register a COM type library
    /// </summary>
    /// <param name="activeXDLL">
    /// activeXDLL file information
    /// </param>
    /// <returns>
    /// a value indicating if the registration was successful.
    /// </returns>
    public static bool RegisterTypeLib(FileInfo activeXDLL) {
      // perform all neccessary checks
      if (!activeXDLL.Exists) {
        // A missing DLL returns false without throwing; all later failures throw.
        return false;
      }

      // create the conversion handler
      ConversionEventHandler cv = new ConversionEventHandler();
      TypeLibConverter libConvert = new TypeLibConverter();
      // Loads the assembly into the installer process to export its types to a .tlb beside the
      // DLL.
      Assembly assembly = Assembly.LoadFile(activeXDLL.FullName);
      // For example, "viewer.dll" gives "viewer.tlb", the same name UnRegisterTypeLib later looks
      // for.
      string tlbName = Path.ChangeExtension(activeXDLL.FullName, "tlb");

      // just use UCOMICreateITypeLib for this
      // any conversion can be done using UCOMICreateITypeLib instead
      // of UCOMITypeLib since UCOMICreateITypeLib is derived from UCOMITypeLib
      // has a File Property and is immutable as UCOMITypeLib is
      UCOMICreateITypeLib createTypeLib =
          (UCOMICreateITypeLib)libConvert.ConvertAssemblyToTypeLib(assembly,
                                                                    tlbName,
                                                                    TypeLibExporterFlags.None,
                                                                    cv);

      // save the type library
      createTypeLib.SaveAllChanges();

      IntPtr ITypLib = IntPtr.Zero;

      // bind a UCOMITypeLib to the tlb file
      LoadTypeLib(tlbName, ref ITypLib);

      // pass the file and regID to register
      try {
        RegisterTypeLib(ITypLib, tlbName, "");
      } finally {
        Marshal.Release(ITypLib);
      }

      return true;
    }

    /// <summary>
    /// Unregister a COM type library
    /// </summary>
    /// <param name="activeXDLL">
    /// activeXDLL file information
    /// </param>
    /// <returns>
    /// A value indicating if the assembly was successfully unregistered.
    /// </returns>
    public static bool UnRegisterTypeLib(FileInfo activeXDLL) {
      // perform all neccessary checks
      if (!activeXDLL.Exists) {
        return false;
      }

      string tlbName = Path.ChangeExtension(activeXDLL.FullName, "tlb");
      FileInfo tlb = new FileInfo(tlbName);
      // Without the .tlb written at registration time there is nothing to unregister, and the
      // method returns false.
      if (!tlb.Exists) {
        return false;
      }

      IntPtr ITypLib = IntPtr.Zero;

      // still bound to the typelib from before
      LoadTypeLib(tlbName, ref ITypLib);

      // only necessary for the guid property
      // which must be passed to the UnRegister command
      ITypeLib myTypeLib = (ITypeLib)Marshal.GetTypedObjectForIUnknown(ITypLib, typeof(ITypeLib));
      Marshal.Release(ITypLib);
      IntPtr libAttr = IntPtr.Zero;
      // A separate pointer variable receives the TYPELIBATTR pointer.
      myTypeLib.GetLibAttr(out libAttr);

      System.Runtime.InteropServices.ComTypes.TYPELIBATTR tlibattr = (System.Runtime.InteropServices.ComTypes.TYPELIBATTR)Marshal.PtrToStructure(libAttr, typeof(System.Runtime.InteropServices.ComTypes.TYPELIBATTR));
      myTypeLib.ReleaseTLibAttr(libAttr);

      // unregister the componenet
      UnRegisterTypeLib(ref tlibattr.guid, tlibattr.wMajorVerNum, tlibattr.wMinorVerNum, tlibattr.lcid, System.Runtime.InteropServices.ComTypes.SYSKIND.SYS_WIN32);

      return true;
    }

    /// <summary>
    /// This interface is missing from TlbImp
    /// </summary>
    [ComImport]
    [Guid("00020406-0000-0000-C000-000000000046")]
    [ComVisible(false)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface UCOMICreateITypeLib {
      /// <summary>
      /// interop definition for CreateTypeInfo method
      /// will be left as a stub
      /// </summary>
      void CreateTypeInfo();

      /// <summary>
      /// interop definition for SetName method
      /// will be left as a stub
      /// </summary>
      void SetName();

      /// <summary>
      /// interop definition for SetVersion method
      /// will be left as a stub
      /// </summary>
      void SetVersion();

      /// <summary>
      /// interop definition for SetGuid method
      /// will be left as a stub
      /// </summary>
      void SetGuid();

      /// <summary>
      /// interop definition for SetDocString method
      /// will be left as a stub
      /// </summary>
      void SetDocString();

      /// <summary>
      /// interop definition for SetHelpFileName method
      /// will be left as a stub
      /// </summary>
      void SetHelpFileName();

      /// <summary>
      /// interop definition for SetHelpContext method
      /// will be left as a stub
      /// </summary>
      void SetHelpContext();

      /// <summary>
      /// interop definition for SetLcid method
      /// will be left as a stub
      /// </summary>
      void SetLcid();

      /// <summary>
      /// interop definition for SetLibFlags method
      /// will be left as a stub
      /// </summary>
      void SetLibFlags();

      /// <summary>
      /// writes the type information library to disk
      /// </summary>
      void SaveAllChanges();
    }
  }
}
