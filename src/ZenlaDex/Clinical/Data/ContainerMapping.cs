using System;
namespace ZenlaDex.Clinical.Data 
{ 

    [Serializable]
    public class ContainerMapping : IEquatable<ContainerMapping> 
    {
        /// <summary>
        /// Name of the container
        /// </summary>
        public string ContainerName { get; set; }
        /// <summary>
        /// ID of the container
        /// </summary>
        public string ContainerID { get; set; }
        /// <summary>
        /// Start IP Address for the container
        /// </summary>
        public string StartIPAddress { get; set; }
        /// <summary>
        /// End IP Address for the container
        /// </summary>
        public string EndIPAddress { get; set; }

        /// <summary>
        /// Constructor for ZenlaDex.Clinical.ContainerMapping
        /// </summary>
        /// <param name="containerName">Container Name.</param>
        /// <param name="containerId">Container Id.</param>
        /// <param name="startIpAddress">Start IP Address for Container.</param>
        /// <param name="endIpAddress">End Ip Address for Container.</param>
        public ContainerMapping(string containerName, string containerId, string startIpAddress, string endIpAddress)
        {
            ContainerName = containerName;
            ContainerID = containerId;
            StartIPAddress = startIpAddress;
            EndIPAddress = endIpAddress;
        }
        /// <summary>
        /// Copy Constructor for ZenlaDex.Clinical.ContainerMapping
        /// </summary>
        /// <param name="aIPScope">Instance of ZenlaDex.Clinical.ContainerMapping.</param>
        public ContainerMapping(ContainerMapping aIPScope)
        {
            // A null argument throws NullReferenceException here.
            ContainerName = aIPScope.ContainerName;
            ContainerID = aIPScope.ContainerID;
            StartIPAddress = aIPScope.StartIPAddress;
            EndIPAddress = aIPScope.EndIPAddress;
        }

        /// <summary>
        /// Leaves all four properties null.
        /// </summary>
        public ContainerMapping()
        {            
        }

        /// <summary>
        /// Overriden Equals Method for ZenlaDex.Clinical.ContainerMapping
        /// </summary>
        /// <param name="other">Instance of ZenlaDex.Clinical.ContainerMapping.</param>
        /// <returns>Returns true if both objects are same else returns false.</returns>
        public bool Equals(ContainerMapping other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // The static Equals treats two nulls as equal and compares strings ordinally, so case
            // or spacing differences in names or addresses make instances unequal.
            return Equals(other.ContainerName, ContainerName)
                && Equals(other.ContainerID, ContainerID)
                && Equals(other.StartIPAddress, StartIPAddress)
                && Equals(other.EndIPAddress, EndIPAddress);
        }

        /// <summary>
        /// Overriden == Operator for ZenlaDex.Clinical.ContainerMapping
        /// </summary>
        /// <param name="left">Instance of ZenlaDex.Clinical.ContainerMapping.</param>
        /// <param name="right">Instance of ZenlaDex.Clinical.ContainerMapping to compare with left.</param>
        /// <returns>Returns true if left and right are same  else returns false.</returns>
        public static bool operator ==(ContainerMapping left, ContainerMapping right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }
            // The casts to object keep this check from calling this operator again and recursing
            // without end.
            if ((object)left == null || (object)right == null)
            {
                return false;
            }
            return left.Equals(right);
        }

        /// <summary>
        /// Overriden != Operator for ZenlaDex.Clinical.ContainerMapping
        /// </summary>
        /// <param name="left">Instance of ZenlaDex.Clinical.ContainerMapping.</param>
        /// <param name="right">Instance of ZenlaDex.Clinical.ContainerMapping to compare with left.</param>
        /// <returns>Returns true if left and right are not same else returns false.</returns>

        public static bool operator !=(ContainerMapping left, ContainerMapping right)
        {
            // Defined through == so the two operators can never disagree.
            return !(left == right);
        }

        /// <summary>
        /// Overriden Equals method for ZenlaDex.Clinical.ContainerMapping
        /// </summary>
        /// <param name="obj">Instance of ZenlaDex.Clinical.ContainerMapping.</param>
        /// <returns>Returns true if object is same else returns false.</returns>

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact type match is required, so a subclass instance never equals a
            // ContainerMapping even with the same four values.
            if (obj.GetType() != typeof(ContainerMapping)) return false;
            return Equals((ContainerMapping)obj);
        }

        /// <summary>
        /// overriden GetHashCode method for ZenlaDex.Clinical.ContainerMapping
        /// </summary>
        /// <returns>Returns an integer hash code.</returns>

        public override int GetHashCode()
        {
            // Multiplying by 397 overflows for most strings; unchecked makes it wrap instead of
            // throwing in a checked build.
            unchecked
            {
                // Mutating any of the four properties changes this hash, so an instance must not
                // be changed while it is a key in a dictionary or set. Null fields count as 0, so
                // an all-null instance hashes to 0.
                int result = ContainerName != null ? ContainerName.GetHashCode() : 0;
                result = (result * 397) ^ (ContainerID != null ? ContainerID.GetHashCode() : 0);
                result = (result * 397) ^ (StartIPAddress != null ? StartIPAddress.GetHashCode() : 0);
                result = (result * 397) ^ (EndIPAddress != null ? EndIPAddress.GetHashCode() : 0);
                return result;
            }
        }
    } 
}
