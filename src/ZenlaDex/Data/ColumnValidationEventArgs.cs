using System;
using System.Data;

namespace ZenlaDex.Data
{
    /// <summary>
    /// Names the broken column rule and the value proposed for the column; a handler of a prompt
    /// sets Cancel to reject the value.
    /// </summary>
    public class ColumnValidationEventArgs : EventArgs
    {
        public ColumnValidationEventArgs(string ruleName, DataRow row, DataColumn column, object proposedValue)
        {
            RuleName = ruleName;
            Row = row;
            Column = column;
            ProposedValue = proposedValue;
        }

        public string RuleName { get; private set; }
        public DataRow Row { get; private set; }
        public DataColumn Column { get; private set; }
        public object ProposedValue { get; private set; }
        public bool Cancel { get; set; }
    }
}
