/*
 * Layout manager that ties a wrapper's preferred size to its wrapped control. Defaults set the
 * control's width from the preferred width and take the preferred height from the control's
 * current height. A later height change of the control updates the preferred height and triggers a
 * relayout of the parent wrapper.
 */
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;

namespace  ZenlaDex.TextArea.FormViewer.LayoutManager
{
	/// <summary>
	/// the control layout manager handles the preferred height of the control
	/// </summary>
	public class  ControlLayoutManager : Quatenex.FentaRa.ConfigurableGui.LayoutManager.AbstractLayoutManager
	{
		/// <summary>
		/// Height last reported as preferred, used to tell a real height change from other resizes.
		/// </summary>
		private int _prevPreferedHeight;

		public ControlLayoutManager(IWrapper wrapper) : base(wrapper)	{ }
	
		protected override void Initialize()
		{
		}

		protected override void SetDefaultValues()
		{ 
			_wrapper.WrappedControl.Width = _wrapper.PreferredWidth;
			_wrapper.PreferredHeight =_wrapper.WrappedControl.Height;			
		}

		protected override void Reset()
		{			
		}

		protected override void RecalculateLayout() 
		{	
			_wrapper.PreferredHeight = _wrapper.WrappedControl.Height;
			_prevPreferedHeight = _wrapper.WrappedControl.Height;
		}

		protected override void WrappedControlResized() 
		{
			// Only a height change propagates, e.g. 20 to 24 triggers one parent relayout, while a
			// width-only resize triggers none.
			if (_wrapper.WrappedControl.Height != _prevPreferedHeight)
			{
				_wrapper.PreferredHeight = _wrapper.WrappedControl.Height;
				_prevPreferedHeight = _wrapper.WrappedControl.Height;
				_wrapper.ParentWrapper.RecalculateLayout();
			}
		}

		protected override bool IsLayoutingNecessary() 
		{
			return false;
		}

	}
}
