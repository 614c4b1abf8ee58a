using System;
using ZenlaDex.Data;

namespace ZenlaDex.Security.AccessControl.Data
{
    /// <summary>
    /// Base class for access rule entities, holding the common cluster ids.
    /// </summary>
    [Serializable]
    public class RuleEntityBase : EntityBase
    {
		private UniqueStringList clusterId = null;

		public RuleEntityBase() : base() { }

        /// <summary>
        /// Returns a UniqueStringList of multivalued items, split at commas.
        /// </summary>
        /// <param name="v">The string to split at commas.</param>
        /// <returns></returns>
        protected UniqueStringList getMultivaluedItem( String v )
        {
            // A null input yields an empty list instead of an exception.
            if( v == null )
                return new UniqueStringList();

            // No trimming is done, so "a, b" yields "a" and " b".
            return new UniqueStringList( v.Split( ',' ) );
        }

        public UniqueStringList ClusterId {
            get {
                if( clusterId == null ) {
                    clusterId = new UniqueStringList();
                }
                return clusterId;
            }
            set {
			    // Unlike the derived rule properties, replacing the cluster ids raises no
			    // OnMadeDirty. A null assigned here is replaced by an empty list on the next read.
			    clusterId = value;
            }
		}
    };

    /// <summary>
    /// This entity contains information about the modalities and
    /// dicom stations that are capable of creating new studies.
    /// </summary>
    /// This table is used access control in case of Modality and/or DicomStation roles.
    [Obsolete( "Use StudyAccessRuleEntity instead" )]
    public class DepartmentRuleEntity : RuleEntityBase
    {
        private UniqueStringList modality = null;
        private UniqueStringList dicomStation = null;

        /// <summary>
        /// Gets/sets the modality.
        /// </summary>
        public UniqueStringList Modality {
            set {
                modality = value;
                // Only replacing the whole list marks the entity dirty; adding to or removing from
                // the list returned by the getter raises no event.
                OnMadeDirty( this, new EventArgs() );
            }
            get {
                // Created lazily, so the getter never returns null, even after null was assigned.
                if( modality == null ) {
                    modality = new UniqueStringList();
                }
                return modality;
            }
        }

        /// <summary>
        /// Gets/sets the dicomStation.
        /// </summary>
        public UniqueStringList DicomStation {
            set {
                dicomStation = value;
                // As with Modality, only assigning a new list raises OnMadeDirty.
                OnMadeDirty( this, new EventArgs() );
            }
            get {
                if( dicomStation == null ) {
                    dicomStation = new UniqueStringList();
                }
                return dicomStation;
            }
        }

        /// <summary>
        /// Resets the entity to its initial state.
        /// </summary>
        public override void Clear()
        {
            // Clear assigns the fields directly rather than through the setters, so resetting does
            // not raise OnMadeDirty; both lists are emptied before base.Clear runs.
            modality = new UniqueStringList();
            dicomStation = new UniqueStringList();
            base.Clear();
        }
    };
}
