/*
 * Import command that resolves an access control rule, described by an XML element, to an id. It
 * reuses an existing rule in the model when its configuration matches and otherwise adds a new
 * one. Execute records the outcome and an info message on Action, which must be assigned first
 * because it is dereferenced.
 */
using System;
using System.Xml.Linq;

namespace ZenlaDex.User.Model.Import.Commands
{
    public class FindOrCreateRule : IImportCommand
    {
        private readonly UserModel model;

        private readonly XElement rule;

        private readonly string ruleName;

        private string id;

        public FindOrCreateRule(UserModel model, XElement rule)
        {
            this.model = model;
            this.rule = rule;
            ruleName = rule.AttributeValue("name");
        }

        #region IImportCommand Members

        /// <summary>
        /// The delegate reads id when it is invoked, so it yields null until Execute has run.
        /// </summary>
        public IdDelegate Id { get { return new IdDelegate(() => id); } }

        public IdDelegate PreviousId { get; set; }

        public ImportAction Action { get; set; }

        public void Execute(Importer importer)
        {
            Action.Executed = true;
            id = FindRule() ?? AddRule();
            Action.Success = true;
        }

        private string FindRule()
        {
            XElement ruleConfig = rule.Element("RuleConfig");
            // When the rule has no RuleConfig, config is null and matches an existing rule of the
            // same rule class that has no configuration either.
            string config = ruleConfig != null ? ruleConfig.ToXmlElement().OuterXml.Trim() : null;
            foreach (AccessControlRule existingRule in model.AccessControlRules)
            {
                string existingConfig = existingRule.Configuration != null ? existingRule.Configuration.OuterXml.Trim() : null;
                // Configurations are compared as trimmed OuterXml text. When both are present the
                // rule class is not compared, so a rule of another class with identical
                // configuration still matches. The first match in the model's order wins.
                if (config == existingConfig && (config != null || existingRule.RuleClass == rule.AttributeValue("ruleClass")))
                {
                    Action.AddMessage("Info", "FindOrCreateRule",
                        string.Format("The rule named '{0}' matched existing rule: {1}", ruleName, existingRule.Name));
                    return existingRule.Id;
                }
            }
            return null;
        }

        private string AddRule()
        {
            AccessControlRule newRule = new AccessControlRule
            {
                Version = "1",
                Name = "Imported " + ruleName + " " + DateTime.UtcNow,
                RuleClass = rule.AttributeValue("ruleClass"),
            };

            XElement ruleConfig = rule.Element("RuleConfig");
            if (ruleConfig != null)
                newRule.Configuration = ruleConfig.ToXmlElement();

            Action.AddMessage("Info", "FindOrCreateRule",
                string.Format("The rule named '{0}' was added to the system", newRule.Name));

            // The id the model returns for the new rule becomes this command's id.
            return model.Add(newRule);
        }
        #endregion
    }
}
