/*
 * Plain data types for licensing: installed license summaries, objects whose fields line up with
 * directory (LDAP) attribute lists, and a checked-out license ticket. Most types are bare public
 * fields with no logic, plus a static read-only array naming the attributes to fetch for that
 * object kind. LicenseTicket is the exception: its TicketStatus getter derives the status from
 * LastRenewedTime, TicketLifetime and TicketRenewableLifetime. Those getters themselves fall back
 * to other fields, so the three time values must be set before the status means anything.
 */
using System;

namespace ZenlaDex.Licensing.Data
{
    /// <summary>
    /// Serializable summary of one installed license; strings default to empty and the install date
    /// to DateTime.MinValue, so an unfilled instance never holds null strings.
    /// </summary>
    [Serializable]
    public class LicenseInfoData
    {
        public string LicenseName = "";

        public string LicenseCodeName = "";

        public string LicenseAdminName = "";

        public string LicenseFullSerialNumber = "";

        public string LicenseSerialNumber = "";

        public string LicenseRevisionNumber = "";

        public DateTime LicenseInstallDate = DateTime.MinValue;

        public bool SiteLicense = false;

        /// <summary>
        /// Per-pool counts for the license; unlike the string fields it has no initializer and
        /// stays null until assigned.
        /// </summary>
        public LwsInfoData[] LwsInfo;
    }

    public class LicenseData
    {
        public string Key;
        public string SerialNumber;
        public string Description;
        /// <summary>
        /// Only the Description attribute is listed, so Key and SerialNumber are not covered by
        /// this list.
        /// </summary>
        public static readonly string[] LdapAttributes = new string[]
        {
            ZenlaDex.Data.LdapAttributeName.Description
        };
    }

    /// <summary>
    /// Pool entry with defaults: a new instance names the pool "Global Pool" with zero total and
    /// zero available licenses.
    /// </summary>
    public class LwsInfoData
    {
        public string key = "";
        public string poolName = "Global Pool";
        public int totalLicense = 0;
        public int availableLicense = 0;
    }

    public class LicenseWorkingSetData
    {
        public string Key;
        public string Pool;
        public string PoolKey;
        public string LicenseSerialNumber;
        public int LicenseCountTotal;
        public int LicenseCountAvailable;
        public string LicenseSignature;
        public bool LicenseActive;
        public string ReferencedLicenseVersion;
        public string[] LicensesReserved;
        /// <summary>
        /// Holds the value read from the Revision attribute listed below.
        /// </summary>
        public long ObjectRevision;
        /// <summary>
        /// Full attribute set for a working set, including the reserved-licenses list.
        /// </summary>
        public static readonly string[] LdapAttributes = new string[]
        {
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseCountAvailable,
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseActive,
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseCountTotal,
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseSignature,
            ZenlaDex.Data.QuatenexLdapAttributeName.LicensesReserved,
            ZenlaDex.Data.QuatenexLdapAttributeName.ReferencedLicenseVersion,
            ZenlaDex.Data.QuatenexLdapAttributeName.Revision
        };
        /// <summary>
        /// Same entries in the same order as LdapAttributes, minus LicensesReserved; a caller using
        /// it gets no reserved list back, so LicensesReserved stays unfilled.
        /// </summary>
        public static readonly string[] LdapAttributesWithoutLicensesReserved = new string[]
        {
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseCountAvailable,
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseActive,
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseCountTotal,
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseSignature,
            ZenlaDex.Data.QuatenexLdapAttributeName.ReferencedLicenseVersion,
            ZenlaDex.Data.QuatenexLdapAttributeName.Revision
        };
    }

    /// <summary>
    /// Explicit numeric values 0 to 3; Invalid is 1, not the zero default, so
    /// default(TicketStatusType) is Valid.
    /// </summary>
    public enum TicketStatusType
    {
        Valid = 0,
        Invalid = 1,
        ExpiredRenewable = 2,			   
        ExpiredNotRenewable = 3
    };

    /// <summary>
    /// Mutable ticket for one license checkout; identity comes from TicketID alone, and status is
    /// computed on read rather than stored.
    /// </summary>
    public class LicenseTicket
    {
        /// <summary>
        /// Starts as Invalid, so a new ticket reports Invalid until the setter stores some other
        /// value.
        /// </summary>
        private TicketStatusType ticketStatus = TicketStatusType.Invalid;
        private string licenseCheckoutStatusMsg;
        /// <summary>
        /// A new ticket starts with LicenseObtained as its checkout status.
        /// </summary>
        private ZenlaDex.LoginConstraints.LicenseCheckoutStatusType licenseCheckoutStatus = ZenlaDex.LoginConstraints.LicenseCheckoutStatusType.LicenseObtained;
        private string licensedProduct;
        private string licensedProductVersion;
        private string licensedFeatures;
        private string licenseName;
        private string licenseAdminName;
        private string licenseCodeName;
        private ZenlaDex.LoginConstraints.LicenseTypeType licenseType;
        private string licenseSerial;
        private string[] bannerMessage;
        private bool timebombedLicense = false;
        private bool gracePeriodInEffect = false;
        private DateTime licenseStartTime = DateTime.MinValue;
        private DateTime licenseEndTime = DateTime.MinValue;
        private DateTime gracePeriodStartTime = DateTime.MinValue;
        private DateTime gracePeriodEndTime = DateTime.MinValue;
        /// <summary>
        /// Ticket lifetimes are in seconds, as TicketStatus passes them to AddSeconds.
        /// </summary>
        private int ticketLifetime;
        private int ticketRenewableLifetime;
        private DateTime licenseCheckoutTime = DateTime.MinValue;
        private DateTime lastRenewedTime = DateTime.MinValue;
        private string ticketID;
        private string oemCode;
        private string lwsID;
        private bool concurrencyEnforced = false;

        /// <summary>
        /// Two tickets are equal when their TicketIDs match, whatever their other fields; two
        /// tickets with null IDs are equal, and the GetType check makes an instance of a derived
        /// type unequal to a base instance.
        /// </summary>
        public override Boolean Equals(Object obj)
        {
            if (obj == null || GetType() != obj.GetType())
                return false;
            LicenseTicket instanceObj = (LicenseTicket)obj;
            return (object.Equals(this.TicketID, instanceObj.TicketID));
        }

        /// <summary>
        /// Matches Equals by hashing only TicketID, with 0 for a null ID, so equal tickets always
        /// share a hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return this.TicketID != null ? this.TicketID.GetHashCode() : 0;
        }

        #region Properties
        public TicketStatusType TicketStatus
        {
            get
            {
                // Invalid is the only stored value returned as is; any other value set through the
                // setter is ignored and the status is recomputed from the times below.
                if (TicketStatusType.Invalid == this.ticketStatus)
                    return this.ticketStatus;

                // The current time is taken from DateTime.Now and compared against times built
                // from LastRenewedTime.
                DateTime utcCurrentTime = DateTime.Now;
                // Example: renewed at 10:00 with lifetime 600 and renewable lifetime 3600 gives
                // Valid at 10:05, ExpiredRenewable at 10:15 and ExpiredNotRenewable at 11:05.
                DateTime utcExpiredNotRenewableTime = this.LastRenewedTime.AddSeconds(this.TicketRenewableLifetime);
                DateTime utcExpiredRenewableTime = this.LastRenewedTime.AddSeconds(this.TicketLifetime);

                // The renewable deadline is checked first because it is never earlier than the
                // plain deadline; if both are equal, ExpiredRenewable can never be returned.
                if (utcCurrentTime > utcExpiredNotRenewableTime)
                    return TicketStatusType.ExpiredNotRenewable;
                else if (utcCurrentTime > utcExpiredRenewableTime)
                    return TicketStatusType.ExpiredRenewable;

                else
                    return TicketStatusType.Valid;
            }
            // Stores the value, but only Invalid changes what the getter reports; storing Valid or
            // an expired value lets the getter recompute from the times.
            set
            {
                this.ticketStatus = value;
            }
        }

        public ZenlaDex.LoginConstraints.LicenseCheckoutStatusType LicenseCheckoutStatus
        {
            get
            {
                return this.licenseCheckoutStatus;
            }
            set
            {
                this.licenseCheckoutStatus = value;
            }
        }

        public string LicenseCheckoutStatusMsg
        {
            get
            {
                return this.licenseCheckoutStatusMsg;
            }
            set
            {
                this.licenseCheckoutStatusMsg = value;
            }
        }

        public string LicensedProduct
        {
            get
            {
                return this.licensedProduct;
            }
            set
            {
                this.licensedProduct = value;
            }
        }

        public string LicensedProductVersion
        {
            get
            {
                return this.licensedProductVersion;
            }
            set
            {
                this.licensedProductVersion = value;
            }
        }

        public string LicensedFeatures
        {
            get
            {
                return this.licensedFeatures;
            }
            set
            {
                this.licensedFeatures = value;
            }
        }

        public string LicenseName
        {
            get
            {
                return this.licenseName;
            }
            set
            {
                this.licenseName = value;
            }
        }

        public string LicenseAdminName
        {
            get
            {
                return this.licenseAdminName;
            }
            set
            {
                this.licenseAdminName = value;
            }
        }

        public string LicenseCodeName
        {
            get
            {
                return this.licenseCodeName;
            }
            set
            {
                this.licenseCodeName = value;
            }
        }

        public ZenlaDex.LoginConstraints.LicenseTypeType LicenseType
        {
            get
            {
                return this.licenseType;
            }
            set
            {
                this.licenseType = value;
            }
        }

        public string LicenseSerial
        {
            get
            {
                return this.licenseSerial;
            }
            set
            {
                this.licenseSerial = value;
            }
        }

        public string[] BannerMessage
        {
            get
            {
                return this.bannerMessage;
            }
            set
            {
                this.bannerMessage = value;
            }
        }

        public bool TimebombedLicense
        {
            get
            {
                return this.timebombedLicense;
            }
            set
            {
                this.timebombedLicense = value;
            }
        }

        public DateTime LicenseStartTime
        {
            get
            {
                return this.licenseStartTime;
            }
            set
            {
                this.licenseStartTime = value;
            }
        }

        public DateTime LicenseEndTime
        {
            get
            {
                return this.licenseEndTime;
            }
            set
            {
                this.licenseEndTime = value;
            }
        }

        public bool GracePeriodInEffect
        {
            get
            {
                return this.gracePeriodInEffect;
            }
            set
            {
                this.gracePeriodInEffect = value;
            }
        }

        public DateTime GracePeriodStartTime
        {
            get
            {
                return this.gracePeriodStartTime;
            }
            set
            {
                this.gracePeriodStartTime = value;
            }
        }

        public DateTime GracePeriodEndTime
        {
            get
            {
                return this.gracePeriodEndTime;
            }
            set
            {
                this.gracePeriodEndTime = value;
            }
        }

        public int TicketLifetime
        {
            get
            {
                return this.ticketLifetime;
            }
            set
            {
                this.ticketLifetime = value;
            }
        }

        public int TicketRenewableLifetime
        {
            get
            {
                // Never returns less than ticketLifetime. Example: lifetime 600 with renewable 300
                // yields 600, so both deadlines in TicketStatus coincide and a ticket goes
                // straight from Valid to ExpiredNotRenewable.
                if (this.ticketRenewableLifetime <= this.ticketLifetime)
                    return this.ticketLifetime;
                else
                    return this.ticketRenewableLifetime;
            }
            set
            {
                this.ticketRenewableLifetime = value;
            }
        }
        public DateTime LicenseCheckoutTime
        {
            get
            {
                return this.licenseCheckoutTime;
            }
            set
            {
                this.licenseCheckoutTime = value;
            }
        }

        public DateTime LastRenewedTime
        {
            get
            {
                // DateTime.MinValue marks a ticket never renewed, and the checkout time is used
                // instead; if that is also MinValue, TicketStatus compares against dates near the
                // year 1 and reports ExpiredNotRenewable.
                if (DateTime.MinValue==this.lastRenewedTime)
                    return this.licenseCheckoutTime;
                else
                    return this.lastRenewedTime;
            }
            set
            {
                this.lastRenewedTime = value;
            }
        }

        /// <summary>
        /// The sole key used by Equals and GetHashCode; changing it while the ticket sits in a
        /// hash-based collection leaves it filed under the old hash.
        /// </summary>
        public string TicketID
        {
            get
            {
                return this.ticketID;
            }
            set
            {
                this.ticketID = value;
            }
        }

        public string OemCode
        {
            get
            {
                return this.oemCode;
            }
            set
            {
                this.oemCode = value;
            }
        }

        public string LwsID
        {
            get
            {
                return this.lwsID;
            }
            set
            {
                this.lwsID = value;
            }
        }

        public bool ConcurrencyEnforced
        {
            get
            {
                return this.concurrencyEnforced;
            }
            set 
            {
                this.concurrencyEnforced = value;
            }
        }
        #endregion
    }

    /// <summary>
    /// Identical in shape and attribute list to LicenseConfig: key, configuration text and
    /// signature.
    /// </summary>
    public class LicensePolicy
    {
        public string Key;
        public string Configuration;
        public string Signature;
        /// <summary>
        /// Dn comes from the general attribute names; the other two come from the Quatenex-specific
        /// set.
        /// </summary>
        public static readonly string[] LdapAttributes = new string[]
        {
            ZenlaDex.Data.LdapAttributeName.Dn,
            ZenlaDex.Data.QuatenexLdapAttributeName.Configuration,
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseSignature
        };
    }

    /// <summary>
    /// One reservation against a working set; ReferencedLicenseWorkingSet links it to that set, and
    /// cancellation fields sit beside reservation fields on the same record.
    /// </summary>
    public class LicenseReservationData
    {
        public string Key;
        public bool LicenseActive;
        public string TicketId;
        public string LicenseSerialNumber;
        public DateTime LicenseReservationTime;
        public DateTime LicenseLastRenewedTime;
        public string LicenseReservationInfo;
        public DateTime LicenseCancellationTime;
        public string LicenseCancellationInfo;
        public string ReferencedLicenseWorkingSet;
        public string LicenseSignature;
        /// <summary>
        /// Covers Dn and Revision plus the reservation fields; TicketId and LicenseSerialNumber
        /// have no entry in this list.
        /// </summary>
        public static readonly string[] LdapAttributes = new string[]
        {
            ZenlaDex.Data.LdapAttributeName.Dn,
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseActive,
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseCancellationInfo,
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseCancellationTime,
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseLastRenewedTime,
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseReservationInfo,
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseReservationTime,
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseSignature,
            ZenlaDex.Data.QuatenexLdapAttributeName.ReferencedLicenseWorkingSet,
            ZenlaDex.Data.QuatenexLdapAttributeName.Revision
        };
        /// <summary>
        /// Declared after the list but filled from the Revision attribute it names.
        /// </summary>
        public long ObjectRevision;
    }

    /// <summary>
    /// Record of one installed license file on a host, with validation state and grace-period
    /// tracking.
    /// </summary>
    public class LicenseVersionData
    {
        public string Key;
        public string SerialNumber;
        public string VersionNumber;
        public string FileAttributes;
        public string HostName;
        public string FileName;
        public DateTime InstallDate;
        public bool Active;
        public string Integrity;
        public bool HardwareKeyPresent;
        public DateTime LastValidatedTime;
        public bool GraceApplicable;

        /// <summary>
        /// Only EverWorked and the grace flags carry explicit false initializers; the rest rely on
        /// language defaults, so an unset date is DateTime.MinValue.
        /// </summary>
        public bool EverWorked = false;
        public bool GraceInEffect = false;
        public DateTime GraceStartTime;
        public DateTime GraceEndTime;
        public bool GracePeriodUsed = false;
        public string Signature;
        /// <summary>
        /// Holds the value read from the LicenseWorkingSets attribute listed below.
        /// </summary>
        public string[] WorkingSets;
        public long ObjectRevision;
        /// <summary>
        /// The list has no entries for Key, SerialNumber or VersionNumber, so those fields are not
        /// covered by it; the other fields each map to one attribute, ending with Revision for
        /// ObjectRevision.
        /// </summary>
        public static readonly string[] LdapAttributes = new string[]
        {
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseFileAttributes,         
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseHostName,         
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseFileName,        
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseInstallDate,
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseActive,   
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseIntegrity,
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseHardwareKeyPresent,         
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseLastValidatedTime,
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseGraceApplicable,      
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseEverWorked,      
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseGraceInEffect,
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseGraceStartTime,        
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseGraceEndTime,        
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseGracePeriodUsed,        
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseSignature,        
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseWorkingSets,        
            ZenlaDex.Data.QuatenexLdapAttributeName.Revision
        };
    }

    /// <summary>
    /// Same fields and the same three attributes as LicensePolicy, kept as a separate type.
    /// </summary>
    public class LicenseConfig
    {
        public string Key;
        public string Configuration;
        public string Signature;
        /// <summary>
        /// Dn, Configuration and LicenseSignature, in the same order as in LicensePolicy.
        /// </summary>
        public static readonly string[] LdapAttributes = new string[]
        {
            ZenlaDex.Data.LdapAttributeName.Dn,
            ZenlaDex.Data.QuatenexLdapAttributeName.Configuration,
            ZenlaDex.Data.QuatenexLdapAttributeName.LicenseSignature
        };
    }
}
