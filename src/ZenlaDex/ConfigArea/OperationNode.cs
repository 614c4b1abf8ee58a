/*
 * Wraps an Operation as a tree node so tree code can walk operations, authorize them and derive
 * check states and colours. Children and Parent build new wrapper nodes on every access rather
 * than caching them, so wrapper identity is not kept between calls. Authorizing pushes the old
 * colour onto a per-operation stack and unauthorizing pops it back, so the two calls nest. The
 * check-state and colour queries read Value.Authorized and Value.Colour across GetDescendants.
 */
namespace ZenlaDex.ConfigArea {
    using ZenlaDex.Tree;
    using C1.Win.C1FlexGrid;
    using System.Collections.Generic;
    using System.Linq;

    internal class OperationNode : ITreeNode<Operation> {

        public OperationNode(Operation operation) {
            this.Value = operation;
        }

        public IEnumerable<ITreeNode> Children {
            get {
                // A null Operations list yields no children instead of throwing.
                if (this.Value.Operations != null) {
                    foreach (Operation operation in this.Value.Operations) {
                        yield return new OperationNode(operation);
                    }
                }
            }
        }

        /// <summary>
        /// Null when either the wrapped operation or its parent is null.
        /// </summary>
        public ITreeNode Parent => this.Value == null || this.Value.Parent == null ? null : new OperationNode(this.Value.Parent);

        public string Name => Value.Name;

        public Operation Value { get; private set; }

        public void SetAuthorized(bool checkedState, int colour) {
            // Setting the state it already has does nothing, so one authorization never pushes the
            // colour stack twice.
            if (checkedState != Value.Authorized) {
                Value.Authorized = checkedState;

                if (checkedState) {
                    Value.PreviousColourStack.Push(Value.Colour);
                    Value.Colour = colour;
                }
                else {
                    // An empty stack yields colour 0.
                    Value.Colour = Value.PreviousColourStack.Count > 0 ? Value.PreviousColourStack.Pop() : 0;
                }
            }
        }

        /// <summary>
        /// Gets the overall state of the CheckBox for this node
        /// </summary>
        public CheckEnum DescendantsCheckedState {
            get {
                // Descendants are enumerated twice, once for the total and once for authorized
                // ones. For example, 3 of 5 authorized gives TSGrayed, 5 of 5 gives TSChecked, and
                // a node with no descendants gives TSUnchecked.
                int descendantCount = this.GetDescendants().Count();
                int checkedDescendants = this.GetDescendants().Where(d => ((OperationNode)d).Value.Authorized).Count();

                if (checkedDescendants == 0) {
                    return CheckEnum.TSUnchecked;
                }

                return descendantCount == checkedDescendants
                    ? CheckEnum.TSChecked
                    : CheckEnum.TSGrayed;
            }
        }

        /// <summary>
        /// If the current colour is in use by any of the descendants, it is returned; otherwise the next colour
        /// that is lower in the spectrum and in use by the descendants is returned, or 0 if there is none
        /// </summary>
        public int DescendantColour(int currentColour) {
            var descendantColours = new HashSet<int>();

            // Returns at the first descendant that already uses currentColour; otherwise every
            // descendant colour is collected for the downward search.
            foreach (OperationNode node in this.GetDescendants()) {
                var colour = node.Value.Colour;
                if (colour == currentColour) {
                    return currentColour;
                }

                descendantColours.Add(colour);
            }

            var colourIndex = AccessControlColors.GetIndex(currentColour);
            // Walks palette indexes below currentColour's index down to 0. For example, if
            // currentColour sits at index 3 and descendants use the colour at index 1, index 2
            // misses and the colour at index 1 is returned.
            for (var index = colourIndex - 1; index >= 0; index--) {
                var availableColour = AccessControlColors.GetColor(index).ToArgb();

                if (descendantColours.Contains(availableColour)) {
                    return availableColour;
                }
            }

            return 0;
        }
    }
}
