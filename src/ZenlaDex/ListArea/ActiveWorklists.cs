/*
 * Stores, for each cluster, the list of active worklist UIDs as XML inside one user preference.
 * Every public call first loads the Worklists element through
 * GetOrCreateWorklistsElementFromPreference. On first use, that method converts an older flat
 * value of '~'-joined UIDs into a LOCALCLUSTER entry and saves it at once. Reading picks the
 * Cluster child whose clusterID the Cluster class reports as current. Writing removes that child,
 * appends a new one under Cluster.CurrentId and saves the whole Worklists element back under the
 * same preference key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using ZenlaDex.Framework;
using JetBrains.Annotations;

namespace ZenlaDex.ListArea
{
    public class ActiveWorklists
    {
        #region Constants

        private const string UidElementName = "Uid";
        private const string ClusterElementName = "Cluster";
        private const string ClusterIdAttributeName = "clusterID";

        #endregion

        /// <summary>
        /// Never returns null: if the current cluster has no entry, the result is an empty list.
        /// Loading can itself write the preference when old-format data is converted.
        /// </summary>
        [NotNull]
        public static List<string> GetActiveUids()
        {
            var worklistsElement = GetOrCreateWorklistsElementFromPreference();
            return GetListUidsForThisCluster(worklistsElement);
        }

        /// <summary>
        /// Replaces rather than merges. An empty sequence leaves a Cluster element with no Uid
        /// children, which then reads back as an empty list.
        /// </summary>
        public static void SetActiveUids([NotNull] IEnumerable<string> activeUids)
        {
            Guard.AgainstNull(activeUids, "activeUids");

            var worklistsElement = GetOrCreateWorklistsElementFromPreference();
            // The old entry must go before the new one is added, because GetCurrentClusterElement
            // takes the first match and could otherwise keep finding the stale entry.
            RemoveOldListUidsForThisCluster(worklistsElement);
            AddListUidsForCluster(worklistsElement, Cluster.CurrentId, activeUids);
            SaveWorklistsElement(worklistsElement);
        }

        private static void AddListUidsForCluster(XElement worklistsElement, string clusterId,
            IEnumerable<string> activeUids)
        {
            var clusterElement = new XElement(ClusterElementName, new XAttribute(ClusterIdAttributeName, clusterId));
            worklistsElement.Add(clusterElement);
            // A null sequence still leaves an empty Cluster element behind. The conversion path
            // relies on this when the old preference value was empty.
            if (activeUids == null)
            {
                return;
            }

            foreach (var uid in activeUids)
            {
                clusterElement.Add(new XElement(UidElementName, uid));
            }
        }

        private static void RemoveOldListUidsForThisCluster(XElement worklistsElement)
        {
            var clusterElement = GetCurrentClusterElement(worklistsElement);
            if (clusterElement != null)
            {
                clusterElement.Remove();
            }
        }

        private static List<string> GetListUidsForThisCluster(XElement worklistsElement)
        {
            var clusterElement = GetCurrentClusterElement(worklistsElement);
            if (clusterElement != null)
            {
                return clusterElement.Elements(UidElementName).Select(element => element.Value).ToList();
            }
            return new List<string>();
        }

        private static XElement GetCurrentClusterElement(XElement worklistsElement)
        {
            // Only the first matching Cluster element counts. Elements without a clusterID
            // attribute are skipped by IsForCurrentCluster.
            var clusterElement = worklistsElement.Elements(ClusterElementName).Where(IsForCurrentCluster).FirstOrDefault();
            return clusterElement;
        }

        private static XElement GetOrCreateWorklistsElementFromPreference()
        {
            var allActiveWorklistsPreference = GetPreferenceElement();
            var worklistsElement = allActiveWorklistsPreference.Element("Worklists");
            if (worklistsElement == null)
            {
                // No Worklists child means the preference text is read as the older format. For
                // example, "a~b" becomes a LOCALCLUSTER entry holding Uid "a" and Uid "b".
                List<string> activeUids = null;
                var lastActiveUids = allActiveWorklistsPreference.Value;
                if (!string.IsNullOrEmpty(lastActiveUids))
                {
                    activeUids = new List<string>(allActiveWorklistsPreference.Value.Split('~'));
                }

                worklistsElement = new XElement("Worklists");
                AddListUidsForCluster(worklistsElement, "LOCALCLUSTER", activeUids);
                SaveWorklistsElement(worklistsElement);
            }
            return worklistsElement;
        }

        private static XElement GetPreferenceElement()
        {
            var preferenceElement = UserPreferences.Get("zenlaDex-PreferencesImpaxListAreaSticky", "ActiveWorklists");
            // A missing preference is replaced by an empty ActiveWorklists element. This sends the
            // caller down the conversion path with no UIDs.
            return preferenceElement ?? new XElement("ActiveWorklists");
        }

        private static void SaveWorklistsElement(XElement worklistsElement)
        {
            const bool writeToBox = false;
            const bool encode = false;
            UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "ActiveWorklists", worklistsElement,
                writeToBox, encode);
        }

        private static bool IsForCurrentCluster(XElement clusterElement)
        {
            var clusterIdAttribute = clusterElement.Attribute(ClusterIdAttributeName);
            return clusterIdAttribute != null && Cluster.IsCurrentCluster(clusterIdAttribute.Value);
        }
    }
}
