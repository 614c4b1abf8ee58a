using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;

using ZenlaDex.Clinical.Data;
using ZenlaDex.Data;

using log4net;

namespace ZenlaDex.Pacs.Data
{
  /// <summary>
  /// Helper methods for dealing with MvfAttributes
  /// </summary>
  public class MvfUtils
  {
    /// <summary>
    /// Log object instance.
    /// </summary>
    private static readonly ILog log = LogManager.GetLogger( MethodInfo.GetCurrentMethod().DeclaringType );

    /// <summary>
    /// Returns null if the input string has 0 length.
    /// Used for names and other things where we don't want to receive empty strings.
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    private static string NullIfEmpty( string input )
    {
      // Turns only the empty string into null and passes null through, so callers can test a
      // single null for "no value" in each name part.
      if( input != null && input.Length == 0 )
        return null;
      else
        return input;
    }

    /// <summary>
    /// Parses a concatenated name name string into a NameType clinical data object.
    /// To be used for parsing ideographic or phonetic names retrieved from
    /// case attributes.
    /// </summary>
    /// <remarks>
    /// Note that this method handles only a single (ideographic or phonetic) name.
    /// It is written with the assumption that we would parse the single-byte
    /// (a.k.a ascii) and ideographic and phonetic names separately.
    /// </remarks>
    /// <param name="concatenatedName">Expected format is ^ separated string as given
    /// in MVF_FIELD_ELEMENTS.INI</param>
    /// <returns>A NameType object</returns>
    public static NameType ParseNameType( string concatenatedName )
    {
      // Splits one caret-separated name into its five parts and returns null when every part is
      // empty. For example, "Doe^John" gives LastName "Doe" and FirstName "John", with MiddleName,
      // Prefix and Suffix left null.
      NameType aNameType;
      string[] aTokenArray;

      if( String.IsNullOrEmpty( concatenatedName ) )
        return null;

      var aSplitArray = new char[] { '^' };

      // The limit of 5 keeps any extra carets in the last part: "A^B^C^D^E^F" gives Suffix "E^F"
      // rather than dropping "F".
      aTokenArray = concatenatedName.Split( aSplitArray, 5 );

      aNameType = new NameType();

      // Split always returns at least one element for a non-empty input, so each nested check only
      // guards the parts that follow.
      if( 0 < aTokenArray.Length )
      {
        aNameType.LastName = NullIfEmpty( aTokenArray[ 0 ] );

        if( 1 < aTokenArray.Length )
        {
          aNameType.FirstName = NullIfEmpty( aTokenArray[ 1 ] );

          if( 2 < aTokenArray.Length )
          {
            aNameType.MiddleName = NullIfEmpty( aTokenArray[ 2 ] );

            if( 3 < aTokenArray.Length )
            {
              aNameType.Prefix = NullIfEmpty( aTokenArray[ 3 ] );

              if( 4 < aTokenArray.Length )
              {
                aNameType.Suffix = NullIfEmpty( aTokenArray[ 4 ] );
              }
            }
          }
        }
      }

      // A string made only of carets, such as "^^^", gives five empty parts. Returning null here
      // lets callers treat it the same as a missing name.
      if( aNameType.LastName == null &&
          aNameType.FirstName == null &&
          aNameType.MiddleName == null &&
          aNameType.Prefix == null &&
          aNameType.Suffix == null )
      {
        return null;
      }

      return aNameType;
    }

    /// <summary>
    /// Concatenates a NameType object into a string using the standard
    /// caret (^) separators.
    /// </summary>
    /// <remarks>
    /// This implementation is not state-machined to find patterns such
    /// as x^^^y (should be x^y), so use with caution for a defined sensible purpose.
    /// Most likely you want to use this method for single-byte (ascii) names.
    /// </remarks>
    /// <param name="name">The name object to concatenate to a string</param>
    /// <returns>A string resembling the ^ separated fields as given in 
    /// MVF_FIELD_ELEMENTS.INI</returns>
    public static string ConcatenateNameType( NameType name )
    {
      // Joins the parts in the order ParseNameType reads them. Only the trailing separators are
      // trimmed, so empty inner parts stay in place. For example, Last "Doe" with Middle "Q" gives
      // "Doe^^Q", and Last "Doe" with First "John" gives "Doe^John^^^", which is trimmed to
      // "Doe^John".
      string aConcatenatedName;

      if( name == null )
        return null;

      aConcatenatedName = String.Format
        ( "{0}^{1}^{2}^{3}^{4}",
          name.LastName, name.FirstName, name.MiddleName, name.Prefix, name.Suffix );

      // When every part is null or empty, the formatted "^^^^" trims to "" and the method returns
      // null instead of an empty string.
      return NullIfEmpty( aConcatenatedName.TrimEnd( new char[] { '^' } ) );
    }

    /// <summary>
    /// Convert the input arrays (MVFAttributeNames, MVFAttributeValues)
    /// or a name string into a clinical PersonNameType structure
    /// </summary>
    /// <param name="name">Fall-back argument. If the other arrays are empty
    /// this string gives the description.</param>
    /// <param name="utf8Bytes">Bytes (representing a utf8 encoded string) that
    /// should match the name</param>
    /// <param name="utf8SingleByteBytes">ASCII bytes that should match the name</param>
    /// <param name="utf8IdeographicBytes">Bytes (representing a utf8 encoded string) that
    /// should match the ideographic name</param>
    /// <param name="utf8PhoneticBytes">Bytes (representing a utf8 encoded string) that
    /// should match the phonetic name</param>
    /// <returns>A PersonNameType object</returns>
    public static PersonNameType ConstructPersonNameType
      ( string name,
        byte[] utf8Bytes,
        byte[] utf8SingleByteBytes,
        byte[] utf8IdeographicBytes,
        byte[] utf8PhoneticBytes )
    {
      // The byte forms take precedence. The plain name is used only when they yield nothing, and
      // it is always read as a single-byte name with no '=' splitting.
      PersonNameType aPNT;

      aPNT = ConstructUtf8PersonNameType
        ( utf8Bytes, utf8SingleByteBytes, utf8IdeographicBytes, utf8PhoneticBytes );

      if( aPNT == null && name != null )
      {
        aPNT = new PersonNameType();
        aPNT.SingleByteName = ParseNameType( name );
        // A fallback name made only of carets gives no parts, so the method returns null rather
        // than an empty PersonNameType.
        if( aPNT.SingleByteName == null )
        {
          return null;
        }
      }

      return aPNT;
    }
    /// <summary>
    /// Convert the input arrays (MVFAttributeNames, MVFAttributeValues)
    /// or a name string into a clinical PersonNameType structure
    /// </summary>
    /// <param name="utf8Bytes">Bytes (representing a utf8 encoded string) that
    /// should match the name</param>
    /// <param name="utf8SingleByteBytes">Bytes (representing a utf8 encoded string) that
    /// should match the single byte name</param>
    /// <param name="utf8IdeographicBytes">Bytes (representing a utf8 encoded string) that
    /// should match the ideographic name</param>
    /// <param name="utf8PhoneticBytes">Bytes (representing a utf8 encoded string) that
    /// should match the phonetic name</param>
    /// <returns>A PersonNameType object, or null if the parse failed</returns>
    public static PersonNameType ConstructUtf8PersonNameType
      ( byte[] utf8Bytes,
        byte[] utf8SingleByteBytes,
        byte[] utf8IdeographicBytes,
        byte[] utf8PhoneticBytes )
    {
      // With a limit of 4, the combined form "sb=id=ph" maps to the first three tokens. Any
      // further '=' sections are gathered into a fourth token that is never read.
      const int kMaxTokens = 4;
      const char kSeparator = '=';

      PersonNameType aPNT;

      string aCombinedUtf8Name = null;
      string aIdeographicUtf8Name = null;
      string aPhoneticUtf8Name = null;

      aPNT = new PersonNameType();

      // If any of the separate single-byte, ideographic or phonetic forms is given, the combined
      // utf8Bytes are ignored completely, even when they hold parts the separate forms lack.
      if( utf8SingleByteBytes == null
       && utf8IdeographicBytes == null
       && utf8PhoneticBytes == null )
      {
        // if none of the double-name forms were passed in, the combined
        // name holds the single byte, ideographic and phonetic names
        // separated by '=', each of them in the form
        // <lastname>^<firstname>^<middlename>^<prefix>^<suffix>
        if( utf8Bytes != null )
        {
          string aEntireName;
          string[] aTokenArray;

          aEntireName = Encoding.UTF8.GetString( utf8Bytes );
          // For example, "Doe^John=X^Y" gives a single-byte name "Doe^John", an ideographic name
          // "X^Y" and no phonetic name. An empty section such as "=X^Y" leaves the single-byte
          // name null.
          aTokenArray = aEntireName.Split( new char[] { kSeparator }, kMaxTokens );
          if( 0 < aTokenArray.Length )
          {
            aCombinedUtf8Name = NullIfEmpty( aTokenArray[ 0 ] );
            if( 1 < aTokenArray.Length )
            {
              aIdeographicUtf8Name = NullIfEmpty( aTokenArray[ 1 ] );
              if( 2 < aTokenArray.Length )
              {
                aPhoneticUtf8Name = NullIfEmpty( aTokenArray[ 2 ] );
              }
            }
          }
        }
      }
      else
      {
        // in this case we try to construct a joined name
        if( utf8SingleByteBytes != null )
        {
          aCombinedUtf8Name = NullIfEmpty( Encoding.UTF8.GetString( utf8SingleByteBytes ) );
        }
        if( utf8IdeographicBytes != null )
        {
          aIdeographicUtf8Name = NullIfEmpty( Encoding.UTF8.GetString( utf8IdeographicBytes ) );
        }
        if( utf8PhoneticBytes != null )
        {
          aPhoneticUtf8Name = NullIfEmpty( Encoding.UTF8.GetString( utf8PhoneticBytes ) );
        }
      }

      if( aCombinedUtf8Name != null )
      {
        aPNT.SingleByteName = ParseNameType( aCombinedUtf8Name );
      }
      if( aIdeographicUtf8Name != null )
      {
        aPNT.IdeographicName = ParseNameType( aIdeographicUtf8Name );
      }
      if( aPhoneticUtf8Name != null )
      {
        aPNT.PhoneticName = ParseNameType( aPhoneticUtf8Name );
      }

      // Null is returned only when all three forms are empty or made only of carets. Any one form
      // that parses is enough to return an object.
      if( aPNT.SingleByteName == null &&
          aPNT.IdeographicName == null &&
          aPNT.PhoneticName == null )
      {
        // failed
        return null;
      }

      return aPNT;
    }

    /// <summary>
    /// Given a string with a gender character ('M', 'F', ...), turn the
    /// character into a clinical object PatientSexCode.
    /// </summary>
    /// <remarks>
    /// PatientSexCode.Unknown is used if the specified code isn't found.
    /// </remarks>
    /// <param name="letter">A letter to represent gender of the patient</param>
    /// <returns>A patient sex code matching the given letter</returns>
    public static PatientSexCode ParseSexCode( string letter )
    {
      // Null or empty input returns Unknown without scanning the enum.
      if( !String.IsNullOrEmpty( letter ) )
      {
        // case insensitive match
        letter = letter.ToUpper( CultureInfo.InvariantCulture );

        // this can extend to any number of match codes as long as each PatientSexCode
        // value starts with a unique letter
        foreach( PatientSexCode aSexCode in Enum.GetValues( typeof( PatientSexCode ) ) )
        {
          // Only the first character of the input is compared with the first character of each
          // enum name, so "male", "M" and "Mxyz" all match the same way. If two enum names share a
          // first letter, the one that comes first in Enum.GetValues order always wins.
          if( letter[ 0 ] == aSexCode.ToString()[ 0 ] )
          {
            return aSexCode;
          }
        }
      }

      // if not found among the above, return unknown
      return PatientSexCode.Unknown;
    }

    /// <summary>
    /// For internal use. Used by public methods for MVF parsing.
    /// </summary>
    /// <param name="attributeToFind">A string that will match one of the names inside attributeNames.</param>
    /// <param name="attributeNames">A ArrayList of Strings (Usually c_collMVFAttributeNames).</param>
    /// <param name="attributeValues">A ArrayList of Objects (Usually c_collMVFAttributeValues).</param>
    /// <returns>A value corresponding to attributeToFind or null if not found.</returns>
    protected static string GetValueFromArrayLists
      ( string attributeToFind, ArrayList attributeNames, ArrayList attributeValues )
    {
      // The two lists are read in parallel: the value for a name sits at the same index as the
      // name. When a name occurs more than once, only its first occurrence counts. IndexOf
      // compares with Equals, so the match is case-sensitive for strings.
      int anIndex = attributeNames.IndexOf( attributeToFind );
      if( anIndex < 0 )
      {
        return null;
      }
      // If attributeValues is shorter than attributeNames, a matching name past its end makes this
      // indexer throw ArgumentOutOfRangeException.
      Object aValueObj = attributeValues[ anIndex ];
      if( aValueObj != null )
      {
        return aValueObj.ToString();
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// For internal use. Unwraps a name type
    /// (could be inlined, but we wrote it before realizing that)
    /// </summary>
    /// <param name="baseAttributeName">The base name of a set of attribute with single, ascii, etc. fields</param>
    /// <param name="attributeNames">List of attribute names to search.</param>
    /// <param name="attributeValues">List of attribute values</param>
    /// <returns>A person name type from uf8-encoded fields, or null on failure to parse.</returns>
    protected static PersonNameType GetPersonNameTypeFromMvfUtf8Fields
      ( string baseAttributeName,
        ArrayList attributeNames,
        ArrayList attributeValues )
    {
      // Reads the plain name and its four UTF-8 variants, which are found by adding the suffixes
      // "_utf8", "_sb_utf8", "_id_utf8" and "_ph_utf8" to the base name. Each variant that is
      // present is encoded back to bytes so that ConstructPersonNameType can decode it.
      string aNormalName =
        GetValueFromArrayLists( baseAttributeName, attributeNames, attributeValues );

      string aMVFUtf8Name =
        GetValueFromArrayLists( baseAttributeName + "_utf8", attributeNames, attributeValues );

      string aUtf8SingleByteName =
        GetValueFromArrayLists( baseAttributeName + "_sb_utf8", attributeNames, attributeValues );
      string aUtf8IdeographicName =
        GetValueFromArrayLists( baseAttributeName + "_id_utf8", attributeNames, attributeValues );
      string aUtf8PhoneticName =
        GetValueFromArrayLists( baseAttributeName + "_ph_utf8", attributeNames, attributeValues );

      return ConstructPersonNameType
        ( aNormalName,
          aMVFUtf8Name == null ? null : Encoding.UTF8.GetBytes( aMVFUtf8Name ),
          aUtf8SingleByteName == null ? null : Encoding.UTF8.GetBytes( aUtf8SingleByteName ),
          aUtf8IdeographicName == null ? null : Encoding.UTF8.GetBytes( aUtf8IdeographicName ),
          aUtf8PhoneticName == null ? null : Encoding.UTF8.GetBytes( aUtf8PhoneticName ) );
    }

    /// <summary>
    /// Provides and instance of PatientInfoType that is filled with the values from MVFAttribute objects.
    /// </summary>
    /// <param name="attributeNames">A vector of names.</param>
    /// <param name="attributeValues">A vector of values.</param>
    /// <returns>An instance of PatientInfoType which contains all attribute values.</returns>
    public static Clinical.Data.Patient GetClinicalPatientObject( ArrayList attributeNames, ArrayList attributeValues )
    {
      const string PatientCurrentLocationMvfName = "patient.current_patient_location";
      const string PatientPatientIdMvfName = "patient.patient_id";
      const string PatientPatientIdDomainMvfName = "patient.patient_id_domain";
      const string PatientGlobalPatientIdMvfName = "patient.global_patient_id";
      const string PatientGlobalPatientIdDomainMvfName = "patient.global_patient_id_domain";
      const string PatientOtherPatientIdsMvfName = "patient.other_patient_ids";
      const string PatientOtherPatientIdsDomainMvfName = "patient.other_patient_ids_domain";
      const string PatientPatientUidMvfName = "patient.patient_uid";
      const string PatientPatientUidDomainMvfName = "patient.patient_uid_domain";
      const string PatientPatientNameMvfName = "patient.patient_name";
      const string PatientPatientSexMvfName = "patient.patient_sex";
      const string PatientPatientBirthDateMvfName = "patient.patient_birth_date";

      Clinical.Data.Patient aRetVal;

      aRetVal = new Clinical.Data.Patient();
      aRetVal.CurrentLocation = GetValueFromArrayLists( PatientCurrentLocationMvfName, attributeNames, attributeValues );

      string aPatientId = GetValueFromArrayLists( PatientPatientIdMvfName, attributeNames, attributeValues );
      string aPatientIdDomain = GetValueFromArrayLists( PatientPatientIdDomainMvfName, attributeNames, attributeValues );
      // An identifier is set only when both its text and its domain are non-empty. A text with no
      // domain is dropped without any log entry.
      if( !string.IsNullOrEmpty( aPatientId ) && !string.IsNullOrEmpty( aPatientIdDomain ) )
      {
        aRetVal.Id = new IdType() { IdText = aPatientId, IdDomain = aPatientIdDomain };
      }

      // OtherIds are collected in a fixed order: global id, then other ids, then the uid.
      // Consumers that index into the array rely on this order only when every pair is present.
      ArrayList aList = new ArrayList();
      string aGlobalPatientId = GetValueFromArrayLists( PatientGlobalPatientIdMvfName, attributeNames, attributeValues );
      string aGlobalPatientIdDomain = GetValueFromArrayLists( PatientGlobalPatientIdDomainMvfName, attributeNames, attributeValues );
      if( !string.IsNullOrEmpty( aGlobalPatientId ) && !string.IsNullOrEmpty( aGlobalPatientIdDomain ) )
      {
        var anId = new IdType() { IdText = aGlobalPatientId, IdDomain = aGlobalPatientIdDomain };
        aList.Add( anId );
      }

      string aOtherPatientIds = GetValueFromArrayLists( PatientOtherPatientIdsMvfName, attributeNames, attributeValues );
      string aOtherPatientIdsDomain = GetValueFromArrayLists( PatientOtherPatientIdsDomainMvfName, attributeNames, attributeValues );
      if( !string.IsNullOrEmpty( aOtherPatientIds ) && !string.IsNullOrEmpty( aOtherPatientIdsDomain ) )
      {
        // this is an array of joined id strings, in general,
        // but since we only deal with a single one it doesn't matter.
        var anId = new IdType() { IdText = aOtherPatientIds, IdDomain = aOtherPatientIdsDomain };
        aList.Add( anId );
      }

      string aPatientUid = GetValueFromArrayLists( PatientPatientUidMvfName, attributeNames, attributeValues );
      string aPatientUidDomain = GetValueFromArrayLists( PatientPatientUidDomainMvfName, attributeNames, attributeValues );
      if( !string.IsNullOrEmpty( aPatientUid ) && !string.IsNullOrEmpty( aPatientUidDomain ) )
      {
        var anId = new IdType() { IdText = aPatientUid, IdDomain = aPatientUidDomain };
        aList.Add( anId );
      }

      // When none of the three pairs is complete, OtherIds is not assigned at all, rather than set
      // to an empty array.
      if( aList.Count > 0 )
      {
        aRetVal.OtherIds = (IdType[]) aList.ToArray( typeof( IdType ) );
      }
      aRetVal.Name =
        GetPersonNameTypeFromMvfUtf8Fields( PatientPatientNameMvfName,
                                            attributeNames, attributeValues );

      string aPatientSex = GetValueFromArrayLists( PatientPatientSexMvfName, attributeNames, attributeValues );
      // A missing attribute and an unrecognised letter both give Unknown.
      aRetVal.Sex = ( aPatientSex == null ) ? PatientSexCode.Unknown : ParseSexCode( aPatientSex );

      // The flag is cleared before parsing, so a date that fails to parse leaves the birth date
      // unspecified instead of throwing out of this method.
      aRetVal.BirthDateSpecified = false;
      string aPatientBirthDate = GetValueFromArrayLists( PatientPatientBirthDateMvfName, attributeNames, attributeValues );
      if( !string.IsNullOrEmpty( aPatientBirthDate ) )
      {
        try
        {
          aRetVal.BirthDate = DateTimeConverter.ParseDicomDate( aPatientBirthDate );
          aRetVal.BirthDateSpecified = true;
        }
        catch( System.FormatException anException )
        {
          log.Info( "GetClinicalPatientObject: patient_birth_date '" + aPatientBirthDate + "' had bad format - ignoring", anException );
        }
      }

      return aRetVal;
    }

    /// <summary>
    /// Provides and instance of OrderInfo that is filled with the values from MVFAttribute objects.
    /// </summary>
    /// <param name="attributeNames">A array of names.</param>
    /// <param name="attributeValues">A array of values.</param>
    /// <returns>An instance of OrderInfo which contains all attribute values populated by parameters.</returns>
    public static OrderInfo GetClinicalOrderObject( ArrayList attributeNames, ArrayList attributeValues )
    {
      const string OrderOrderIdDomainMvfName = "order.order_id_domain";

      const string StudyAccessionNumberMvfName = "study.accession_number";
      const string StudyAdmittingDiagnosisDescriptionMvfName = "study.admitting_diagnosis_description";
      const string StudyStudyPriorityIdMvfName = "study.study_priority_id";
      const string StudyRequestingServiceMvfName = "study.requesting_service";
      const string StudyRequestingPhysicianMvfName = "study.requesting_physician";
      const string StudyReferringPhysicianMvfName = "study.referring_physician";


      OrderInfo aRetVal;

      aRetVal = new OrderInfo();
      // Each order builds its own Patient object from the same lists, so the patient attributes
      // are read again for every order.
      aRetVal.Patient = GetClinicalPatientObject( attributeNames, attributeValues );

      // Make order from study's accession number (which is a *study* level attribute
      // but we create an order at clinical level)
      aRetVal.AccessionNumber = GetValueFromArrayLists( StudyAccessionNumberMvfName, attributeNames, attributeValues );

      // Only a missing accession number skips the order id. An empty string still passes this
      // check and becomes the id text when a domain is present.
      if( null != aRetVal.AccessionNumber )
      {
        IdType anOrderId = new IdType();
        anOrderId.IdDomain = GetValueFromArrayLists( OrderOrderIdDomainMvfName, attributeNames, attributeValues );
        // No order id is created without a domain, even when an accession number is present.
        if( null != anOrderId.IdDomain )
        {
          anOrderId.IdText = aRetVal.AccessionNumber;
          aRetVal.ID = anOrderId;
        }
      }

      aRetVal.ClinicalInfo = GetValueFromArrayLists( StudyAdmittingDiagnosisDescriptionMvfName, attributeNames, attributeValues );
      aRetVal.Priority = GetValueFromArrayLists( StudyStudyPriorityIdMvfName, attributeNames, attributeValues );

      // begin meaningful wrappers

      string aRequestingService = GetValueFromArrayLists( StudyRequestingServiceMvfName, attributeNames, attributeValues );
      // The Department and PersonType wrappers are created only when there is a value, so absent
      // data leaves these properties unassigned instead of holding empty objects.
      if( !string.IsNullOrEmpty( aRequestingService ) )
      {
        aRetVal.RequestingService = new Department { Name = aRequestingService };
      }

      PersonNameType aRequestingPhysicianName =
        GetPersonNameTypeFromMvfUtf8Fields(
          StudyRequestingPhysicianMvfName, attributeNames, attributeValues );
      if( null != aRequestingPhysicianName )
      {
        aRetVal.RequestingPhysician = new PersonType { Name = aRequestingPhysicianName };
      }

      PersonNameType aReferringPhysicianName =
        GetPersonNameTypeFromMvfUtf8Fields(
          StudyReferringPhysicianMvfName, attributeNames, attributeValues );
      if( null != aReferringPhysicianName )
      {
        aRetVal.ReferringPhysician = new PersonType { Name = aReferringPhysicianName };
      }

      return aRetVal;
    } // GetClinicalOrderObject

    /// <summary>
    /// Provides an instance of StudyInfo filled with values from the map of MVFAttribute objects passed in.
    /// </summary>
    /// <param name="attributeNames">A vector of names.</param>
    /// <param name="attributeValues">A vector of values.</param>
    /// <returns>An instance of StudyInfo which contains all attribute values.</returns>
    public static StudyInfo GetClinicalStudyObject( ArrayList attributeNames, ArrayList attributeValues )
    {
      const string StudyArchiveMultiframeFlagMvfName = "study.archive_multiframe";
      const string StudyArchiveFlagMvfName = "study.archive_flag";
      const string StudyBodyPartMvfName = "study.body_part";
      const string StudyBranchOfServiceMvfName = "study.branch_of_service";
      const string StudyConfidentialityCodeMvfName = "study.confidentiality_code";
      const string StudyAcquisitionLocationsMvfName = "study.station_name";
      const string StudyNumberOfImagesMvfName = "study.num_images";
      const string StudyStudyInstanceUidMvfName = "study.study_uid";
      const string StudyStudyInstanceUidDomainMvfName = "study.study_uid_domain";
      const string StudyOperatorNameMvfName = "study.operator_name";
      const string StudyPerformingPhysicianMvfName = "study.performing_physician";
      const string StudyInstitutionalDepartmentMvfName = "study.institutional_department_name";
      const string StudyReasonForStudyMvfName = "study.reason_for_study";
      const string StudyReasonForStudyMvfUtf8Name = "study.reason_for_study_utf8";
      const string StudyStationNameMvfName = "study.station_name";
      const string StudyStatusMvfName = "study.status";
      const string StudyAmiModalityMvfName = "study.modality";
      const string StudyStudyDescriptionMvfName = "study.study_description";
      const string StudyStudyDescriptionMvfUtf8Name = "study.study_description_utf8";
      const string StudyStudyCommentsMvfName = "study.study_comments";
      const string StudyStudyCommentsMvfUtf8Name = "study.study_comments_utf8";
      const string StudyStudyDateMvfName = "study.study_date";
      const string StudyStudyTimeMvfName = "study.study_time";
      const string StudyStudyPriorityIdMvfName = "study.study_priority_id";
      const string StudyRequestedProcIdMvfName = "study.requested_procedure_id";
      const string StudyIsSummaryStudyMvfName = "study.is_summary_study";
      const string StudyPatientAgeMvfName = "study.patient_age";
      const string StudyInstitutionNameMvfName = "study.institution_name";
      const string StudyBodyPartExaminedMvfName = "study.body_part_examined";

      StudyInfo aRetVal;

      aRetVal = new StudyInfo();
      // The order, and through it the patient, is parsed from the same attribute lists before any
      // study field is read.
      aRetVal.Order = GetClinicalOrderObject( attributeNames, attributeValues );
      aRetVal.AcquisitionLocation = GetValueFromArrayLists( StudyAcquisitionLocationsMvfName, attributeNames, attributeValues );
      aRetVal.ArchiveFlag = GetValueFromArrayLists( StudyArchiveFlagMvfName, attributeNames, attributeValues );
      aRetVal.ArchiveMultiFrame = GetValueFromArrayLists( StudyArchiveMultiframeFlagMvfName, attributeNames, attributeValues );
      aRetVal.BodyPart = GetValueFromArrayLists( StudyBodyPartMvfName, attributeNames, attributeValues );
      aRetVal.BranchOfService = GetValueFromArrayLists( StudyBranchOfServiceMvfName, attributeNames, attributeValues );
      aRetVal.ConfidentialityCode = GetValueFromArrayLists( StudyConfidentialityCodeMvfName, attributeNames, attributeValues );
      aRetVal.ExaminedBodyPart = GetValueFromArrayLists( StudyBodyPartExaminedMvfName, attributeNames, attributeValues );
      aRetVal.PriorityID = GetValueFromArrayLists( StudyStudyPriorityIdMvfName, attributeNames, attributeValues );
      aRetVal.RequestedProcedureId = GetValueFromArrayLists( StudyRequestedProcIdMvfName, attributeNames, attributeValues );
      aRetVal.StationName = GetValueFromArrayLists( StudyStationNameMvfName, attributeNames, attributeValues );
      aRetVal.PatientAge = GetValueFromArrayLists( StudyPatientAgeMvfName, attributeNames, attributeValues );

      aRetVal.ModalityPerformed = GetValueFromArrayLists( StudyAmiModalityMvfName, attributeNames, attributeValues );

      string aNumberOfImages = GetValueFromArrayLists( StudyNumberOfImagesMvfName, attributeNames, attributeValues );
      if( !string.IsNullOrEmpty( aNumberOfImages ) )
      {
        aRetVal.NrOfImages = Convert.ToInt32( aNumberOfImages );
        aRetVal.NrOfImagesSpecified = true;
      }

      // Study level identifier must use a separate map (since these ids can be different from
      // the business order ids.

      string aStudyInstanceUid = GetValueFromArrayLists( StudyStudyInstanceUidMvfName, attributeNames, attributeValues );
      string aStudyInstanceUidDomain = GetValueFromArrayLists( StudyStudyInstanceUidDomainMvfName, attributeNames, attributeValues );
      // The study id keeps to the same rule as the patient ids: both the text and the domain must
      // be non-empty.
      if( !string.IsNullOrEmpty( aStudyInstanceUid ) && !string.IsNullOrEmpty( aStudyInstanceUidDomain ) )
      {
        aRetVal.ID = new IdType() { IdText = aStudyInstanceUid, IdDomain = aStudyInstanceUidDomain };
      }

      string aInstitutionalDepartment = GetValueFromArrayLists( StudyInstitutionalDepartmentMvfName, attributeNames, attributeValues );
      if( !string.IsNullOrEmpty( aInstitutionalDepartment ) )
      {
        Department aDepartment = new Department();
        aDepartment.Name = aInstitutionalDepartment;
        aRetVal.InstitutionalDepartment = aDepartment;
      }

      string anIsSummaryStudy = GetValueFromArrayLists( StudyIsSummaryStudyMvfName, attributeNames, attributeValues );
      // Only the first letter of the value is checked, without regard to case, so "true", "T" and
      // "tRuE" all count as true. Any other value, such as "yes", is logged and leaves
      // IsSummaryStudySpecified unset.
      if( !string.IsNullOrEmpty( anIsSummaryStudy ) )
      {
        string aFC = anIsSummaryStudy.ToUpper( CultureInfo.InvariantCulture );
        if( aFC.StartsWith( "T" ) )
        {
          aRetVal.IsSummaryStudy = true;
          aRetVal.IsSummaryStudySpecified = true;
        }
        else if( aFC.StartsWith( "F" ) )
        {
          aRetVal.IsSummaryStudy = false;
          aRetVal.IsSummaryStudySpecified = true;
        }
        else
        {
          log.Debug( "GetClinicalStudyObject: couldn't parse IS_SUMMARY_STUDY value '" + anIsSummaryStudy + "'" );
        }
      }

      PersonNameType aPerformingPhysicianName =
        GetPersonNameTypeFromMvfUtf8Fields(
          StudyPerformingPhysicianMvfName, attributeNames, attributeValues );
      if( null != aPerformingPhysicianName )
      {
        aRetVal.PerformingPhysician = new PersonType { Name = aPerformingPhysicianName };
      }

      aRetVal.PacsStatusSpecified = false;
      string aStatusCode = GetValueFromArrayLists( StudyStatusMvfName, attributeNames, attributeValues );
      if( !string.IsNullOrEmpty( aStatusCode ) )
      {
        // the following error handling *is* a little bit superfluous since we assume
        // well-formed arguments originally from the PacsStudyStatus enumeration;
        // however it protects against bugfixes (on the server side) that did not update
        // clients or versions where the enumeration is extended (again, on the server)
        // without the client knowing anything about it
        PacsStudyStatus aStatus = PacsStudyStatusLibrary.GetStatusFromString( aStatusCode );
        // None marks a status string that could not be recognised. In that case PacsStatus is set
        // to Unknown, but PacsStatusSpecified stays false, so consumers that check the flag ignore
        // the value.
        if( aStatus != PacsStudyStatus.None )
        {
          aRetVal.PacsStatus = PacsStudyStatusLibrary.GetStatusFromString( aStatusCode );
          aRetVal.PacsStatusSpecified = true;
        }
        else
        {
          aRetVal.PacsStatus = PacsStudyStatus.Unknown;
          log.Debug( "GetClinicalStudyObject: unknown study status code '"+aStatusCode+"' found. Using value "+aRetVal.PacsStatus );
        }
      }

      // The UTF-8 variant takes precedence. An empty UTF-8 value falls back to the plain attribute
      // in the same way as a missing one.
      string aStudyComments = GetValueFromArrayLists( StudyStudyCommentsMvfUtf8Name, attributeNames, attributeValues );
      if( string.IsNullOrEmpty( aStudyComments ) )
      {
        aStudyComments = GetValueFromArrayLists( StudyStudyCommentsMvfName, attributeNames, attributeValues );
      }
      if( !string.IsNullOrEmpty( aStudyComments ) )
      {
        CommentDeserializer aComment = new CommentDeserializer();
        aRetVal.PacsStudyComments = aComment.Deserialize( aStudyComments );
      }

      // A badly formed date is logged at Info level and leaves StudyDateSpecified unset. Exception
      // types other than FormatException are not caught here.
      string aDateString = null;
      aDateString = GetValueFromArrayLists( StudyStudyDateMvfName, attributeNames, attributeValues );
      if( !string.IsNullOrEmpty( aDateString ) )
      {
        try
        {
          aRetVal.StudyDate = DateTimeConverter.ParseDicomDate( aDateString );
          aRetVal.StudyDateSpecified = true;
        }
        catch( System.FormatException anException )
        {
          log.Info( "GetClinicalStudyObject: study_date '" + aDateString + "' had bad format - ignoring", anException );
        }
      }

      string aTimeString = GetValueFromArrayLists( StudyStudyTimeMvfName, attributeNames, attributeValues );
      if( aTimeString != null && aTimeString.Length > 0 )
      {
        try
        {
          // Only the tick count of the parsed time is carried over into the new DateTime.
          aRetVal.StudyTime = new DateTime( DateTimeConverter.ParseDicomTime( aTimeString ).Ticks );
          aRetVal.StudyTimeSpecified = true;
        }
        catch( System.FormatException anException )
        {
          log.Info( "GetClinicalStudyObject: study_time '" + aTimeString + "' had bad format - ignoring", anException );
        }
      }

      //SD and RFS are implemented to first test for the _utf8-encoded variant and,
      //if unsuccessfull, for the normal variant
      aRetVal.StudyDescription = GetValueFromArrayLists( StudyStudyDescriptionMvfUtf8Name, attributeNames, attributeValues );
      // An empty UTF-8 description is replaced by the plain one. If both are missing, the property
      // ends up null, and if the plain value is empty, it ends up as an empty string.
      if( string.IsNullOrEmpty( aRetVal.StudyDescription ) )
      {
        aRetVal.StudyDescription = GetValueFromArrayLists( StudyStudyDescriptionMvfName, attributeNames, attributeValues );
      }

      aRetVal.ReasonForStudy = GetValueFromArrayLists( StudyReasonForStudyMvfUtf8Name, attributeNames, attributeValues );
      if( string.IsNullOrEmpty( aRetVal.ReasonForStudy ) )
      {
        aRetVal.ReasonForStudy = GetValueFromArrayLists( StudyReasonForStudyMvfName, attributeNames, attributeValues );
      }

      aRetVal.Institution = GetValueFromArrayLists( StudyInstitutionNameMvfName, attributeNames, attributeValues );
      aRetVal.OperatorName = GetValueFromArrayLists( StudyOperatorNameMvfName, attributeNames, attributeValues );

      return aRetVal;
    } // GetClinicalStudyObject
  }
}
