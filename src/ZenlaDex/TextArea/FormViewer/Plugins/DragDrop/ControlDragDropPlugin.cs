/*
 * Lets a wrapped form viewer control accept drops while design mode is on, either to add a new
 * control next to it or to move an existing one. On a drop, the parent's layout manager decides
 * between row and column handling, and the drag data's type decides between adding and moving. An
 * add only fills in the target column and index and hands off to the drag data's callback, while a
 * move rewrites INDEX properties through the parent layout manager, with layouting cancelled and
 * then resumed around the change.
 */
using System.Windows.Forms;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using Quatenex.FentaRa.ConfigurableGui.LayoutManager;
using System.Drawing;
using ZenlaDex.TextArea.ViewConfiguration;
using ZenlaDex.TextArea.FormViewer.LayoutManager;

namespace ZenlaDex.TextArea.FormViewer.Plugins.DragDrop
{
	public class ControlDragDropPlugin : AbstractDragDropPlugin
	{

		public ControlDragDropPlugin( IWrapper wrapper )
			: base( wrapper )
		{			
		}

		public override void Initialize()
		{			
		}

		protected override void StartDesignMode()
		{
			try
			{
				// Any exception from setting AllowDrop is swallowed, so the drag-drop and
				// start-drag handlers are still attached.
				Wrapper.WrappedControl.AllowDrop = true;
			}
			catch{}

			AttachDragDropEventsToControl();
			AtachStartDragEvent();
		}

		protected override void StopDesignMode()
		{
			try
			{
				Wrapper.WrappedControl.AllowDrop = false;
			}
			catch{}

			DetachDragDropEventsFromControl();
			DetachStartDragEvent();
		}

		public override void RemoveEventHandlers()
		{
			// Removing the handlers reuses the stop path, which also turns AllowDrop off.
			StopDesignMode();
		}

		#region Drag&Drop-Handling
		protected override void OnDragDrop(System.Windows.Forms.DragEventArgs e)
		{
			Point absPos = Control.MousePosition;
			Point relPos = Wrapper.WrapperControl.PointToClient( absPos );			
			FormViewerLayouts bLayoutType;

			// Only a dock-left parent gets row handling; any other parent layout manager is
			// treated as a column layout.
			if ( Wrapper.ParentWrapper.LayoutManager is DockLeftLM )
			{
				bLayoutType = FormViewerLayouts.SingleLine;
			}
			else if ( Wrapper.ParentWrapper.LayoutManager is IndexSortedLayoutManager )
			{
				bLayoutType = FormViewerLayouts.ColumnLayout;
			}
			else
			{
				bLayoutType = FormViewerLayouts.ColumnLayout;
			}

			DragDropInfoEventArgs sourceValues = ExtractDragDropInfo( e );
			switch( sourceValues.DragDropType )
			{
				case DragDropTypeEnum.AddNewControl:
					OnDragDropControlToAdd( relPos, bLayoutType, sourceValues );
					break;

				case DragDropTypeEnum.Internal:
					if ( bLayoutType == FormViewerLayouts.ColumnLayout )
					{						
						OnDragDropControlToMoveInColumnLayout( absPos, relPos, bLayoutType, sourceValues );
					}
					else
					{
						OnDragDropControlToMoveInRowLayout( absPos, relPos, bLayoutType, sourceValues );
					}
					break;

				case DragDropTypeEnum.Undefined:
				default:
					break;
			}
		}

        protected void OnDragDropControlToAdd(Point relPos, FormViewerLayouts layoutType, DragDropInfoEventArgs ddInfo)
		{
			if( ddInfo.DragDropCallBack != null )
			{
                int newIndex = (int)Wrapper.GetProperty("INDEX", typeof(int));

				if ( layoutType == FormViewerLayouts.ColumnLayout )
				{
					// Example: with a wrapper height of 40 and a drop at Y 25, 25 > 20, so the new
					// control goes after the target.
					if ( relPos.Y > Wrapper.WrapperControl.Height / 2 )
					{
						newIndex++;
					}
				}
				else
				{
					// relPos is relative to the target control, so the midpoint is half its width.
					if ( relPos.X > Wrapper.WrapperControl.Width / 2 )
					{
						newIndex++;
					}
				}

				// The callback receives the parent column's id and the computed index and does the
				// actual insertion.
				ddInfo.ColumnId = Wrapper.ParentWrapper.Id;
				ddInfo.NewIndex = newIndex;

				ddInfo.DragDropCallBack.Invoke( Wrapper, ddInfo );				
			}
		}
	
        protected void OnDragDropControlToMoveInColumnLayout(Point absPos, Point relPos, FormViewerLayouts layoutType, DragDropInfoEventArgs ddInfo)
		{					
			// The source is searched for from the top wrapper, because in a column layout it may
			// sit in a different column from the target.
			IWrapper sourceValues = ((IComposedWrapper)Wrapper.TopWrapper).FindWrapperWithId( ddInfo.DragDropSourceId, true );			
			IComposedWrapper sourceColumn = sourceValues.ParentWrapper;
			string sourceColumnId = sourceColumn.Id;

			IComposedWrapper targetColumn = Wrapper.ParentWrapper;
			string targetColumnId = targetColumn.Id;

			if ( sourceColumnId == targetColumnId )
			{
				// Umsortieren innerhalb der gleichen Spalte
				int currentIdx = (int)sourceValues.GetProperty( "INDEX", typeof( int ) );				
				// A same-column move requires the parent layout manager to be an
				// IndexSortedLayoutManager; otherwise the cast throws.
				IndexSortedLayoutManager tLM = (IndexSortedLayoutManager)Wrapper.ParentWrapper.LayoutManager;
				int newIdx = (int)Wrapper.GetProperty( "INDEX", typeof( int ) );	
				
				if ( relPos.Y > Wrapper.WrapperControl.Height / 2 )
				{
					newIdx++;
				}

				// Example: moving from index 2 and dropping on the lower half of index 5 gives 6,
				// which drops to 5 because removing the source moves later items up; the span 2 to
				// 6 is then shifted by -1 and the source gets INDEX 5.
				if ( currentIdx < newIdx )
				{
					newIdx--;
				}

				// Index 0 is never assigned: it is raised to 1, and values past the layout
				// manager's last index are clamped to that last index.
				if ( newIdx == 0 )
				{
					newIdx = 1;
				}

				if ( newIdx > tLM.LastIndex() )
				{
					newIdx = tLM.LastIndex();
				}
								
				if ( currentIdx != newIdx )
				{
					if ( currentIdx < newIdx )
					{
						tLM.ShiftWrappers( currentIdx, newIdx + 1, -1 );
					}
					else if ( currentIdx > newIdx )
					{
						tLM.ShiftWrappers( newIdx, currentIdx, 1 );
					}

					sourceValues.SetProperty( "INDEX", typeof( int ), newIdx );
				}
			}
			else
			{
				// umsortieren in andere Spalte
				Wrapper.CancelLayouting();
				// 1) Control verschieben
				int currentIdx = (int)sourceValues.GetProperty( "INDEX", typeof( int ) );

				// alten zuklappen
				sourceValues.Reset( false );
				// The source is detached from both the column wrapper and its row layout manager;
				// both columns must use RowLM, or the casts throw.
				sourceColumn.RemoveChildWrapper( sourceValues );
				((RowLM)sourceColumn.LayoutManager).RemoveChildWrapper( currentIdx );

				// neuen aufklappen
				RowLM tLM = (RowLM)targetColumn.LayoutManager;

				// In another column, the position comes from the Y of the absolute drop point, not
				// from the target wrapper's INDEX.
				int newIdx = tLM.RowIndexForYPos( absPos );

				targetColumn.AddChildWrapper( sourceValues );
				((RowLM)targetColumn.LayoutManager).AddChildWrapper( sourceValues, newIdx );
				
				Wrapper.ContinueLayouting();
			}
		}
	
        protected void OnDragDropControlToMoveInRowLayout(Point absPos, Point relPos, FormViewerLayouts layoutType, DragDropInfoEventArgs ddInfo)
		{
			Wrapper.CancelLayouting();

			IComposedWrapper parentWrapper = Wrapper.ParentWrapper;
			IWrapper sourceValues = parentWrapper.FindWrapperWithId( ddInfo.DragDropSourceId, true );
            int currentIdx = (int)sourceValues.GetProperty("INDEX", typeof(int));

			DockLeftLM tLM = (DockLeftLM)Wrapper.ParentWrapper.LayoutManager;

			int newIdx = -1;
            newIdx = (int)Wrapper.GetProperty("INDEX", typeof(int));

			// relPos is recomputed relative to the parent, so it is compared with the target's
			// Left plus half its width.
			relPos = ((Control)parentWrapper).PointToClient( absPos );

			if ( relPos.X > Wrapper.WrapperControl.Left + Wrapper.WrapperControl.Width / 2 )
			{
				newIdx++;
			}
					
			// Once the source is taken out, every index after it moves up by one, so a
			// rightward move is reduced by one.
			if ( currentIdx < newIdx )
			{
				newIdx--;
			}
				
			if ( newIdx == 0 )
			{
				newIdx = 1;
			}

			if ( newIdx > tLM.LastIndex() )
			{
				newIdx = tLM.LastIndex();
			}				

			if ( currentIdx != newIdx )
			{
				if ( currentIdx < newIdx )
				{					
					tLM.ShiftWrappers( currentIdx, newIdx + 1, -1 );										
				}
				else if ( currentIdx > newIdx )
				{					
					// Moving left passes the span from the new index to the old one with a delta
					// of +1.
					tLM.ShiftWrappers( newIdx, currentIdx, 1 );					
				}

                sourceValues.SetProperty("INDEX", typeof(int), newIdx);
			}
			
			Wrapper.ContinueLayouting();
		}

		protected override void OnDragEnter(System.Windows.Forms.DragEventArgs e)
		{
		}

		protected override void OnDragLeave()
		{
		}

		protected override void OnDragOver(System.Windows.Forms.DragEventArgs e)
		{
			// Cursor setzen
			DragDropInfoEventArgs sourceValues = ExtractDragDropInfo (e);

			if ( sourceValues != null )
			{
				// Any drag whose data yields drag-drop info shows the All effect; any other drag
				// shows None.
				e.Effect =  DragDropEffects.All;
			}
			else
			{
				e.Effect =  DragDropEffects.None;
			}
		}
		#endregion Drag&Drop-Handling
	}
}
