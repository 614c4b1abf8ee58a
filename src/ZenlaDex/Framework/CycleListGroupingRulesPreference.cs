using System.Linq;
using System;
using System.Xml.Linq;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Pacs.Web.Services.Proxy;
using System.Collections.Generic;
using ZenlaDex.User.Security.Web.Services.Proxy;
using ZenlaDex.User.Web.Services.Proxy;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.Framework
{
    public static class CycleListGroupingRulesPreference
    {
        /// <summary>
        /// Sets CycleListRulePreference
        /// </summary>
        /// <param name="rules"></param>
        public static void SetCycleListRulesPreference(List<WorklistPriorityGroupingRule> rules)
        {
            CycleListGroupingRules cycleListGroupingRules = new CycleListGroupingRules();
            // The caller's list becomes this object's list; nothing is copied.
            cycleListGroupingRules.SetRules(rules);
            // Throws if serialisation failed, since ToXml then returns an empty string.
            XElement xElement = XElement.Parse(cycleListGroupingRules.ToXml());

            bool saveToDb = false;
            bool willExpire = false;
            UserPreferences.Set(
                "zenlaDex-PreferencesImpaxListAreaSticky",
                "CycleListGroupingRules",
                xElement, saveToDb, willExpire);
        }

        /// <summary>
        /// Gets the user preferences the list of worklistPriorityGroupingRules
        /// If not found return false
        /// </summary>
        /// <param name="rules"></param>
        /// <returns></returns>
        public static bool GetCycleListRulesPreference(ref List<WorklistPriorityGroupingRule> rules)
        {
            // The caller's list is emptied even when no preference is found, so a false result
            // always leaves it empty.
            rules.Clear();

            XElement xelement =
                UserPreferences.Get(
                "zenlaDex-PreferencesImpaxListAreaSticky",
                "CycleListGroupingRules");
            if (xelement != null)
            {
                //There may be a version mismatch at this point and we need to fail gracefully
                var xe = xelement.Value.Contains(">") ? new CycleListGroupingRules(xelement.Value) : new CycleListGroupingRules(xelement.FirstNode.ToString(SaveOptions.DisableFormatting));
                xe.GetRules(rules);

                return true;
            }
            return false;
        }
    }
}
