/*
 * Gives quality-control views the shared base component behaviour and sets every instance's
 * background to the light worklist colour at construction.
 */
using System.Windows.Forms;

using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

using log4net;

namespace ZenlaDex.QC
{
    public class BaseQCControl : BaseComponentView
    {
        #region Constructors

        /// <summary>
        /// Constructor for BaseQCControl
        /// </summary>
        public BaseQCControl()
            :base()
        {
            this.BackColor = GuiColors.WorklistLightBackground;
        }

        #endregion // Constructors
    }
}
