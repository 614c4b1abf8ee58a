/*
 * Holds a wrapper's preferred position and size, pushes width and height straight onto the wrapper
 * control, and moves the children of a composed wrapper to their preferred positions. The wrapper
 * drives it: InitializeLayoutManager hooks the wrapped control's Resize before the subclass setup,
 * ResetLayoutManager unhooks it, and RecalculateLayoutOfWrapper computes the values and then
 * places the children. Subclasses fill in the template methods. A nesting counter shared by
 * CancelLayouting, ContinueLayouting and DoLayout holds placement back until every cancel has been
 * matched.
 */
using System;
using System.Drawing;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;

namespace Quatenex.FentaRa.ConfigurableGui.LayoutManager
{
	/// <summary>
	/// Lays out one wrapper: keeps the position and size the wrapper would like to have, gives the
	/// wrapper control that size, and places the child wrappers of a composed wrapper. Subclasses
	/// say how the preferred values follow from the wrapped control and the children.
	/// Layout passes can be held back with CancelLayouting / ContinueLayouting.
	/// </summary>
	public abstract class AbstractLayoutManager
	{
		protected IWrapper _wrapper;

		private int _preferredXPosition;
		private int _preferredYPosition;
		private int _preferredWidth;
		private int _preferredHeight;
		/// <summary>
		/// Number of unmatched CancelLayouting calls; DoLayout does nothing while it is above zero.
		/// </summary>
		private int _layoutCounter;
		/// <summary>
		/// Kept in a field so that the handler added in InitializeLayoutManager is the same one
		/// removed in ResetLayoutManager.
		/// </summary>
		private EventHandler _wrappedControlResizeHandler;

		public event EventHandler PreferredSizeChanged;
		public event EventHandler PreferredHeightChanged;
		public event EventHandler PreferredWidthChanged;
		public event EventHandler PreferredLocationChanged;
		public event EventHandler PreferredXPositionChanged;
		public event EventHandler PreferredYPositionChanged;

		protected AbstractLayoutManager(IWrapper wrapper)
		{
			_wrapper = wrapper;
			_wrappedControlResizeHandler = new EventHandler(OnWrappedControlResize);
		}

		#region Template methods

		protected abstract void Initialize();
		protected abstract void SetDefaultValues();
		protected abstract void Reset();
		protected abstract void RecalculateLayout();
		protected abstract void WrappedControlResized();
		protected abstract bool IsLayoutingNecessary();

		/// <summary>
		/// Moves the child wrappers of a composed wrapper to their preferred locations.
		/// </summary>
		protected virtual void SetLocations()
		{
			IComposedWrapper composedWrapper = _wrapper as IComposedWrapper;
			if (composedWrapper == null)
			{
				return;
			}
			foreach (IWrapper childWrapper in composedWrapper.ChildWrappers)
			{
				// Uses the child's preferred values, not its current location, so those values
				// must be set before this runs.
				childWrapper.WrapperControl.Location = new Point(childWrapper.PreferredXPosition, childWrapper.PreferredYPosition);
			}
		}

		protected virtual void OnPreferredWidthChanged()
		{
		}

		protected virtual void OnPreferredHeightChanged()
		{
		}

		protected virtual void OnPreferredXPositionChanged()
		{
		}

		protected virtual void OnPreferredYPositionChanged()
		{
		}

		#endregion

		#region Called by the wrapper

		internal void InitializeLayoutManager()
		{
			// Starts unheld, so a counter left over from an earlier use does not block layout.
			_layoutCounter = 0;
			_wrapper.WrappedControl.Resize += _wrappedControlResizeHandler;
			Initialize();
		}

		internal void ResetLayoutManager()
		{
			_wrapper.WrappedControl.Resize -= _wrappedControlResizeHandler;
			Reset();
		}

		internal void SetLayoutDefaultValues()
		{
			SetDefaultValues();
		}

		internal void RecalculateLayoutOfWrapper()
		{
			RecalculateLayout();
			// The subclass computes the preferred values first; placement then runs with them,
			// subject to the counter.
			DoLayout();
		}

		#endregion

		#region Layouting

		public void CancelLayouting()
		{
			_layoutCounter++;
		}

		public void ContinueLayouting()
		{
			// The counter never goes below zero. After two CancelLayouting calls it is 2: the
			// first ContinueLayouting makes it 1 and lays nothing out, and the second makes it 0
			// and runs DoLayout. A further call leaves it at 0 and lays out again.
			if (_layoutCounter > 0)
			{
				_layoutCounter--;
			}
			if (_layoutCounter == 0)
			{
				DoLayout();
			}
		}

		public void ResetLayoutCounter()
		{
			_layoutCounter = 0;
		}

		/// <summary>
		/// Places the children, unless layouting is held back or not needed; children lay out their
		/// own children afterwards.
		/// </summary>
		public void DoLayout()
		{
			if (_layoutCounter > 0)
			{
				return;
			}
			if (IsLayoutingNecessary())
			{
				SetLocations();
			}
			// Runs whether or not SetLocations ran, so each child still applies its own counter
			// and its own check.
			IComposedWrapper composedWrapper = _wrapper as IComposedWrapper;
			if (composedWrapper != null)
			{
				foreach (IWrapper childWrapper in composedWrapper.ChildWrappers)
				{
					childWrapper.DoLayout();
				}
			}
		}

		#endregion

		#region Preferred values

		[Obsolete("Use PreferredXPosition and PreferredYPosition")]
		public Point PreferredLocation
		{
			get { return new Point(_preferredXPosition, _preferredYPosition); }
			set
			{
				// For an equal point nothing changes and no event is raised.
				if (value.X == _preferredXPosition && value.Y == _preferredYPosition)
				{
					return;
				}
				// Both fields are stored before any event is raised, so a handler reading
				// PreferredLocation sees the new point. A move from (0,0) to (5,0) raises only the
				// X events, then PreferredLocationChanged.
				bool xChanged = value.X != _preferredXPosition;
				bool yChanged = value.Y != _preferredYPosition;
				_preferredXPosition = value.X;
				_preferredYPosition = value.Y;
				if (xChanged)
				{
					RaisePreferredXPositionChanged();
				}
				if (yChanged)
				{
					RaisePreferredYPositionChanged();
				}
				Raise(PreferredLocationChanged);
			}
		}

		public int PreferredXPosition
		{
			get { return _preferredXPosition; }
			set
			{
				if (value == _preferredXPosition)
				{
					return;
				}
				_preferredXPosition = value;
				RaisePreferredXPositionChanged();
				Raise(PreferredLocationChanged);
			}
		}

		public int PreferredYPosition
		{
			get { return _preferredYPosition; }
			set
			{
				if (value == _preferredYPosition)
				{
					return;
				}
				_preferredYPosition = value;
				RaisePreferredYPositionChanged();
				Raise(PreferredLocationChanged);
			}
		}

		public int PreferredWidth
		{
			get { return _preferredWidth; }
			set
			{
				if (value == _preferredWidth)
				{
					return;
				}
				_preferredWidth = value;
				// The wrapper control's width follows at once, before the subclass hook and the
				// events run.
				_wrapper.WrapperControl.Width = value;
				OnPreferredWidthChanged();
				Raise(PreferredWidthChanged);
				Raise(PreferredSizeChanged);
			}
		}

		public int PreferredHeight
		{
			get { return _preferredHeight; }
			set
			{
				if (value == _preferredHeight)
				{
					return;
				}
				_preferredHeight = value;
				_wrapper.WrapperControl.Height = value;
				OnPreferredHeightChanged();
				Raise(PreferredHeightChanged);
				Raise(PreferredSizeChanged);
			}
		}

		[Obsolete("Use PreferredWidth and PreferredHeight")]
		public Size PreferredSize
		{
			get { return new Size(_preferredWidth, _preferredHeight); }
			set
			{
				// Sets width, then height, each through its own setter: changing both raises
				// PreferredSizeChanged twice, and changing neither raises nothing.
				PreferredWidth = value.Width;
				PreferredHeight = value.Height;
			}
		}

		#endregion

		private void RaisePreferredXPositionChanged()
		{
			OnPreferredXPositionChanged();
			Raise(PreferredXPositionChanged);
		}

		private void RaisePreferredYPositionChanged()
		{
			OnPreferredYPositionChanged();
			Raise(PreferredYPositionChanged);
		}

		private void Raise(EventHandler handler)
		{
			// Null when the event has no subscriber.
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		private void OnWrappedControlResize(object sender, EventArgs e)
		{
			// While hooked, every Resize of the wrapped control is forwarded to the subclass.
			WrappedControlResized();
		}
	}
}
