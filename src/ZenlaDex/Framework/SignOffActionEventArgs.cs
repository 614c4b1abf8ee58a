/*
 * Pairs a SignOffAction with the Report it applies to. Both are fixed at construction by private
 * setters.
 */
using ZenlaDex.Ris.Framework;

namespace ZenlaDex.Framework {
    public class SignOffActionEventArgs : ApplicationEventArgs {
        #region constructor

        public SignOffActionEventArgs(SignOffAction action, Report item)
            : base("SignOffEvent") {
            Action = action;
            Report = item;
        }

        #endregion

        #region public members

        public SignOffAction Action { get; private set; }
        public Report Report { get; private set; }
        #endregion
    }
}
