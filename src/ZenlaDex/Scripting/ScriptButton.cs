/*
 * Holds the settings of one script button as plain properties over private fields, with a Clone
 * that copies all six into a new instance.
 */
namespace ZenlaDex.Scripting
{
	using System;

    public class ScriptButton : ICloneable
    {
        private string scriptName;
        private string displayText;
        private string toolTip;
        private int ordinal;
        private string script;
        private string scriptDN;

        public string ScriptName
        {
            set { scriptName = value; }
            get { return scriptName; }
        }
        public string DisplayText
        {
            set { displayText = value; }
            get { return displayText; }
        }
        public string ToolTip
        {
            set { toolTip = value; }
            get { return toolTip; }
        }
        public int Ordinal
        {
            set { ordinal = value; }
            get { return ordinal; }
        }
        public string Script
        {
            set { script = value; }
            get { return script; }
        }
        public string ScriptDN
        {
            set { scriptDN = value; }
            get { return scriptDN; }
        }


        #region IClonable implementation
        public object Clone()
        {
            // Every field is a string or an int, and strings are immutable, so this member-wise
            // copy shares nothing the original could later change.
            return new ScriptButton()
            {
                DisplayText = this.displayText,
                Ordinal = this.ordinal,
                Script = this.script,
                ScriptName = this.scriptName,
                ToolTip = this.toolTip,
                ScriptDN =  this.scriptDN
            }; 
        }

        /// <summary>
        /// The explicit interface member forwards to the public Clone, so both ways of cloning give
        /// the same copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Clone();
        }
        #endregion
    }
}
