using System.Collections;

namespace ZenlaDex.Framework
{
	public class AssignStudiesEventArgs : ApplicationEventArgs
	{

        /// <summary>
        /// List of studies to be assigned
        /// </summary>
        public ArrayList Studies { get; set; }

        /// <summary>
        /// The physician name used to for assigneing the studies
        /// </summary>
        public string PhysicianName { get; set; }

		public AssignStudiesEventArgs(ArrayList studies, string physicianName)
			: base("AssignStudies")
		{
			Studies = studies;
            PhysicianName = physicianName;
		}
	}
}
