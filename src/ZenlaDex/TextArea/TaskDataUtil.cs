using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using Patient = ZenlaDex.Clinical.Data.Patient;
using log4net;

namespace ZenlaDex.TextArea {
	/// <summary>
	/// Static helpers for reaching into clinical data objects by dotted member paths, plus
	/// comparisons of order, patient, study and report identifiers.
	/// </summary>
	internal class TaskDataUtil {

		public const string MvfPatientGlobalIdDomain = "GLOBALDOMAIN";

		#region Private Constructor

		/// <summary>
		/// Private constructor so the class is used only through its static members.
		/// </summary>
		private TaskDataUtil() {
		}

		#endregion

		#region Static Utility Methods

		/// <summary>
		/// Finds an object instance containing the specified field.
		/// </summary>
		/// <param name="sourceObjectInstance">Object in which is a specific field has to be found in a dot.seperated path of propertynames</param>
		/// <param name="propPath">Dot-propertyname separated path of properties, starting with the field name. Path is relative to the sourceObjectInstance!</param>
		/// <param name="objInstToInvoke">If found, then this object has the field; otherwise -null- is returned in this param</param>
		/// <param name="fieldToInvoke">If found, then this param holds the found FieldInfo; otherwise -null- is returned in this param</param>
		/// <param name="indexSpecification">If found, then this param holds the string with the index which is used for getting the value from this field. (for e.g. lists)</param>
		public static void FindDeepFieldToInvoke( object sourceObjectInstance, string propPath, out object objInstToInvoke, out FieldInfo fieldToInvoke, out PropertyInfo propertyToInvoke, out FieldRetrievalResult retreivalResult, out string indexSpecification ) {
			// Strip a leading dot, if one exists
			if ( propPath.StartsWith( "." ) )
				propPath = propPath.Substring( 1 );

			string currentField, nextProperty;

			// Only the first segment is resolved here; the remainder is handled by recursion on
			// the child object, so "order.patient.id" resolves "order" first.
			int indexDot = propPath.IndexOf( "." );
			if ( indexDot < 0 ) {
				currentField = propPath;
				nextProperty = "";
			}
			else {
				currentField = propPath.Substring( 0, indexDot );
				nextProperty = propPath.Substring( indexDot + 1 );
			}

			// Determine if there is a "reference-by-matching-key" specification in the field name
			// e.g.: field: "idType[GLOBALDOMAIN]", the value inbetween [] is the key/index used.
			string indexString;

			int indexBracketRightAt = currentField.IndexOf( "[" );
			int indexBracketLeftAt = currentField.IndexOf( "]" );

			// A bracket at position 0 has no field name before it and is treated as no key at all,
			// because the test is greater than zero.
			if ( indexBracketRightAt > 0 ) {
				// For "idType[GLOBALDOMAIN]" the key is "GLOBALDOMAIN" and the field name becomes
				// "idType". With unbalanced brackets the bracket text stays in the field name, so
				// the lookup below fails as an invalid path.
				if ( indexBracketLeftAt > indexBracketRightAt ) {
					//  Valid left/rigt pair
					indexString = currentField.Substring( indexBracketRightAt + 1, indexBracketLeftAt - indexBracketRightAt - 1 );

					// Strip the key/index from the field name
					currentField = currentField.Substring( 0, indexBracketRightAt );
				}
				else {
					log.Error( "FindDeepFieldToInvoke(): Ivalid property path specified (unbalanced [] brackets): " + propPath );
					indexString = null;
				}
			}
			else {
				indexString = null;
			}

			// Try to retrieve a field info instance based on the given field name
			FieldInfo fieldInfo = GetField( sourceObjectInstance, currentField );
			// Fields and properties are both looked up under the same name; when both exist, the
			// field is used to walk the path but the property is still reported out.
			PropertyInfo propertyInfo = sourceObjectInstance.GetType().GetProperty( currentField );
			propertyToInvoke = propertyInfo; //new notation type

			// All out parameters must be assigned before returning, which is why each exit path
			// sets every one of them.
			if ( fieldInfo == null && propertyInfo == null ) {        // Field or property cannot be found
				objInstToInvoke = null;
				fieldToInvoke = null;
				indexSpecification = null;
				retreivalResult = FieldRetrievalResult.NotFoundBecauseInvalidPath;
				return;
			}

			if ( nextProperty.Length > 0 ) {
				// field name is a path

				// Invoke current field to get a child object of it
				bool indIsInvalid = false;
				object child = null;
				if ( fieldInfo != null ) {
					// The key applies to the current segment, so "ids[X].IdText" selects the
					// matching element before descending into it.
					child = InvokeAndRetrieveValue( sourceObjectInstance, fieldInfo, indexString, out indIsInvalid );
				} else {
					child = InvokeAndRetrieveValue( sourceObjectInstance, propertyInfo, indexString, out indIsInvalid );
				}


				// A null child and an unmatched key give the same result here; the invalid-index
				// flag is not passed on.
				if ( child != null ) {
					// Continue searching for the field in the child object
					FindDeepFieldToInvoke( child, nextProperty, out objInstToInvoke, out fieldToInvoke, out propertyToInvoke, out retreivalResult, out indexSpecification );
					return;
				}
				else {
					// Property path ends in invalid/null property because of a null value somewhere on the path.
					objInstToInvoke = null;
					fieldToInvoke = null;
					indexSpecification = null;
					retreivalResult = FieldRetrievalResult.NotFoundBecauseNullValueOnPropertyPath;
					return;
				}
			}
			else {
				// Found the bugger! (being the field)
				objInstToInvoke = sourceObjectInstance;
				// When only a property matched, this is null and the caller must use the property
				// out parameter.
				fieldToInvoke = fieldInfo;
				indexSpecification = indexString;
				retreivalResult = FieldRetrievalResult.Found;
			}
		}


		private static FieldInfo GetField( object sourceObjectInstance, string propName ) {
			FieldInfo field = sourceObjectInstance.GetType().GetField( propName, BindingFlags.Public | BindingFlags.Instance );
			return field;
		}

		/// <summary>
		/// Invokes a field of a certain object instance and retrieves the value. If
		/// the field value is considered to be an enumeration of some sort, it is checked if an 
		/// index is supplied which is then used in combination with that enumeration.
		/// </summary>
		/// <param name="sourceObjectInstance">Object instance of which a public member field is to be invoked.</param>
		/// <param name="fieldInfo">Field information which describes the member field to invoke.</param>
		/// <returns>The value of the field when invoked. -indexInvalid- is set to TRUE if a valid field object was found but the index did not match properly with the found object.</returns>
		public static object InvokeAndRetrieveValue( object sourceObjectInstance, FieldInfo fieldInfo, string indexSpec, out bool indexIsInvalid ) {
			object returnValue = null;

			// Check if an index/key is supplied
			if ( !String.IsNullOrEmpty( indexSpec ) ) {
				object objEnumeration = fieldInfo.GetValue( sourceObjectInstance );

				// Check if the object is null before trying to get the child object out of it
				if ( objEnumeration == null ) {
					returnValue = null;
					indexIsInvalid = false;
				}
				else {
					// There is an index supplied, this means we are not referring to the
					// field object itself, but to one if its child elements.
					returnValue = FindChildObjectByIndex( objEnumeration, indexSpec, out indexIsInvalid );
				}
			}
			else {
				// No index provided, the field object itself represents the searched for object
				returnValue = fieldInfo.GetValue( sourceObjectInstance );
				indexIsInvalid = false;
			}

			return returnValue;
		}

		/// <summary>
		/// Invokes a property of a certain object instance and retrieves the value. If
		/// the property value is considered to be an enumeration of some sort, it is checked if an 
		/// index is supplied which is then used in combination with that enumeration.
		/// </summary>
		/// <param name="sourceObjectInstance">Object instance of which a public member property is to be invoked.</param>
		/// <param name="propertyInfo">Property information which describes the member property to invoke.</param>
		/// <returns>The value of the property when invoked. -indexInvalid- is set to TRUE if a valid object was found but the index did not match properly with the found object.</returns>
		public static object InvokeAndRetrieveValue( object sourceObjectInstance, PropertyInfo propertyInfo, string indexSpec, out bool indexIsInvalid ) {
			object returnValue = null;

			// Check if an index/key is supplied
			if ( !String.IsNullOrEmpty( indexSpec ) ) {
				object objEnumeration = propertyInfo.GetValue( sourceObjectInstance, new object[] { } );

				// Check if the object is null before trying to get the child object out of it
				if ( objEnumeration == null ) {
					returnValue = null;
					indexIsInvalid = false;
				}
				else {
					// There is an index supplied, this means we are not referring to the
					// field object itself, but to one if its child elements.
					returnValue = FindChildObjectByIndex( objEnumeration, indexSpec, out indexIsInvalid );
				}
			}
			else {
				// No index provided, the field object itself represents the searched for object
				returnValue = propertyInfo.GetValue( sourceObjectInstance, new object[] { } );
				indexIsInvalid = false;
			}

			return returnValue;
		}

		/// <summary>
		/// Matches IdType arrays by IdDomain, InternalIdType arrays by Type, dictionaries by string
		/// key and lists by integer position. Any other type marks the key invalid.
		/// </summary>
		private static object FindChildObjectByIndex( object value, string indexSpec, out bool indexIsInvalid ) {
			indexIsInvalid = false;
			object returnValue;

			if ( value is IdType[] ) {
				IdType[] ids = (IdType[])value;
				returnValue = null;

				for ( int i = 0; i < ids.Length; i++ ) {
					// The first element whose domain equals the key wins, and later duplicates are
					// ignored. No match returns null and the key is not flagged invalid.
					if ( ids[i].IdDomain == indexSpec ) {
						returnValue = ids[i];
						break;
					}
				}
			}
			else if ( value is InternalIdType[] ) {
				InternalIdType[] ids = (InternalIdType[])value;
				returnValue = null;

				for ( int i = 0; i < ids.Length; i++ ) {
					if ( ids[i].Type == indexSpec ) {
						returnValue = ids[i];
						break;
					}
				}
			}
			else if ( value is IDictionary ) {
				IDictionary dict = (IDictionary)value;

				if ( dict.Contains( indexSpec ) )
					returnValue = dict[indexSpec];
				else
					returnValue = null;
			}
			else if ( value is IList ) {
				IList enumeration = (IList)value;
				bool indexEvalOK = false;
				int index = 0;

				try {
					// A malformed or overflowing number, or a position outside the list, marks
					// the index invalid.
					index = Convert.ToInt32( indexSpec, CultureInfo.InvariantCulture );
					indexEvalOK = true;
				}
				catch ( FormatException ) {
					index = 0;
					indexEvalOK = false;
				}
				catch ( OverflowException ) {
					index = 0;
					indexEvalOK = false;
				}

				if ( indexEvalOK && index >= 0 && index < enumeration.Count ) {
					returnValue = enumeration[index];
				}
				else {
					indexIsInvalid = true;
					returnValue = null;
				}
			}
			else {
				indexIsInvalid = true;
				returnValue = null;
			}

			return returnValue;
		}

		#endregion

		#region Beauty Wrappers

		/// <summary>
		/// Retrieves the value of a specific property. The name (path) of the property
		/// is denoted by a string, so you don't have to worry about the object type.
		/// </summary>
		/// <param name="sourceObjectInstance">Object instance from which the property value is to be queried.</param>
		/// <param name="propPath">Dot-separated path of member field/property names which will be used for reaching the object ( e.g. "order.patient.id.IdText" ).</param>
		/// <returns>Value of the specific property.</returns>
		public static object GetProperty( object sourceObjectInstance, string propPath ) {
			object ret = null;
			if ( sourceObjectInstance != null ) {
				// Find the public field which is to be invoked
				FieldInfo fieldInfo;
				PropertyInfo prpInfo;
				object objInstToInvoke;
				string indSpec;
				FieldRetrievalResult retrRes;
				FindDeepFieldToInvoke( sourceObjectInstance, propPath,
										out objInstToInvoke, out fieldInfo, out prpInfo, out retrRes, out indSpec );

				switch (retrRes) {
				case FieldRetrievalResult.Found:
					{
						bool indInvalid = false;
 	   				    if (fieldInfo != null)
						{
							ret = InvokeAndRetrieveValue( objInstToInvoke, fieldInfo, indSpec, out indInvalid );
						}
						// When both a field and a property matched, the property value overwrites
						// the field value.
						if (prpInfo  != null)
						{
							ret = InvokeAndRetrieveValue( objInstToInvoke, prpInfo, indSpec, out indInvalid );
						}
						// An invalid key falls through the break into the error log and the
						// empty-string result below.
						if (!indInvalid)
						{
							goto ret_point;
						}
					}
					break;
				case FieldRetrievalResult.NotFoundBecauseNullValueOnPropertyPath:
					ret = null;
					goto ret_point;
				case FieldRetrievalResult.NotFoundBecauseInvalidPath:
					break;

				}

				log.Error( "GetProperty(): Trying to get value of none-existing property =\"" + propPath + "\" for object of type " + sourceObjectInstance.GetType().FullName );
				ret = string.Empty;
			}

		ret_point:
			return ret;
		}


		/// <summary>
		/// Sets the value of a specific property. The name (path) of the property
		/// is denoted by a string, so you don't have to worry about the object type.
		/// If the operation was not successful a false is returned instead.
		/// </summary>
		/// <param name="sourceObjectInstance">Object instance from which the property value is to be queried.</param>
		/// <param name="propPath">Dot-separated path of member field/property names which will be used for reaching the object ( e.g. "order.patient.id.IdText" ).</param>
		/// <param name="typeObject">The type of object.</param>
		/// <param name="newValue">The new value.</param>
		/// <returns>Retrieval (operation) was successful.</returns>
		public static bool SetProperty( object sourceObjectInstance, string propPath, TaskData.SourceObjects typeObject, object newValue) {
			if ( sourceObjectInstance == null ) {
				log.Error( "Trying to set value on a null object." );
				throw new ArgumentNullException( "sourceObjectInstance" );
			}

			// Find the public field which is to be invoked
			FieldInfo fieldInfo;
			PropertyInfo prpInfo;
			object objInstToInvoke;
			string indSpec;
			FieldRetrievalResult retrRes;
			FindDeepFieldToInvoke( sourceObjectInstance, 
									propPath, 
									out objInstToInvoke, out fieldInfo, out prpInfo, out retrRes, out indSpec );

			switch (retrRes) {
			case FieldRetrievalResult.Found:
				{
					try {
                        // A property takes precedence over a field of the same name, which is the
                        // opposite of the path walk. Any key on the final segment is ignored, so
                        // the whole member is replaced.
                        if  (prpInfo  != null)
						{
							prpInfo.SetValue( objInstToInvoke, newValue, new object[] { } );
						}
						else if (fieldInfo != null)
						{
							fieldInfo.SetValue( objInstToInvoke, newValue );
						}
						return true;
					}
					catch ( ArgumentException argumentEx ) {
						throw new ArgumentException(
							"The new value for " + sourceObjectInstance.GetType().FullName + " ." + propPath + " is not of the correct type.",
							"newValue",
							argumentEx );
					}
				}
			case FieldRetrievalResult.NotFoundBecauseNullValueOnPropertyPath:
				log.Error( "Trying to set value of a child object which is null. (PropertyPath =\"" + propPath + "\", on object of type " + sourceObjectInstance.GetType().FullName );
				return false;
			case FieldRetrievalResult.NotFoundBecauseInvalidPath:
			default:
				log.Error( "Trying to set value of none-existing property =\"" + propPath + "\" for object of type " + sourceObjectInstance.GetType().FullName );
				return false;
			}
		}

		#endregion

		#region Enumeration support methods

		/// <summary>
		/// Ensures that "r_current" is not greater than "maximumStage".
		/// </summary>
		public static void EnsureUseContextIsMaximum( ref TaUseContexts r_current, TaUseContexts maximumStage ) {
			switch ( maximumStage ) {
			case TaUseContexts.PlannedStudies:
				if ( r_current == TaUseContexts.PerformedStudies || r_current == TaUseContexts.PreliminaryReportedStudies || r_current == TaUseContexts.ReportedStudies )
					r_current = TaUseContexts.PlannedStudies;
				break;
			case TaUseContexts.PerformedStudies:
				if ( r_current == TaUseContexts.PreliminaryReportedStudies || r_current == TaUseContexts.ReportedStudies )
					r_current = TaUseContexts.PerformedStudies;
				break;
			case TaUseContexts.PreliminaryReportedStudies:
				if ( r_current == TaUseContexts.ReportedStudies )
					r_current = TaUseContexts.PreliminaryReportedStudies;
				break;
			}
		}

		/// <summary>
		/// Ensures that "r_current" has at least the value "minimumStage".
		/// </summary>
		/// <param name="r_current"></param>
		/// <param name="minimumStage"></param>
		public static void EnsureUseContextIsAtLeast( ref TaUseContexts r_current, TaUseContexts minimumStage ) {
			switch ( minimumStage ) {
			case TaUseContexts.PerformedStudies:
				if ( r_current == TaUseContexts.Unknown )
					r_current = TaUseContexts.PerformedStudies;
				break;
			case TaUseContexts.PreliminaryReportedStudies:
				if ( r_current == TaUseContexts.Unknown || r_current == TaUseContexts.PerformedStudies )
					r_current = TaUseContexts.PreliminaryReportedStudies;
				break;
			case TaUseContexts.ReportedStudies:
				if ( r_current == TaUseContexts.Unknown || r_current == TaUseContexts.PerformedStudies || r_current == TaUseContexts.PreliminaryReportedStudies )
					r_current = TaUseContexts.ReportedStudies;
				break;
			}
		}

		/// <summary>
		/// Checks whether the OrderInfo has this UID.
		/// </summary>
		public static bool OrderHasThisUid( OrderInfo orderInfo, string orderId ) {
			// Throws when orderInfo itself is null; only a missing ID gives false.
			if ( orderInfo.ID == null )
				return false;

			return orderInfo.ID.IdText == orderId;
		}

		/// <summary>
		/// Checks wether PatientInfo has this id.
		/// </summary>
		public static bool PatientHasThisId( Patient patientInfo, IdType patientId ) {
			if ( patientInfo.Id == null )
				return false;

			return ComparableIdType.IdsAreEqual( patientInfo.Id, patientId );
		}

		/// <summary>
		/// Checks wether the report mentions the given/that study.
		/// </summary>
		/// <param name="reportInfo"></param>
		/// <param name="studyInfo"></param>
		/// <returns>true = it is linked with this study, false otherwise</returns>
		public static bool ReportIsLinkedToThisStudy( ReportInfo reportInfo, StudyInfo studyInfo ) {
			if ( reportInfo.LinkedStudies == null || reportInfo.LinkedStudies.Length == 0 )
				return false;

			// An empty uid from a null study or ID still matches an empty entry in LinkedStudies.
			string studyUid = GetStudyUidFromStudy( studyInfo );

			foreach ( string linkedStudyUid in reportInfo.LinkedStudies )
				if ( linkedStudyUid == studyUid )
					return true;
			return false;
		}

		/// <summary>
		/// Get study uid.
		/// </summary>
		/// <param name="studyInfo"></param>
		/// <returns>string representation of the study uid, if studyInfo is null,
		/// or the id attribute is null, an empty string will be returned</returns>
		public static string GetStudyUidFromStudy( StudyInfo studyInfo ) {
			if ( studyInfo == null || studyInfo.ID == null )
				return "";

			return studyInfo.ID.IdText;
		}

		/// <summary>
		/// Checks whether the StudyInfo has this UID.
		/// </summary>
		public static bool StudyHasThisUid( StudyInfo studyInfo, string Uid ) {
			if ( studyInfo.ID == null )
				return false;

			return studyInfo.ID.IdText == Uid;
		}

		/// <summary>
		/// Get order uid.
		/// </summary>
		/// <param name="studyInfo"></param>
		/// <returns>string representation of the order uid, if studyInfo is null,
		/// the order attribute is null, or the id attribute is null, 
		/// an empty string will be returned</returns>
		public static string GetOrderUidFromStudy( StudyInfo studyInfo ) {
			if ( studyInfo == null || studyInfo.Order == null || studyInfo.Order.ID == null )
				return "";

			return studyInfo.Order.ID.IdText;
		}

		/// <summary>
		/// Retrieves the PatientId given an OrderInfo object
		/// </summary>
		/// <param name="orderInfo">OrderInfo object from which to retrieve the PatientId</param>
		/// <returns>PatientId or null</returns>
		public static IdType GetPatientIdFromOrder ( OrderInfo orderInfo ){
			if ( orderInfo.Patient != null )
				return orderInfo.Patient.Id;

			return null;
		}

		/// <summary>
		/// Method to get patient global id and patient id from a Patient object
		/// </summary>
		/// <param name="patient">A ClinicalData webservice Patient object</param>
		/// <returns>A PatientIdentifier object</returns>
		public static PatientIdentifier GetPatientIdentifierObjFromPatientObj ( Patient patient ) {

			string IdText  = "";
			string GlobalIdText =  "";

			if ( patient != null ) {

				if ( patient.OtherIds != null ) {
					log.Debug( "GetPatientIdentifierObjFromPatientObj(Patient): patient.OtherIds Length = " + patient.OtherIds.Length );
			        log.Debug( "GetPatientIdentifierObjFromPatientObj(Patient): MvfPatientGlobalIdDomain = " + MvfPatientGlobalIdDomain);

					foreach ( IdType id in patient.OtherIds ) {

						log.Debug( "GetPatientIdentifierObjFromPatientObj(Patient): OtherIds id.IdDomain = '" + id.IdDomain + "'" );
						log.Debug( "GetPatientIdentifierObjFromPatientObj(Patient): OtherIds id.IdText = '" + id.IdText + "'" );

						if ( id.IdDomain == MvfPatientGlobalIdDomain ) {
							IdText = id.IdText;
							break;
						}
					} // end foreach
				}
				else {
					log.Debug( "GetPatientIdentifierObjFromPatientObj(Patient): patient.OtherIds is NULL" );
				}

				if ( patient.Id != null ) {
					GlobalIdText = patient.Id.IdText;
				}
			}
			else {
				log.Debug( "GetPatientIdentifierObjFromPatientObj(Patient): Passed patient object is NULL." );
			}

			log.Debug( "GetPatientIdentifierObjFromPatientObj(Patient): globalPid = '" + IdText + "'" );
			log.Debug( "GetPatientIdentifierObjFromPatientObj(Patient): patientID = '" + GlobalIdText + "'" );

			return new PatientIdentifier( IdText, GlobalIdText );
		}

		#endregion

		/// <summary>
		/// Logger named by a string rather than by type, so logging configuration must use
		/// "TaskDataUtil".
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger( "TaskDataUtil" );

		public enum FieldRetrievalResult {
			Found,
			NotFoundBecauseNullValueOnPropertyPath,
			NotFoundBecauseInvalidPath
		}
	}
}
