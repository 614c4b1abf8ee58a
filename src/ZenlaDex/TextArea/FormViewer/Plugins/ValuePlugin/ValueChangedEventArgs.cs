/*
 * Event data carrying the property infos used to retrieve a changed value; the array passed in is
 * stored by reference and exposed only as object.
 */
using System;

namespace ZenlaDex.TextArea.FormViewer.Plugins.ValuePlugin
{
    public class ValueChangedEventArgs : EventArgs
    {
        #region members
        private object _valueRetrievalPropInfos;
        #endregion
        #region constructor
        public ValueChangedEventArgs(TaskData.TaskPropertyInfo[] valueRetrievalPropInfos)
        {
            _valueRetrievalPropInfos = valueRetrievalPropInfos;
        }
        #endregion
        #region properties
        public object ValueRetrievalPropInfos
        {
            get { return _valueRetrievalPropInfos; }
        }
        #endregion
    }



}
