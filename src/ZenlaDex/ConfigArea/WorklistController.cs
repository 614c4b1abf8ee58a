using System;
using System.Collections;

using log4net;

using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.ConfigArea.ServiceAgents;

namespace ZenlaDex.ConfigArea
{
	/* This class implements the controller technique.
	*  It uses its view (WorklistView) and model object (WorklistPreferences).
	*  This is the only class which has access to them.
	* 
	*  The controller should:
	*     - store and serialise a model object data model/object
	*     - sync what's in the UI with what's in the Model object
	*/
	public class WorklistController : BaseConfigController
	{
		/* '
		 * PRIVATE ATTRIBUTES
		 * '
		 */
		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName);
		private ThrowableCallWrapper callWrapper = new ThrowableCallWrapper();
		//Some attributes to attempt to define when the model is dirty and to aggregate		
		private bool isDirty;

		/* 
		 * PRIVATE AND MVC ATTRIBUTES
		 * 
		 * The combination of this.entityKey, this.behaviour and this.view cover the main areas of the model-view-controller
		 */

		//the actual model object (from a class in the model package)
		private WorklistBehaviour behaviour;
		//the view - as defined by a class in the view package
		private WorklistView view;
		//entity key, DN, of user or group
		private string entityKey;

		public event DelegateValidationFailed ValidationFailed;

		private ArrayList childDNs;
		public ArrayList ChildDNs
		{
			set { childDNs = value; }
			get { return childDNs; }
		}

		/* 
		 * PUBLIC METHODS
		 */
		public bool IsDirty
		{
			get { return isDirty; }
		}

		internal WorklistView View
		{
			get 
			{ 
				// Created lazily so Retrieve can use View before anything else touches it.
				if (view == null) 
					view = new WorklistView();

				return view;
			}
		}
		public string EntityKey
		{
			get { return entityKey; }
			set { entityKey = value; }
		}

		public override bool Initialize()
		{
			this.View.Parent = ComponentContainer;
			this.View.BehaviourUpdated += new WorklistView.BehaviourUpdatedHandler(view_BehaviourUpdated);
			this.View.ValidationFailed += new WorklistView.DelegateValidationFailed(View_ValidationFailed);
			return this.callWrapper.WrapCall(new DelegateViewInitialize(this.View.Initialize)) == ThrowableCallWrapperResult.Success;
		}

		public void Retrieve()
		{
			try
			{
				// The key check comes after the agent is built, so a missing EntityKey surfaces as
				// a ModelException with the load message, not as a raw exception.
				PreferencesAgent agent = new PreferencesAgent(PreferenceTypes.WorkListBehaviour);
				agent.LocationUri = ApplicationConfiguration.Current.GetUri("UserAdminWebService");
				if (EntityKey == null || EntityKey.Length == 0)
				{
					throw new Exception("EntityKey not set");
				}
				agent.GetPreferences(EntityKey, false);
				try
				{
					// A parse failure is logged and swallowed: behaviour becomes null and the view
					// still receives it, so callers see success with no settings loaded.
					this.behaviour = WorklistBehaviour.CreateFromXml(agent.PreferenceData);
				}
				catch (Exception ex)
				{
					this.behaviour = null;
					log.Debug("Retrieve()Unable to create worklistbehaviour object from " + agent.PreferenceData +
						"  Reason: " + ex.Message + ". This might occur if the user doesn't have any of the worklist items active.");
				}
				log.Debug("Retrieve()Behaviour created");
				this.isDirty = false;
			}
			catch (Exception ex)
			{
				log.Error("Retrieve()Unable to retrieve worklist behaviour settings for " + EntityKey + ".  Reason: " + ex.Message);
				throw new ModelException(LR.GetString("LR_MODEL_ERROR_LOAD_GUI_MESSAGE"), ex);
			}

			// Pass the WorkListBehaviour to the view
			this.View.Behaviour = this.behaviour;

			// Refresh the UI (to load the values from the UI)
			this.callWrapper.WrapCall(new DelegateViewRefresh(this.View.Refresh));
		}

		public override bool ValidateAndSave()
		{
			bool canSave = true;

			// Uses the field, not View, so this throws if Retrieve or View was never called first.
			this.view.ValidateForm();

			// The result of CheckValidity alone decides saving; ValidateForm is called first so
			// the view can mark errors before being asked.
			canSave = this.view.CheckValidity();

			if (canSave)
			{
				// Save writes nothing unless an edit set isDirty, so a valid but unchanged form
				// returns true without a service call.
				this.Save();
			}

			return canSave && !this.isDirty;

		}

		public void ClearErrorProvider()
		{
			view.ResetErroredValues();
			view.ClearErrorProvider();

		}

		public void Clear()
		//this erases any preferences for this object
		{

			string worklistXml = "";

			if (behaviour != null)
			{
				worklistXml = behaviour.ToXml();
			}

			try
			{
				PreferencesAgent agent = new PreferencesAgent(PreferenceTypes.WorkListBehaviour);
				agent.LocationUri = ApplicationConfiguration.Current.GetUri("UserAdminWebService");
				if (EntityKey == null || EntityKey.Length == 0)
				{
					throw new Exception("EntityKey not set");
				}
				agent.PreferenceData = worklistXml;

				log.Debug("Clear()Agent's data is " + agent.PreferenceData);
				// Clears this entry together with childDNs, which may be null if ChildDNs was
				// never set; isDirty is reset only on Success.
				if (this.callWrapper.WrapCall(new DelegateAgentClearPreferences(agent.ClearPreferences), this.EntityKey, this.childDNs) == ThrowableCallWrapperResult.Success)
				{
					this.isDirty = false;
				}
			}
			catch (Exception ex)
			{
				log.Error("Clear()Unable to clear worklist behaviour (" + worklistXml + ") settings for " + EntityKey + ".  Reason: " + ex.Message);
				throw new ModelException(LR.GetString("LR_VIEW_ERROR_CLEAR_GUI_MESSAGE"), ex);
			}

		}
		public void ClearAll()
		//this erases any preferences for this object
		{

			string worklistXml = "";

			if (behaviour != null)
			{
				worklistXml = behaviour.ToXml();
			}

			try
			{
				PreferencesAgent agent = new PreferencesAgent(PreferenceTypes.WorkListBehaviour);
				agent.LocationUri = ApplicationConfiguration.Current.GetUri("UserAdminWebService");
				if (EntityKey == null || EntityKey.Length == 0)
				{
					throw new Exception("EntityKey not set");
				}
				agent.PreferenceData = worklistXml;

				log.Debug("ClearAll()Agent's data is " + agent.PreferenceData);
				// Same as Clear but through ClearAllPreferences; the current behaviour XML is
				// still attached as PreferenceData.
				if (this.callWrapper.WrapCall(new DelegateAgentClearPreferences(agent.ClearAllPreferences), this.EntityKey, this.childDNs) == ThrowableCallWrapperResult.Success)
				{
					this.isDirty = false;
				}
			}
			catch (Exception ex)
			{
				log.Error("ClearAll()Unable to clear worklist behaviour (" + worklistXml + ") settings for " + EntityKey + ".  Reason: " + ex.Message);
				throw new ModelException(LR.GetString("LR_VIEW_ERROR_CLEAR_GUI_MESSAGE"), ex);
			}

		}

		/// <summary>
		/// Reloads from the service, overwriting local edits and resetting isDirty.
		/// </summary>
		public override void DiscardChanges()
		{
			this.Retrieve();
		}
		//the rest of the methods are private

		/* '
		 * PRIVATE METHODS
		 * '
		 */

		private void Save()
		{
			// Serialised before the try block so the catch can log the payload; a null behaviour
			// is sent as an empty string.
			string worklistXml = "";

			if (behaviour != null)
			{
				worklistXml = behaviour.ToXml();
			}

			try
			{
				if (this.isDirty)
				{
					PreferencesAgent agent = new PreferencesAgent(PreferenceTypes.WorkListBehaviour);
					agent.LocationUri = ApplicationConfiguration.Current.GetUri("UserAdminWebService");
					if (EntityKey == null || EntityKey.Length == 0)
					{
						throw new Exception("EntityKey not set");
					}
					agent.PreferenceData = worklistXml;

					log.Debug("Save()Agent's data is " + agent.PreferenceData);
					// Failures reported through the wrapper leave isDirty set and skip the tree
					// refresh without throwing; only exceptions escaping it reach the catch.
					if (this.callWrapper.WrapCall(new DelegateAgentSetPreferences(agent.SetPreferences), this.EntityKey, this.childDNs) == ThrowableCallWrapperResult.Success)
					{
						this.isDirty = false;
						// Refreshes the preferences tree only after the server accepted the write.
						PreferenceConfigController.RequestTreeRefresh();
					}
				}
			}
			catch (Exception ex)
			{
				log.Error("Save()Unable to save worklist behaviour (" + worklistXml + ") settings for " + EntityKey + ".  Reason: " + ex.Message);
				throw new ModelException(LR.GetString("LR_MODEL_ERROR_SAVE_GUI_MESSAGE"), ex);
			}
		}


		//Event handlers from the view which call controller operations
		private void view_BehaviourUpdated(object sender, WorklistBehaviour behaviour, EventArgs args)
		{
			// The view hands over its whole edited object, replacing the model rather than merging
			// into it.
			this.behaviour = behaviour;
			this.isDirty = true;
		}
		private void View_ValidationFailed(object sender, string reason, string preferenceName)
		{
			// Copied to a local so a handler unsubscribing between the null check and the call
			// cannot cause a null invocation.
			DelegateValidationFailed listeners = (DelegateValidationFailed)this.ValidationFailed;
			if (listeners != null)
			{
				listeners(sender, reason, preferenceName);
			}
		}


		//delegate declarations
		private delegate void DelegateAgentClearPreferences(string entityKey, System.Collections.ArrayList childDNs);
		public delegate void DelegateValidationFailed(object sender, string reason, string preferenceName);
		private delegate bool DelegateViewInitialize();
		private delegate void DelegateAgentSetPreferences(string entityKey, System.Collections.ArrayList childDNs);
		private delegate void DelegateViewRefresh();
	}
}
