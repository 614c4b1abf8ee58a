using System;
using System.Collections;

using ZenlaDex;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Scripting;


namespace ZenlaDex.Scripting.Config
{
	/// <summary>
	/// Model for the scripting GUI.  Stores a pair consisting of a scriptname and the
	/// associated script.
	/// </summary>
	public class ScriptConfigModel : BaseModel
	{
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		private ScriptButton scriptValues;
		private ArrayList compilerErrors;

		private ScriptController scriptController;

		/// <summary>
		/// Object that will execute the WorkListContainerController's registered script
		/// action; that must be the currently active controller, of course.
		/// </summary>
		private object					workListContainerControllerScriptImplementor;

		/// <summary>
		/// Object that will execute the DisplayController's registered script action;
		/// that must be the currently active controller, of course.
		/// </summary>
		private object					displayControllerScriptImplementor;

		/// <summary>
		/// Object that will execute the DictationController's registered script action;
		/// that must be the currently active controller, of course.
		/// </summary>
		private object					dictationControllerScriptImplementor;

		/// <summary>
		/// Object that will execute the ApplicationController's registered script action;
		/// that must be the currently active controller, of course.
		/// </summary>
		private object					applicationControllerScriptImplementor;

		#region DataModifiedEventHandler

		public event DataModifiedEventHandler DataModified;

		/// <param name="sb">Script button</param>
		public delegate void DataModifiedEventHandler(
			object sender,
			ScriptButton sb
			);

		#endregion

		#region InvalidDataEventHandler

		public event InvalidDataEventHandler InvalidData;

		/// <param name="reason">String describing the reason the form data is invalid</param>
		public delegate void InvalidDataEventHandler(
			object sender,
			string reason
			);

		#endregion

		public ScriptConfigModel()
		{
			compilerErrors		= null;

			// Setup the script button:
			this.scriptValues				= new ScriptButton();
			// Empty strings, not nulls, so a new model fails ValidateData on the script check and
			// not on a null reference.
			this.scriptValues.Script		= "";
			this.scriptValues.ScriptName	= "";
			this.scriptValues.DisplayText	= "";
			this.scriptValues.ToolTip		= "";
			this.scriptValues.ScriptDN		= "";
		}

		/// <summary>
		/// Passing null gives a model whose Compile and ValidateData throw NullReferenceException.
		/// </summary>
		public ScriptConfigModel(ScriptButton scriptButton)
		{
			compilerErrors	= null;
			this.ScriptValues = scriptButton;

		} // !ScriptConfigModel(ScriptButton scriptButton)

		//
		// Properties
		//

		public ScriptButton ScriptValues
		{
			get{return scriptValues;}
			// Every assignment raises DataModified, even when the same button is assigned again.
			set
			{
				scriptValues = value;
				if (DataModified != null)
					DataModified(this, scriptValues);
			}
		}

		/// <summary>
		/// Object that will execute the registered script action; that goal must be the
		/// currently active controller, of course.
		/// </summary>
		public object WorkListContainerControllerScriptImplementor
		{
			get{return workListContainerControllerScriptImplementor;}
			set{workListContainerControllerScriptImplementor = value;}
		} // !WorkListContainerControllerScriptImplementor

		/// <summary>
		/// Object that will execute the registered script action; that goal must be the
		/// currently active controller, of course.
		/// </summary>
		public object DisplayControllerScriptImplementor
		{
			get{return displayControllerScriptImplementor;}
			set{displayControllerScriptImplementor = value;}
		} // !DisplayControllerScriptImplementor

		/// <summary>
		/// Object that will execute the registered script action; that goal must be the
		/// currently active controller, of course.
		/// </summary>
		public object DictationControllerScriptImplementor
		{
			get{return dictationControllerScriptImplementor;}
			set{dictationControllerScriptImplementor = value;}
		} // !DictationControllerScriptImplementor

		/// <summary>
		/// Object that will execute the ApplicationController's registered script action; that
		/// goal must be the currently active controller, of course.
		/// </summary>
		public object ApplicationControllerScriptImplementor
		{
			get{return applicationControllerScriptImplementor;}
			set{applicationControllerScriptImplementor = value;}
		} // !ApplicationControllerScriptImplementor

		//
		// Methods
		//

		/// <summary>
		/// Compiles the script stored in ScriptValues.Script.
		/// Any errors will be returned in the ArrayList.
		/// </summary>
		public ArrayList Compile()
		{
			return Compile(scriptValues.Script);

		} // !Compile()

	/// <summary>
	/// Compiles the given script.
	/// Any errors will be returned in the ArrayList.
	/// </summary>
	public ArrayList Compile(string script)
	{
		// An empty or null script has nothing to compile, so no errors are reported for it.
		if (script == null || script.Length == 0)
			return null;

		SetupScripting(script);

		// Clear previous errors
		this.compilerErrors	= null;

		// Start the compiler.
		scriptController.RunScript(true);

		// Stays null unless OnCompileErrors ran during RunScript, so callers must treat null as no
		// errors reported.
		return this.compilerErrors;

	} // !Compile(string script)



		#region Initialize()

		/// <summary>
		/// Loads model with initial values and notifies observer that its time to paint.
		/// </summary>
		public bool Initialize()
		{
			RefreshViews();
			return true;
		}// !Initialize()

		#endregion
		#region RefreshViews()

		/// <summary>
		/// Notifies views that model has changed.
		/// </summary>
		public void RefreshViews()
		{
			if (DataModified != null)
				DataModified(this, scriptValues);
		}// !RefreshViews()

		#endregion

		#region UpdateData()

		/// <summary>
		/// Called by view after user presses Ok button.
		/// If the new data is invalid, the previous contents are restored and the 'InvalidData'
		/// event is raised with the reason.
		/// </summary>
		/// <param name="sb">ScriptButton object</param>
		/// <returns>True if data was valid</returns>
		public bool UpdateData(ScriptButton sb)
		{
			ScriptButton oldValue;
			string		res;
			bool		returnvalue;

			// Save old contents in case validation fails
			oldValue		= (ScriptButton) this.scriptValues.Clone();

			// Set new contents
            this.ScriptValues = sb;

			// Validate form data
			res = ValidateData();
			// ValidateData returns an empty string only when every check passed.
			if (res.Length == 0)
			{
				// Success				
				returnvalue		= true;
			}
			else
			{
				// Validation failed - restore previous contents
				this.scriptValues	= oldValue;

				// Notify event receiver (view)
				if (this.InvalidData != null)
					this.InvalidData(this, res);

				returnvalue		= false;
			}

			return returnvalue;
			
		}// !UpdateData()


		#endregion

		#region ValidateData()

		/// <summary>
		/// Check if the user has entered valid data - (is the script null for example)
		/// </summary>
		/// <returns>Any error codes returned in string</returns>
		public string ValidateData()
		{
			string result	= "";

			// Checks stop at the first failure, so only one reason is ever reported, in the order
			// script, name, display text.
			if ((this.scriptValues.Script == null) ||
				(this.scriptValues.Script.Length <= 0))
			{
				log.Debug("ValidateData():  Script had 0 length");
				result = LR.GetString("LR_NO_SCRIPT_SPECIFIED");
			}
			else if ((this.scriptValues.ScriptName == null) ||
				(this.scriptValues.ScriptName.Length <= 0))
			{
				result = LR.GetString("LR_NO_WIZARD_NAME");
				log.Debug("ValidateData(): Script name had 0 length");
			}
			else if ((this.scriptValues.DisplayText == null) ||
				(this.scriptValues.DisplayText.Length <= 0))
			{
				result = LR.GetString("LR_NO_DISPLAY_TEXT_SPECIFIED");
				log.Debug("ValidateData(): Display text had 0 length");
			}

			return result;

		}// !ValidateData()

		#endregion
		#region OnDataModified()

		/// <summary>
		/// Called by the view when a user has changed data to refresh all other views.
		/// </summary>
		public void OnDataModified(
			Object sender,
			ScriptButton button
			)
		{
			this.scriptValues	= button;

			// Notify event receiver (view)
			if (this.DataModified != null)
				this.DataModified(this, this.scriptValues);

		}// !OnDataModified()

		#endregion


		#region Private helper methods

		private void SetupScripting(string script)
		{
			// If no script is passed, there is nothing to set up.
			if (script == null || script.Length == 0)
				return;

			// A new controller is made on every compile; the previous one keeps its subscription
			// to OnCompileErrors.
			scriptController				= new ScriptController();
			scriptController.compileErrorsEvent += new ScriptController.CompileErrorsEvent(this.OnCompileErrors);
			// Setup the script controller:
			scriptController.Script = script;

			((BaseController) scriptController).Initialize();

		}// !SetupScripting()

		private void OnCompileErrors(
			object sender,
			ArrayList errors
			)
		{
			// Keeps the list instance the controller passes in, without copying it.
			this.compilerErrors = errors;
		}// !OnCompileErrors()

		#endregion
	}
}
