using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Framework.Helpers;
using ZenlaDex.Framework;
using log4net;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.TeachingFile
{
    /// <summary>
    /// This class provides static methods for copying, cutting, and pasting TeachingFile nodes.
    /// </summary>
    public class TeachingFileClipboard
    {
        /// <summary>
        /// Handlers the business layer supplies; paste calls them with the dragged row and folder
        /// ids.
        /// </summary>
        public delegate void MoveFolderEvent(DataRow rowToMove, GlobalFolderId originalParentId, GlobalFolderId newParentId);
        public delegate void MoveFolderItemEvent(DataRow selectedItem, GlobalFolderId originalFolderId, GlobalFolderId newFolderId);
        public delegate void CopyFolderEvent(DataRow copiedRow, GlobalFolderId newParentFolderId);
        public delegate void CopyFolderItemEvent(DataRow copiedRow, GlobalFolderId updatedParentFolderId);

        /// <summary>
        /// The one pending copy or cut; null means nothing to paste.
        /// </summary>
        private static TeachingFileClipboard.NodeSelection selection = null;

        private static event CopyFolderEvent copyFolderEvent;
        private static event CopyFolderItemEvent copyFolderItemEvent;
        private static event MoveFolderEvent moveFolderEvent;
        private static event MoveFolderItemEvent moveFolderItemEvent;

        private static readonly ILog log = LogManager.GetLogger(typeof(TeachingFileClipboard));

        /// <summary>
        /// This private constructor ensures that objects will not be instantiated from this class.
        /// </summary>
        private TeachingFileClipboard()  {}

        /// <summary>
        /// Clears the state of the teaching file clipboard.
        /// </summary>
        public static void Clear()
        {
            selection = null;
        }

        /// <summary>
        /// Provides copy/move event hooks to be called upon a paste intervention.
        /// </summary>
        /// <param name="moveFolderEvent"></param>
        /// <param name="moveFolderItemEvent"></param>
        /// <param name="copyFolderEvent"></param>
        /// <param name="copyFolderItemEvent"></param>
        public static void RegisterEvents(MoveFolderEvent moveFolderEvent, MoveFolderItemEvent moveFolderItemEvent, CopyFolderEvent copyFolderEvent, CopyFolderItemEvent copyFolderItemEvent)
        {
            // Handlers are added, not replaced, so registering twice calls each handler twice per
            // paste.
            TeachingFileClipboard.moveFolderEvent += moveFolderEvent;
            TeachingFileClipboard.moveFolderItemEvent += moveFolderItemEvent;
            TeachingFileClipboard.copyFolderEvent += copyFolderEvent;
            TeachingFileClipboard.copyFolderItemEvent += copyFolderItemEvent;
        }

        /// <summary>
        /// Unregisters all copy/move events.
        /// </summary>
        public static void UnregisterEvents()
        {
            // Also drops the pending selection, since without handlers a paste could not be
            // carried out.
            selection = null;

            copyFolderEvent = null;
            copyFolderItemEvent = null;
            moveFolderEvent = null;
            moveFolderItemEvent = null;
        }

        /// <summary>
        /// Preconditions: A node resides internally on the clipboard.
        /// </summary>
        /// <param name="destination">Node to check if selected node can be placed upon.</param>
        /// <returns>True if clipboard can paste onto the specified node.</returns>
        public static bool CanPaste(TeachingFileNode destination)
        {
            if (selection == null)
            {
                return false;
            }

            // A null selection returns false before IsAllowed is called, so Paste never sees a
            // null selection past this point.
            return IsAllowed(selection.Node, destination, selection.IsCopying);
        }

        /// <summary>
        /// Checks if the selected node may be pasted onto the destination. This check is not based on the current
        /// interior state of the clipboard.
        /// </summary>
        /// <param name="selectedNode">The node to be pasted.</param>
        /// <param name="destination">The node to be pasted upon.</param>
        /// <param name="isCopying">Set to <c>true</c> to check for copying, Set to <c>false</c> to check for moving.</param>
        /// <returns><c>true</c> if this check passes.</returns>
        public static bool IsAllowed(TeachingFileNode selectedNode, TeachingFileNode destination, bool isCopying)
        {
            if (selectedNode == null || destination == null)
            {
                return false;
            }

            // The node must still resolve to an existing entry; a node removed meanwhile cannot be
            // pasted.
            if (!selectedNode.LookupSelf().IsNotNull())
            {
                return false;
            }

            // Pasting into the current parent is refused for both copy and move.
            if (destination.Equals(selectedNode.Parent))
            {
                return false;
            }

            // A move into the node itself or one of its descendants would create a cycle in the
            // folder tree.
            return isCopying ? true                 // All copies are permissible.
                // All moves must not be to the self or child of self.
                : (!selectedNode.Equals(destination) && !selectedNode.HasDescendant(destination));
        }

        /// <summary>
        /// Copies the specified node to the internal clipboard.
        /// </summary>
        /// <param name="node">The node to copy.</param>
        public static void Copy(TeachingFileNode node)
        {
            selection = NodeSelection.Copy(node);
        }
        /// <summary>
        /// Cuts the specified node to the internal clipboard.
        /// </summary>
        /// <param name="node">The node to copy.</param>
        public static void Cut(TeachingFileNode node)
        {
            selection = NodeSelection.Cut(node);
        }


        #region Implementation of Paste Service

        /// <summary>
        /// Pastes the selected node onto the specified destination node.
        /// </summary>
        /// <param name="destination">Node to host pasted node.</param>
        /// <precondition>destination is not null</precondition>
        public static void Paste(TeachingFileNode destination)
        {
            // A null destination throws, unlike a disallowed paste, which returns silently.
            if (destination.IsNull())
            {
                throw new ArgumentException("The clipboard cannot paste into a non-existant destination");
            }

            if (!CanPaste(destination))
            {
                return;
            }

            // A same-named child already present is reported and the clipboard is cleared, so the
            // same paste is not tried again.
            if (destination.ContainsChild(selection.Node))
            {
                var view = new ErrorDialog(LR.GetString("LR_ERROR_OCCURRED"), LR.GetString("LR_DUPLICATE_NODE_EXISTS"), System.Windows.Forms.MessageBoxButtons.OK);
                view.ShowDialog();
                Clear();
                return;
            }

            // Copy keeps the selection after pasting, so it can be pasted again; move clears it.
            if (selection.IsCopying)
            {
                OnPasteCopyNode(destination);
            }
            else
            {
                OnPasteMoveNode(destination);
            }
        }

        /// <summary>
        /// Provides the copy paste implementation.
        /// </summary>
        /// <param name="destination"></param>
        private static void OnPasteCopyNode(TeachingFileNode destination)
        {
            try
            {
                // Folder and item copies go to different handlers; a missing handler throws and is
                // reported through the catch below.
                if (selection.Node.IsFolder())
                {
                    // Call Business layer folder copy
                    copyFolderEvent(selection.Node.TreeNode.Tag as DataRow, destination.GlobalFolderId);
                }
                else
                {
                    // Call Business layer item copy
                    copyFolderItemEvent(selection.Node.TreeNode.Tag as DataRow, destination.GlobalFolderId);
                }

                // The destination is expanded so the pasted node becomes visible.
                if (!destination.TreeNode.IsExpanded)
                {
                    destination.TreeNode.Expand();
                }
            }
            catch (Exception ex)
            {
                log.Error("OnPasteCopyNode: could not copy node " + selection.Node.Reference + " to " + destination.Reference, ex);
                                
                ErrorDialog error = new ErrorDialog(LR.GetString("LR_ERROR_OCCURRED"),
												LR.GetString("LR_ERROR_WHILE_COPYING", selection.Node.TreeNode.Text),
												System.Windows.Forms.MessageBoxButtons.OK);
				error.ShowDialog();
            }
        }

        /// <summary>
        /// Provides the move paste implementation.
        /// </summary>
        /// <param name="destination"></param>
        private static void OnPasteMoveNode(TeachingFileNode destination)
        {
            // Row and ids are read before the node is removed, because removal changes its parent.
            DataRow rowToMove = selection.Node.TreeNode.Tag as DataRow;
            GlobalFolderId originalId = selection.Node.Parent.GlobalFolderId;
            GlobalFolderId newTargetId = destination.GlobalFolderId;

            try
            {
                // The node leaves the tree before the business move; if the move fails it stays
                // removed from view.
                selection.Node.Remove();

                // Call Business layer move
                if (selection.Node.IsFolder())
                {
                    moveFolderEvent(rowToMove, originalId, newTargetId);
                }
                else
                {
                    moveFolderItemEvent(rowToMove, originalId, newTargetId);
                }

                if (!destination.TreeNode.IsExpanded)
                {
                    destination.TreeNode.Expand();
                }
            }
            catch (Exception ex)
            {
                log.Error("OnPasteMoveNode: could not move node to " + newTargetId.FolderRef, ex);

				ErrorDialog error = new ErrorDialog(LR.GetString("LR_ERROR_OCCURRED"),
												LR.GetString("LR_ERROR_WHILE_MOVING", selection.Node.TreeNode.Text),
												System.Windows.Forms.MessageBoxButtons.OK);

				error.ShowDialog();
            }
            finally
            {
                // A cut is used once: the selection is cleared whether the move worked or failed.
                Clear();
            }
        }

        #endregion

        /// <summary>
        /// Immutable pairing of a node with its operation; a copy and a cut are told apart only by
        /// the flag.
        /// </summary>
        private class NodeSelection
        {
            private readonly TeachingFileNode node;
            private readonly bool isCopying;

            public static NodeSelection Copy(TeachingFileNode node)
            {
                return new NodeSelection(node, isCopying: true);
            }

            public static NodeSelection Cut(TeachingFileNode node)
            {
                return new NodeSelection(node, isCopying: false);
            }

            private NodeSelection(TeachingFileNode node, bool isCopying)
            {
                this.node = node;
                this.isCopying = isCopying;
            }

            public bool IsCopying
            {
                get
                {
                    return isCopying;
                }
            }
            
            public TeachingFileNode Node
            {
                get
                {
                    return node;
                }
            }
        }
    }
}
