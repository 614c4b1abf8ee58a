// Stand-in for the native image engine that the client's viewer bridge (StudyImageViewer, msclr/interop/index.cs) wraps: the engine's
// native classes, as the bridge names them. The engine itself is not here; these blocks only carry what the bridge reads.
using System;

/// <summary>The engine's control window (the native window that draws the studies).</summary>
public struct control_window_class { public int screen_count; }

/// <summary>The engine's image controller (shared state of all screens).</summary>
public struct image_controller_class { public int screen_to_sync; }

/// <summary>A native UTF-16 string.</summary>
public struct unicode_string_class { public IntPtr chars; }

/// <summary>A native study identifier (study UID, cluster id, capability, signature, study ref).</summary>
public struct study_identifier_class { public IntPtr handle; }

/// <summary>The selection the engine writes as XML (patient and study of the selection).</summary>
public struct image_selection_xml_class
{
    public IntPtr patient_id;
    public IntPtr patient_name;
    public IntPtr study_uid;
    public IntPtr study_description;
    public int study_date;
}

/// <summary>The engine's current selection state.</summary>
public struct selection_state_class
{
    public IntPtr patient_id;
    public IntPtr patient_name;
    public IntPtr study_uid;
    public IntPtr study_description;
    public int study_date;
}

/// <summary>How the engine fetches pixel data (its values are those of ImageCompressionTypeEnum).</summary>
public enum image_transfer_type_enum { }

/// <summary>A histogram the engine computed for an image.</summary>
public struct histogram_class { public IntPtr handle; }

/// <summary>The presentation LUT of an image (stored to modality pixel values).</summary>
public struct presentation_lut_class { public IntPtr handle; }

/// <summary>The toolbars the engine shows on one screen.</summary>
public struct screen_toolbar_state { public IntPtr handle; }

/// <summary>The engine's Tcl interpreter and its values (scripts run through the viewer).</summary>
public struct Tcl_Interp { public IntPtr handle; }

public struct Tcl_Obj { public IntPtr handle; }
