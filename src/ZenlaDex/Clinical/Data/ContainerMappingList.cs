using System;
using System.Collections.Generic;


namespace ZenlaDex.Clinical.Data
{
    /// <summary>
    /// This class stores  a list of conatiner maapings
    /// </summary>
    [Serializable]
    public class ContainerMappingList
    {
        // List of Container Mappings
        private List<ContainerMapping> containerMappings;
        public List<ContainerMapping> ContainerMappings
        {
            get { return containerMappings; }
            set { containerMappings = value; }
        } 
               /// <summary>
		/// adds the container to the Container Mapping List
		/// </summary>
		/// <param name="containerMapping">container object to be added to the list</param>
		public void AddNewContainers(ContainerMapping containerMapping)
		{
			// The add is skipped when the list has been set to null or when an equal mapping (by
			// ContainerMapping's equality) is already present, so duplicates never enter through
			// this method.
			if (((containerMappings!=null) && !(ContainerMappings.Contains(containerMapping))))
			{
				containerMappings.Add(containerMapping);
			}

		}
        /// <summary>
        /// checks if the container is present in the Contaunier Mapping List
        /// </summary>
        /// <param name="containerMapping">container object to be cheked</param>
        /// <returns></returns>
        public bool ContainsContainerMapping(ContainerMapping containerMapping)
        {
            // The property setter can replace the list with null, so an unset list reports false
            // instead of throwing.
            if (containerMappings != null)
            {
                if (containerMappings.Contains(containerMapping))
                {
                    return true;
                }
            }
            return false;

        }
        /// <summary>
        /// Constructor for the Container Mapping List
        /// </summary>
		public ContainerMappingList()
		{			
			// Starts with an empty list so the add and lookup methods work without the setter
			// being called.
			containerMappings = new List<ContainerMapping>();
		}
        /// <summary>
        /// Converts the Ip address in string format to a number
        /// </summary>
        /// <param name="ipAddress">ipaddress string</param>
        /// <returns>numeric format of the ip address</returns>
        private static uint ConvertIPToNumber(string ipAddress)
        {
            uint iptU32 = 0;
            // Only a four-part dotted string is converted; any other shape returns 0, which then
            // compares as the lowest address.
            string[] ip = ipAddress.Split(new char[] { '.' });
            if (ip.Length == 4)
            {
                iptU32 = (uint)(Convert.ToInt32(ip[0]) << 24);
                iptU32 += (uint)(Convert.ToInt32(ip[1]) << 16);
                iptU32 += (uint)(Convert.ToInt32(ip[2]) << 8);
                iptU32 += (uint)(Convert.ToInt32(ip[3]));
            }
            return iptU32;
        }
        /// <summary>
        /// Checks the container mapping list to see if any two container mappings have overlapping ip addresses
        /// </summary>
        /// <param name="stationContainerList"></param>
        /// <returns></returns>
        public List<int> CheckForCrossEdits(List<ContainerMapping> stationContainerList)
        {

            List<int> indexWithCrossEdit = new List<int>(); //list containing the cotainer mappings that have errors
            // Every pair is compared in both orders, so each overlapping pair is found even though
            // only one direction is needed.
            for (int containerIndex1 = stationContainerList.Count - 1; containerIndex1 >= 0; containerIndex1--)
            {

                //obtain the startip and endip for the present container mapping
                uint startNumericIPAddress = ConvertIPToNumber(stationContainerList[containerIndex1].StartIPAddress);
                uint endNumericIPAddress = ConvertIPToNumber(stationContainerList[containerIndex1].EndIPAddress);
                //loop through container mapping list to check for overlaps
                //break point for startip or endip within another range
                for (int containerIndex2 = 0; containerIndex2 <= stationContainerList.Count - 1; containerIndex2++)
                {
                    // Skips comparing a mapping with itself, which would always count as
                    // overlapping.
                    if (containerIndex2 != containerIndex1)
                    {
                        //obtaining the startip and endip for the second container mapping
                        uint startNumericComparisionIP = ConvertIPToNumber(stationContainerList[containerIndex2].StartIPAddress);
                        uint endNumericComparisionIP = ConvertIPToNumber(stationContainerList[containerIndex2].EndIPAddress);

                        //cases for overlapping
                        if ((startNumericComparisionIP <= startNumericIPAddress && startNumericComparisionIP <= endNumericIPAddress
                          && endNumericComparisionIP >= startNumericIPAddress && endNumericComparisionIP >= endNumericIPAddress)//second range contains first
                          || (startNumericComparisionIP <= startNumericIPAddress && startNumericComparisionIP <= endNumericIPAddress
                          && endNumericComparisionIP >= startNumericIPAddress && endNumericComparisionIP <= endNumericIPAddress) //partial overlap containing start ip
                          || (startNumericComparisionIP >= startNumericIPAddress && startNumericComparisionIP <= endNumericIPAddress
                          && endNumericComparisionIP >= startNumericIPAddress && endNumericComparisionIP >= endNumericIPAddress)//partial overlap containing end ip
                          || (startNumericComparisionIP >= startNumericIPAddress && startNumericComparisionIP <= endNumericIPAddress
                          && endNumericComparisionIP >= startNumericIPAddress && endNumericComparisionIP <= endNumericIPAddress))//first range contains second
                        {
                            // Both indexes are recorded once each, however many other mappings
                            // they overlap.
                            if (!indexWithCrossEdit.Contains(containerIndex1))
                                indexWithCrossEdit.Add(containerIndex1);
                            if (!indexWithCrossEdit.Contains(containerIndex2))
                                indexWithCrossEdit.Add(containerIndex2);
                        }


                    }//end of comparison between two ip addresses 
                }
            }//end of comparison for all container mappings 
            // Indexes refer to positions in the passed list, not in containerMappings, and come in
            // discovery order, not sorted. An empty list gives an empty result.
            return indexWithCrossEdit;
        }
         
	}
}
