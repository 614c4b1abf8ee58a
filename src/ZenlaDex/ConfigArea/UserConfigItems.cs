using System;
using System.Collections;
using System.Collections.Generic;
using Crownwood.Magic.Controls;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Web;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs;
using ZenlaDex;
using ZenlaDex.Framework;
using System.Text.RegularExpressions;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Summary description for ACStickyType.
    /// </summary>
    public enum ACStickyType
    {
        Study,
        User
    }

    public delegate void AccessControlEventHandler(object sender, AccessControlEventArgs e);

    /// <summary>
    /// None is 0, so a default value means "not checked yet".
    /// </summary>
    public enum CNStringState
    {
        None = 0, Valid, InvalidCharacter, InvalidLength
    };

    /// <summary>
    /// Summary description for ChildSelectionsEnum.
    /// </summary>
    public enum ChildSelectionsEnum { All, None, Some };


    /// <summary>
    /// Specifies the type of functionality being performed on the preset.
    /// </summary>
    public enum PresetDetailsEditMode
    {
        /// <summary>Adding a new preset
        /// </summary>
        ADD,
        /// <summary>Editing an existing preset
        /// </summary>
        EDIT,
        /// <summary>Adding a new preset based on an existing preset
        /// </summary>
        COPY,
        /// <summary>Displaying an existing preset
        /// </summary>
        DISPLAY
    }

    /// <summary>
    /// Specifies the type of functionality being performed on the printer.
    /// </summary>
    public enum PrinterDetailsEditMode
    {
        /// <summary>Adding a new printer
        /// </summary>
        ADD,
        /// <summary>Editing an existing printer
        /// </summary>
        EDIT,
        /// <summary>Adding a new printer based on an existing printer
        /// </summary>
        COPY
    }

    /// <summary>
    /// These are bit values, so actions can be combined, for example DeleteGroup | CreateNewGroup =
    /// 9.
    /// </summary>
    [Flags]
    public enum GroupAction
    {
        DeleteGroup = 1,
        ChangeToExistingGroup = 2,
        ChangeFromDuplicateGroup = 4,
        CreateNewGroup = 8
    }

    public enum SortProperty
    {
        DisplayName,
        Authorized,
        FunctionType,
        InheritedFrom,
        DisplayNameWorkflow
    }

    public delegate void TreeNodeEventHandler(System.Windows.Forms.TreeNode tn);

    public enum TreeViewSelectionMode
    {
        ///<summary>Allows only one node to be selectable</summary>
        SingleSelect,
        
        ///<summary>Allows checkbox type selection of multiple nodes across the tree</summary>
        MultiSelect,
        
        ///<summary>Allows multiple node selection only within the same "root" group of nodes. For example,
        ///all children of "Users" could be multi-selected but a child of "Users" could not be multi-selected
        ///with a child of "Groups"</summary>
        MultiSelectSameRootBranch,
        
        ///<summary>Allows multiple node selection only within the same level. For example,
        ///all nodes at the same level as "Users" could be multi-selected but a "User" could not be multi-selected
        ///with a "Group" for instance</summary>
        MultiSelectSameLevel,
        
        ///<summary>Allows multiple node selection only within the same level and same "root" group of nodes.
        ///For example, all siblings of "Administrators" could be multi-selected but a "User" and a "Group"
        ///could not be multi-selected together</summary>
        MultiSelectSameLevelAndRootBranch,

        ///<summary>Allows multiple node selection only when all selected nodes have the same parent. From
        ///the preferences for instance, this means multiple-select is only possible within each preference
        ///section, whether it is in the list, textbox, dialig etc. Also it allows multi-select to cross
        ///secondary parents which is the case for sticky settings that can be group or user-based, since
        ///a group and a user will NOT have the same node parent but will still be allowed to be multi-selected</summary>
        MultiSelectSameParent       
    }

    public delegate void ValidationHandler(object sender, ValidationEventArgs e);

    public enum ValidationResult {
        None, Fail, Success
    };

    public enum ValidationType
    {
        None, New, Rename
    };

	/// <summary>
	/// Summary description for IPresetConfigDetailsController.
	/// </summary>
	public interface IPresetConfigDetailsController : IController
	{
		bool IsDirty {get;}
		Control ComponentContainer {get; set;}
		bool ValidateAndSave();
		void LoadPresetList(string userProfileID);
		void DiscardChanges();
		void RefreshViewContent();
        void PreparePresetListForNewEntity();

	}

	/// <summary>
	/// Summary description for IPresetConfigDetailsModel.
	/// </summary>
	public interface IPresetConfigDetailsModel : IControllerUser
	{
		void Initialize();
        /// <summary>
        /// With suppressCallBack true, the listing is fetched without the usual completion
        /// callback.
        /// </summary>
        void GetPresetListing(string userProfileID, 
                              bool suppressCallBack = false);
		event ZenlaDex.ConfigArea.PresetConfigDetailsModel.RemovePresetWorkCompletedEvent removePresetWorkCompletedEvent;
		/// <summary>
		/// The result is reported through removePresetWorkCompletedEvent, not by a return value.
		/// </summary>
		void RemovePresets(long[] presetRefs);

		event ZenlaDex.ConfigArea.PresetConfigDetailsModel.GetSupportedPrinterWorkCompletedEvent getSupportedPrinterWorkCompletedEvent;

		event ZenlaDex.ConfigArea.PresetConfigDetailsModel.GetInstalledPrinterListWorkCompletedEvent getInstalledPrinterListWorkCompletedEvent;

        event ZenlaDex.ConfigArea.PresetConfigDetailsModel.GetInstalledPrinterWorkCompletedEvent getInstalledPrinterWorkCompletedEvent;
        /// <summary>
        /// copyMode is passed through for fetching an existing printer as the base of a copy.
        /// </summary>
        void GetInstalledPrinter(long printerAERef,
                                 long presetRef,
                                 bool copyMode);

		void UpdatePreset(PrinterConfigInstalledData printerConfigInstalledData);
	}

	internal interface IPreferenceConfigDetailsView : IWin32Window, ZenlaDex.Framework.IView, IControllerUser
	{
        /// <summary>
        /// This is raised when the printer preferences need loading, so the owner can fetch them on
        /// demand.
        /// </summary>
        event ZenlaDex.ConfigArea.PreferenceConfigDetailsView.PrinterPreferencesNeedsLoading 
            PrinterPreferencesNeedsLoadingEvent;
        event PreferenceConfigDetailsView.MaximizedEventHandler Maximized;
        /// <summary>
        /// Handlers can cancel leaving the current panel, for example to keep unsaved changes.
        /// </summary>
        event CancelEventHandler LeavingXPander;

        string DisplayXPanderName { get; }
        Cursor Cursor { get; set; }
		string EntityNameLabel{ get; set;}
		bool Standalone {get; set;}

        void ToggleConfigurableItemsDisplayArea(ArrayList preferencesConfigTab);
        void ToggleConfigurableItemsListArea(ArrayList preferencesConfigTab);
        void ToggleConfigurableItemsTextArea(ArrayList preferencesConfigTab);

        void SelectListAreaTab(string tabPageName);
        void SelectTextAreaTab(string tabPageName);

		void UpdateStickySettings(string displaySubTabName);
		void RecoverStickySettings ();
        void SetEnableEmbeddedWordTabPage(bool embeddedIsChecked);

		void Hide();
        void Show();
		Control Parent {get; set;}
	}

	public interface IReportingMethod
	{
		string Name { get;}
		string Description { get;}
		string HelpText {get;}
		bool CanStripVAChars {get;}
		bool CanSetDatabase {get;}
        bool CanSetSingleDictate { get; }
	}

	public delegate void DataSourceIndexChanged(object sender, DataSourceIndexChangedArgs args);

	public interface IPerformancePageViewModel
	{
		bool IsStationContainer{ get;}
		bool WebServicesCompression{ get; set;}

		List<ConfigListItem> PrefetchDispositionDataSource { get;}
		string PrefetchDisposition { set;}
		event DataSourceIndexChanged PrefetchDispositionChanged;
	}	

	public interface IUserConfigNavigatorController
	{
		Node SelectedNode { get;}
		object CurrentDataRow { get;}
	}

	public enum NavigatorTypes
	{
		UserTree,
		UserManagement,
		UserPreferences
	}

	public enum LRMapType
	{
		DisplayName,
		Description,
	}

	public enum LocationType
	{
		Search,
		Transmit
	}
}
