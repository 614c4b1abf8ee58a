/*
 * Builds a table for each FunctionType, once per process, that maps a name from FunctionNameList
 * to its position in that list. IndexOf answers position queries against these tables. An unknown
 * name is logged once and stored as -1.
 */
using System;
using System.Collections;
using log4net;

namespace ZenlaDex.Security.AccessControl.DataAccess
{
    public class FunctionNameMap
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(FunctionNameMap));

        private static readonly IDictionary[] allMaps;

        /// <summary>
        /// Each table is stored at the array slot equal to the enum's numeric value, so
        /// FunctionType values must run from 0 to count-1. If a name appeared twice, its later
        /// position would overwrite the earlier one.
        /// </summary>
        static FunctionNameMap()
        {
            Array allTypes = Enum.GetValues(typeof(FunctionType));
            allMaps = new IDictionary[allTypes.Length];
            foreach (FunctionType type in allTypes)
            {
                UniqueStringList functionNames = FunctionNameList.ForType(type);
                Hashtable map = new Hashtable(functionNames.Count);
                int index = 0;
                foreach (string functionName in functionNames)
                {
                    map[functionName] = index++;
                }
                allMaps[(int) type] = map;
            }
        }

        public static int IndexOf(FunctionType type, string functionName)
        {
            object result = allMaps[(int) type][functionName];
            if (result == null)
            {
                lock (allMaps[(int) type].SyncRoot)
                {
                    log.Warn("IndexOf: unknown function '" + functionName + "' of type " + type);
                    // Storing -1 means later lookups of the same unknown name return -1 straight
                    // from the table, without logging again.
                    allMaps[(int) type][functionName] = result = -1;
                }
            }
            return (int) result;
        }
    }
}
