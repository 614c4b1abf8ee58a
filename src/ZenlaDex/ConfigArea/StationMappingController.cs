/*
 * Checks container IP ranges for overlaps and builds a lookup from data source name to station
 * name. VerifyBeforeSaving compares every pair of mappings and returns the positions of those in
 * conflict, while GetStationContainers initializes a station config agent, fetches the station
 * list and keeps the workstation rows.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using ZenlaDex.ConfigArea.ServiceAgents;
using ZenlaDex.Data;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.ConfigArea
{
    public class StationMappingController
    {
        /// <summary>
        /// Verifies the container mappings before saving for no conflicts between ip ranges.
        /// </summary>
        public List<int> VerifyBeforeSaving(List<ContainerMapping> containerMappings)
        {
            // Counter read by the query's row variable. It advances once per outer mapping as the
            // query runs, so each row is that mapping's zero-based position in the list.
            var rowCount = 0;
            var verifyIPMappings = from mapping in containerMappings
                                   let startIPNumber = IPAddress.Parse(mapping.StartIPAddress)
                                   let endIPNumber = IPAddress.Parse(mapping.EndIPAddress)
                                   let row = rowCount++
                                   from secondMapping in containerMappings
                                   let newStartIPNumber = IPAddress.Parse(secondMapping.StartIPAddress)
                                   let newEndIPNumber = IPAddress.Parse(secondMapping.EndIPAddress)
                                   where mapping != secondMapping &&
                                         (CommonExtensions.WithinRange(newStartIPNumber, startIPNumber, endIPNumber) ||
                                          CommonExtensions.WithinRange(newEndIPNumber, startIPNumber, endIPNumber) ||
                                          CommonExtensions.WithinRange(startIPNumber, newStartIPNumber, newEndIPNumber) ||
                                          CommonExtensions.WithinRange(endIPNumber, newStartIPNumber, newEndIPNumber))
                                   select row;

            // A mapping that conflicts with several others yields its row once per conflict, so
            // Distinct keeps one of each. The query only runs here, and an empty list gives an
            // empty result.
            return verifyIPMappings.Distinct().ToList();
        }
        /// <summary>
        /// Gets the station containers. Mapping from data source name to station name. OUTPUT : Hashtable
        /// </summary>
        public Hashtable GetStationContainers()
        {
            Hashtable containers = new Hashtable();
            StationConfigAgent agent = new StationConfigAgent();
            // Initialize is called before the agent is asked for the station list.
            agent.Initialize();
            ZenlaDex.User.Data.StationListData listData = new ZenlaDex.User.Data.StationListData();
            agent.GetStationList(ref listData);
            foreach (ZenlaDex.User.Data.StationListData.StationListRow row in listData.StationList)
            {
                // Only rows of this object class are kept, and when several share a data source
                // name the first one's station name wins, since Hashtable.Add throws on a
                // duplicate key.
                if (row.ObjectClass == "zenlaDex-Workstations" && !containers.ContainsKey(row.DataSrcName))
                {
                    containers.Add(row.DataSrcName, row.Name);
                }
            }
            return containers;
        }
    }
}
