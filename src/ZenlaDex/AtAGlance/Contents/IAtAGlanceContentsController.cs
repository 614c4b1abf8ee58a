using System.Windows.Forms;

namespace ZenlaDex.AtAGlance.Contents
{
    /// <summary>
    /// Purpose:	the controller presents and controls the AtAGlanceContentsView
    /// </summary>
    public interface IAtAGlanceContentsController
    {

        /// <summary>
        /// Rich text for the message section, built from the loaded messages.
        /// </summary>
        string ContentsRtf
        {
            get;
        }

        /// <summary>
        /// Set when there are messages to show; the panel can use it to open the message section.
        /// </summary>
        bool MessagesToShow { get; }




        #region Architecture Component properties

        /// <summary>
        /// Get or set the component container
        /// </summary>
        Control ComponentContainer
        {
            // Container the contents view is placed into; set it before Initialize.
            get;
            set;
        }

        #endregion Architecture Component properties

        #region Architecture Component Methods
        
        /// <summary>
        /// Initialize the component and make it ready to run
        /// </summary>
        /// <returns>true if we can live without portfolio</returns>        
        bool Initialize();

        /// <summary>
        /// Clean up component resources
        /// </summary>
        void ShutDown();

        
        #endregion Architecture Component Methods
    }
}
