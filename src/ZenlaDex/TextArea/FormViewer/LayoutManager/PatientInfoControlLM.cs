/*
 * Lays out a patient info control by keeping the wrapper's preferred width equal to the control's
 * actual width and the control's height equal to the preferred height. Width changes are passed
 * upward so the parent wrapper can lay out again.
 */
using Quatenex.FentaRa.ConfigurableGui.LayoutManager;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;

namespace ZenlaDex.TextArea.FormViewer.LayoutManager
{
	public class PatientInfoControlLM: AbstractLayoutManager
	{
        /// <summary>
        /// Holds the last width copied into the preferred width, so a real width change can be told
        /// apart from other resizes.
        /// </summary>
        private int _prevPreferedWidth;

        public PatientInfoControlLM(IWrapper wrapper)
            : base(wrapper)
		{
		}	
				
		protected override void Initialize()
		{
		}

        protected override void SetDefaultValues()
        {
            _wrapper.WrappedControl.Height = _wrapper.PreferredHeight;
            _wrapper.PreferredWidth = _wrapper.WrappedControl.Width;
        }
        
        protected override void Reset()
		{
        }

        protected override void RecalculateLayout()
		{			
            _wrapper.PreferredWidth = _wrapper.WrappedControl.Width;
            this._prevPreferedWidth = _wrapper.WrappedControl.Width;
		}

        protected override void WrappedControlResized()
        {
            // A resize that leaves the width unchanged, such as a height-only change, triggers no
            // parent recalculation.
            if (_wrapper.WrappedControl.Width != this._prevPreferedWidth)
            {
                this._wrapper.PreferredWidth = _wrapper.WrappedControl.Width;
                this._prevPreferedWidth = _wrapper.WrappedControl.Width;
                _wrapper.ParentWrapper.RecalculateLayout();
            }
        }

        protected override bool IsLayoutingNecessary()
        {
            return false;
        }
    }
}
