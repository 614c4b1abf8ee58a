using System;

namespace ZenlaDex.Pacs.Data{
	/// <summary>
    /// Defines the various ways in which worklist contents can be determined, basically
    /// we just have static which is user managed, and dynamic, which is search engine managed.
	/// </summary>
	[Flags]
    public enum WorkListSourceTypes
    {
        /// <summary>
        /// Dynamic worklist contents
        /// </summary>
        Dynamic = 1,
		/// <summary>
		/// Static worklist contents
		/// </summary>
        Static = 2,

        // Source no member above means (flag bit)
        Excel = 4 
	}

}
