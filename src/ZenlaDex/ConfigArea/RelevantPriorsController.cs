/*
 * Pairs a RelevantPriorsModel with a RelevantPriorsView and runs their operations through one
 * ThrowableCallWrapper. Initialize creates the model from the current entityID, builds the view on
 * it and places it in ComponentContainer, so the other members need it to run first. Save, Clear
 * and ClearAll hand the childDNs list to the matching view method. Failures outside the wrapper
 * are logged and rethrown as a ModelException carrying a localized message and the original
 * exception.
 */
using System;
using System.Collections;
using System.Text;

using log4net;

using ZenlaDex.Security;
using ZenlaDex.Framework;

namespace ZenlaDex.ConfigArea
{
	public class RelevantPriorsController : BaseConfigController
	{
		private ThrowableCallWrapper callWrapper = new ThrowableCallWrapper();
		private RelevantPriorsView view;
		private RelevantPriorsModel model;
		private string entityID;
		private ArrayList childDNs;

		public bool IsDirty { get { return view.IsDirty; } }

		#region Properites

		public object CurrentDataRow
		{
			set
			{
				model.CurrentDataRow = value;
			}
		}

		public string EntityID 
		{ 
			set 
			{ 
				entityID = value;
				model.EntityID = value;
			}
			get 
			{ 
				return entityID; 
			} 
		}

		#endregion

		#region Public methods

		public override bool Initialize()
		{
			model = new RelevantPriorsModel(entityID);
			view = new RelevantPriorsView(model);
			view.Parent = ComponentContainer;
			// The result is true only when the wrapper reports Success.
			return callWrapper.WrapCall(new DelegateViewInitialize(view.Initialize)) == ThrowableCallWrapperResult.Success;
		}

		public void Retrieve()
		{
			if( model == null )
			{
				throw new NullReferenceException("Model not specified for the controller");
			}

			// The wrapper's result is not checked.
			callWrapper.WrapCall(new DelegateModelRetrieve(model.Retrieve));
		}

		public override void HideView()
		{
			if( !Object.Equals(view, null) )
			{
				view.Hide();
			}
		}

		public override void ShowView()
		{
			if( ! Object.Equals( view, null ) )
			{
				view.Show();
			}
		}

		public override bool ValidateAndSave()
		{
			// Save runs only after the view's checks pass; an invalid view returns false without
			// saving.
			bool isValid = view.CheckValidity();

			if( isValid )
			{
				// A failed save (Save returns false, or the wrapper reports a failure) returns false
				// as well, so the caller does not take the settings as saved.
				isValid = callWrapper.WrapCall(new DelegateControllerSave(this.Save)) == ThrowableCallWrapperResult.Success
					&& (bool)callWrapper.WrapCallReturnObject;
			}

			return isValid;
		}

		public void ClearErrorProvider()
		{
			view.ClearErrorProvider();
		}

		public void Clear()
		{
			try
			{
				if( view == null )
				{
					throw new NullReferenceException("View has not been specified for the controller.");
				}

				// childDNs is passed as-is, so a null list reaches the view unchanged.
				callWrapper.WrapCall(new DelegateModelClear(view.Clear),
				                     new object[]{childDNs});
			}
			catch (Exception e)
			{
				log.Error("Unable to clear relevant priors settings.  Reason: " + e.Message);
				throw new ModelException(LanguageResources.LR.GetString("LR_MODEL_ERROR_SAVE_GUI_MESSAGE"), e);
			}
		}

		public void ClearAll()
		{
			try
			{
				if( view == null )
				{
					throw new NullReferenceException("View has not been specified for the controller.");
				}

				callWrapper.WrapCall(new DelegateModelClear(view.ClearAll),
				                     new object[]{childDNs});
			}
			catch (Exception e)
			{
				log.Error("Unable to clear all settings.  Reason: " + e.Message);
				throw new ModelException(LanguageResources.LR.GetString("LR_MODEL_ERROR_SAVE_GUI_MESSAGE"), e);
			}
		}

		public ArrayList ChildDNs
		{
			get {return childDNs;}
			set {childDNs = value;}
		}

		/// <summary>
		/// Nothing is reloaded when the view has no unsaved edits.
		/// </summary>
		public override void DiscardChanges()
		{
			if( IsDirty )
			{
				this.Retrieve();
			}
		}

		#endregion

		#region Private methods
		/// <summary>
		/// Returns false when the wrapped view save fails. The ModelException thrown for a missing
		/// view is caught by the wrapper in ValidateAndSave, which then returns false.
		/// </summary>
		private bool Save()
		{
			bool retVal = true;

			try
			{
				if( view == null )
				{
					throw new NullReferenceException("View has not been specified for the controller.");
				}

				ThrowableCallWrapperResult result =
					callWrapper.WrapCall(new DelegateModelSave(view.Save),
					                     new object[]{childDNs});

				if( result != ThrowableCallWrapperResult.Success )
				{
					retVal = false;
				}
			}
			catch (Exception ex)
			{
				log.Error("Unable to save relevant priors settings.  Reason: " + ex.Message);
				throw new ModelException(LanguageResources.LR.GetString("LR_MODEL_ERROR_SAVE_GUI_MESSAGE"), ex);
			}

			return retVal;
		}

		#endregion

		#region Constructor

		public RelevantPriorsController()
		{
		}

		#endregion
		#region Delegates

		private delegate bool DelegateControllerSave();

		private delegate bool DelegateViewInitialize();

		private delegate void DelegateModelClear(ArrayList childDNs);
		private delegate void DelegateModelRetrieve();
		private delegate void DelegateModelSave(ArrayList childDNs);
		private delegate bool DelegateModelInitialize();

		#endregion

		#region Data members

		private static readonly ILog log =
			LogManager.GetLogger("ZenlaDex.ConfigArea.RelevantPriorsController");

		#endregion

	}
}
