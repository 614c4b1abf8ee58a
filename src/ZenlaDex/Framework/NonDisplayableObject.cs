/*
 * Worklist item that always reports itself as not displayable, plus four string constants whose
 * values equal their own names.
 */
using System;

namespace ZenlaDex.Framework
{
    public class NonDisplayableObject : WorkListItem 
    {
        #region Public Constants
        public const String LuckyCharm = "LuckyCharm";
        public const String SopClassUid = "SopClassUid";
        public const String UidTitle = "UidTitle";
        public const String ObjectRef = "ObjectRef";
        #endregion // Public Constants

        #region Overrides of WorkListItem
        public override bool IsDisplayable { get { return false; } }
        #endregion // Overrides of WorkListItem
    }
}
