/*
 * Declares the handler signature for events that carry AssignStudiesEventArgs.
 */
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.WorkList
{
    public delegate void AssignDelegate(object sender, AssignStudiesEventArgs args);
}
