/*
 * Holds mutable layout settings for query controls: four integer sizes, an operator-column ratio
 * and a fill flag. Equals and GetHashCode use the same six fields, so instances with equal
 * settings are interchangeable as hash keys until a setter changes one.
 */
namespace ZenlaDex.Framework
{
    public class QueryControlLayoutDetails
    {
        private int minAttributeLabelWidth = 0;
        private int minOperatorComboWidth = 0;
        private int minValueControlsWidth = 0;
        private int controlPadding = 0;
        private double maxOperatorColumnRatio = 0;
        private bool fillOperatorColumn = false;

        public bool FillOperatorColumn
        {
            get { return fillOperatorColumn; }
            set { fillOperatorColumn = value; }
        }

        public int ControlPadding
        {
            get { return controlPadding; }
            set { controlPadding = value; }
        }

        public double MaxOperatorColumnRatio
        {
            get { return maxOperatorColumnRatio; }
            set { maxOperatorColumnRatio = value; }
        }

        public int MinAttributeLabelWidth
        {
            get { return minAttributeLabelWidth; }
            set { minAttributeLabelWidth = value; }
        }

        public int MinOperatorComboWidth
        {
            get { return minOperatorComboWidth; }
            set { minOperatorComboWidth = value; }
        }

        public int MinValueControlsWidth
        {
            get { return minValueControlsWidth; }
            set { minValueControlsWidth = value; }
        }

        public override bool Equals(object obj)
        {
            QueryControlLayoutDetails lobj = obj as QueryControlLayoutDetails;
            // A null argument or an object of another type yields false; ReferenceEquals sidesteps
            // any overloaded == operator.
            if (object.ReferenceEquals(lobj, null))
            {
                return false;
            }
            // The ratio uses exact double ==, so 0.1+0.2 differs from 0.3, and a NaN ratio makes
            // an instance unequal even to itself.
            return this.maxOperatorColumnRatio == lobj.maxOperatorColumnRatio
                && this.minAttributeLabelWidth == lobj.minAttributeLabelWidth
                && this.minOperatorComboWidth == lobj.minOperatorComboWidth
                && this.minValueControlsWidth == lobj.minValueControlsWidth
                && this.controlPadding == lobj.controlPadding
                && this.fillOperatorColumn == lobj.fillOperatorColumn;
        }
        /// <summary>
        /// The hash code is computed from the same settings that Equals compares, so equal instances
        /// hash alike in hash-based collections.
        /// </summary>
        public override int GetHashCode()
        {
            // Wraps on overflow instead of throwing, even when the build checks arithmetic.
            unchecked
            {
                int hash = 17;
                // Each field is folded in as hash*31+value; with a 0.0 ratio (hash 0) this gives
                // 527, then a label width of 100 gives 16437.
                hash = hash * 31 + maxOperatorColumnRatio.GetHashCode();
                hash = hash * 31 + minAttributeLabelWidth;
                hash = hash * 31 + minOperatorComboWidth;
                hash = hash * 31 + minValueControlsWidth;
                hash = hash * 31 + controlPadding;
                // The flag adds 1 or 0 last, so toggling only it shifts the hash by exactly 1.
                hash = hash * 31 + (fillOperatorColumn ? 1 : 0);
                return hash;
            }
        }
    }
}
