/*
 * Holds the directory attribute names that carry the zenlaDex- prefix as static read-only
 * properties. Each getter returns one fixed string and holds no state, so the class needs no
 * instance and no setup order. LdapAttributeName derives from it, so every name here can also be
 * reached through that class, for example LdapAttributeName.Roles. The names fall into a plain
 * run, then a run whose stored form puts PreferencesImpax after the prefix, then a short plain run
 * at the end. Only the stored string, not the property name, decides which attribute a caller
 * touches.
 */
using System.Web;

namespace ZenlaDex.Data
{
    /// <summary>
    /// Central table of the vendor-specific directory attribute names. Every name carries the
    /// "zenlaDex-" prefix, so these attributes cannot collide with standard schema attributes. Each
    /// value is a string literal compiled into callers. Renaming one changes the attribute that
    /// callers read and write in the directory. Entries already stored under the old name then stop
    /// being found, and the schema must define the new name. Properties are used instead of const
    /// fields, so dependent assemblies read the value at run time and do not bake in a copy.
    /// </summary>
    public class QuatenexLdapAttributeName 
    {
        /// <summary>
        /// C# interns string literals, so two reads of any property here return the same instance.
        /// A name read back from a directory response is a different instance, so compare names by
        /// value, never by reference. Any name added here must start with a letter and use only
        /// letters, digits and hyphens, which LDAP requires of attribute names.
        /// </summary>
        public static string HostName
        {
            get
            {
                return "zenlaDex-HostName";
            }
        }

        public static string LoginDomain
        {
            get
            {
                return "zenlaDex-LoginDomain";
            }
        }

        /// <summary>
        /// The property ends in ID but the stored name ends in Id. An LDAP server matches attribute
        /// names without regard to case, so both spellings reach the same attribute. An ordinal C#
        /// comparison does not: a Dictionary&lt;string, T&gt; with the default comparer treats
        /// zenlaDex-RemoteUserID and zenlaDex-RemoteUserId as two different keys.
        /// </summary>
        public static string RemoteUserID
        {
            get
            {
                return "zenlaDex-RemoteUserId";
            }
        }

        /// <summary>
        /// Only the attribute name is held here; nothing in this class encodes, protects or checks
        /// the value stored under it.
        /// </summary>
        public static string RemoteUserPassword
        {
            get
            {
                return "zenlaDex-RemoteUserPassword";
            }
        }

        /// <summary>
        /// Eight names here begin with zenlaDex-Permi: Permissions, PermittedRoles,
        /// PermittedOperations, PermittedAccess, PermissionType, PermittedLicenseWorkingSet,
        /// PermissionTemplate and PermissionsUsingTemplate. Match whole names. A prefix test on
        /// zenlaDex-Permission would catch Permissions, PermissionType, PermissionTemplate and
        /// PermissionsUsingTemplate at once.
        /// </summary>
        public static string Permissions
        {
            get
            {
                return "zenlaDex-Permissions";
            }
        }

        public static string PermittedRoles
        {
            get
            {
                return "zenlaDex-PermittedRoles";
            }
        }

        /// <summary>
        /// Functions, FunctionUsedIn, FunctionType and FunctionName are four separate attributes.
        /// No property here returns the bare zenlaDex-Function, so dropping the plural s yields a
        /// name this class does not define.
        /// </summary>
        public static string Functions
        {
            get
            {
                return "zenlaDex-Functions";
            }
        }

        public static string FunctionUsedIn
        {
            get
            {
                return "zenlaDex-FunctionUsedIn";
            }
        }

        public static string UserProfileMapping
        {
            get
            {
                return "zenlaDex-UserProfileMapping";
            }
        }

        public static string PermittedOperations
        {
            get
            {
                return "zenlaDex-PermittedOperations";
            }
        }

        /// <summary>
        /// PermittedOperations and OperationsPermittedBy, like PermittedAccess and
        /// AccessPermittedBy, are unrelated strings as far as this class goes. Nothing here ties
        /// the value of one to the other.
        /// </summary>
        public static string OperationsPermittedBy
        {
            get
            {
                return "zenlaDex-OperationsPermittedBy";
            }
        }

        public static string AlternateNames
        {
            get
            {
                return "zenlaDex-AlternateNames";
            }
        }

        /// <summary>
        /// A search filter on zenlaDex-Configuration matches only this attribute, because LDAP
        /// compares whole attribute names. WorkstationConfiguration,
        /// WorkstationContainerConfiguration and LicenseConfiguration are separate attributes that
        /// a caller must name on their own.
        /// </summary>
        public static string Configuration
        {
            get
            {
                return "zenlaDex-Configuration";
            }
        }

        /// <summary>
        /// Not to be confused with DisplayModality further down, whose stored name is
        /// zenlaDex-PreferencesImpaxDisplayModality. The two share only the word Modality.
        /// </summary>
        public static string DicomModality
        {
            get
            {
                return "zenlaDex-DicomModality";
            }
        }

        public static string DicomStationName
        {
            get
            {
                return "zenlaDex-DicomStationName";
            }
        }

        /// <summary>
        /// Stored as zenlaDex-ImpaxCluster, with Impax directly after the prefix. It is not part of
        /// the PreferencesImpax run below, and no Preferences part is added.
        /// </summary>
        public static string ImpaxCluster
        {
            get
            {
                return "zenlaDex-ImpaxCluster";
            }
        }

        public static string DepartmentName
        {
            get
            {
                return "zenlaDex-DepartmentName";
            }
        }
        public static string PermittedAccess
        {
            get
            {
                return "zenlaDex-PermittedAccess";
            }
        }

        public static string AccessPermittedBy
        {
            get
            {
                return "zenlaDex-AccessPermittedBy";
            }
        }

        public static string MemberUsers
        {
            get
            {
                return "zenlaDex-MemberUsers";
            }
        }

        public static string Roles
        {
            get
            {
                return "zenlaDex-Roles";
            }
        }

        public static string FunctionType
        {
            get
            {
                return "zenlaDex-FunctionType";
            }
        }

        public static string Operations
        {
            get
            {
                return "zenlaDex-Operations";
            }
        }

        public static string DirectoryPartition
        {
            get
            {
                return "zenlaDex-DirectoryPartition";
            }
        }

        public static string ServiceName
        {
            get
            {
                return "zenlaDex-ServiceName";
            }
        }

        public static string StationContainer
        {
            get
            {
                return "zenlaDex-StationContainer";
            }
        }

        public static string RequireSecureConnection
        {
            get
            {
                return "zenlaDex-RequireSecureConnection";
            }
        }

        /// <summary>
        /// This entry and the four after it keep the upper-case LDAP in the stored name exactly as
        /// the property does. A server ignores case, so zenlaDex-ldapUserBindExpression would reach
        /// the same attribute, but ordinal comparisons in code would not match it.
        /// </summary>
        public static string LDAPUserBindExpression
        {
            get
            {
                return "zenlaDex-LDAPUserBindExpression";
            }
        }

        public static string LDAPUserQueryExpression
        {
            get
            {
                return "zenlaDex-LDAPUserQueryExpression";
            }
        }

        public static string LDAPUserSearchBase
        {
            get
            {
                return "zenlaDex-LDAPUserSearchBase";
            }
        }

        public static string LDAPGroupSearchBase
        {
            get
            {
                return "zenlaDex-LDAPGroupSearchBase";
            }
        }

        public static string LDAPGroupQueryExpression
        {
            get
            {
                return "zenlaDex-LDAPGroupQueryExpression";
            }
        }

        public static string PluggableAuthenticationModuleName
        {
            get
            {
                return "zenlaDex-PluggableAuthenticationModuleName";
            }
        }

        /// <summary>
        /// At 58 characters this is the longest stored name in the class. A schema definition has
        /// to spell it exactly, since one changed letter gives an attribute that no property here
        /// returns.
        /// </summary>
        public static string LDAPQuatenexAttributeToEnterpriseAttributeMapping
        {
            get
            {
                return "zenlaDex-LDAPQuatenexAttributeToEnterpriseAttributeMapping";
            }
        }

        public static string DataSource
        {
            get
            {
                return "zenlaDex-DataSource";
            }
        }

        /// <summary>
        /// PrimaryRole is singular and names a different attribute from the plural Roles above and
        /// from PermittedRoles.
        /// </summary>
        public static string PrimaryRole
        {
            get
            {
                return "zenlaDex-PrimaryRole";
            }
        }

        public static string FunctionName
        {
            get
            {
                return "zenlaDex-FunctionName";
            }
        }

        public static string OperationName
        {
            get
            {
                return "zenlaDex-OperationName";
            }
        }

        public static string AccessControlFullClassName
        {
            get
            {
                return "zenlaDex-AccessControlFullClassName";
            }
        }

        public static string PermissionType
        {
            get
            {
                return "zenlaDex-PermissionType";
            }
        }

        public static string TicketId
        {
            get
            {
                return "zenlaDex-TicketId";
            }
        }

        /// <summary>
        /// Names here that read as times or dates, such as RenewUntil and the License*Time entries
        /// below, fix no value format. Each value's syntax comes from its schema definition and
        /// from the code that writes it.
        /// </summary>
        public static string RenewUntil
        {
            get
            {
                return "zenlaDex-RenewUntil";
            }
        }

        public static string WorkstationConfiguration
        {
            get
            {
                return "zenlaDex-WorkstationConfiguration";
            }
        }

        public static string WorkstationContainerConfiguration
        {
            get
            {
                return "zenlaDex-WorkstationContainerConfiguration";
            }
        }

        /// <summary>
        /// This class does not gather the License* names that start here into any list. Code that
        /// must handle all of them has to name each property itself, and a name added to the run is
        /// not picked up by such code automatically.
        /// </summary>
        public static string LicenseSerialNumber
        {
            get
            {
                return "zenlaDex-LicenseSerialNumber";
            }
        }

        /// <summary>
        /// Distinct from the plain zenlaDex-Revision further down; both end in Revision, but only
        /// this one carries License.
        /// </summary>
        public static string LicenseRevision
        {
            get
            {
                return "zenlaDex-LicenseRevision";
            }
        }

        public static string LicenseFileAttributes
        {
            get
            {
                return "zenlaDex-LicenseFileAttributes";
            }
        }

        public static string LicenseHostName
        {
            get
            {
                return "zenlaDex-LicenseHostName";
            }
        }

        public static string LicenseFileName
        {
            get
            {
                return "zenlaDex-LicenseFileName";
            }
        }

        public static string LicenseInstallDate
        {
            get
            {
                return "zenlaDex-LicenseInstallDate";
            }
        }

        public static string LicenseActive
        {
            get
            {
                return "zenlaDex-LicenseActive";
            }
        }

        public static string LicenseSignature
        {
            get
            {
                return "zenlaDex-LicenseSignature";
            }
        }

        public static string LicenseIntegrity
        {
            get
            {
                return "zenlaDex-LicenseIntegrity";
            }
        }

        public static string LicenseHardwareKeyPresent
        {
            get
            {
                return "zenlaDex-LicenseHardwareKeyPresent";
            }
        }

        public static string LicenseLastValidatedTime
        {
            get
            {
                return "zenlaDex-LicenseLastValidatedTime";
            }
        }

        public static string LicenseGraceApplicable
        {
            get
            {
                return "zenlaDex-LicenseGraceApplicable";
            }
        }

        public static string LicenseEverWorked
        {
            get
            {
                return "zenlaDex-LicenseEverWorked";
            }
        }

        public static string LicenseGraceStartTime
        {
            get
            {
                return "zenlaDex-LicenseGraceStartTime";
            }
        }

        public static string LicenseGraceEndTime
        {
            get
            {
                return "zenlaDex-LicenseGraceEndTime";
            }
        }

        public static string LicenseGracePeriodUsed
        {
            get
            {
                return "zenlaDex-LicenseGracePeriodUsed";
            }
        }

        public static string LicenseCountTotal
        {
            get
            {
                return "zenlaDex-LicenseCountTotal";
            }
        }

        public static string LicenseCountAvailable
        {
            get
            {
                return "zenlaDex-LicenseCountAvailable";
            }
        }

        public static string LicenseCheckedOutTime
        {
            get
            {
                return "zenlaDex-LicenseCheckedOutTime";
            }
        }

        public static string LicenseLastRenewedTime
        {
            get
            {
                return "zenlaDex-LicenseLastRenewedTime";
            }
        }

        public static string LicenseCancellationTime
        {
            get
            {
                return "zenlaDex-LicenseCancellationTime";
            }
        }

        public static string LicenseCancellationInfo
        {
            get
            {
                return "zenlaDex-LicenseCancellationInfo";
            }
        }

        public static string LicenseGraceInEffect
        {
            get
            {
                return "zenlaDex-LicenseGraceInEffect";
            }
        }

        public static string ReferencedLicenseWorkingSet
        {
            get
            {
                return "zenlaDex-ReferencedLicenseWorkingSet";
            }
        }

        /// <summary>
        /// The stored name begins with zenlaDex-Licenses, with an s, unlike every other License*
        /// entry. A prefix match on zenlaDex-License still catches it.
        /// </summary>
        public static string LicensesReserved
        {
            get
            {
                return "zenlaDex-LicensesReserved";
            }
        }

        public static string ReferencedLicenseVersion
        {
            get
            {
                return "zenlaDex-ReferencedLicenseVersion";
            }
        }

        /// <summary>
        /// This is the only plural among the working-set names; ReferencedLicenseWorkingSet,
        /// PermittedLicenseWorkingSet and RolesUsingLicenseWorkingSet are singular. Adding or
        /// dropping the final s names a different attribute.
        /// </summary>
        public static string LicenseWorkingSets
        {
            get
            {
                return "zenlaDex-LicenseWorkingSets";
            }
        }

        public static string LicenseReservationInfo
        {
            get
            {
                return "zenlaDex-LicenseReservationInfo";
            }
        }

        public static string LicenseReservationTime
        {
            get
            {
                return "zenlaDex-LicenseReservationTime";
            }
        }

        /// <summary>
        /// Shares the UserAccount wording with UserAccountDisabled in LdapAttributeName, but that
        /// one is stored as msDS-UserAccountDisabled and this one as zenlaDex-UserAccountType.
        /// </summary>
        public static string UserAccountType
        {
            get
            {
                return "zenlaDex-UserAccountType";
            }
        }

        public static string StoragePoint
        {
            get
            {
                return "zenlaDex-StoragePoint";
            }
        }

        public static string PermittedLicenseWorkingSet
        {
            get
            {
                return "zenlaDex-PermittedLicenseWorkingSet";
            }
        }

        public static string RolesUsingLicenseWorkingSet
        {
            get
            {
                return "zenlaDex-RolesUsingLicenseWorkingSet";
            }
        }

        public static string LicenseConfiguration
        {
            get
            {
                return "zenlaDex-LicenseConfiguration";
            }
        }

        public static string SelectedLicense
        {
            get
            {
                return "zenlaDex-SelectedLicense";
            }
        }

        public static string Revision
        {
            get
            {
                return "zenlaDex-Revision";
            }
        }

        public static string PermissionTemplate
        {
            get
            {
                return "zenlaDex-PermissionTemplate";
            }
        }

        public static string PermissionsUsingTemplate
        {
            get
            {
                return "zenlaDex-PermissionsUsingTemplate";
            }
        }

        public static string TeachingFolderRef
        {
            get
            {
                return "zenlaDex-TeachingFolderRef";
            }
        }

        public static string WorkstationName
        {
            get
            {
                return "zenlaDex-WorkstationName";
            }
        }

        public static string WorkstationDotNetFrameworkVersions
        {
            get
            {
                return "zenlaDex-WorkstationDotNetFrameworkVersions";
            }
        }

        public static string WorkstationVersion
        {
            get
            {
                return "zenlaDex-WorkstationVersion";
            }
        }

        public static string WorkstationVersionLastConfirmedTime
        {
            get
            {
                return "zenlaDex-WorkstationVersionLastConfirmedTime";
            }
        }

        public static string SessionProfile
        {
            get
            {
                return "zenlaDex-SessionProfile";
            }
        }

        public static string Issuer
        {
            get
            {
                return "zenlaDex-Issuer";
            }
        }

        public static string Machine
        {
            get
            {
                return "zenlaDex-Machine";
            }
        }

        public static string Amendment
        {
            get
            {
                return "zenlaDex-Amendment";
            }
        }

        /// <summary>
        /// zenlaDex-Disabled is a different attribute from msDS-UserAccountDisabled, which
        /// LdapAttributeName.UserAccountDisabled returns. This class ties the two together in no
        /// way.
        /// </summary>
        public static string Disabled
        {
            get
            {
                return "zenlaDex-Disabled";
            }
        }

        public static string Builtin
        {
            get
            {
                return "zenlaDex-Builtin";
            }
        }

        /// <summary>
        /// From here on, the property name drops part of the stored name. DisplayWizards maps to
        /// "zenlaDex-PreferencesImpaxDisplayWizards", not to "zenlaDex-DisplayWizards". Searching
        /// the directory by property name alone will not find these attributes.
        /// </summary>
        public static string DisplayWizards
        {
            get
            {
                return "zenlaDex-PreferencesImpaxDisplayWizards";
            }
        }

        public static string DisplayHangingProtocols
        {
            get
            {
                return "zenlaDex-PreferencesImpaxDisplayHangingProtocols";
            }
        }

        public static string DisplayKeyboardShortcuts
        {
            get
            {
                return "zenlaDex-PreferencesImpaxDisplayKeyboardShortcuts";
            }
        }

        public static string DisplayToolbars
        {
            get
            {
                return "zenlaDex-PreferencesImpaxDisplayToolbars";
            }
        }

        public static string DisplayModality
        {
            get
            {
                return "zenlaDex-PreferencesImpaxDisplayModality";
            }
        }

        public static string DisplayLayout
        {
            get
            {
                return "zenlaDex-PreferencesImpaxDisplayLayout";
            }
        }

        public static string DisplayCine
        {
            get
            {
                return "zenlaDex-PreferencesImpaxDisplayCine";
            }
        }

        public static string DisplayGeneral
        {
            get
            {
                return "zenlaDex-PreferencesImpaxDisplayGeneral";
            }
        }

        public static string DisplayWindowLevelPresets
        {
            get
            {
                return "zenlaDex-PreferencesImpaxDisplayWindowLevelPresets";
            }
        }

        /// <summary>
        /// Eight stored names in this run end in Sticky: DisplaySticky, TextAreaSticky,
        /// ListAreaSticky, ConfigAreaSticky, DisplayViewerSticky, ExportDialogSticky,
        /// FixupDialogSticky and CDExportDialogSticky. Each is its own attribute. ConfigAreaSticky
        /// has no ConfigAreaGeneral partner here, unlike TextArea and ListArea.
        /// </summary>
        public static string DisplaySticky
        {
            get
            {
                return "zenlaDex-PreferencesImpaxDisplaySticky";
            }
        }

        public static string TextAreaGeneral
        {
            get
            {
                return "zenlaDex-PreferencesImpaxTextAreaGeneral";
            }
        }

        public static string TextAreaSticky
        {
            get
            {
                return "zenlaDex-PreferencesImpaxTextAreaSticky";
            }
        }

        public static string ListAreaGeneral
        {
            get
            {
                return "zenlaDex-PreferencesImpaxListAreaGeneral";
            }
        }

        public static string ListAreaSticky
        {
            get
            {
                return "zenlaDex-PreferencesImpaxListAreaSticky";
            }
        }

        /// <summary>
        /// Stored as zenlaDex-PreferencesImpaxRelevancyRules with no Display part, though it sits
        /// among Display entries. The property name cannot show which middle words the stored form
        /// has, so read the literal.
        /// </summary>
        public static string RelevancyRules
        {
            get
            {
                return "zenlaDex-PreferencesImpaxRelevancyRules";
            }
        }

        public static string ConfigAreaSticky
        {
            get
            {
                return "zenlaDex-PreferencesImpaxConfigAreaSticky";
            }
        }

        public static string DisplayComparativeReview
        {
            get
            {
                return "zenlaDex-PreferencesImpaxDisplayComparativeReview";
            }
        }

        public static string Talk
        {
            get
            {
                return "zenlaDex-PreferencesImpaxTalk";
            }
        }

        public static string SearchLocations
        {
            get
            {
                return "zenlaDex-PreferencesImpaxSearchLocations";
            }
        }

        public static string TransmitLocations
        {
            get
            {
                return "zenlaDex-PreferencesImpaxTransmitLocations";
            }
        }

        /// <summary>
        /// Both the property and the stored name use the spelling Behaviour.
        /// zenlaDex-PreferencesImpaxWorklistBehavior, without the u, names a different attribute,
        /// because LDAP ignores only case and compares every letter.
        /// </summary>
        public static string WorklistBehaviour
        {
            get
            {
                return "zenlaDex-PreferencesImpaxWorklistBehaviour";
            }
        }

        public static string DisplayImageCompression
        {
            get
            {
                return "zenlaDex-PreferencesImpaxDisplayImageCompression";
            }
        }

        public static string AtAGlance
        {
            get
            {
                return "zenlaDex-PreferencesImpaxAtAGlance";
            }
        }

        public static string Reports
        {
            get
            {
                return "zenlaDex-PreferencesImpaxReports";
            }
        }

        public static string CycleViewGeneral
        {
            get
            {
                return "zenlaDex-PreferencesImpaxCycleViewGeneral";
            }
        }

        public static string DisplayMarkupAnnotation
        {
            get
            {
                return "zenlaDex-PreferencesImpaxDisplayMarkupAnnotation";
            }
        }

        public static string DisplayViewerSticky
        {
            get
            {
                return "zenlaDex-PreferencesImpaxDisplayViewerSticky";
            }
        }

        public static string UserKeywords
        {
            get
            {
                return "zenlaDex-PreferencesImpaxUserKeywords";
            }
        }

        public static string DisplaySiteSeriesDescriptions
        {
            get
            {
                return "zenlaDex-PreferencesImpaxDisplaySiteSeriesDescriptions";
            }
        }

        public static string ExportDialogSticky
        {
            get
            {
                return "zenlaDex-PreferencesImpaxExportDialogSticky";
            }
        }

        public static string FixupDialogSticky
        {
            get
            {
                return "zenlaDex-PreferencesImpaxFixupDialogSticky";
            }
        }

        /// <summary>
        /// The upper-case CD is kept in the stored name. ExportDialogSticky above ends the same way
        /// but is a separate attribute.
        /// </summary>
        public static string CDExportDialogSticky
        {
            get
            {
                return "zenlaDex-PreferencesImpaxCDExportDialogSticky";
            }
        }

        public static string DisplayFormat
        {
            get
            {
                return "zenlaDex-PreferencesImpaxDisplayFormat";
            }
        }

        /// <summary>
        /// Matches DisplayWizards at the start of this run only in wording. Both stored names carry
        /// PreferencesImpax, and this is the last entry that does.
        /// </summary>
        public static string ListAreaWizards
        {
            get
            {
                return "zenlaDex-PreferencesImpaxListAreaWizards";
            }
        }

        /// <summary>
        /// This entry and the ones after it return to the plain "zenlaDex-" prefix without
        /// "PreferencesImpax".
        /// </summary>
        public static string PublishUrl
        {
            // Unrelated to the plain url attribute returned by LdapAttributeName.Url; this stored
            // name carries the zenlaDex- prefix and a capital U.
            get
            {
                return "zenlaDex-PublishUrl";
            }
        }

        /// <summary>
        /// zenlaDex-Station is a separate attribute from zenlaDex-StationContainer and
        /// zenlaDex-DicomStationName above. LDAP never treats a shorter name as a match for a
        /// longer one.
        /// </summary>
        public static string Station
        {
            get
            {
                return "zenlaDex-Station";
            }
        }

        /// <summary>
        /// Distinct from SessionProfile and UserProfileMapping above, whose stored names merely
        /// contain Profile.
        /// </summary>
        public static string Profile
        {
            get
            {
                return "zenlaDex-Profile";
            }
        }

        /// <summary>
        /// A property's position in this class has no effect on its name. A property placed here or
        /// inside the PreferencesImpax run gets whatever literal its getter returns, so each
        /// literal must spell out its full prefix form.
        /// </summary>
        public static string Status
        {
            get
            {
                return "zenlaDex-Status";
            }
        }
    }
}
