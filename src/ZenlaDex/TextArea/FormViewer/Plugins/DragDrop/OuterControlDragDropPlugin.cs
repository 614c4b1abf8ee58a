/*
 * Drag-and-drop handling for an outer composed wrapper whose ColumnLM layout manager holds columns
 * laid out by RowLM. Entering design mode attaches the drag events and allows drops on the wrapped
 * control. Leaving design mode undoes both, and RemoveEventHandlers leaves design mode. On a drop,
 * external items go to their own callback. Internal items are reordered within their column or
 * appended to another column, and layouting is suspended while the change is made.
 */
using System.Windows.Forms;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using ZenlaDex.TextArea.FormViewer.LayoutManager;
using ZenlaDex.TextArea.ViewConfiguration;
using System.Drawing;

namespace ZenlaDex.TextArea.FormViewer.Plugins.DragDrop
{
	public class OuterControlDragDropPlugin : AbstractDragDropPlugin
	{
        public OuterControlDragDropPlugin(IWrapper wrapper) : base(wrapper) {}


        #region Initialization & Cleanup

        public override void Initialize()
        {
        }

        public override void RemoveEventHandlers()
        {
            StopDesignMode();
        }

        public IComposedWrapper Wrapper
        {
            // Hides the base Wrapper with a cast, which throws if the wrapper is not an
            // IComposedWrapper.
            get { return (IComposedWrapper) base.Wrapper; }
        }

        #endregion Initialization & Cleanup

		#region overrides AbstractDragDropPlugin

		protected override void StartDesignMode()
		{
            AttachDragDropEventsToControl();

            // Errors setting AllowDrop are ignored, so the drag events stay attached even if the
            // control rejects the setting.
            try
            {
                Wrapper.WrappedControl.AllowDrop = true;
            }
            catch
            {
            }
        }

		protected override void StopDesignMode()
		{
            DetachDragDropEventsFromControl();

            try
            {
                Wrapper.WrappedControl.AllowDrop = false;
            }
            catch
            {
            }
        }

		protected override void OnDragDrop(DragEventArgs e)
		{
            DragDropInfoEventArgs dragDropInfoEventArgs = ExtractDragDropInfo(e);
            Point p = Control.MousePosition;

            // External drops without a callback do nothing. When there is a callback, the ColumnLM
            // first records the drop properties, and then the callback receives this wrapper and
            // the event data.
            if ((dragDropInfoEventArgs.DragDropType == DragDropTypeEnum.External))
            {
                // call the callback function on the control the from was dropped on
                if (dragDropInfoEventArgs.DragDropCallBack != null)
                {
                    ((ColumnLM) Wrapper.LayoutManager).SetDropProperties(dragDropInfoEventArgs);
                    dragDropInfoEventArgs.DragDropCallBack(Wrapper, dragDropInfoEventArgs);
                }
            }
            else if (dragDropInfoEventArgs.DragDropType == DragDropTypeEnum.Internal)
            {
                //vom aktuellen ControlPanel wird die Maustastenposition geholt
                ColumnLM columnLM = (ColumnLM) Wrapper.LayoutManager;
                //ist die Maustastenposition bekannt kann die ID der Spalte festgestellt werden
                string columnId = columnLM.FindColumnId(p);
                // The column under the mouse becomes the destination; the dragged wrapper is found
                // by its source id, and its parent is the source column.
                IComposedWrapper columnWrapper = (IComposedWrapper) Wrapper.FindWrapperWithId(columnId, true);
                IWrapper wrapper = Wrapper.FindWrapperWithId(dragDropInfoEventArgs.DragDropSourceId, true);
                IComposedWrapper sourceColumnWrapper = wrapper.ParentWrapper;

				//wurde innerhalb der selben Spalte gedropt
                string sourceColumnWrapperId = sourceColumnWrapper.Id;
                if (sourceColumnWrapperId == columnId)
                {
                    // Layouting stays suspended until the indexes are consistent again, then
                    // ContinueLayouting applies the result once.
                    Wrapper.CancelLayouting();
                    //ermittlen des Source Index
                    var sourceWrapper = Wrapper.FindWrapperWithId(dragDropInfoEventArgs.DragDropSourceId, true);
                    var sourceIndex = (int) sourceWrapper.GetProperty("INDEX", typeof (int));

                    var rowLM = (RowLM) columnWrapper.LayoutManager;
                    var destinationIndex = rowLM.RowIndexForYPos(p);
                    // The row index from the Y position is reduced by one before use; for example,
                    // a returned 3 makes the dragged row's index 2.
                    destinationIndex -= 1;

                    //verschiebe in der Column rows nach unten von sourceIndex bis ... bis destinationIndex
                    //folgend: Verschiebe Row mit sourceIndex an destinationIndex
                    rowLM.ShiftWrappers(sourceIndex, destinationIndex, -1);

                    //setze neuen Indes für Drag Source
                    wrapper.SetProperty("INDEX", typeof (int), destinationIndex);

                    rowLM.SortChildWrappers(); //visuelle Sortierung mit den Indizierungen herstellen 

                    Wrapper.ContinueLayouting();
                }
                else //wurde nicht in der selben Spalte gedropt
                {
                    Wrapper.CancelLayouting();
                    IWrapper wrapperToDrag = wrapper;
                    // dstIndex holds the dragged wrapper's INDEX in its source column and is used
                    // to remove that slot from the source RowLM.
                    var dstIndex = (int) wrapperToDrag.GetProperty("INDEX", typeof (int));
                    wrapperToDrag.Reset(false);

                    // Both the parent wrapper and the source RowLM drop the item, keeping the
                    // wrapper tree and the layout indexes in step.
                    sourceColumnWrapper.RemoveChildWrapper(wrapperToDrag);

                    RowLM sourceColumn = (((RowLM) sourceColumnWrapper.LayoutManager));
                    sourceColumn.RemoveChildWrapper(dstIndex);

                    RowLM destinationColumn = (RowLM) columnWrapper.LayoutManager;
					// The item is appended after the destination's last index, wherever the cursor
					// is; for example, a last index of 4 gives 5.
					int newIndex = destinationColumn.LastIndex() + 1;

                    columnWrapper.AddChildWrapper(wrapperToDrag);
                    ((RowLM) columnWrapper.LayoutManager).AddChildWrapper(wrapperToDrag, newIndex);
					
                    Wrapper.ContinueLayouting();
                }
            }
		}

		protected override void OnDragLeave()
		{
		}

		protected override void OnDragEnter(DragEventArgs e)
		{
		}

		protected override void OnDragOver(DragEventArgs e)
		{
            DragDropInfoEventArgs dragDropInfoEventArgs = ExtractDragDropInfo(e);
		    // Any drag that carries extractable drop info is accepted with every effect, and other
		    // drags keep their default effect.
		    if (dragDropInfoEventArgs != null)
                e.Effect = DragDropEffects.All;
        }

		#endregion
	}
}
