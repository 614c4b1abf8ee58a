/*
 * Exposes the native DICOM toolkit in dtk32.dll to managed code. Each private P/Invoke declaration
 * has a public static wrapper of nearly the same name that passes its arguments straight through
 * and returns the native int status unchanged. Native objects (DICOMDIRs, directory records and
 * data objects) are handled as plain ints: the alloc methods fill them in through ref parameters,
 * and callers pass them on to later calls and to the matching free method. Text comes back in
 * caller-supplied StringBuilder buffers sized with the length constants, and each tag constant
 * packs a DICOM group and element into a single int.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace ZenlaDex.LocalCDImport
{
    public static class DTK
    {
        /*	the code that is returned by functions	*/
        public const int SUCCESS = 0;
        /// <summary>
        /// A nonzero status is not SUCCESS, but 13 and 135 are kept apart from ERROR. Comparing
        /// with these constants lets an empty result or a missing element be told apart from a real
        /// failure.
        /// </summary>
        public const int ERROR = 1;
        public const int NO_DATA_FOUND = 13;
        public const int ELEMENT_NOT_PRESENT = 135;


	    /* Directory record tags */			
        public const int REFERENCED_FILE_ID_TAG	= (0x0004) * 0x10000 + (0x1500);
        public const int REFERENCED_SOP_CLASS_UID_IN_FILE_TAG = (0x0004) * 0x10000 + (0x1510);
	
	

	    /// <summary>
	    /// Built the same way: 0x0008 * 0x10000 + 0x1010 = 0x00081010.
	    /// </summary>
	    public const int STATION_NAME_TAG = 0x0008 * 0x10000 + 0x1010;

	    // The names the import controller uses for the same codes and tags.
	    public const int NOT_PRESENT = ELEMENT_NOT_PRESENT;
	    public const int DTK_REFERENCED_FILE_ID_TAG = REFERENCED_FILE_ID_TAG;
	    public const int DTK_REFERENCED_SOP_CLASS_UID_IN_FILE_TAG = REFERENCED_SOP_CLASS_UID_IN_FILE_TAG;
	    public const int DTK_STATION_NAME_TAG = STATION_NAME_TAG;
	    public const int STUDY_INSTANCE_UID_TAG = STUDY_UID_TAG;

	    /// <summary>
	    /// Implementation class UID strings, for comparing with the text that
	    /// copy_meta_implementation_class_uid writes into a buffer; this class does no such
	    /// comparison itself.
	    /// </summary>
	    public const string MITRA_IMPLEMENTATION_CLASS_UID = "1.2.124.113532.1.1";
	    public const string AS300_IMPLEMENTATION_CLASS_UID = "1.2.124.113532.3510";
	    public const string TOSHIBA_TWS_IMPLEMENTATION_CLASS_UID = "1.2.392.200036.9116.7.4.10";
	    public const string EASYWEB3_PHILIPS_IMPLEMENTATION_CLASS_UID = "1.3.46.670589.16.3.30";
	    public const string SATURN_GE_IMPLEMENTATION_CLASS_UID = "1.2.840.113619.6.107";
	    public const string RELAY_IMPLEMENTATION_CLASS_UID = "1.2.124.113532.3520";
	    public const string SONOS_PHILIPS_IMPLEMENTATION_CLASS_UID = "1.2.840.113543.6.6.1.4";
	    public const string MERCURY_PHILIPS_IMPLEMENTATION_CLASS_UID = "1.2.840.113543.6.6.3.0";
	    public const string MITRA_IMPAX50_IMPLEMENTATION_CLASS_UID = "1.2.124.113532.3510.50";

	    // lengths of VR 
	    public const int CS_LENGTH = 17;	 
	    public const int FILE_ID_LENGTH = 129;
	    public const int SH_LENGTH = 17;
	    public const int LO_LENGTH = 65;
    	public const int UI_LENGTH = 65;

	    public const int STUDY_UID_TAG = 2097165;    // 0x0020000D
	
	    /// <summary>
	    /// Transfer syntax UID strings, for comparing with the text that
	    /// copy_meta_transfer_syntax_uid writes into a buffer.
	    /// </summary>
	    public const string JPEG_14_UID = "1.2.840.10008.1.2.4.57";
	    public const string JPEG_14_1_UID = "1.2.840.10008.1.2.4.70";

	    /// <summary>
	    /// ExactSpelling stops the marshaller from also trying an A- or W-suffixed name, so each
	    /// export must exist under exactly this name. CharSet.Ansi sends string arguments as
	    /// single-byte character pointers.
	    /// </summary>
	    [DllImport("dtk32.dll", ExactSpelling = true, CharSet = CharSet.Ansi)]
        static extern int dtk_startup();
				
        [DllImport("dtk32.dll", ExactSpelling = true, CharSet = CharSet.Ansi)]
        static extern void dtk_shutdown();
	
        /// <summary>
        /// Handles are plain ints with no managed owner, so nothing releases them on its own; each
        /// successful alloc needs its own free call.
        /// </summary>
        [DllImport("dtk32.dll", ExactSpelling = true, CharSet = CharSet.Ansi)]
        static extern int dtk_alloc_directory_record(ref int dirrec);
		
        [DllImport("dtk32.dll", ExactSpelling = true, CharSet = CharSet.Ansi)]
        static extern int dtk_alloc_dicomdir(ref int ddir);

	    [DllImport("dtk32.dll", ExactSpelling = true, CharSet = CharSet.Ansi)]
	    static extern int dtk_read_dicomdir(int ddir, string path);
	
	    [DllImport("dtk32.dll", ExactSpelling = true, CharSet = CharSet.Ansi)]
	    static extern int dtk_free_dicomdir(int ddir);

	    [DllImport("dtk32.dll", ExactSpelling = true, CharSet = CharSet.Ansi)]
	    static extern int dtk_over_dicomdir(int ddir, int dirrec);
	
	    /// <summary>
	    /// A StringBuilder is marshalled as an in/out buffer sized from its Capacity. max_length
	    /// should therefore not exceed that Capacity, or the native code may write past the buffer
	    /// it was given.
	    /// </summary>
	    [DllImport("dtk32.dll", ExactSpelling = true, CharSet = CharSet.Ansi)]
	    static extern int dtk_get_directory_record_type(int dirrec, StringBuilder record_type, uint max_length);


	    [DllImport("dtk32.dll", ExactSpelling = true, CharSet = CharSet.Ansi)]
	    static extern int dtk_free_directory_record(int dirrec);

	
	    [DllImport("dtk32.dll", ExactSpelling = true, CharSet = CharSet.Ansi)]
	    static extern int dtk_over_directory_record(int dirrec, int childrec);

	
	    [DllImport("dtk32.dll", ExactSpelling = true, CharSet = CharSet.Ansi)]
	    static extern int dtk_reset_dicomdir(int ddir);


	    [DllImport("dtk32.dll", ExactSpelling = true, CharSet = CharSet.Ansi)]
	    static extern int dtk_alloc_ddo(ref int ddo);

	    [DllImport("dtk32.dll", ExactSpelling = true, CharSet = CharSet.Ansi)]
	    static extern int dtk_free_ddo(int ddo);

	
	    [DllImport("dtk32.dll", ExactSpelling = true, CharSet = CharSet.Ansi)]
	    static extern int dtk_get_string(int ddo, int tag, StringBuilder string_value, uint max_length);

	    [DllImport("dtk32.dll", ExactSpelling = true, CharSet = CharSet.Ansi)]
	    static extern int dtk_set_string(int ddo, int tag, string string_value);
	

	    /// <summary>
	    /// lvalue is passed by reference, so the caller's variable receives whatever the native
	    /// call writes into it.
	    /// </summary>
	    [DllImport("dtk32.dll", ExactSpelling = true, CharSet = CharSet.Ansi)]
	    static extern int dtk_get_long(int ddo, int tag, ref uint lvalue);

	    [DllImport("dtk32.dll", ExactSpelling = true, CharSet = CharSet.Ansi)]
	    static extern int dtk_set_long(int ddo, int tag, uint lvalue);

	    [DllImport("dtk32.dll", ExactSpelling = true, CharSet = CharSet.Ansi)]
	    static extern int dtk_remove_element(int ddo, int tag);

	    [DllImport("dtk32.dll", ExactSpelling = true, CharSet = CharSet.Ansi)]
	    static extern int dtk_read_ddo_smart(int ddo, string path);

        [DllImport("dtk32.dll", ExactSpelling = true, CharSet = CharSet.Ansi)]
	    static extern int dtk_write_ddo(int ddo, string path);

	    [DllImport("dtk32.dll", ExactSpelling = true, CharSet = CharSet.Ansi)]
	    static extern int dtk_copy_meta_implementation_class_uid(int ddo, StringBuilder buffer, uint length);

        [DllImport("dtk32.dll", ExactSpelling = true, CharSet = CharSet.Ansi)]
	    static extern int dtk_copy_meta_sop_class_uid(int ddo, StringBuilder buffer, uint max_chars);
	
        [DllImport("dtk32.dll", ExactSpelling = true, CharSet = CharSet.Ansi)]
	    static extern int dtk_copy_meta_transfer_syntax_uid(int ddo, StringBuilder buffer, uint length);

	    public static int startup()
	    {
		    return dtk_startup();
	    }

        public static void shutdown()
        {			
		    dtk_shutdown();
	    }

	    /// <summary>
	    /// The ref is passed on as ref, so the handle written by the native call reaches the
	    /// caller's variable; passing it by value here would throw the handle away.
	    /// </summary>
	    public static int alloc_dicomdir (ref int ddir)
        {		
		    return dtk_alloc_dicomdir(ref ddir);
	    }

        public static int reset_dicomdir(int ddir)
        {
		    return dtk_reset_dicomdir(ddir);
	    }
	
	    public static int read_dicomdir(int ddir, string path)
        {
		    return dtk_read_dicomdir(ddir, path);
	    }

	    public static int alloc_directory_record(ref int dirrec)
        {
		    return dtk_alloc_directory_record(ref dirrec);
	    }

	    public static int free_directory_record(int dirrec)
        {
		    return dtk_free_directory_record(dirrec);
	    }
	
	    public static int over_directory_record(int dirrec, int childrec)
        {
		    return dtk_over_directory_record(dirrec, childrec);
	    }

	    public static int alloc_ddo(ref int ddo)
        {
		    return dtk_alloc_ddo(ref ddo);
	    }

	    public static int free_ddo(int ddo)
        {
		    return dtk_free_ddo(ddo);
	    }
	    
	    /// <summary>
	    /// Use a builder whose Capacity is at least max_length, for example new
	    /// StringBuilder(DTK.UI_LENGTH) with max_length UI_LENGTH.
	    /// </summary>
	    public static int get_string(int ddo, int tag, StringBuilder string_value, uint max_length)
        {
		    return dtk_get_string(ddo, tag, string_value, max_length);
	    }
		
	    /// <summary>
	    /// str is converted to the system ANSI code page on the way in, so characters that code
	    /// page cannot represent do not arrive unchanged.
	    /// </summary>
	    public static int set_string(int ddo, int tag, string str)
        {
		    return dtk_set_string(ddo, tag, str);
	    }
	
	    public static int over_dicomdir(int ddir, int dirrec)
        {
		    return dtk_over_dicomdir(ddir, dirrec);
	    }


	    public static int get_directory_record_type(int dirrec, StringBuilder record_type, uint max_length)
        {
		    return dtk_get_directory_record_type(dirrec, record_type, max_length);
	    }

	    public static int free_dicomdir(int ddir)
        {
		    return dtk_free_dicomdir(ddir);
	    }
	
	    public static int remove_element(int ddo, int tag)
        {
		    return dtk_remove_element(ddo, tag);
	    }
	
	    public static int get_long(int ddo, int tag, ref uint lvalue)
        {
		    return dtk_get_long(ddo, tag, ref lvalue);
	    }

	    public static int set_long(int ddo, int tag, uint lvalue)
        {
		    return dtk_set_long(ddo, tag, lvalue);
	    }
	

	    /// <summary>
	    /// ddo should be a handle that alloc_ddo has filled in; the path is marshalled as ANSI
	    /// text, like every other string here.
	    /// </summary>
	    public static int read_ddo_smart(int ddo, string path)
        {
		    return dtk_read_ddo_smart(ddo, path);
	    }

        public static int write_ddo(int ddo, string path)
        {
		    return dtk_write_ddo(ddo, path);
	    }

	    /// <summary>
	    /// The three copy_meta wrappers follow the same buffer rule as get_string: max_chars should
	    /// not be larger than the builder's Capacity.
	    /// </summary>
	    public static int copy_meta_sop_class_uid(int ddo, StringBuilder buffer, uint max_chars)
        {
		    return dtk_copy_meta_sop_class_uid(ddo, buffer, max_chars);
	    }
	
	    public static int copy_meta_transfer_syntax_uid(int ddo, StringBuilder buffer, uint max_chars)
        {
		    return dtk_copy_meta_transfer_syntax_uid(ddo, buffer, max_chars);
	    }
	
	    public static int copy_meta_implementation_class_uid(int ddo, StringBuilder buffer, uint max_chars)
        {
		    return dtk_copy_meta_implementation_class_uid(ddo, buffer, max_chars);
	    }
    }
}
