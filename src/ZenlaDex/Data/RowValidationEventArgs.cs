using System;
using System.Data;

namespace ZenlaDex.Data
{
    /// <summary>
    /// Names the broken row rule and the row it concerns.
    /// </summary>
    public class RowValidationEventArgs : EventArgs
    {
        public RowValidationEventArgs(string ruleName, DataRow row)
        {
            RuleName = ruleName;
            Row = row;
        }

        public string RuleName { get; private set; }
        public DataRow Row { get; private set; }
    }
}
