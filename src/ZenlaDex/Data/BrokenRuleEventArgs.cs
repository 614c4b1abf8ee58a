using System;

namespace ZenlaDex.Data
{
    /// <summary>
    /// Carries the rule that was broken or fixed.
    /// </summary>
    public class BrokenRuleEventArgs : EventArgs
    {
        public BrokenRuleEventArgs(BusinessRule rule)
        {
            Rule = rule;
        }

        public BusinessRule Rule { get; private set; }
    }
}
