namespace ZenlaDex.TextArea.FormViewer.Plugins.StatePlugin
{
	using Quatenex.FentaRa.ConfigurableGui.Core;
    using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
    using ZenlaDex.Framework;
    using ZenlaDex.TextArea.FormViewer.Controls;
	
	/// <summary>
	/// State plugin for the name/value control.
    /// 
    /// Note! This plugin can only disable editing if allready enabled by Gui. it can not
    /// enable editing if Gui says that this control cannot be edited.
	/// </summary>
	public class NameValueStatePlugin: AbstractStatePlugin
	{
        private NameValueControl _wrappedNameValueControl = null;
        /// <summary>
        /// Permission name passed to the study authorization check; null, empty or whitespace means
        /// editing is never allowed.
        /// </summary>
        private string _permissionCheck = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="NameValueStatePlugin"/> class.
        /// </summary>
        /// <param name="wrapper">The wrapper.</param>
        public NameValueStatePlugin(IWrapper wrapper)
            :base(wrapper)
        {
            this._wrappedNameValueControl = (NameValueControl)wrapper.WrappedControl;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="NameValueStatePlugin"/> is editable.
        /// <para>Does nothing is editing is not allowed to the user in <see cref="EditingAllowed()"/>.</para>
        /// </summary>
        /// <value><c>true</c> if editable; otherwise, <c>false</c>.</value>
        public bool Editable
        {
            get
            {
                return this._wrappedNameValueControl.Editable;
            }
            set
            {
                // Enabling is gated by the permission check, but disabling always goes through, so
                // this setter can only narrow what the control allows.
                if (value)
                {
                    //only allow editing if the user is permitted
                    if (EditingAllowed())
                    {
                        this._wrappedNameValueControl.Editable = value;
                    }
                }
                else
                {
                    // Disabling needs no permission, so a read-only state can always be forced.
                    this._wrappedNameValueControl.Editable = false;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this control should check if the user has permissions
        /// to edit the control in current study or not.
        /// </summary>
        /// <value><c>true</c> if the control should check the permission; otherwise, <c>false</c>.</value>
        public string PermissionCheck
        {
            get
            {
                return this._permissionCheck;
            }
            set
            {
                this._permissionCheck = value;
            }
        }

        /// <summary>
        /// Sets the initial state on load of control.
        /// </summary>
        protected override void SetInitialState()
        {
            //make sure control cannot be editable when opening a report.
            if (!EditingAllowed())
            {
                // Only turns editing off; if editing is allowed the control keeps whatever state
                // the Gui gave it rather than being switched on here.
                this._wrappedNameValueControl.Editable = false;
            }
        }

        /// <summary>
        /// Returns a value indicating if reporting should checks if the current
        /// user should be allow to edit the control in the current study.
        /// </summary>
        /// <returns>
        /// <c>true</c> if editing is allowed, <c>false</c> if not.
        /// </returns>
        private bool EditingAllowed()
        {
            // Without task data or an open study there is nothing to authorize against, so editing
            // is refused.
            if (this.IsTaskDataSet && TaskData != null && TaskData.ShownStudyInfo != null)
            {
                ZenlaDex.Clinical.Data.GlobalStudyId globalStudyId = TaskData.ShownStudyInfo.GlobalStudyId;

                if (globalStudyId != null)
                {
                    // A whitespace-only permission counts as unset, e.g. "  " trims to "" and
                    // falls into the refusal branch.
                    if (PermissionCheck != null && PermissionCheck.Trim().ToString() != "")
                    {
                        return LoginSessionManager.IsAuthorizedForStudy(this.PermissionCheck, globalStudyId);
                    }
                    else
                    {
                        //always default to disallowing editing here when PermissionCheck is not set!
                        return false;
                    }
                }
            }
            // Reached when no study id is known; the default is to refuse editing.
            return false;
        }
    }
}
