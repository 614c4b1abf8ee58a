/*
 * Declares a model with a loading call that returns a bool and a list of at-a-glance message
 * strings it exposes.
 */
using System.Collections.Generic;

using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Data.FilterParameters;
using ZenlaDex.Pacs.Data.Search;
using ZenlaDex.Pacs.Framework;
using log4net;

namespace ZenlaDex.AtAGlance.Contents
{
    /// <summary>
    /// Model for AtAGlance Worklist default events
    /// </summary>
    public interface IAtAGlanceContentsModel
    {
        bool LoadAtAGlanceMessages();

        List<string> AtAGlanceMessages { get; }
    }
}
