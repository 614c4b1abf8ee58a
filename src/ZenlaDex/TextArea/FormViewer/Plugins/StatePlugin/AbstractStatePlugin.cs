/*
 * Base for plugins that set a wrapped control's enabled state from task data. Assigning TaskData
 * records that it was set and calls the subclass's SetInitialState at once, so the state is
 * recomputed on every assignment. It also registers EDITABLE (bool) and PERMISSIONCHECK (string)
 * with the names Editable and PermissionCheck, which a subclass backs with properties of those
 * names.
 */
using System.Windows.Forms;
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;

namespace ZenlaDex.TextArea.FormViewer.Plugins.StatePlugin
{
	/// <summary>
	/// Summary description for AbstractStatePlugin.
	/// </summary>
	public abstract class AbstractStatePlugin : AbstractPlugin
	{
		private TaskData _taskData = null;

		private bool _taskDataSet = false;
		public bool IsTaskDataSet
		{
			get
			{
				return _taskDataSet;
			}
		}

		public TaskData TaskData
		{
			get
			{
				return _taskData;
			}
			set
			{
				_taskData = value;
				// Set even when the assigned value is null, so IsTaskDataSet only tells whether
				// the setter has run.
				_taskDataSet = true;
				SetInitialState();
			}
		}
      /// <summary>
      /// Implements interface member of AbstractPlugin.
      /// </summary>
		public override void Initialize()
		{
		}

      /// <summary>
      /// Implements interface member of AbstractPlugin.
      /// </summary>
		public override void RemoveEventHandlers()
		{
		}

		protected abstract void SetInitialState();

      public AbstractStatePlugin(IWrapper wrapper) : base(wrapper)
      {
      }

      protected override void AddSupportedMembers()
      {
         Handles("EDITABLE", "Editable", typeof(bool));
		 Handles("PERMISSIONCHECK", "PermissionCheck", typeof(string));
      }
	}
}
