/*
 * Describes where a search runs: either a single CD drive or a list of PACS locations, chosen by
 * the query type.
 */
using System.Collections;


namespace ZenlaDex.SearchLocations
{
	public class SearchLocationInfo
	{
        private SearchLocationType queryType;
        private SearchLocationKey cdDrive;
        private ArrayList pacsLocations;

		public SearchLocationType QueryType
		{
			get { return queryType; }
		}

        /// <summary>
        /// A write-only setter, kept separate from the read-only QueryType.
        /// </summary>
        public SearchLocationType SetQueryType
        {
            set { queryType = value; }
        }

        public SearchLocationKey CdDrive
        {
            get { return cdDrive; }
            set { cdDrive = value; }
        }
        
        public ArrayList PacsLocations
        {
            get { return pacsLocations; }
            set { pacsLocations = value; }
        }

        /// <summary>
        /// For a CD query this returns a new list holding the drive, or an empty list when no drive
        /// is set. For any other type it returns the pacsLocations list itself, which is null if
        /// never assigned.
        /// </summary>
        public ArrayList Locations
        {
            get
            {
                ArrayList locations = new ArrayList();
                if (queryType == SearchLocationType.CdQuery) 
                {
                    if (cdDrive != null) 
                    {
                        locations.Add(cdDrive);
                    }
                }
                else
                {
                    locations = this.pacsLocations;
                }
                return locations;
            } // get
        } // Locations

        /// <summary>
        /// Always 0.
        /// </summary>
        public static long SystemAeRef
        {
            get { return 0; }
        }

    } // class SearchLocationInfo
} // namespace SearchLocations
