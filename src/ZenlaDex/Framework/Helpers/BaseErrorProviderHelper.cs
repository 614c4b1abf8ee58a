/*
 * Static helpers that attach an ErrorProvider to a container with the validation icon, clear every
 * error text in a control tree, and report whether any control in that tree carries an error. Both
 * walks recurse depth-first over copies of each Controls collection. Controls with
 * CausesValidation off, or whose parent is a TabControl, are not read themselves, but their
 * children still are. A null provider or control counts as valid and is skipped with a debug log.
 */
using System.Windows.Forms;
using System.Drawing;

using ZenlaDex.GraphicsResources;
using log4net;

namespace ZenlaDex.Framework.Helpers
{
	public class BaseErrorProviderHelper
	{
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Framework.Helpers.BaseErrorProviderHelper");

		public static void SetupErrorProvider(ErrorProvider errProvider, ContainerControl containerControl)
		{
			// The provider keeps its own icon when this resource is not found.
			Icon errorIcon = ImpaxGraphics.GetIcon("ICON_ValidationError.ico");
			if (errorIcon != null) errProvider.Icon = errorIcon;
			errProvider.ContainerControl = containerControl;
		}


		public static void ClearErrorProvider(ErrorProvider errProvider, ContainerControl containerControl)
		{
			foreach (Control control in new System.Collections.ArrayList(containerControl.Controls))
			{
				ClearErrorProviderHelper(errProvider, control);
			}
		}

		/// <summary>
		/// Stops at the first top-level control whose tree holds an error; true means no error was
		/// found anywhere.
		/// </summary>
		public static bool CheckValidity(ErrorProvider errProvider, ContainerControl containerControl)
		{
			bool isOk = true;
			
			// A copy: under Mono the error provider adds its icon control beside each control it is asked about.
			foreach (Control control in new System.Collections.ArrayList(containerControl.Controls))
			{
				if (!CheckValidityHelper(errProvider, control))
				{
					isOk = false;
					break;
				}
			}

			return(isOk);
		}

		private static void ClearErrorProviderHelper(ErrorProvider errProvider, Control container)
		{
			if(errProvider == null)
			{
				log.Debug("ClearErrorProviderHelper(): errProvider not initialized, nothing to do.");
				return;
			}
			if(container == null)
			{
				log.Debug("ClearErrorProviderHelper(): container is null, returning immediately");
				return;
			}

			// Only controls that currently hold error text are reset to an empty string; their
			// children are cleared either way.
			if(container.CausesValidation && !(container.Parent is TabControl) && errProvider.GetError(container).Length > 0)
			{
				log.Debug("ClearErrorProviderHelper(): clearing control '" + container.Name + "' from error provider.");
				errProvider.SetError(container, "");
			}

			foreach (Control control in new System.Collections.ArrayList(container.Controls))
			{
				ClearErrorProviderHelper(errProvider, control);
			}
		}

        /// <summary>
        /// Returns false at the first error, without descending into the control that holds it.
        /// Otherwise every child tree is checked until one fails, and a control with no children
        /// yields true.
        /// </summary>
        private static bool CheckValidityHelper(ErrorProvider errProvider, Control container)
		{
		    bool isOk = true;
		    if (errProvider == null)
		    {
                log.Debug("CheckValidityHelper(): errProvider not initialized, validating true.");
                isOk = true;
            }
			else if(container == null)
			{
				log.Debug("CheckValidityHelper(): container is null, returning immediately");
				isOk = true;
			}
            // A tab page is not asked: under Mono the error provider puts its icon in the page's parent, and a tab control takes only pages.
            else if (container.CausesValidation && !(container.Parent is TabControl) && errProvider.GetError(container).Length > 0)
			{
				log.Debug("CheckValidityHelper(): error found for control '" + container.Name + "'");
                isOk = false;
			}
            else
			{
				foreach (Control control in new System.Collections.ArrayList(container.Controls))
				{
					log.Debug("CheckValidityHelper(): validating control '" + control.Name + "'");

	                if (!CheckValidityHelper(errProvider, control))
	                {
	                    isOk = false;
	                    break;
	                }
				}
			}

		    return (isOk);
		}
	}
}
