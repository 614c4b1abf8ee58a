using System;
using System.Windows.Forms;



using ZenlaDex.Framework;
using ZenlaDex.Web.Services;
using ZenlaDex.LanguageResources;
using System.Resources;
using System.Security.Authentication;
using System.Xml.Serialization;
using WorklistPriorityGroupingRule = ZenlaDex.Pacs.Data.WorklistPriorityGroupingRule;
namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// This is the base for config controllers. Every virtual member is a no-op default that
	/// subclasses override as needed.
	/// </summary>
	public class BaseConfigController : BaseController
	{
		protected BaseConfigController() : base()
		{}

		protected BaseConfigController(IEventAggregator eventAggregator, params IControllerUser[] modelAndViews)
		: base(eventAggregator, modelAndViews)
		{}

		/// <summary>
		/// Control parent container on the user control (e.g. tabpage, splitterpanel)
		/// </summary>
		public Control ComponentContainer
		{
			get;
			set;
		}
		public Uri AdminServiceUrl
		{
			get;
			set;
		}

		public Uri StationServiceUrl
		{
			get;
			set;
		}

		public Uri AdminConfigServiceUrl
		{
			get;
			set;
		}

		public Uri UserServiceUrl
		{
			get;
			set;
		}

		/// <summary>
		/// By default the setter is ignored and the position always reads 0.
		/// </summary>
		public virtual int SplitterPosition
		{
		    get { return 0; }
		    set { }
		}

		/// <summary>
		/// Shows the view created by this controller.
		/// </summary>
		public virtual void ShowView()
		{
		}

		/// <summary>
		/// Hides the view created by this controller.
		/// </summary>
		public virtual void HideView()
		{
		}

		/// <summary>
		/// Refreshes the content of the controlled view.
		/// </summary>
		public virtual void RefreshViewContent()
		{
		}

		/// <summary>
		/// Validates the content of the entry fields.
		/// It then saves the new values.
		/// </summary>
		/// <returns></returns>
		public virtual bool ValidateAndSave()
		{
			// The default reports success without validating anything, so a controller that does
			// not override this never blocks a save.
			return true;
		}

		public virtual void DiscardChanges()
		{

		}
	}
}
