/*
 * Builds the catalogue of data bindings that a form designer can place on a form for the patient,
 * order, study and report source objects, and maps each binding back to a control description and
 * a localised caption. The four AddPossibleDataBindingsFor methods fill a caller's
 * DataBindingsCollection, and the layout passed in decides which bindings are offered. Later,
 * GetVisualisation and GetLocalisedCaption take one binding, turn it into its string form, such as
 * "{content:PatientInfo.Comment}", and look that exact text up in large switch statements. The
 * binding-building code and those switch cases therefore have to agree character for character.
 * The private GetVisualisationWith helpers each fill a VisualisationInfo for one control type with
 * upper-case named properties.
 */
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using log4net;
using System.Text;
using System.Reflection;

namespace ZenlaDex.TextArea.ViewConfiguration
{
  /// <summary>
  /// Summary description for ViewConfigurationSettings.
  /// </summary>
  public static class ViewConfigurationSettings
  {
    /// <summary>
    /// Key used for every single-value binding. It appears as the "content:" prefix in the binding
    /// strings that the switch statements match, so "{content:PatientInfo.Comment}" is the Comment
    /// property added under this key. Several bindings also add more than one path under this same
    /// key, as the admission location does.
    /// </summary>
    private const string c_content = "content";
    /// <summary>
    /// Paired with c_content whenever a value has a companion "Specified" flag. The binding string
    /// then reads, for example, "{content:PatientInfo.Sex,
    /// contentSpecified:PatientInfo.SexSpecified}", and in the regular layout such bindings mostly
    /// get a ValueSpecifiedControl.
    /// </summary>
    private const string c_contSpe = "contentSpecified";

    // properties in the form's property bag
    private const string c_ctrlPropPriorityKeyword = "priorityKeyword";
    /// <summary>
    /// The date and dateSpecified keys carry split date values: the patient birth date, the study
    /// date and the three report interpretation dates. The binding strings list them in the order
    /// the paths are added, date first.
    /// </summary>
    private const string c_ctrlPropDate = "date";
    /// <summary>
    /// Added straight after c_ctrlPropDate in every binding that uses it. Swapping the two
    /// AddPropertyPath calls would change the binding string, and then it would no longer match the
    /// cases below.
    /// </summary>
    private const string c_ctrlPropDateSpe = "dateSpecified";
    /// <summary>
    /// The time keys only occur in the four-path bindings, where they follow the two date keys. The
    /// order is date, dateSpecified, time, timeSpecified.
    /// </summary>
    private const string c_ctrlPropTime = "time";
    /// <summary>
    /// The last of the four keys in the study date and report date bindings. Their case strings end
    /// with "timeSpecified:...TimeSpecified}".
    /// </summary>
    private const string c_ctrlPropTimeSpe = "timeSpecified";

    // person control (sub-)properties
    private const string c_ctrlPropName = "name";
    /// <summary>
    /// Key whose path is a TaskData.PossibleNameTypes value name rather than a data property.
    /// Because of it, the three bindings for one person differ only in their type segment, for
    /// example "type:OrderInfo.SingleByte" versus "type:OrderInfo.Phonetic", and each variant gets
    /// its own caption constant.
    /// </summary>
    private const string c_ctrlPropType = "type";
    /// <summary>
    /// Used only by the column-layout patient name bindings. Those bindings use "name:" instead of
    /// "content:" as the first key and add the address and phone paths under these keys.
    /// </summary>
    private const string c_ctrlPropAddress = "address";
    /// <summary>
    /// Fourth and last key of the column-layout patient name binding. The matching case string ends
    /// with "phoneNmbrs:PatientInfo.PhoneNumbers}".
    /// </summary>
    private const string c_ctrlPropPhoneNmbrs = "phoneNmbrs";

    // For 'MVF': the name of the "globaldomain" patient-domain:
    private const string mvfGlobalPatientDomain = "GLOBALDOMAIN";

    #region Properties used to define the left and right side of the form
    /// <summary>
    ///   The source objects and their content that can be places on a form
    ///   using the standard FormsViewer, for the Patiënt object.
    /// </summary>
    public static void AddPossibleDataBindingsForPatient(DataBindingsCollection dbs, FormViewerLayouts fvLayout)
    {
      // Only ColumnLayout offers the Unknown property. Every other FormViewerLayouts value,
      // SingleLine included, skips this binding.
      if (fvLayout == FormViewerLayouts.ColumnLayout)
      {
        // ===============================================================================
        // General
        // Patient Info ZenlaDex.Clinical.Data.PatientProperty.Unknown (    )
        //              --- {content:PatientInfo.Unknown}
        // -------------------------------------------------------------------------------
        dbs.AddNew(
          TaskData.SourceObjects.PatientInfo,
          c_content,
          PatientProperty.Unknown.ToString());
      }

      // ===============================================================================
      // General
      // Patient Info ZenlaDex.Clinical.Data.PatientProperty.BirthDate    (    )
      //                --- {date:PatientInfo.BirthDate, dateSpecified:PatientInfo.BirthDateSpecified}
      // -------------------------------------------------------------------------------
      {
        // The braces give this binding its own scope, so the name ctrlProp can be declared again
        // in the later column-layout block. The source object passed to the constructor becomes
        // the prefix of every path in the binding string, as in "date:PatientInfo.BirthDate".
        DataBindingInfo ctrlProp =
          new DataBindingInfo(TaskData.SourceObjects.PatientInfo);
        // Date path first, then its Specified flag. This order yields
        // "{date:PatientInfo.BirthDate, dateSpecified:PatientInfo.BirthDateSpecified}", which both
        // layout switches and the caption lookup expect exactly.
        ctrlProp.AddPropertyPath(c_ctrlPropDate, PatientProperty.BirthDate.ToString());
        ctrlProp.AddPropertyPath(c_ctrlPropDateSpe, PatientProperty.BirthDateSpecified.ToString());
        // Called once every path is in place and before the binding is handed to the collection.
        // Multi-path bindings are built this way, while single-path ones go through dbs.AddNew.
        ctrlProp.InitialiseDisplayName();
        dbs.Add(ctrlProp);
      }

      // ===============================================================================
      // General
      // ZenlaDex.Clinical.Data.PatientProperty.Comment (    )
      //              --- {content:PatientInfo.Comment}
      // -------------------------------------------------------------------------------
      dbs.AddNew(
        TaskData.SourceObjects.PatientInfo,
        c_content,
        PatientProperty.Comment.ToString());

      // ===============================================================================
      // General
      // ZenlaDex.Clinical.Data.PatientProperty.Info (    )
      //              --- {content:PatientInfo.Info}
      // -------------------------------------------------------------------------------
      if (LoginSessionManager.IsAuthorized(
        "ZENLADEX.PACS_CLIENT.TEXT_AREA.CONFIGPANEL_PATIENT_INFO"))
      {
        // Offered only while the session holds this permission. The caption lookup and both
        // visualisation switches check the same key again whenever the binding is resolved. So if
        // a saved form holds this binding and the permission is later missing, it resolves to a
        // null visualisation and an empty caption constant.
        dbs.AddNew(
          TaskData.SourceObjects.PatientInfo,
          c_content,
          PatientProperty.Info.ToString());
      }

      // ===============================================================================
      // General
      // ZenlaDex.Clinical.Data.PatientProperty.CurrentLocation      (    )
      //              --- {content:PatientInfo.CurrentLocation}
      // -------------------------------------------------------------------------------
      dbs.AddNew(
        TaskData.SourceObjects.PatientInfo,
        c_content,
        PatientProperty.CurrentLocation.ToString());

      // ===============================================================================
      // General
      // ZenlaDex.Clinical.Data.PatientProperty.Id             (    )
      //              --- {content:PatientInfo.Id}
      // -------------------------------------------------------------------------------
      dbs.AddNew(
        TaskData.SourceObjects.PatientInfo,
        c_content,
        PatientProperty.Id.ToString());

      // ===============================================================================
      // General
      // ZenlaDex.Clinical.Data.PatientProperty.MilitaryRank (    )
      //              --- {content:PatientInfo.MilitaryRank}
      // -------------------------------------------------------------------------------
      dbs.AddNew(
        TaskData.SourceObjects.PatientInfo,
        c_content,
        PatientProperty.MilitaryRank.ToString());

      // The column layout gets person-style name bindings that carry name, type, address and phone
      // numbers together. All other layouts get the shorter content-and-type form in the else
      // branch.
      if (fvLayout == FormViewerLayouts.ColumnLayout)
      {
        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.PatientProperty.Name (    )
        //              --- {name:PatientInfo.Name, type:PatientInfo.SingleByte, address:PatientInfo.Address, phoneNmbrs:PatientInfo.PhoneNumbers}
        // -------------------------------------------------------------------------------                
        DataBindingInfo ctrlProp =
          new DataBindingInfo(TaskData.SourceObjects.PatientInfo);
        // Uses the "name" key rather than c_content, so these strings start with
        // "{name:PatientInfo.Name" and never collide with the non-column name bindings. The
        // regular layout maps them to an editable PersonControl.
        ctrlProp.AddPropertyPath(c_ctrlPropName, PatientProperty.Name.ToString());
        // The path is the enum value's name, so the binding string reads
        // "type:PatientInfo.SingleByte", and the caption lookup maps that string to
        // LR_PATIENT_NAME.
        ctrlProp.AddPropertyPath(
          c_ctrlPropType, TaskData.PossibleNameTypes.SingleByte.ToString());
        // The address path is filled from PatientProperty.Address.ToString(). The text this
        // produces is what ends up in the binding string.
        ctrlProp.AddPropertyPath(c_ctrlPropAddress, PatientProperty.Address.ToString());
        // Phone numbers come last. This order must match the case strings in
        // GetVisualisationForRegularLayout and GetLRConstantForCaption, or the binding will fall
        // through to their default branches.
        ctrlProp.AddPropertyPath(c_ctrlPropPhoneNmbrs, PatientProperty.PhoneNumbers.ToString());
        ctrlProp.InitialiseDisplayName();
        // Adding the binding completes the SingleByte variant. The two blocks that follow repeat
        // the same four paths with a different type value.
        dbs.Add(ctrlProp);

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.PatientProperty.Name (    )
        //              --- {name:PatientInfo.Name, type:PatientInfo.Ideographic, address:PatientInfo.Address, phoneNmbrs:PatientInfo.PhoneNumbers}
        // -------------------------------------------------------------------------------                
        ctrlProp = new DataBindingInfo(TaskData.SourceObjects.PatientInfo);
        // A new instance is created before any path is added, so the paths below go into the
        // Ideographic variant, whose caption constant is LR_PATIENT_NAME_IDEOGRAPHIC.
        ctrlProp.AddPropertyPath(c_ctrlPropName, PatientProperty.Name.ToString());
        ctrlProp.AddPropertyPath(
          c_ctrlPropType, TaskData.PossibleNameTypes.Ideographic.ToString());
        ctrlProp.AddPropertyPath(c_ctrlPropAddress, PatientProperty.Address.ToString());
        ctrlProp.AddPropertyPath(c_ctrlPropPhoneNmbrs, PatientProperty.PhoneNumbers.ToString());
        ctrlProp.InitialiseDisplayName();
        dbs.Add(ctrlProp);

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.PatientProperty.Name (    )
        //              --- {name:PatientInfo.Name, type:PatientInfo.Phonetic, address:PatientInfo.Address, phoneNmbrs:PatientInfo.PhoneNumbers}
        // -------------------------------------------------------------------------------                
        ctrlProp = new DataBindingInfo(TaskData.SourceObjects.PatientInfo);
        // Phonetic variant. In the regular layout it maps to the same editable PersonControl setup
        // as the other two variants, but its caption is LR_PATIENT_NAME_PHONETIC.
        ctrlProp.AddPropertyPath(c_ctrlPropName, PatientProperty.Name.ToString());
        ctrlProp.AddPropertyPath(
          c_ctrlPropType, TaskData.PossibleNameTypes.Phonetic.ToString());
        ctrlProp.AddPropertyPath(c_ctrlPropAddress, PatientProperty.Address.ToString());
        ctrlProp.AddPropertyPath(c_ctrlPropPhoneNmbrs, PatientProperty.PhoneNumbers.ToString());
        ctrlProp.InitialiseDisplayName();
        dbs.Add(ctrlProp);
      }
      else
      {
        // ===============================================================================
        // General
        // MultiLine Control
        // ZenlaDex.Clinical.Data.PatientProperty.Name (    )
        //              --- {content:PatientInfo.Name, type:PatientInfo.SingleByte}
        // -------------------------------------------------------------------------------                
        DataBindingInfo ctrlProp =
          new DataBindingInfo(TaskData.SourceObjects.PatientInfo);
        // Outside the column layout the name is bound under c_content with only a type, giving
        // "{content:PatientInfo.Name, type:PatientInfo.SingleByte}". The single-line switch shows
        // this through a PatientInfoControl with "," as its content separator.
        ctrlProp.AddPropertyPath(c_content, PatientProperty.Name.ToString());
        ctrlProp.AddPropertyPath(
          c_ctrlPropType, TaskData.PossibleNameTypes.SingleByte.ToString());
        ctrlProp.InitialiseDisplayName();
        dbs.Add(ctrlProp);


        // ===============================================================================
        // General
        // MultiLine Control
        // ZenlaDex.Clinical.Data.PatientProperty.Name (    )
        //              --- {content:PatientInfo.Name, type:PatientInfo.Ideographic}
        // -------------------------------------------------------------------------------                
        ctrlProp = new DataBindingInfo(TaskData.SourceObjects.PatientInfo);
        // Ideographic form of the two-path name binding. Its string differs from the SingleByte
        // one only in the type segment.
        ctrlProp.AddPropertyPath(c_content, PatientProperty.Name.ToString());
        ctrlProp.AddPropertyPath(
          c_ctrlPropType, TaskData.PossibleNameTypes.Ideographic.ToString());
        ctrlProp.InitialiseDisplayName();
        dbs.Add(ctrlProp);

        // ===============================================================================
        // General
        // MultiLine Control
        // ZenlaDex.Clinical.Data.PatientProperty.Name (    )
        //              --- {content:PatientInfo.Name, type:PatientInfo.Phonetic}
        // -------------------------------------------------------------------------------                
        ctrlProp = new DataBindingInfo(TaskData.SourceObjects.PatientInfo);
        // Phonetic form of the two-path name binding, matched by the "type:PatientInfo.Phonetic"
        // case in the single-line switch.
        ctrlProp.AddPropertyPath(c_content, PatientProperty.Name.ToString());
        ctrlProp.AddPropertyPath(
          c_ctrlPropType, TaskData.PossibleNameTypes.Phonetic.ToString());
        ctrlProp.InitialiseDisplayName();
        dbs.Add(ctrlProp);
      }

      // ===============================================================================
      // General
      // ZenlaDex.Clinical.Data.PatientProperty.OtherIds       (QuadratRIS_HISCode)
      //              --- {content:PatientInfo.OtherIds[QuadratRIS_HISCode].IdText}
      // -------------------------------------------------------------------------------
      dbs.AddNew(
        TaskData.SourceObjects.PatientInfo,
        c_content,
        "OtherIds[QuadratRIS_HISCode].IdText");

      // ===============================================================================
      // General
      // ZenlaDex.Clinical.Data.PatientProperty.OtherIds       (QuadratRIS_ExtraCode)
      //              --- {content:PatientInfo.OtherIds[QuadratRIS_ExtraCode].IdText}
      // -------------------------------------------------------------------------------
      dbs.AddNew(
        TaskData.SourceObjects.PatientInfo,
        c_content,
        "OtherIds[QuadratRIS_ExtraCode].IdText");

      // ===============================================================================
      // General
      // ZenlaDex.Clinical.Data.PatientProperty.OtherIds       (QuadratRIS_SocSecNbr)
      //              --- content:PatientInfo.OtherIds[QuadratRIS_SocSecNbr].IdText
      // -------------------------------------------------------------------------------
      dbs.AddNew(
        TaskData.SourceObjects.PatientInfo,
        c_content,
        "OtherIds[QuadratRIS_SocSecNbr].IdText");

      // ===============================================================================
      // General
      // ZenlaDex.Clinical.Data.PatientProperty.OtherIds       (mvfGlobalPatientDomain)
      //              --- content:PatientInfo.OtherIds[mvfGlobalPatientDomain].IdText
      // -------------------------------------------------------------------------------
      // Add the The Global Patient Domain (from the "OtherIds" collection) separately:
      dbs.AddNew(
        TaskData.SourceObjects.PatientInfo,
        c_content,
        "OtherIds[" + mvfGlobalPatientDomain + "].IdText");

      // ===============================================================================
      // General
      // ZenlaDex.Clinical.Data.PatientProperty.OtherNames     (    )
      //              --- {content:PatientInfo.OtherNames}
      // -------------------------------------------------------------------------------
      dbs.AddNew(
        TaskData.SourceObjects.PatientInfo,
        c_content,
        PatientProperty.OtherNames.ToString());

      // ===============================================================================
      // General
      // ZenlaDex.Clinical.Data.PatientProperty.PhoneNumbers   (    )
      //              --- {content:PatientInfo.PhoneNumbers}
      // -------------------------------------------------------------------------------
      dbs.AddNew(
        TaskData.SourceObjects.PatientInfo,
        c_content,
        PatientProperty.PhoneNumbers.ToString());

      // The patient's physician is offered only in the column layout. There it maps to a
      // PersonControl with a phone label and an underlined name.
      if (fvLayout == FormViewerLayouts.ColumnLayout)
      {
        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.PatientProperty.Physician      (    )
        //              --- {content:PatientInfo.Physician}
        // -------------------------------------------------------------------------------
        dbs.AddNew(
          TaskData.SourceObjects.PatientInfo,
          c_content,
          PatientProperty.Physician.ToString());
      }
      
      // ===============================================================================
      // General
      // ZenlaDex.Clinical.Data.PatientProperty.Sex
      // and
      // ZenlaDex.Clinical.Data.PatientProperty.SexSpecified
      //              --- {content:PatientInfo.Sex, contentSpecified:PatientInfo.SexSpecified}
      // -------------------------------------------------------------------------------
      {
        // Sex and its Specified flag share one binding. The single-line layout shows it with a "|"
        // separated PatientInfoControl, and the regular layout with a ValueSpecifiedControl.
        DataBindingInfo e = new DataBindingInfo(TaskData.SourceObjects.PatientInfo);
        // Content before contentSpecified. The resulting string, "{content:PatientInfo.Sex,
        // contentSpecified:PatientInfo.SexSpecified}", is a literal case in every switch below.
        e.AddPropertyPath(c_content, PatientProperty.Sex.ToString());
        e.AddPropertyPath(c_contSpe, PatientProperty.SexSpecified.ToString());
        e.InitialiseDisplayName();
        dbs.Add(e);
      }
      
    }

    /// <summary>
    ///   The source objects and their content that can be places on a form
    ///   using the standard FormsViewer, for the Order object.
    /// </summary>
    public static void AddPossibleDataBindingsForOrder(
      DataBindingsCollection dbs, ITaskDataStore taskDataStore)
    {
      // ===============================================================================
      // General
      // ZenlaDex.Clinical.Data.OrderProperty.AccessionNumber (    )
      //              --- {content:OrderInfo.AccessionNumber}
      // -------------------------------------------------------------------------------
      dbs.AddNew(
        TaskData.SourceObjects.OrderInfo,
        c_content,
        OrderProperty.AccessionNumber.ToString());
            
      // ===============================================================================
      // General
      // ZenlaDex.Clinical.Data.OrderProperty.AdmissionId   (    )
      //              --- {content:OrderInfo.AdmissionID}
      // -------------------------------------------------------------------------------
      dbs.AddNew(
        TaskData.SourceObjects.OrderInfo,
        c_content,
        OrderProperty.AdmissionID.ToString());

      // ===============================================================================
      // General
      // Bed    ZenlaDex.Clinical.Data.OrderProperty.AdmissionLocation (    )
      // Room   ZenlaDex.Clinical.Data.OrderProperty.AdmissionLocation (    )
      // Depart ZenlaDex.Clinical.Data.OrderProperty.AdmissionLocation (    )
      // Hospt  ZenlaDex.Clinical.Data.OrderProperty.AdmissionLocation (    )
      //              --- {content:OrderInfo.AdmissionLocation.Bed, content:OrderInfo.AdmissionLocation.Room, content:OrderInfo.AdmissionLocation.Department, content:OrderInfo.AdmissionLocation.Hospital}
      // -------------------------------------------------------------------------------
      DataBindingInfo ctrlProp =
        new DataBindingInfo(TaskData.SourceObjects.OrderInfo);
      // All four location parts go under the same c_content key in one binding, so its string
      // lists four "content:" entries in the order Bed, Room, Department, Hospital. The regular
      // layout shows them with a "|" separated NameValueControl captioned LR_ADMISSION_LOCATION.
      ctrlProp.AddPropertyPath(c_content, "AdmissionLocation.Bed");
      ctrlProp.AddPropertyPath(c_content, "AdmissionLocation.Room");
      ctrlProp.AddPropertyPath(c_content, "AdmissionLocation.Department");
      ctrlProp.AddPropertyPath(c_content, "AdmissionLocation.Hospital");
      // The display name is set up after the fourth path, so it is formed from the complete
      // binding before the binding is added.
      ctrlProp.InitialiseDisplayName();
      dbs.Add(ctrlProp);
      
      // ===============================================================================
      // Medical Specialty
      // ZenlaDex.Clinical.Data.OrderProperty.ClinicalInfo (    )
      //              --- {content:OrderInfo.ClinicalInfo}
      // -------------------------------------------------------------------------------
      dbs.AddNew(
        TaskData.SourceObjects.OrderInfo,
        c_content,
        OrderProperty.ClinicalInfo.ToString());

      // ===============================================================================
      // General
      // ZenlaDex.Clinical.Data.OrderProperty.FillerOrderNumber (    )
      //              --- {content:OrderInfo.FillerOrderNumber}
      // -------------------------------------------------------------------------------
      dbs.AddNew(
        TaskData.SourceObjects.OrderInfo,
        c_content,
        OrderProperty.FillerOrderNumber.ToString());

      // ===============================================================================
      // Radiation Dose Audit
      // ZenlaDex.Clinical.Data.OrderProperty.OrderPlacedDateTime  and
      // ZenlaDex.Clinical.Data.OrderProperty.OrderPlacedDateTimeSpecified (    )
      //              --- {content:OrderInfo.OrderPlacedDateTime, contentSpecified:OrderInfo.OrderPlacedDateTimeSpecified}
      // -------------------------------------------------------------------------------
      {
        // The ctrlProp variable declared above is reused, but a fresh DataBindingInfo is assigned
        // before any path is added. The calls below therefore build a new binding rather than
        // extend the admission location one.
        ctrlProp = new DataBindingInfo(TaskData.SourceObjects.OrderInfo);
        // The order placed date and its Specified flag form
        // "{content:OrderInfo.OrderPlacedDateTime,
        // contentSpecified:OrderInfo.OrderPlacedDateTimeSpecified}". The caption for this string
        // is LR_ORDER_DATE.
        ctrlProp.AddPropertyPath(
          c_content, OrderProperty.OrderPlacedDateTime.ToString());
        ctrlProp.AddPropertyPath(
          c_contSpe, OrderProperty.OrderPlacedDateTimeSpecified.ToString());
        ctrlProp.InitialiseDisplayName();
        dbs.Add(ctrlProp);
      }

      // ===============================================================================
      // Radiation Dose Audit - Nuclear Medicine Audit
      // ZenlaDex.Clinical.Data.OrderProperty.OrderExecutionDateTime  and
      // ZenlaDex.Clinical.Data.OrderProperty.OrderExecutionDateTimeSpecified (    )
      //              --- {content:OrderInfo.OrderExecutionDateTime, contentSpecified:OrderInfo.OrderExecutionDateTimeSpecified}
      // -------------------------------------------------------------------------------
      {
        // Same content and Specified shape as the placed date, for the execution date. In the
        // regular layout it is also shown as a ValueSpecifiedControl, captioned
        // LR_ORDER_EXECUTION_DATE.
        ctrlProp = new DataBindingInfo(TaskData.SourceObjects.OrderInfo);
        ctrlProp.AddPropertyPath(
          c_content, OrderProperty.OrderExecutionDateTime.ToString());
        ctrlProp.AddPropertyPath(
          c_contSpe, OrderProperty.OrderExecutionDateTimeSpecified.ToString());
        ctrlProp.InitialiseDisplayName();
        dbs.Add(ctrlProp);
      }
      
      // ===============================================================================
      // General
      // ZenlaDex.Clinical.Data.OrderProperty.PatientMobility (    )
      //              --- {content:OrderInfo.PatientMobility}
      // -------------------------------------------------------------------------------
      dbs.AddNew(
        TaskData.SourceObjects.OrderInfo,
        c_content,
        OrderProperty.PatientMobility.ToString());

      // ===============================================================================
      // General
      // ZenlaDex.Clinical.Data.OrderProperty.PatientStatus (    )
      //              --- {content:OrderInfo.PatientStatus}
      // -------------------------------------------------------------------------------
      dbs.AddNew(
        TaskData.SourceObjects.OrderInfo,
        c_content,
        OrderProperty.PatientStatus.ToString());

      // ===============================================================================
      // General
      // ZenlaDex.Clinical.Data.OrderProperty.PlacerOrderNumber (    )
      //              --- {content:OrderInfo.PlacerOrderNumber}
      // -------------------------------------------------------------------------------
      dbs.AddNew(
        TaskData.SourceObjects.OrderInfo,
        c_content,
        OrderProperty.PlacerOrderNumber.ToString());

      // ===============================================================================
      // General
      // ZenlaDex.Clinical.Data.OrderProperty.OrderPriority  (    )
      //              --- {content:OrderInfo.Priority}
      // -------------------------------------------------------------------------------
      dbs.AddNew(
        TaskData.SourceObjects.OrderInfo,
        c_content,
        OrderProperty.Priority.ToString());

      // ===============================================================================
      // General
      // ZenlaDex.Clinical.Data.OrderProperty.ReferPhysician (    )
      //              --- {content:OrderInfo.ReferringPhysician, type:OrderInfo.SingleByte}
      // -------------------------------------------------------------------------------                
      ctrlProp = new DataBindingInfo(TaskData.SourceObjects.OrderInfo);
      // The referring physician is offered three times, once per name type. Each variant becomes a
      // non-editable PersonControl with a "{LR_PHONE_NUMBER}:" second label, phone and details
      // shown, and the name underlined.
      ctrlProp.AddPropertyPath(c_content, OrderProperty.ReferringPhysician.ToString());
      ctrlProp.AddPropertyPath(
        c_ctrlPropType, TaskData.PossibleNameTypes.SingleByte.ToString());
      ctrlProp.InitialiseDisplayName();
      dbs.Add(ctrlProp);

      // ===============================================================================
      // General
      // ZenlaDex.Clinical.Data.OrderProperty.ReferPhysician (    )
      //              --- {content:OrderInfo.ReferringPhysician, type:OrderInfo.Ideographic}
      // -------------------------------------------------------------------------------                
      ctrlProp = new DataBindingInfo(TaskData.SourceObjects.OrderInfo);
      // Ideographic variant of the referring physician, captioned
      // LR_REFERRING_PHYSICIAN_IDEOGRAPHIC.
      ctrlProp.AddPropertyPath(c_content, OrderProperty.ReferringPhysician.ToString());
      ctrlProp.AddPropertyPath(
        c_ctrlPropType, TaskData.PossibleNameTypes.Ideographic.ToString());
      ctrlProp.InitialiseDisplayName();
      dbs.Add(ctrlProp);

      // ===============================================================================
      // General
      // ZenlaDex.Clinical.Data.OrderProperty.ReferPhysician (    )
      //              --- {content:OrderInfo.ReferringPhysician, type:OrderInfo.Phonetic}
      // -------------------------------------------------------------------------------                
      ctrlProp = new DataBindingInfo(TaskData.SourceObjects.OrderInfo);
      // Phonetic variant of the referring physician, captioned LR_REFERRING_PHYSICIAN_PHONETIC.
      ctrlProp.AddPropertyPath(c_content, OrderProperty.ReferringPhysician.ToString());
      ctrlProp.AddPropertyPath(
        c_ctrlPropType, TaskData.PossibleNameTypes.Phonetic.ToString());
      ctrlProp.InitialiseDisplayName();
      dbs.Add(ctrlProp);

      // ===============================================================================
      // General
      // ZenlaDex.Clinical.Data.OrderProperty.ReqDepartment (    )
      //              --- {content:OrderInfo.RequestingDepartment}
      // -------------------------------------------------------------------------------
      dbs.AddNew(
        TaskData.SourceObjects.OrderInfo,
        c_content,
        OrderProperty.RequestingDepartment.ToString());

      // ===============================================================================
      // General
      // ZenlaDex.Clinical.Data.OrderProperty.ReqPhysician (    )
      //              --- {content:OrderInfo.RequestingPhysician, type:OrderInfo.SingleByte}
      // -------------------------------------------------------------------------------                
      ctrlProp = new DataBindingInfo(TaskData.SourceObjects.OrderInfo);
      // The requesting physician follows the same three-variant pattern as the referring
      // physician, with the same PersonControl setup and its own caption constants.
      ctrlProp.AddPropertyPath(c_content, OrderProperty.RequestingPhysician.ToString());
      ctrlProp.AddPropertyPath(
        c_ctrlPropType, TaskData.PossibleNameTypes.SingleByte.ToString());
      ctrlProp.InitialiseDisplayName();
      dbs.Add(ctrlProp);

      // ===============================================================================
      // General
      // ZenlaDex.Clinical.Data.OrderProperty.ReqPhysician (    )
      //              --- {content:OrderInfo.RequestingPhysician, type:OrderInfo.Ideographic}
      // -------------------------------------------------------------------------------                
      ctrlProp = new DataBindingInfo(TaskData.SourceObjects.OrderInfo);
      // Ideographic variant of the requesting physician.
      ctrlProp.AddPropertyPath(c_content, OrderProperty.RequestingPhysician.ToString());
      ctrlProp.AddPropertyPath(
        c_ctrlPropType, TaskData.PossibleNameTypes.Ideographic.ToString());
      ctrlProp.InitialiseDisplayName();
      dbs.Add(ctrlProp);

      // ===============================================================================
      // General
      // ZenlaDex.Clinical.Data.OrderProperty.ReqPhysician (    )
      //              --- {content:OrderInfo.RequestingPhysician, type:OrderInfo.Phonetic}
      // -------------------------------------------------------------------------------                
      ctrlProp = new DataBindingInfo(TaskData.SourceObjects.OrderInfo);
      // Phonetic variant of the requesting physician.
      ctrlProp.AddPropertyPath(c_content, OrderProperty.RequestingPhysician.ToString());
      ctrlProp.AddPropertyPath(
        c_ctrlPropType, TaskData.PossibleNameTypes.Phonetic.ToString());
      ctrlProp.InitialiseDisplayName();
      dbs.Add(ctrlProp);

      // ===============================================================================
      // General
      //              --- {content:OrderInfo.ResponsiblePhysician}
      // -------------------------------------------------------------------------------
      dbs.AddNew(
        TaskData.SourceObjects.OrderInfo,
        c_content,
        OrderProperty.ResponsiblePhysician.ToString());

      // ===============================================================================
      // General
      // ZenlaDex.Clinical.Data.OrderProperty.ExtraRemark (    )
      //              --- {content:OrderInfo.ExtraRemark}
      // -------------------------------------------------------------------------------                
      dbs.AddNew(
        TaskData.SourceObjects.OrderInfo,
        c_content,
        OrderProperty.ExtraRemark.ToString());

      // ===============================================================================
      // General
      // ZenlaDex.Clinical.Data.OrderProperty.AdditionalInfo (    )
      //              --- {content:OrderInfo.UDPs}
      // -------------------------------------------------------------------------------                
      dbs.AddNew(
        TaskData.SourceObjects.OrderInfo,
        c_content,
        OrderProperty.UDPs.ToString());

      // ===============================================================================
      // General
      // ZenlaDex.Clinical.Data.OrderProperty.AdditionalPatientHistory (    )
      //              --- {content:OrderInfo.AdditionalPatientHistory}
      // -------------------------------------------------------------------------------                
      dbs.AddNew(
        TaskData.SourceObjects.OrderInfo,
        c_content,
        OrderProperty.AdditionalPatientHistory.ToString());

      // ===============================================================================
      // General
      // ZenlaDex.Clinical.Data.OrderProperty.RequestingHospital (    )
      //              --- {content:OrderInfo.RequestingHospital}
      // -------------------------------------------------------------------------------                
      dbs.AddNew(
        TaskData.SourceObjects.OrderInfo,
        c_content,
        OrderProperty.RequestingHospital.ToString());

      // Attachment bindings are offered only when the task data store's presence flag equals
      // notPresent. Any other PresenceValues value skips the whole loop. If the store returns no
      // categories, no attachment bindings are added.
      if (taskDataStore.QuadratRisIsPresent == TaskData.PresenceValues.notPresent)
      {
        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.OrderProperty.Attachments
        // {content:OrderInfo.Attachments[Description]}  (Description = LocalizedName)
        // -------------------------------------------------------------------------------
        foreach (
          ObjectLinkCategory objectLinkCategory in
          taskDataStore.RequestObjectLinkCategoriesForRequest())
        {
          // One binding per category. The key and the last argument are both the category's
          // LocalizedName, and the path is built around it. A category localised as "Referral"
          // would give the path "Attachments[Referral]". Nothing here filters categories that
          // share a localized name, so such categories each add a binding. The regular layout
          // recognises these bindings through IsAttachmentDataBindingInfo rather than by string.
          dbs.AddNew(
            TaskData.SourceObjects.OrderInfo, objectLinkCategory.LocalizedName,
            string.Format("Attachments[{0}]", objectLinkCategory.LocalizedName),
            objectLinkCategory.LocalizedName);
        }
      }
    }
        
    /// <summary>
    ///   The source objects and their content that can be places on a form
    ///   using the standard FormsViewer, for the StudyInfo object.
    /// </summary>
    public static void AddPossibleDataBindingsForStudy(
      DataBindingsCollection dbs, ITaskDataStore taskDataStore, 
      FormViewerLayouts fvLayout)
    {
      // The single-line layout offers only the confidentiality code and the priority. Every other
      // layout value gets the full study list in the else branch. The attachment loop at the end
      // of the method runs for every layout.
      if (fvLayout == FormViewerLayouts.SingleLine)
      {
        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.ConfidentialityCode (    )
        //              --- {content:StudyInfo.ConfidentialityCode}
        // -------------------------------------------------------------------------------
        dbs.AddNew(
          TaskData.SourceObjects.StudyInfo,
          c_content,
          StudyProperty.ConfidentialityCode.ToString());
        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.PriorityID            (    )
        //              --- {priorityKeyword:StudyInfo.PriorityID}
        // -------------------------------------------------------------------------------
        dbs.AddNew(
          TaskData.SourceObjects.StudyInfo,
          c_ctrlPropPriorityKeyword,
          StudyProperty.PriorityID.ToString());
      }
      else
      {
        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.AcquisitionLocation (    )
        //              --- {content:StudyInfo.AcquisitionLocation}
        // -------------------------------------------------------------------------------
        dbs.AddNew(
          TaskData.SourceObjects.StudyInfo,
          c_content,
          StudyProperty.AcquisitionLocation.ToString());
        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.AETitle (    )
        //              --- {content:StudyInfo.AETitle}
        // -------------------------------------------------------------------------------
        dbs.AddNew(
          TaskData.SourceObjects.StudyInfo,
          c_content,
          StudyProperty.AETitle.ToString());
        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.ArchiveFlag (    )
        //              --- {content:StudyInfo.ArchiveFlag}
        // -------------------------------------------------------------------------------
        dbs.AddNew(
          TaskData.SourceObjects.StudyInfo,
          c_content,
          StudyProperty.ArchiveFlag.ToString());
        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.BodyPart (    )
        //              --- {content:StudyInfo.BodyPart}
        // -------------------------------------------------------------------------------
        dbs.AddNew(
          TaskData.SourceObjects.StudyInfo,
          c_content,
          StudyProperty.BodyPart.ToString());
        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.BranchofService (    )
        //              --- {content:StudyInfo.BranchOfService}
        // -------------------------------------------------------------------------------
        dbs.AddNew(
          TaskData.SourceObjects.StudyInfo,
          c_content,
          StudyProperty.BranchOfService.ToString());
        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.ConfidentialityCode (    )
        //              --- {content:StudyInfo.ConfidentialityCode}
        // -------------------------------------------------------------------------------
        dbs.AddNew(
          TaskData.SourceObjects.StudyInfo,
          c_content,
          StudyProperty.ConfidentialityCode.ToString());
        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.Conflicts       (    )
        //              --- {content:StudyInfo.Conflicts, contentSpecified:StudyInfo.ConflictsSpecified}
        // -------------------------------------------------------------------------------
        {
          // Conflicts carries a Specified flag, so it uses the two-key form and maps to a
          // ValueSpecifiedControl captioned LR_CONFLICTS.
          DataBindingInfo e =
            new DataBindingInfo(TaskData.SourceObjects.StudyInfo);
          e.AddPropertyPath(
            c_content, StudyProperty.Conflicts.ToString());
          e.AddPropertyPath(
            c_contSpe, StudyProperty.ConflictsSpecified.ToString());
          e.InitialiseDisplayName();
          dbs.Add(e);
        }

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.DateTimeClosed          (    )
        //              --- {content:StudyInfo.DateTimeClosed, contentSpecified:StudyInfo.DateTimeClosedSpecified}
        // -------------------------------------------------------------------------------
        {
          // The closed date-time uses the content and contentSpecified pair, not the date and time
          // keys. Its string is "{content:StudyInfo.DateTimeClosed,
          // contentSpecified:StudyInfo.DateTimeClosedSpecified}".
          DataBindingInfo e =
            new DataBindingInfo(TaskData.SourceObjects.StudyInfo);
          e.AddPropertyPath(
            c_content,
            StudyProperty.DateTimeClosed.ToString());
          e.AddPropertyPath(
            c_contSpe,
            StudyProperty.DateTimeClosedSpecified.ToString());
          e.InitialiseDisplayName();
          dbs.Add(e);
        }

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.DateTimeCreated     (    )
        //              --- {content:StudyInfo.DateTimeCreated, contentSpecified:StudyInfo.DateTimeCreatedSpecified}
        // -------------------------------------------------------------------------------
        {
          // Creation date-time, shaped like the closed date-time above. Caption LR_DATE_CREATED.
          DataBindingInfo e =
            new DataBindingInfo(TaskData.SourceObjects.StudyInfo);
          e.AddPropertyPath(
            c_content,
            StudyProperty.DateTimeCreated.ToString());
          e.AddPropertyPath(
            c_contSpe,
            StudyProperty.DateTimeCreatedSpecified.ToString());
          e.InitialiseDisplayName();
          dbs.Add(e);
        }

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.DateTimeMofified    (    )
        //              --- {content:StudyInfo.DateTimeModified, contentSpecified:StudyInfo.DateTimeModifiedSpecified}
        // -------------------------------------------------------------------------------
        {
          // Modification date-time, with the same two-key shape. Caption LR_DATE_TIME_MODIFIED.
          DataBindingInfo e =
            new DataBindingInfo(TaskData.SourceObjects.StudyInfo);
          e.AddPropertyPath(
            c_content,
            StudyProperty.DateTimeModified.ToString());
          e.AddPropertyPath(
            c_contSpe,
            StudyProperty.DateTimeModifiedSpecified.ToString());
          e.InitialiseDisplayName();
          dbs.Add(e);
        }

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.DateTimeProtectionExpires (    )
        //              --- {content:StudyInfo.DateTimeProtectionExpires, contentSpecified:StudyInfo.DateTimeProtectionExpiresSpecified}
        // -------------------------------------------------------------------------------
        {
          // Protection expiry date-time, with the same two-key shape. Caption
          // LR_PROTECTION_EXPIRES_AT.
          DataBindingInfo e =
            new DataBindingInfo(TaskData.SourceObjects.StudyInfo);
          e.AddPropertyPath(
            c_content,
            StudyProperty.DateTimeProtectionExpires.ToString());
          e.AddPropertyPath(
            c_contSpe,
            StudyProperty.DateTimeProtectionExpiresSpecified.ToString());
          e.InitialiseDisplayName();
          dbs.Add(e);
        }

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.DictationAvailable (    )
        //              --- {content:StudyInfo.DictationAvailable, contentSpecified:StudyInfo.DictationAvailableSpecified}
        // -------------------------------------------------------------------------------
        {
          // A flag-with-Specified binding that the regular layout turns into a read-only
          // CheckBoxControl. Its label is "{LR_DICTATED}", built from the caption constant without
          // the trailing colon.
          DataBindingInfo e =
            new DataBindingInfo(TaskData.SourceObjects.StudyInfo);
          e.AddPropertyPath(
            c_content, StudyProperty.DictationAvailable.ToString());
          e.AddPropertyPath(
            c_contSpe, StudyProperty.DictationAvailableSpecified.ToString());
          e.InitialiseDisplayName();
          dbs.Add(e);
        }

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.ExaminedBodyPart   (    )
        //              --- {content:StudyInfo.ExaminedBodyPart}
        // -------------------------------------------------------------------------------
        dbs.AddNew(
          TaskData.SourceObjects.StudyInfo,
          c_content,
          StudyProperty.ExaminedBodyPart.ToString());

        // ===============================================================================
        // General
        // Study ID       (    )
        //              --- {content:StudyInfo.ID.IdText}
        // -------------------------------------------------------------------------------
        dbs.AddNew(
          TaskData.SourceObjects.StudyInfo,
          c_content,
          "ID.IdText");

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.Institution (    )
        // Institutional Department
        //              --- {content:StudyInfo.Institution, content:StudyInfo.InstitutionalDepartment}
        // -------------------------------------------------------------------------------
        {
          // Institution and department are two content paths in one binding. The regular layout
          // joins them in one NameValueControl with "|" as separator.
          DataBindingInfo e =
            new DataBindingInfo(TaskData.SourceObjects.StudyInfo);
          e.AddPropertyPath(
            c_content, StudyProperty.Institution.ToString());
          e.AddPropertyPath(
            c_content, StudyProperty.InstitutionalDepartment.ToString());
          e.InitialiseDisplayName();
          dbs.Add(e);
        }

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.IsSummaryStudy   and 
        // ZenlaDex.Clinical.Data.StudyProperty.IsSummaryStudySpecified    (    )
        //              --- {content:StudyInfo.IsSummaryStudy, contentSpecified:StudyInfo.IsSummaryStudySpecified}
        // -------------------------------------------------------------------------------
        {
          // Another check box binding: the summary-study flag, shown read-only and captioned
          // "{LR_SUMMARY_STUDY}".
          DataBindingInfo e =
            new DataBindingInfo(TaskData.SourceObjects.StudyInfo);
          e.AddPropertyPath(
            c_content, StudyProperty.IsSummaryStudy.ToString());
          e.AddPropertyPath(
            c_contSpe, StudyProperty.IsSummaryStudySpecified.ToString());
          e.InitialiseDisplayName();
          dbs.Add(e);
        }

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.IsVerified   and 
        // ZenlaDex.Clinical.Data.StudyProperty.IsVerifiedSpecified    (    )
        //              --- {content:StudyInfo.IsVerified, contentSpecified:StudyInfo.IsVerifiedSpecified}
        // -------------------------------------------------------------------------------
        {
          // The verified flag, also shown as a read-only check box.
          DataBindingInfo e =
            new DataBindingInfo(TaskData.SourceObjects.StudyInfo);
          e.AddPropertyPath(
            c_content, StudyProperty.IsVerified.ToString());
          e.AddPropertyPath(
            c_contSpe, StudyProperty.IsVerifiedSpecified.ToString());
          e.InitialiseDisplayName();
          dbs.Add(e);
        }

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.ModalityScheduled (    )
        //              --- {content:StudyInfo.ModalityScheduled}
        // -------------------------------------------------------------------------------
        dbs.AddNew(
          TaskData.SourceObjects.StudyInfo,
          c_content,
          StudyProperty.ModalityScheduled.ToString());

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.NrOfFailedStorageCommits (    )
        // and
        // ZenlaDex.Clinical.Data.StudyProperty.NrOfFailedStorageCommitsSpecified
        //              --- {content:StudyInfo.NrOfFailedStorageCommits, contentSpecified:StudyInfo.NrOfFailedStorageCommitsSpecified}
        // -------------------------------------------------------------------------------
        {
          // Counter with a Specified flag. The regular layout shows it with a
          // ValueSpecifiedControl captioned LR_NUMBER_OF_FAILED_STORAGE_COMMITS.
          DataBindingInfo e =
            new DataBindingInfo(TaskData.SourceObjects.StudyInfo);
          e.AddPropertyPath(
            c_content,
            StudyProperty.NrOfFailedStorageCommits.ToString());
          e.AddPropertyPath(
            c_contSpe,
            StudyProperty.NrOfFailedStorageCommitsSpecified.ToString());
          e.InitialiseDisplayName();
          dbs.Add(e);
        }

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.NrOfImages       (    )
        //              --- {content:StudyInfo.NrOfImages, contentSpecified:StudyInfo.NrOfImagesSpecified}
        // -------------------------------------------------------------------------------
        {
          // Image count with a Specified flag, built the same way as the counter above.
          DataBindingInfo e =
            new DataBindingInfo(TaskData.SourceObjects.StudyInfo);
          e.AddPropertyPath(
            c_content, StudyProperty.NrOfImages.ToString());
          e.AddPropertyPath(
            c_contSpe, StudyProperty.NrOfImagesSpecified.ToString());
          e.InitialiseDisplayName();
          dbs.Add(e);
        }

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.NrOfPendingStorageCommits     (    )
        //              --- {content:StudyInfo.NrOfPendingStorageCommits, contentSpecified:StudyInfo.NrOfPendingStorageCommitsSpecified}
        // -------------------------------------------------------------------------------
        {
          // Pending storage commit count, built the same way as the failed commit count.
          DataBindingInfo e =
            new DataBindingInfo(TaskData.SourceObjects.StudyInfo);
          e.AddPropertyPath(
            c_content,
            StudyProperty.NrOfPendingStorageCommits.ToString());
          e.AddPropertyPath(
            c_contSpe,
            StudyProperty.NrOfPendingStorageCommitsSpecified.ToString());
          e.InitialiseDisplayName();
          dbs.Add(e);
        }

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.NrOfSeries           (    )
        //              --- {content:StudyInfo.NrOfSeries, contentSpecified:StudyInfo.NrOfSeriesSpecified}
        // -------------------------------------------------------------------------------
        {
          // Series count with a Specified flag.
          DataBindingInfo e =
            new DataBindingInfo(TaskData.SourceObjects.StudyInfo);
          e.AddPropertyPath(
            c_content, StudyProperty.NrOfSeries.ToString());
          e.AddPropertyPath(
            c_contSpe, StudyProperty.NrOfSeriesSpecified.ToString());
          e.InitialiseDisplayName();
          dbs.Add(e);
        }

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.NrOfTaggedObjects   and
        // ZenlaDex.Clinical.Data.StudyProperty.NrOfTaggedObjectsSpecified     (    )
        //              --- {content:StudyInfo.NrOfTaggedObjects, contentSpecified:StudyInfo.NrOfTaggedObjectsSpecified}
        // -------------------------------------------------------------------------------
        {
          // Tagged object count, the last of the counter bindings built this way.
          DataBindingInfo e =
            new DataBindingInfo(TaskData.SourceObjects.StudyInfo);
          e.AddPropertyPath(
            c_content, StudyProperty.NrOfTaggedObjects.ToString());
          e.AddPropertyPath(
            c_contSpe, StudyProperty.NrOfTaggedObjectsSpecified.ToString());
          e.InitialiseDisplayName();
          dbs.Add(e);
        }

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.OperatorName  (    )
        //              --- {content:StudyInfo.OperatorName}
        // -------------------------------------------------------------------------------
        dbs.AddNew(
          TaskData.SourceObjects.StudyInfo,
          c_content,
          StudyProperty.OperatorName.ToString());
        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.Operators  (    )
        //              --- {content:StudyInfo.Operators}
        // -------------------------------------------------------------------------------
        dbs.AddNew(
          TaskData.SourceObjects.StudyInfo,
          c_content,
          StudyProperty.Operators.ToString());

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.PatientAge   (    )
        //              --- {content:StudyInfo.PatientAge}
        // -------------------------------------------------------------------------------
        // The age of the patient is calculated on the fly from the BirthDate an the
        // StudyDate properties
        dbs.AddNew(
          TaskData.SourceObjects.StudyInfo,
          c_content,
          StudyProperty.PatientAge.ToString());

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.PatientLocation     (    )
        //              --- {content:StudyInfo.PatientLocation}
        // -------------------------------------------------------------------------------
        dbs.AddNew(
          TaskData.SourceObjects.StudyInfo,
          c_content,
          StudyProperty.PatientLocation.ToString());
        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.PerformingPhysician (    )
        //              --- {content:StudyInfo.PerformingPhysician, type:StudyInfo.SingleByte}
        // -------------------------------------------------------------------------------                
        {
          // The performing physician gets three name-type variants. Unlike the order physicians,
          // all three resolve to the "PerformingPhysicianControl" drop-down in the regular layout,
          // and only their captions differ.
          DataBindingInfo ctrlProp =
            new DataBindingInfo(TaskData.SourceObjects.StudyInfo);
          ctrlProp.AddPropertyPath(
            c_content, StudyProperty.PerformingPhysician.ToString());
          ctrlProp.AddPropertyPath(
            c_ctrlPropType, TaskData.PossibleNameTypes.SingleByte.ToString());
          ctrlProp.InitialiseDisplayName();
          dbs.Add(ctrlProp);
        }

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.PerformingPhysician (    )
        //              --- {content:StudyInfo.PerformingPhysician, type:StudyInfo.Ideographic}
        // -------------------------------------------------------------------------------                
        {
          // Ideographic variant. It resolves to the same drop-down control as the SingleByte one.
          DataBindingInfo ctrlProp =
            new DataBindingInfo(TaskData.SourceObjects.StudyInfo);
          ctrlProp.AddPropertyPath(
            c_content, StudyProperty.PerformingPhysician.ToString());
          ctrlProp.AddPropertyPath(
            c_ctrlPropType, TaskData.PossibleNameTypes.Ideographic.ToString());
          ctrlProp.InitialiseDisplayName();
          dbs.Add(ctrlProp);
        }

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.PerformingPhysician (    )
        //              --- {content:StudyInfo.PerformingPhysician, type:StudyInfo.Phonetic}
        // -------------------------------------------------------------------------------                      
        {
          // Phonetic variant, also resolved to the performing physician drop-down.
          DataBindingInfo ctrlProp =
            new DataBindingInfo(TaskData.SourceObjects.StudyInfo);
          ctrlProp.AddPropertyPath(
            c_content, StudyProperty.PerformingPhysician.ToString());
          ctrlProp.AddPropertyPath(
            c_ctrlPropType, TaskData.PossibleNameTypes.Phonetic.ToString());
          ctrlProp.InitialiseDisplayName();
          dbs.Add(ctrlProp);
        }

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.PhyReadingStudy (    )
        //              --- {content:StudyInfo.PhysicianReadingStudy}
        // -------------------------------------------------------------------------------
        dbs.AddNew(
          TaskData.SourceObjects.StudyInfo,
          c_content,
          StudyProperty.PhysicianReadingStudy.ToString());

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.PriorityID (    )
        //              --- {priorityKeyword:StudyInfo.PriorityID}
        // -------------------------------------------------------------------------------
        dbs.AddNew(
          TaskData.SourceObjects.StudyInfo,
          c_ctrlPropPriorityKeyword,
          StudyProperty.PriorityID.ToString());
        
        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.PrivateStudyField1 and
        // ZenlaDex.Clinical.Data.StudyProperty.PrivateStudyField2 (    )
        //              --- {content:StudyInfo.PrivateStudyField1, content:StudyInfo.PrivateStudyField2}
        // -------------------------------------------------------------------------------
        {
          // The two private fields share the content key in one binding. The regular layout shows
          // them in a two-line MultiLineControl.
          DataBindingInfo e =
            new DataBindingInfo(TaskData.SourceObjects.StudyInfo);
          e.AddPropertyPath(
            c_content, StudyProperty.PrivateStudyField1.ToString());
          e.AddPropertyPath(
            c_content, StudyProperty.PrivateStudyField2.ToString());
          e.InitialiseDisplayName();
          dbs.Add(e);
        }

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.Protected      (    )
        //              --- {content:StudyInfo.Protected, contentSpecified:StudyInfo.ProtectedSpecified}
        // -------------------------------------------------------------------------------
        {
          // The protected flag is the only check box built as editable. It passes its own
          // permission key so the control can check whether the user may change it.
          DataBindingInfo e =
            new DataBindingInfo(TaskData.SourceObjects.StudyInfo);
          e.AddPropertyPath(
            c_content, StudyProperty.Protected.ToString());
          e.AddPropertyPath(
            c_contSpe, StudyProperty.ProtectedSpecified.ToString());
          e.InitialiseDisplayName();
          dbs.Add(e);
        }

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.ReasonForStudy (    )
        //              --- {content:StudyInfo.ReasonForStudy}
        // -------------------------------------------------------------------------------
        dbs.AddNew(
          TaskData.SourceObjects.StudyInfo,
          c_content,
          StudyProperty.ReasonForStudy.ToString());

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.RequestedProcedureCode   (    )
        //              --- {content:StudyInfo.RequestedProcedureCode}
        // -------------------------------------------------------------------------------
        dbs.AddNew(
          TaskData.SourceObjects.StudyInfo,
          c_content,
          StudyProperty.RequestedProcedureCode.ToString());
        
        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.RequestedProcedureId   (    )
        //              --- {content:StudyInfo.RequestedProcedureId}
        // -------------------------------------------------------------------------------
        dbs.AddNew(
          TaskData.SourceObjects.StudyInfo,
          c_content,
          StudyProperty.RequestedProcedureId.ToString());

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.RisStudyComments   (    )
        //              --- {content:StudyInfo.RisStudyComments}
        // -------------------------------------------------------------------------------
        dbs.AddNew(
          TaskData.SourceObjects.StudyInfo,
          c_content,
          StudyProperty.RisStudyComments.ToString());

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.Specialty    (    )
        //              --- {content:StudyInfo.Specialty}
        // -------------------------------------------------------------------------------
        dbs.AddNew(
          TaskData.SourceObjects.StudyInfo,
          c_content,
          StudyProperty.Specialty.ToString());

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.StationName (    )
        //              --- {content:StudyInfo.StationName}
        // -------------------------------------------------------------------------------
        dbs.AddNew(
          TaskData.SourceObjects.StudyInfo,
          c_content,
          StudyProperty.StationName.ToString());

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.RisStatus    (    )
        //              --- {content:StudyInfo.RisStatus}
        // -------------------------------------------------------------------------------
        dbs.AddNew(
          TaskData.SourceObjects.StudyInfo,
          c_content,
          StudyProperty.RisStatus.ToString());
        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.StatusID            (    )
        //              --- {content:StudyInfo.StatusID}
        // -------------------------------------------------------------------------------
        {
          // A single path built explicitly instead of through AddNew. Its string must still come
          // out as "{content:StudyInfo.StatusID}" to reach its NameValueControl case.
          DataBindingInfo e =
            new DataBindingInfo(TaskData.SourceObjects.StudyInfo);
          e.AddPropertyPath(
            c_content, StudyProperty.StatusID.ToString());
          e.InitialiseDisplayName();
          dbs.Add(e);
        }

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.StudyDate 
        //  and ZenlaDex.Clinical.Data.StudyProperty.StudyDateSpecified 
        //  and ZenlaDex.Clinical.Data.StudyProperty.StudyTime 
        //  and ZenlaDex.Clinical.Data.StudyProperty.StudyTimeSpecified    (    )
        //              --- {date:StudyInfo.StudyDate, dateSpecified:StudyInfo.StudyDateSpecified, time:StudyInfo.StudyTime, timeSpecified:StudyInfo.StudyTimeSpecified}
        // -------------------------------------------------------------------------------
        {
          // The study date and time use all four date and time keys in the fixed order date,
          // dateSpecified, time, timeSpecified. The regular layout shows this binding with a
          // ValueSpecifiedControl, not a date control.
          DataBindingInfo ctrlProp =
            new DataBindingInfo(TaskData.SourceObjects.StudyInfo);
          ctrlProp.AddPropertyPath(
            c_ctrlPropDate, StudyProperty.StudyDate.ToString());
          ctrlProp.AddPropertyPath(
            c_ctrlPropDateSpe, StudyProperty.StudyDateSpecified.ToString());
          ctrlProp.AddPropertyPath(
            c_ctrlPropTime, StudyProperty.StudyTime.ToString());
          ctrlProp.AddPropertyPath(
            c_ctrlPropTimeSpe, StudyProperty.StudyTimeSpecified.ToString());
          ctrlProp.InitialiseDisplayName();
          dbs.Add(ctrlProp);
        }

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.StudyDescription (    )
        //              --- {content:StudyInfo.StudyDescription}
        // -------------------------------------------------------------------------------
        dbs.AddNew(
          TaskData.SourceObjects.StudyInfo,
          c_content,
          StudyProperty.StudyDescription.ToString());

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.TechnologistComments (    )
        //              --- {content:StudyInfo.TechnologistComments}
        // -------------------------------------------------------------------------------
        dbs.AddNew(
          TaskData.SourceObjects.StudyInfo,
          c_content,
          StudyProperty.TechnologistComments.ToString());

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.StudyAdditionalInfo  (    )
        //              --- {content:StudyInfo.UDPs}
        // -------------------------------------------------------------------------------
        dbs.AddNew(
          TaskData.SourceObjects.StudyInfo,
          c_content,
          StudyProperty.UDPs.ToString());

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.Remark         (    )
        //              --- {content:StudyInfo.Remark}
        // -------------------------------------------------------------------------------
        dbs.AddNew(
          TaskData.SourceObjects.StudyInfo,
          c_content,
          StudyProperty.Remark.ToString());

        // ===============================================================================
        // General
        // ZenlaDex.Clinical.Data.StudyProperty.RISExamPriority (    )
        //              --- {content:StudyInfo.RISExamPriority}
        // -------------------------------------------------------------------------------
        dbs.AddNew(
          TaskData.SourceObjects.StudyInfo,
          c_content,
          StudyProperty.RISExamPriority.ToString());

        // ===============================================================================
        // General
        // "RIS Order Status" (    )
        //              --- {content:StudyInfo.OrderStatusComment}
        // -------------------------------------------------------------------------------
        dbs.AddNew(
          TaskData.SourceObjects.StudyInfo,
          c_content,
          StudyProperty.OrderStatusComment.ToString());
      }

      // ===============================================================================
      // General
      // ZenlaDex.Clinical.Data.StudyProperty.Attachments (    )
      //              --- {content:StudyInfo.Attachments}
      // -------------------------------------------------------------------------------
      if (taskDataStore.QuadratRisIsPresent == TaskData.PresenceValues.notPresent)
      {
        // Study attachments mirror the order attachments. They use the same presence check but
        // take their categories from RequestObjectLinkCategoriesForStudy.
        foreach (
          ObjectLinkCategory objectLinkCategory in
          taskDataStore.RequestObjectLinkCategoriesForStudy())
        {
          // Same four-argument AddNew as for orders, with StudyInfo as the source object. A
          // category's LocalizedName serves as key, as the index inside "Attachments[...]" and as
          // the final argument.
          dbs.AddNew(
            TaskData.SourceObjects.StudyInfo, objectLinkCategory.LocalizedName,
            string.Format("Attachments[{0}]", objectLinkCategory.LocalizedName),
            objectLinkCategory.LocalizedName);
        }
      }
    }
    
    /// <summary>
    ///   The source objects and their content that can be places on a form
    ///   using the standard FormsViewer, for the ReportInfo object.
    /// </summary>
    public static void AddPossibleDataBindingsForReport(DataBindingsCollection dbs)
    {
      // ===============================================================================
      // General 
      // ZenlaDex.Clinical.Data.ReportInfoProperty.Addressee         (    )
      //              --- {content:ReportInfo.Addressee}
      // -------------------------------------------------------------------------------                
      dbs.AddNew(
        TaskData.SourceObjects.ReportInfo,
        c_content,
        ReportInfoProperty.Addressee.ToString());

      // ===============================================================================
      // General 
      // ZenlaDex.Clinical.Data.ReportInfoProperty.Conclusions (    )
      //              --- {content:ReportInfo.Conclusions}
      // -------------------------------------------------------------------------------                
      dbs.AddNew(
        TaskData.SourceObjects.ReportInfo,
        c_content,
        ReportInfoProperty.Conclusions.ToString());
      
      // ===============================================================================
      // General 
      // ZenlaDex.Clinical.Data.ReportInfoProperty.DiagnosticCode (    )
      //              --- {content:ReportInfo.DiagnosticCode}
      // -------------------------------------------------------------------------------                
      dbs.AddNew(TaskData.SourceObjects.ReportInfo, c_content, 
        ReportInfoProperty.DiagnosticCode.ToString());

      // ===============================================================================
      // General 
      // ZenlaDex.Clinical.Data.ReportInfoProperty.InterpretationApprovedDate 
      //    and ZenlaDex.Clinical.Data.ReportInfoProperty.InterpretationApprovedDateSpecified  
      //    and ZenlaDex.Clinical.Data.ReportInfoProperty.InterpretationApprovedTime 
      //    and ZenlaDex.Clinical.Data.ReportInfoProperty.InterpretationApprovedTimeSpecified (    )
      //              --- {date:ReportInfo.InterpretationApprovedDate, dateSpecified:ReportInfo.InterpretationApprovedDateSpecified, time:ReportInfo.InterpretationApprovedTime, timeSpecified:ReportInfo.InterpretationApprovedTimeSpecified}
      // -------------------------------------------------------------------------------
      {
        // The approval date and time use the four date and time keys, in the order required by the
        // "{date:ReportInfo.InterpretationApprovedDate, ...}" case string.
        DataBindingInfo e = new DataBindingInfo(TaskData.SourceObjects.ReportInfo);
        e.AddPropertyPath(
          c_ctrlPropDate, 
          ReportInfoProperty.InterpretationApprovedDate.ToString());
        e.AddPropertyPath(
          c_ctrlPropDateSpe, 
          ReportInfoProperty.InterpretationApprovedDateSpecified.ToString());
        e.AddPropertyPath(
          c_ctrlPropTime, 
          ReportInfoProperty.InterpretationApprovedTime.ToString());
        e.AddPropertyPath(
          c_ctrlPropTimeSpe,
          ReportInfoProperty.InterpretationApprovedTimeSpecified.ToString());
        e.InitialiseDisplayName();
        dbs.Add(e);
      }

      // ===============================================================================
      // General 
      // ZenlaDex.Clinical.Data.ReportInfoProperty.InterpretationApprover  (    )
      //              --- {content:ReportInfo.InterpretationApprover}
      // -------------------------------------------------------------------------------                
      dbs.AddNew(
        TaskData.SourceObjects.ReportInfo,
        c_content,
        ReportInfoProperty.InterpretationApprover.ToString());

      // ===============================================================================
      // General 
      // ZenlaDex.Clinical.Data.ReportInfoProperty.InterpretationRecorder  (    )
      //              --- {content:ReportInfo.InterpretationRecorder}
      // -------------------------------------------------------------------------------                
      dbs.AddNew(
        TaskData.SourceObjects.ReportInfo,
        c_content,
        ReportInfoProperty.InterpretationRecorder.ToString());

      // ===============================================================================
      // General 
      //   by            ZenlaDex.Clinical.Data.ReportInfoProperty.InterpretationRecordDate   
      //  and ZenlaDex.Clinical.Data.ReportInfoProperty.InterpretationRecordDateSpecified  
      //  and ZenlaDex.Clinical.Data.ReportInfoProperty.InterpretationRecordTime 
      //  and ZenlaDex.Clinical.Data.ReportInfoProperty.InterpretationRecordTimeSpecified (    )
      //              --- {date:ReportInfo.InterpretationRecordDate, dateSpecified:ReportInfo.InterpretationRecordDateSpecified, time:ReportInfo.InterpretationRecordTime, timeSpecified:ReportInfo.InterpretationRecordTimeSpecified}
      // -------------------------------------------------------------------------------
      {
        // The dictation record date and time, built with the same four keys and order. Caption
        // LR_DICTATED_ON.
        DataBindingInfo e = new DataBindingInfo(TaskData.SourceObjects.ReportInfo);
        e.AddPropertyPath(
          c_ctrlPropDate, 
          ReportInfoProperty.InterpretationRecordDate.ToString());
        e.AddPropertyPath(
          c_ctrlPropDateSpe, 
          ReportInfoProperty.InterpretationRecordDateSpecified.ToString());
        e.AddPropertyPath(
          c_ctrlPropTime, 
          ReportInfoProperty.InterpretationRecordTime.ToString());
        e.AddPropertyPath(
          c_ctrlPropTimeSpe,
          ReportInfoProperty.InterpretationRecordTimeSpecified.ToString());
        e.InitialiseDisplayName();
        dbs.Add(e);
      }

      // ===============================================================================
      // General 
      // and ZenlaDex.Clinical.Data.ReportInfoProperty.InterpretationTranscribedDate  
      //     and ZenlaDex.Clinical.Data.ReportInfoProperty.InterpretationTranscribedDateSpecified  
      //     and ZenlaDex.Clinical.Data.ReportInfoProperty.InterpretationTranscribedTime 
      //     and ZenlaDex.Clinical.Data.ReportInfoProperty.InterpretationTranscribedTimeSpecified (    )
      //              --- {date:ReportInfo.InterpretationTranscribedDate, dateSpecified:ReportInfo.InterpretationTranscribedDateSpecified, time:ReportInfo.InterpretationTranscribedTime, timeSpecified:ReportInfo.InterpretationTranscribedTimeSpecified}
      // -------------------------------------------------------------------------------
      {
        // The transcription date and time, built with the same four-key shape. Caption
        // LR_TRANSCRIBED_ON.
        DataBindingInfo e = new DataBindingInfo(TaskData.SourceObjects.ReportInfo);
        e.AddPropertyPath(
          c_ctrlPropDate, 
          ReportInfoProperty.InterpretationTranscribedDate.ToString());
        e.AddPropertyPath(
          c_ctrlPropDateSpe, 
          ReportInfoProperty.InterpretationTranscribedDateSpecified.ToString());
        e.AddPropertyPath(
          c_ctrlPropTime, 
          ReportInfoProperty.InterpretationTranscribedTime.ToString());
        e.AddPropertyPath(
          c_ctrlPropTimeSpe,
          ReportInfoProperty.InterpretationTranscribedTimeSpecified.ToString());
        e.InitialiseDisplayName();
        dbs.Add(e);
      }

      // ===============================================================================
      // General 
      // ZenlaDex.Clinical.Data.ReportInfoProperty.ReportAuthor (    )
      //              --- {content:ReportInfo.ReportAuthor}
      // -------------------------------------------------------------------------------                
      dbs.AddNew(
        TaskData.SourceObjects.ReportInfo,
        c_content,
        ReportInfoProperty.ReportAuthor.ToString());

      // ===============================================================================
      // General 
      // ZenlaDex.Clinical.Data.ReportInfoProperty.ReportStatus    (    )
      //              --- {content:ReportInfo.ReportStatus}
      // -------------------------------------------------------------------------------                
      dbs.AddNew(
        TaskData.SourceObjects.ReportInfo,
        c_content,
        ReportInfoProperty.ReportStatus.ToString());

      // ===============================================================================
      // General 
      // ZenlaDex.Clinical.Data.ReportInfoProperty.Transcriber (    )
      //              --- {content:ReportInfo.Transcriber}
      // -------------------------------------------------------------------------------                
      dbs.AddNew(
        TaskData.SourceObjects.ReportInfo,
        c_content,
        ReportInfoProperty.Transcriber.ToString());
    }
    #endregion



    /// <summary>
    ///   Used by content summars and other places where a viualisation is needed.
    /// </summary>
    public static VisualisationInfo GetVisualisation(
      DataBindingInfo dataInfo, FormViewerLayouts fvLayout)
    {
      // Assigned on every branch below. It can still end up null, because both layout helpers
      // return null for some bindings.
      VisualisationInfo result;

      /////////////////////////////// SINLGE-LINE //////////////////////////////////
      if (fvLayout == FormViewerLayouts.SingleLine)
      {
        // The single-line layout uses compact PatientInfoControl, PriorityControl or separator
        // descriptions without captions.
        result = GetVisualisationForSingleLineLayout(dataInfo);
      }
      /////////////////////////////// COL-LAYOUT  //////////////////////////////////
      else if (fvLayout == FormViewerLayouts.ColumnLayout)
      {
        // The column layout uses captioned controls, with the caption resolved from the binding
        // string.
        result = GetVisualisationForRegularLayout(dataInfo);
      }
      /////////////////////////////// ?? THE UNKNOWN  //////////////////////////////
      else 
      {
        // Any layout value other than the two handled above is logged and then treated like the
        // column layout.
        string msg = 
          "unexpected value for FormViewerLayouts="+fvLayout.ToString();
        log.Error("GetVisualisationForSingleLineLayout: "+msg);

        // Falling back to the regular layout means an unexpected layout still gets captioned
        // controls. It also means the result can be null, just as for ColumnLayout.
        result = GetVisualisationForRegularLayout(dataInfo); /* safer default */
      }

      // Callers get whatever the chosen helper returned, null included.
      return result;
    }

    /// <summary>
    /// Maps a binding to a compact control for single-line forms, matching on the exact binding
    /// string only.
    /// </summary>
    private static VisualisationInfo GetVisualisationForSingleLineLayout(
      DataBindingInfo dataInfo)
    {  

      // Stays null only when the Info case breaks early for a user without the permission.
      VisualisationInfo result = null;

      // Exact, case-sensitive string matching. A binding whose paths were added in another order,
      // or under another key, lands in the default branch.
      switch (dataInfo.ToString())
      {
        // All of these plain patient values, and the study confidentiality code, share one
        // PatientInfoControl that separates multiple values with "|".
        case "{date:PatientInfo.BirthDate, dateSpecified:PatientInfo.BirthDateSpecified}":
        case "{content:PatientInfo.Comment}":
        case "{content:PatientInfo.CurrentLocation}":
        case "{content:PatientInfo.Id}":
        case "{content:PatientInfo.MilitaryRank}":
        case "{content:PatientInfo.OtherNames}":
        case "{content:PatientInfo.PhoneNumbers}":
        case "{content:PatientInfo.Sex, contentSpecified:PatientInfo.SexSpecified}":
        case "{content:StudyInfo.ConfidentialityCode}":
          result = GetVisualisationWithPatientInfoControl("|");
          break;

        // Checked on every call. Without the permission the method breaks out with result still
        // null.
        case "{content:PatientInfo.Info}":
          if (!LoginSessionManager.IsAuthorized(
            "ZENLADEX.PACS_CLIENT.TEXT_AREA.CONFIGPANEL_PATIENT_INFO"))
          {
            // Leaving the switch here returns null to GetVisualisation and its caller.
            break;
          }
          result = GetVisualisationWithPatientInfoControl("|");
          break;

        // The OtherIds entries use "/" as the content separator. The global domain case hard-codes
        // "GLOBALDOMAIN", so it only matches while mvfGlobalPatientDomain keeps that value.
        case "{content:PatientInfo.OtherIds[QuadratRIS_HISCode].IdText}":
        case "{content:PatientInfo.OtherIds[QuadratRIS_ExtraCode].IdText}":
        case "{content:PatientInfo.OtherIds[QuadratRIS_SocSecNbr].IdText}":
        case "{content:PatientInfo.OtherIds[QuadratRIS_Key].IdText}":
        case "{content:PatientInfo.OtherIds[GLOBALDOMAIN].IdText}":
          result = GetVisualisationWithPatientInfoControl("/");
          break;

        // The two-path name bindings produced outside the column layout use "," as separator. The
        // four-path column-layout name strings have no case here and would fall through to the
        // default.
        case "{content:PatientInfo.Name, type:PatientInfo.SingleByte}":
        case "{content:PatientInfo.Name, type:PatientInfo.Phonetic}":
        case "{content:PatientInfo.Name, type:PatientInfo.Ideographic}":
          result = GetVisualisationWithPatientInfoControl(",");
          break;

        // The priority is the only binding here with its own control. That control takes no label.
        case "{priorityKeyword:StudyInfo.PriorityID}":
          result = GetVisualisationWithPriorityControl();
          break;

        // The empty binding "{}" stands for a separator, and in this layout it is built as a
        // horizontal one.
        case "{}":
          result = GetVisualisationWithSeparator(true);
          break;

        // Unknown strings, including the attachment bindings that have no case in this switch, are
        // logged and still receive a "|" separated PatientInfoControl, so this method returns null
        // only for the Info case.
        default:
          string msg = 
            "unexpected databinding: "+dataInfo;
          log.Error("GetVisualisationForSingleLineLayout: "+msg);
          result = GetVisualisationWithPatientInfoControl("|"); /* safer default */
          break;
      }

      return result;
    }
    /// <summary>
    /// Maps a binding to a captioned control for the column layout. It first picks a caption
    /// format, then the control by exact binding string, and returns null for strings it does not
    /// know.
    /// </summary>
    private static VisualisationInfo GetVisualisationForRegularLayout(
      DataBindingInfo dataInfo)
    {
      VisualisationInfo result = null;

      string captionFormat;
      
      // Attachment bindings are handled before any caption lookup. Their caption is the display
      // name plus a colon, for example "Referral:", shown in a three-line MultiLineControl.
      if (dataInfo.IsAttachmentDataBindingInfo)
      {
        return GetVisualisationWithMultiLineControl(
          string.Format("{0}:", dataInfo.DisplayName), 3);
      }

      // get the caption format.  
      // This can be a pre-defined, lr-ised constant or the unlocalised 
      // dataInfo.DisplayName

      string lrConstant = GetLRConstantForCaption(dataInfo.ToString());
      // A constant such as LR_PATIENT_ID becomes the caption format "{LR_PATIENT_ID}:". An unknown
      // binding gets an empty constant, which GetLRConstantForCaption has already logged, and the
      // code falls back to the raw display name.
      if (lrConstant.Length > 0)
      {
        // regular localised name
        captionFormat = "{" + lrConstant + "}:";
      }
      else
      {
        // some other possiblity
        // was a custom name supplied by the user?
        // or is it an unknown, non-regular databinding
        // using the databinding name as the name.
        captionFormat = dataInfo.DisplayName + ":";
      }
      
      // Matched on the same exact string that the caption lookup just used, so a binding unknown
      // to both is logged twice: once there and once in the default branch below.
      switch (dataInfo.ToString())
      {
        ///////////////////// S-T-A-T-I-C-A-L-L-Y ///////////////////////

        // Patient Information.
        case "{content:PatientInfo.Address}":
          // A case for a plain address binding, which becomes an AddressControl with only a label.
          result = GetVisualisationWithAddressControl(captionFormat);
          break;

        // The birth date binding gets a dedicated BirthDayControl rather than the
        // ValueSpecifiedControl used for the other date pairs.
        case "{date:PatientInfo.BirthDate, dateSpecified:PatientInfo.BirthDateSpecified}":
          result = GetVisualisationWithBirthdayControl(captionFormat);
          break;

        case "{content:PatientInfo.Comment}":
          // Patient comments are shown in a three-line MultiLineControl.
          result = GetVisualisationWithMultiLineControl(captionFormat, 3);
          break;

        // The same permission is checked again here. Without it the caption format already fell
        // back to the display name, and the break below leaves result null.
        case "{content:PatientInfo.Info}":
          if (!LoginSessionManager.IsAuthorized(
            "ZENLADEX.PACS_CLIENT.TEXT_AREA.CONFIGPANEL_PATIENT_INFO"))
          {
            break;
          }
          result = GetVisualisationWithMultiLineControl(captionFormat, 3);
          break;

        case "{content:PatientInfo.CurrentLocation}":
          // The NameValueControl arguments, in order, are: no underline, "|" to separate multiple
          // values, not editable, and no permission key. Most plain values below use exactly this
          // setup.
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:PatientInfo.Id}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:PatientInfo.MilitaryRank}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "|", false, "");
          break;

        case "{name:PatientInfo.Name, type:PatientInfo.SingleByte, address:PatientInfo.Address, phoneNmbrs:PatientInfo.PhoneNumbers}":
          // The column-layout patient name is the only PersonControl built as editable. It has no
          // second label, hides the phone, shows details, does not underline the name, and passes
          // the demographics permission key.
          result = GetVisualisationWithPersonControl(
            captionFormat, "", false, 
            true, false, true, 
            "ZENLADEX.PACS_CLIENT.TEXT_AREA.EDIT_PATIENT_DEMOGRAPHICS");
          break;

        case "{name:PatientInfo.Name, type:PatientInfo.Ideographic, address:PatientInfo.Address, phoneNmbrs:PatientInfo.PhoneNumbers}":
          result = GetVisualisationWithPersonControl(
            captionFormat, "", false, 
            true, false, true, 
            "ZENLADEX.PACS_CLIENT.TEXT_AREA.EDIT_PATIENT_DEMOGRAPHICS");
          break;

        case "{name:PatientInfo.Name, type:PatientInfo.Phonetic, address:PatientInfo.Address, phoneNmbrs:PatientInfo.PhoneNumbers}":
          result = GetVisualisationWithPersonControl(
            captionFormat, "", false, 
            true, false, true, 
            "ZENLADEX.PACS_CLIENT.TEXT_AREA.EDIT_PATIENT_DEMOGRAPHICS");
          break;

        // The OtherIds values use "/" as separator, matching the single-line layout.
        case "{content:PatientInfo.OtherIds[QuadratRIS_HISCode].IdText}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "/", false, "");
          break;

        case "{content:PatientInfo.OtherIds[QuadratRIS_ExtraCode].IdText}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "/", false, "");
          break;

        case "{content:PatientInfo.OtherIds[QuadratRIS_SocSecNbr].IdText}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "/", false, "");
          break;

        case "{content:PatientInfo.OtherIds[QuadratRIS_Key].IdText}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "/", false, "");
          break;

        case "{content:PatientInfo.OtherIds[GLOBALDOMAIN].IdText}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "/", false, "");
          break;

        case "{content:PatientInfo.OtherNames}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:PatientInfo.PhoneNumbers}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "|", false, "");
          break;

        // The patient's physician gets a phone label, shown phone and details, and an underlined
        // name, but is read-only.
        case "{content:PatientInfo.Physician}":
          result = GetVisualisationWithPersonControl(
            captionFormat, "{LR_PHONE_NUMBER}:", 
            true, true, true, 
            false, "");
          break;

        case "{content:PatientInfo.Sex, contentSpecified:PatientInfo.SexSpecified}":
          // The sex pair goes to a read-only ValueSpecifiedControl with "|" as separator.
          result = GetVisualisationWithValueSpecifiedControl(
            captionFormat, false, "|", false, "");
          break;

        // Order Information.
        case "{content:OrderInfo.AccessionNumber}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "|", false, "");
          break;        

        case "{content:OrderInfo.AdmissionID}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "|", false, "");
          break;

        // The full four-path location string. A missing or reordered part would send it to the
        // default branch.
        case "{content:OrderInfo.AdmissionLocation.Bed, content:OrderInfo.AdmissionLocation.Room, content:OrderInfo.AdmissionLocation.Department, content:OrderInfo.AdmissionLocation.Hospital}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "|", false, "");
          break;

        // Clinical info gets the extended multi-line control with ten lines, the most of any
        // binding here.
        case "{content:OrderInfo.ClinicalInfo}":
          result = GetVisualisationWithExtendedMultiLineControl(
            captionFormat, 10);
          break;

        case "{content:OrderInfo.FillerOrderNumber}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, 
            false, "|", 
            false, "");
          break;

        case "{content:OrderInfo.OrderPlacedDateTime, contentSpecified:OrderInfo.OrderPlacedDateTimeSpecified}":
          result = GetVisualisationWithValueSpecifiedControl(
            captionFormat, 
            false, "|", 
            false, 
            "");
          break;

        case "{content:OrderInfo.OrderExecutionDateTime, contentSpecified:OrderInfo.OrderExecutionDateTimeSpecified}":
          result = GetVisualisationWithValueSpecifiedControl(
            captionFormat, 
            false, "|", 
            false, 
            "");
          break;

        case "{content:OrderInfo.PatientMobility}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, 
            false, "|", 
            false, "");
          break;

        case "{content:OrderInfo.PatientStatus}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, 
            false, "|", 
            false, "");
          break;

        case "{content:OrderInfo.PlacerOrderNumber}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, 
            false, "|", 
            false, "");
          break;

        // The order priority is the only NameValueControl with an empty content separator.
        case "{content:OrderInfo.Priority}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, 
            false, "", 
            false, "");
          break;

        // The three referring physician variants and the other order physicians share one
        // PersonControl setup: phone label, phone and details shown, underlined name, read-only.
        case "{content:OrderInfo.ReferringPhysician, type:OrderInfo.SingleByte}":
          result = GetVisualisationWithPersonControl(
            captionFormat, "{LR_PHONE_NUMBER}:", 
            true, true, true, 
            false, "");
          break;

        case "{content:OrderInfo.ReferringPhysician, type:OrderInfo.Phonetic}":
          result = GetVisualisationWithPersonControl(
            captionFormat, "{LR_PHONE_NUMBER}:", 
            true, true, true, 
            false, "");
          break;

        case "{content:OrderInfo.ReferringPhysician, type:OrderInfo.Ideographic}":
          result = GetVisualisationWithPersonControl(
            captionFormat, "{LR_PHONE_NUMBER}:", 
            true, true, true, 
            false, "");
          break;

        case "{content:OrderInfo.RequestingDepartment}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, 
            false, "|", 
            false, "");
          break;

        case "{content:OrderInfo.RequestingPhysician, type:OrderInfo.SingleByte}":
          result = GetVisualisationWithPersonControl(
            captionFormat, "{LR_PHONE_NUMBER}:", 
            true, true, true, 
            false, "");
          break;

        case "{content:OrderInfo.RequestingPhysician, type:OrderInfo.Phonetic}":
          result = GetVisualisationWithPersonControl(
            captionFormat, "{LR_PHONE_NUMBER}:", 
            true, true, true, 
            false, "");
          break;

        case "{content:OrderInfo.RequestingPhysician, type:OrderInfo.Ideographic}":
          result = GetVisualisationWithPersonControl(
            captionFormat, "{LR_PHONE_NUMBER}:", 
            true, true, true, 
            false, "");
          break;

        case "{content:OrderInfo.ResponsiblePhysician}":
          result = GetVisualisationWithPersonControl(
            captionFormat, "{LR_PHONE_NUMBER}:", 
            true, true, true, 
            false, "");
          break;

        // The order's user-defined properties go to a UDPGrid with only a label. The study UDPs
        // below do the same.
        case "{content:OrderInfo.UDPs}":
          result = GetVisualisationWithUDPGrid(captionFormat);
          break;

        case "{content:OrderInfo.AdditionalPatientHistory}":
          result = GetVisualisationWithMultiLineControl(captionFormat, 3);
          break;

        case "{content:OrderInfo.ExtraRemark}":
          result = GetVisualisationWithMultiLineControl(captionFormat, 3);
          break;

        case "{content:OrderInfo.RequestingHospital}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "|", false, "");
          break;

        // Study Information.
        case "{content:StudyInfo.AcquisitionLocation}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "|", false, "");
          break;

        // The six-argument overload also sets DEFAULTVALUE. LR.GetString runs on each call, so the
        // default is in the current language when the visualisation is built.
        case "{content:StudyInfo.AETitle}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "|", false, "", LR.GetString("LR_SYSTEM"));
          break;

        case "{content:StudyInfo.ArchiveFlag}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:StudyInfo.BodyPart}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:StudyInfo.BranchOfService}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:StudyInfo.ConfidentialityCode}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:StudyInfo.Conflicts, contentSpecified:StudyInfo.ConflictsSpecified}":
          result = GetVisualisationWithValueSpecifiedControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:StudyInfo.DateTimeClosed, contentSpecified:StudyInfo.DateTimeClosedSpecified}":
          result = GetVisualisationWithValueSpecifiedControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:StudyInfo.DateTimeCreated, contentSpecified:StudyInfo.DateTimeCreatedSpecified}":
          result = GetVisualisationWithValueSpecifiedControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:StudyInfo.DateTimeModified, contentSpecified:StudyInfo.DateTimeModifiedSpecified}":
          result = GetVisualisationWithValueSpecifiedControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:StudyInfo.DateTimeProtectionExpires, contentSpecified:StudyInfo.DateTimeProtectionExpiresSpecified}":
          result = GetVisualisationWithValueSpecifiedControl(
            captionFormat, false, "|", false, "");
          break;

        // Check box captions use the constant in braces with no colon, for example
        // "{LR_DICTATED}". They are read-only with no permission key.
        case "{content:StudyInfo.DictationAvailable, contentSpecified:StudyInfo.DictationAvailableSpecified}":
          result = GetVisualisationWithCheckBoxControl(
            "{" + lrConstant + "}", false, "");
          break;

        case "{content:StudyInfo.ExaminedBodyPart}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:StudyInfo.ID.IdText}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:StudyInfo.Institution, content:StudyInfo.InstitutionalDepartment}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:StudyInfo.IsSummaryStudy, contentSpecified:StudyInfo.IsSummaryStudySpecified}":
          result = GetVisualisationWithCheckBoxControl(
            "{" + lrConstant + "}", false, "");
          break;

        case "{content:StudyInfo.IsVerified, contentSpecified:StudyInfo.IsVerifiedSpecified}":
          result = GetVisualisationWithCheckBoxControl(
            "{" + lrConstant + "}", false, "");
          break;

        case "{content:StudyInfo.ModalityScheduled}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:StudyInfo.NrOfFailedStorageCommits, contentSpecified:StudyInfo.NrOfFailedStorageCommitsSpecified}":
          result = GetVisualisationWithValueSpecifiedControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:StudyInfo.NrOfImages, contentSpecified:StudyInfo.NrOfImagesSpecified}":
          result = GetVisualisationWithValueSpecifiedControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:StudyInfo.NrOfPendingStorageCommits, contentSpecified:StudyInfo.NrOfPendingStorageCommitsSpecified}":
          result = GetVisualisationWithValueSpecifiedControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:StudyInfo.NrOfSeries, contentSpecified:StudyInfo.NrOfSeriesSpecified}":
          result = GetVisualisationWithValueSpecifiedControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:StudyInfo.NrOfTaggedObjects, contentSpecified:StudyInfo.NrOfTaggedObjectsSpecified}":
          result = GetVisualisationWithValueSpecifiedControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:StudyInfo.OperatorName}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:StudyInfo.Operators}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:StudyInfo.PatientAge}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:StudyInfo.PatientLocation}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "|", false, "");
          break;

        // All three performing physician variants map to the same named drop-down control. The
        // control name is passed as a string and becomes the VisualisationInfo's type.
        case "{content:StudyInfo.PerformingPhysician, type:StudyInfo.SingleByte}":
          result = GetVisualisationWithDropDownControl(
            "PerformingPhysicianControl", captionFormat);
          break;

        case "{content:StudyInfo.PerformingPhysician, type:StudyInfo.Phonetic}":
          result = GetVisualisationWithDropDownControl(
            "PerformingPhysicianControl", captionFormat);
          break;

        case "{content:StudyInfo.PerformingPhysician, type:StudyInfo.Ideographic}":
          result = GetVisualisationWithDropDownControl(
            "PerformingPhysicianControl", captionFormat);
          break;

        case "{content:StudyInfo.PhysicianReadingStudy}":
          result = GetVisualisationWithDropDownControl(
            "RadiologistDropDownControl", captionFormat);
          break;

        // In this layout the priority goes to the PriorityControl drop-down with a label. The
        // single-line layout builds the same control without LABELTEXT.
        case "{priorityKeyword:StudyInfo.PriorityID}":
          result = GetVisualisationWithDropDownControl(
            "PriorityControl", captionFormat);
          break;

        case "{content:StudyInfo.PrivateStudyField1, content:StudyInfo.PrivateStudyField2}":
          result = GetVisualisationWithMultiLineControl(captionFormat, 2);
          break;

        // The only editable check box. It carries the study protection permission key.
        case "{content:StudyInfo.Protected, contentSpecified:StudyInfo.ProtectedSpecified}":
          result = GetVisualisationWithCheckBoxControl(
            "{" + lrConstant + "}", 
            true, 
            "ZENLADEX.PACS_CLIENT.TEXT_AREA.PROTECT_STUDY");
          break;

        case "{content:StudyInfo.ReasonForStudy}":
          result = GetVisualisationWithMultiLineControl(captionFormat, 2);
          break;

        case "{content:StudyInfo.RequestedProcedureCode}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:StudyInfo.RequestedProcedureId}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:StudyInfo.RisStudyComments}":
          result = GetVisualisationWithMultiLineControl(captionFormat, 3);
          break;

        case "{content:StudyInfo.Specialty}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:StudyInfo.StationName}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:StudyInfo.RisStatus}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:StudyInfo.StatusID}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "|", false, "");
          break;

        // The four-key study date binding shares the ValueSpecifiedControl setup with the two-key
        // date-time pairs.
        case "{date:StudyInfo.StudyDate, dateSpecified:StudyInfo.StudyDateSpecified, time:StudyInfo.StudyTime, timeSpecified:StudyInfo.StudyTimeSpecified}":
          result = GetVisualisationWithValueSpecifiedControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:StudyInfo.StudyDescription}":
          result = GetVisualisationWithMultiLineControl(captionFormat, 3);
          break;

        case "{content:StudyInfo.TechnologistComments}":
          result = GetVisualisationWithMultiLineControl(captionFormat, 5);
          break;

        case "{content:StudyInfo.UDPs}":
          result = GetVisualisationWithUDPGrid(captionFormat);
          break;

        case "{content:StudyInfo.Remark}":
          result = GetVisualisationWithValueSpecifiedControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:StudyInfo.RISExamPriority}":
          result = GetVisualisationWithValueSpecifiedControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:StudyInfo.OrderStatusComment}":
          result = GetVisualisationWithValueSpecifiedControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:StudyInfo.LocalPatientIdentifier}":
          result = GetVisualisationWithValueSpecifiedControl(
            captionFormat, false, "|", false, "");
          break;


        // Report Information.
        case "{content:ReportInfo.Addressee}":
          result = GetVisualisationWithNameValueControl(
            captionFormat, false, "|", false, "");
          break;

        // Report conclusions get seven lines.
        case "{content:ReportInfo.Conclusions}":
          result = GetVisualisationWithMultiLineControl(captionFormat, 7);
          break;

        case "{content:ReportInfo.DiagnosticCode}":
          result = GetVisualisationWithNameValueControl(captionFormat,false,"|",false,"");
          break;

        case "{date:ReportInfo.InterpretationApprovedDate, dateSpecified:ReportInfo.InterpretationApprovedDateSpecified, time:ReportInfo.InterpretationApprovedTime, timeSpecified:ReportInfo.InterpretationApprovedTimeSpecified}":
          result = GetVisualisationWithValueSpecifiedControl(
            captionFormat, false, "|", false, "");
          break;

        // Report approver, recorder and transcriber use a minimal PersonControl: no second label,
        // no phone, no details, an underlined name, and read-only.
        case "{content:ReportInfo.InterpretationApprover}":
          result = GetVisualisationWithPersonControl(
            captionFormat, "", false, false, true, false, "");
          break;

        case "{content:ReportInfo.InterpretationRecorder}":
          result = GetVisualisationWithPersonControl(
            captionFormat, "", false, false, true, false, "");
          break;

        case "{date:ReportInfo.InterpretationRecordDate, dateSpecified:ReportInfo.InterpretationRecordDateSpecified, time:ReportInfo.InterpretationRecordTime, timeSpecified:ReportInfo.InterpretationRecordTimeSpecified}":
          result = GetVisualisationWithValueSpecifiedControl(
            captionFormat, false, "|", false, "");
          break;

        case "{date:ReportInfo.InterpretationTranscribedDate, dateSpecified:ReportInfo.InterpretationTranscribedDateSpecified, time:ReportInfo.InterpretationTranscribedTime, timeSpecified:ReportInfo.InterpretationTranscribedTimeSpecified}":
          result = GetVisualisationWithValueSpecifiedControl(
            captionFormat, false, "|", false, "");
          break;

        // The report author is shown like the order physicians, with phone and details.
        case "{content:ReportInfo.ReportAuthor}":
          result = GetVisualisationWithPersonControl(
            captionFormat, "{LR_PHONE_NUMBER}:", 
            true, true, true, 
            false, "");
          break;

        case "{content:ReportInfo.ReportStatus}":
          result = GetVisualisationWithValueSpecifiedControl(
            captionFormat, false, "|", false, "");
          break;

        case "{content:ReportInfo.Transcriber}":
          result = GetVisualisationWithPersonControl(
            captionFormat, "", false, false, true, false, "");
          break;

        // other
        case "{}":
          // In the column layout the empty binding becomes a separator with HORIZONTALSEPARATOR
          // false.
          result = GetVisualisationWithSeparator(false);
          break;

        default:
          // Any other string is logged. result stays null, so GetVisualisation returns null for
          // it.
          string msg = "unexpected databinding: "+dataInfo;
          log.Error("GetVisualisationForRegularLayout: "+msg);

          // some data binding that has not build a visualization,
          // but should.
          break;
      };
      
      // Null for unknown bindings and for Info without permission. Otherwise a filled
      // VisualisationInfo.
      return result;
    }
    

    /// <summary>
    ///   Gets the localised caption for a SourceObject,
    ///   e.g. <paramref name="sourceEnumValue"/> StudyInfo will give LR_STUDY
    /// </summary>
    public static string GetLocalisedCaption(TaskData.SourceObjects sourceEnumValue) 
    {
      // Looks up a caption constant for a whole source object, for example StudyInfo gives
      // LR_STUDY. The text shown is the localised string for that constant.
      string constant = GetLRConstantForCaption(sourceEnumValue);
      if (constant.Length > 0)
      {
        return LR.GetString(constant);
      }
      else 
      {
        // A source object without a constant shows its enum name as the caption, unlocalised.
        return sourceEnumValue.ToString();
      }
    }
    /// <summary>
    ///   Gets the localised caption for a data binding,
    ///   e.g. <paramref name="dataBinding"/> 
    ///   "{content:PatientInfo.Name, type:PatientInfo.SingleByte}" will give 
    ///   LR_PATIENT_NAME  
    /// </summary>
    public static string GetLocalisedCaption(string dataBinding) 
    {
      // Resolves a binding string or one of the plain aliases accepted below, such as "Sex" or
      // "BodyPart", to localised text.
      string constant = GetLRConstantForCaption(dataBinding);
      if (constant.Length > 0)
      {
        return LR.GetString(constant);
      }
      else 
      {
        string msg = "unexpected databinding string: "+dataBinding;
        log.Error("GetLocalisedCaption: "+msg);
        // Unknown strings give the localised LR_UNKNOWN text. Such a string is logged twice: first
        // inside GetLRConstantForCaption, then here.
        return LR.GetString("LR_UNKNOWN");
      }
    }
    

    /// <summary>
    /// Returns "" for any source object value not listed, and the public overload treats that as
    /// "no constant".
    /// </summary>
    private static string GetLRConstantForCaption(TaskData.SourceObjects sourceEnumValue) 
    {
      switch (sourceEnumValue) 
      {
        case TaskData.SourceObjects.StudyInfo:
          return "LR_STUDY";
        case TaskData.SourceObjects.OrderInfo:
          return "LR_ORDER";
        case TaskData.SourceObjects.PatientInfo:
          return "LR_PATIENT";
        case TaskData.SourceObjects.ReportInfo:
          return "LR_REPORT";
        default:
          return "";
      }
    }


    #region Captions and visualisations
    
    /// <summary>
    /// The caption table for bindings. It accepts the exact binding strings and a few bare aliases,
    /// returns "" for anything unknown, and logs those. An empty result makes callers fall back to
    /// a display name or to LR_UNKNOWN.
    /// </summary>
    private static string GetLRConstantForCaption(string dataBindingString) 
    {
      switch (dataBindingString)
      {
        case "{content:PatientInfo.Address}":
          return "LR_ADDRESS";

        case "{date:PatientInfo.BirthDate, dateSpecified:PatientInfo.BirthDateSpecified}":
          return "LR_PATIENT_BIRTH_DATE";

        case "{content:PatientInfo.Comment}":
          return "LR_PATIENT_COMMENTS";

        // With the permission this case breaks out of the switch and reaches the final return, so
        // the caption is LR_PATIENT_INFORMATION. Without it the empty string makes the callers
        // treat the binding as uncaptioned.
        case "{content:PatientInfo.Info}":
          if (!LoginSessionManager.IsAuthorized(
            "ZENLADEX.PACS_CLIENT.TEXT_AREA.CONFIGPANEL_PATIENT_INFO"))
          {
            return string.Empty;
          }
          break;

        case "{content:PatientInfo.CurrentLocation}":
          return "LR_CURRENT_LOCATION";

        case "{content:PatientInfo.Id}":
          return "LR_PATIENT_ID";

        case "{content:PatientInfo.MilitaryRank}":
          return "LR_MILITARY_RANK";

        // The two-path name form and the four-path column-layout form map to the same constants,
        // so both layouts show the same caption for each name type.
        case "{content:PatientInfo.Name, type:PatientInfo.SingleByte}":
          return "LR_PATIENT_NAME";

        case "{content:PatientInfo.Name, type:PatientInfo.Phonetic}":
          return "LR_PATIENT_NAME_PHONETIC";

        case "{content:PatientInfo.Name, type:PatientInfo.Ideographic}":
          return "LR_PATIENT_NAME_IDEOGRAPHIC";

        case "{name:PatientInfo.Name, type:PatientInfo.SingleByte, address:PatientInfo.Address, phoneNmbrs:PatientInfo.PhoneNumbers}":
          return "LR_PATIENT_NAME";

        case "{name:PatientInfo.Name, type:PatientInfo.Phonetic, address:PatientInfo.Address, phoneNmbrs:PatientInfo.PhoneNumbers}":
          return "LR_PATIENT_NAME_PHONETIC";

        case "{name:PatientInfo.Name, type:PatientInfo.Ideographic, address:PatientInfo.Address, phoneNmbrs:PatientInfo.PhoneNumbers}":
          return "LR_PATIENT_NAME_IDEOGRAPHIC";

        // A binding to the whole OtherIds collection shares its caption with the patient id.
        case "{content:PatientInfo.OtherIds}":
          return "LR_PATIENT_ID";

        case "{content:PatientInfo.OtherIds[QuadratRIS_HISCode].IdText}":
          return "LR_PATIENT_HIS_CODE";

        case "{content:PatientInfo.OtherIds[QuadratRIS_ExtraCode].IdText}":
          return "LR_PATIENT_EXTRA_CODE";

        case "{content:PatientInfo.OtherIds[QuadratRIS_SocSecNbr].IdText}":
          return "LR_SOCIAL_SECURITY_NUMBER";

        case "{content:PatientInfo.OtherIds[QuadratRIS_Key].IdText}":
          return "LR_KEY";

        case "{content:PatientInfo.OtherIds[GLOBALDOMAIN].IdText}":
          return "LR_GLOBAL_PATIENT_ID";

        case "{content:PatientInfo.OtherNames}":
          return "LR_OTHER_PATIENT_NAMES";

        case "{content:PatientInfo.PhoneNumbers}":
          return "LR_PHONE_NUMBER";

        case "{content:PatientInfo.Physician}":
          return "LR_GENERAL_PRACTITIONAR";

        case "{content:PatientInfo.Sex, contentSpecified:PatientInfo.SexSpecified}":
        // A bare property name accepted as an alias for the full sex binding string, so
        // GetLocalisedCaption("Sex") also gives LR_PATIENT_SEX.
        case "Sex": // __alias__
          return "LR_PATIENT_SEX";

        // Order Information.
        case "ProcedureProtocol": // __alias__
          return "LR_PROCEDURE_PROTOCOL";

        case "{content:OrderInfo.AccessionNumber}":
          return "LR_ACC_NUMBER";

        case "{content:OrderInfo.AdmissionID}":
          return "LR_ADMISSION_ID";

        case "{content:OrderInfo.AdmissionLocation.Bed, content:OrderInfo.AdmissionLocation.Room, content:OrderInfo.AdmissionLocation.Department, content:OrderInfo.AdmissionLocation.Hospital}":
          return "LR_ADMISSION_LOCATION";

        case "{content:OrderInfo.ClinicalInfo}":
          return "LR_CLINICAL_INFORMATION";

        case "{content:OrderInfo.FillerOrderNumber}":
          return "LR_FILLER_ORDER_NUMBER";

        case "{content:OrderInfo.OrderPlacedDateTime, contentSpecified:OrderInfo.OrderPlacedDateTimeSpecified}":
          return "LR_ORDER_DATE";

        case "{content:OrderInfo.OrderExecutionDateTime, contentSpecified:OrderInfo.OrderExecutionDateTimeSpecified}":
          return "LR_ORDER_EXECUTION_DATE";

        case "{content:OrderInfo.PatientMobility}":
          return "LR_PATIENT_MOBILITY";

        case "{content:OrderInfo.PatientStatus}":
          return "LR_PATIENT_STATUS";

        case "{content:OrderInfo.PlacerOrderNumber}":
          return "LR_PLACER_ORDER_NUMBER";

        case "{content:OrderInfo.Priority}":
          return "LR_ORDER_PRIORITY";

        case "{content:OrderInfo.ReferringPhysician, type:OrderInfo.SingleByte}":
          return "LR_REFERRING_PHYSICIAN";

        case "{content:OrderInfo.ReferringPhysician, type:OrderInfo.Phonetic}":
          return "LR_REFERRING_PHYSICIAN_PHONETIC";

        case "{content:OrderInfo.ReferringPhysician, type:OrderInfo.Ideographic}":
          return "LR_REFERRING_PHYSICIAN_IDEOGRAPHIC";

        case "{content:OrderInfo.RequestingDepartment}":
          return "LR_REQUESTING_DEPARTMENT";

        case "{content:OrderInfo.RequestingPhysician, type:OrderInfo.SingleByte}":
          return "LR_REQUESTING_PHYSICIAN";

        case "{content:OrderInfo.RequestingPhysician, type:OrderInfo.Phonetic}":
          return "LR_REQUESTING_PHYSICIAN_PHONETIC";

        case "{content:OrderInfo.RequestingPhysician, type:OrderInfo.Ideographic}":
          return "LR_REQUESTING_PHYSICIAN_IDEOGRAPHIC";

        case "{content:OrderInfo.ResponsiblePhysician}":
          return "LR_RESPONSIBLE_PHYSICIAN";

        case "{content:OrderInfo.UDPs}":
          return "LR_OTHER_DATA";

        // additional patient history / patient relevant history
        case "{content:OrderInfo.AdditionalPatientHistory}":
        // Both the full binding string and the bare alias resolve to the additional patient
        // history caption.
        case "AdditionalPatientHistory": // __alias__
          return "LR_ADDITIONAL_PATIENT_HISTORY";

        case "{content:OrderInfo.ExtraRemark}":
          return "LR_EXTRA_REMARK";

        case "{content:OrderInfo.RequestingHospital}":
          return "LR_REQUESTING_HOSPITAL";

        // Study Information.
        case "{content:StudyInfo.AcquisitionLocation}":
          return "LR_ACQUISITION_LOCATION";

        case "{content:StudyInfo.AETitle}":
          return "LR_AE_TITLE";

        case "{content:StudyInfo.ArchiveFlag}":
          return "LR_ARCHIVED";

        case "{content:StudyInfo.BodyPart}":
        case "BodyPart": // __alias__
          return "LR_BODY_PART";

        case "{content:StudyInfo.BranchOfService}":
          return "LR_BRANCH_OF_SERVICE";

        case "{content:StudyInfo.ConfidentialityCode}":
          return "LR_CONFIDENTIALITY";

        case "{content:StudyInfo.Conflicts, contentSpecified:StudyInfo.ConflictsSpecified}":
          return "LR_CONFLICTS";

        case "{content:StudyInfo.DateTimeClosed, contentSpecified:StudyInfo.DateTimeClosedSpecified}":
          return "LR_DATECLOSED";

        case "{content:StudyInfo.DateTimeCreated, contentSpecified:StudyInfo.DateTimeCreatedSpecified}":
          return "LR_DATE_CREATED";

        case "{content:StudyInfo.DateTimeModified, contentSpecified:StudyInfo.DateTimeModifiedSpecified}":
          return "LR_DATE_TIME_MODIFIED";

        case "{content:StudyInfo.DateTimeProtectionExpires, contentSpecified:StudyInfo.DateTimeProtectionExpiresSpecified}":
          return "LR_PROTECTION_EXPIRES_AT";

        case "{content:StudyInfo.DictationAvailable, contentSpecified:StudyInfo.DictationAvailableSpecified}":
          return "LR_DICTATED";

        case "{content:StudyInfo.ExaminedBodyPart}":
          return "LR_EXAMINED_BODY_PART";

        // The study id binding reuses LR_STUDY, the same constant that GetLocalisedCaption gives
        // for the StudyInfo source object itself.
        case "{content:StudyInfo.ID.IdText}":
          return "LR_STUDY";

        case "{content:StudyInfo.Institution, content:StudyInfo.InstitutionalDepartment}":
          return "LR_INSTITUTION";

        case "{content:StudyInfo.IsSummaryStudy, contentSpecified:StudyInfo.IsSummaryStudySpecified}":
          return "LR_SUMMARY_STUDY";

        case "{content:StudyInfo.IsVerified, contentSpecified:StudyInfo.IsVerifiedSpecified}":
          return "LR_VERIFIED";

        case "{content:StudyInfo.ModalityScheduled}":
          return "LR_SCHEDULED_ON_MODALITY";

        // An alias-only entry, like ProcedureProtocol. Only the bare string "ModalityPerformed"
        // maps to LR_MODALITY.
        case "ModalityPerformed": // __alias__
          return "LR_MODALITY";

        case "{content:StudyInfo.NrOfFailedStorageCommits, contentSpecified:StudyInfo.NrOfFailedStorageCommitsSpecified}":
          return "LR_NUMBER_OF_FAILED_STORAGE_COMMITS";

        case "{content:StudyInfo.NrOfImages, contentSpecified:StudyInfo.NrOfImagesSpecified}":
          return "LR_NUMBER_OF_IMAGES";

        case "{content:StudyInfo.NrOfPendingStorageCommits, contentSpecified:StudyInfo.NrOfPendingStorageCommitsSpecified}":
          return "LR_NUMBER_OF_PENDING_STORAGE_COMMITS";

        case "{content:StudyInfo.NrOfSeries, contentSpecified:StudyInfo.NrOfSeriesSpecified}":
          return "LR_NUMBER_OF_SERIES";

        case "{content:StudyInfo.NrOfTaggedObjects, contentSpecified:StudyInfo.NrOfTaggedObjectsSpecified}":
          return "LR_NUMBER_OF_TAGGED_OBJECTS";

        case "{content:StudyInfo.OperatorName}":
          return "LR_TECHNOLOGIST";

        case "{content:StudyInfo.Operators}":
          return "LR_TECHNOLOGISTS";

        case "{content:StudyInfo.PatientAge}":
        case "PatientAge": // __alias__
          return "LR_PATIENT_AGE";

        case "{content:StudyInfo.PatientLocation}":
          return "LR_PATIENT_LOCATION";

        case "{content:StudyInfo.PerformingPhysician, type:StudyInfo.SingleByte}":
          return "LR_PERFORMING_PHYSICIAN";

        case "{content:StudyInfo.PerformingPhysician, type:StudyInfo.Phonetic}":
          return "LR_PERFORMING_PHYSICIAN_PHONETIC";

        case "{content:StudyInfo.PerformingPhysician, type:StudyInfo.Ideographic}":
          return "LR_PERFORMING_PHYSICIAN_IDEOGRAPHIC";

        case "{content:StudyInfo.PhysicianReadingStudy}":
          return "LR_RADIOLOGIST";

        case "{priorityKeyword:StudyInfo.PriorityID}":
          return "LR_PRIORITY";

        case "{content:StudyInfo.PrivateStudyField1, content:StudyInfo.PrivateStudyField2}":
          return "LR_PRIVATE_STUDY_FIELDS";

        case "{content:StudyInfo.Protected, contentSpecified:StudyInfo.ProtectedSpecified}":
          return "LR_PROTECTED";

        case "{content:StudyInfo.ReasonForStudy}":
        case "ReasonForStudy": // __alias__
          return "LR_REASON_FOR_STUDY";

        case "{content:StudyInfo.RequestedProcedureCode}":
        case "RequestedProcedureCode": // __alias__
          return "LR_REQUESTED_PROCEDURE";

        case "{content:StudyInfo.RequestedProcedureId}":
          return "LR_REQUESTED_PROCEDURE_ID";

        case "{content:StudyInfo.RisStudyComments}":
          return "LR_RIS_STUDY_COMMENTS";

        case "{content:StudyInfo.Specialty}":
        case "Specialty": // __alias__
          return "LR_SPECIALTY";

        case "{content:StudyInfo.StationName}":
          return "LR_STATION";

        // This string and the StatusID binding below both map to LR_STUDY_STATUS.
        case "{content:StudyInfo.PacsStatus, contentSpecified:StudyInfo.PacsStatusSpecified}":
          return "LR_STUDY_STATUS";

        case "{content:StudyInfo.RisStatus}":
          return "LR_RIS_STATUS";

        case "{content:StudyInfo.StatusID}":
          return "LR_STUDY_STATUS";

        case "{date:StudyInfo.StudyDate, dateSpecified:StudyInfo.StudyDateSpecified, time:StudyInfo.StudyTime, timeSpecified:StudyInfo.StudyTimeSpecified}":
          return "LR_STUDY_DATE";

        case "{content:StudyInfo.StudyDescription}":
        case "StudyDescription": // __alias__
          return "LR_STUDY_DESCRIPTION";

        case "{content:StudyInfo.TechnologistComments}":
          return "LR_TECHNOLOGISTS_COMMENTS";

        case "{content:StudyInfo.UDPs}":
          return "LR_OTHER_DATA";

        case "{content:StudyInfo.Remark}":
          return "LR_REMARK";

        case "{content:StudyInfo.RISExamPriority}":
          return "LR_RIS_PRIORITY";

        case "{content:StudyInfo.OrderStatusComment}":
          return "LR_ORDER_COMMENT";

        case "{content:StudyInfo.LocalPatientIdentifier}":
          return "LR_LOCAL_PATIENT_IDENTIFIER";


        // Report Information.
        case "{content:ReportInfo.Addressee}":
          return "LR_REPORT_ADDRESSEES";

        case "{content:ReportInfo.Conclusions}":
          return "LR_REPORT_CONCLUSIONS";

        case "{content:ReportInfo.DiagnosticCode}":
          return "LR_DIAGNOSTIC_CODE";

        case "{date:ReportInfo.InterpretationApprovedDate, dateSpecified:ReportInfo.InterpretationApprovedDateSpecified, time:ReportInfo.InterpretationApprovedTime, timeSpecified:ReportInfo.InterpretationApprovedTimeSpecified}":
          return "LR_APPROVED_ON";

        case "{content:ReportInfo.InterpretationApprover}":
          return "LR_APPROVED_BY";

        case "{content:ReportInfo.InterpretationRecorder}":
          return "LR_DICTATED_BY";

        case "{date:ReportInfo.InterpretationRecordDate, dateSpecified:ReportInfo.InterpretationRecordDateSpecified, time:ReportInfo.InterpretationRecordTime, timeSpecified:ReportInfo.InterpretationRecordTimeSpecified}":
          return "LR_DICTATED_ON";

        case "{date:ReportInfo.InterpretationTranscribedDate, dateSpecified:ReportInfo.InterpretationTranscribedDateSpecified, time:ReportInfo.InterpretationTranscribedTime, timeSpecified:ReportInfo.InterpretationTranscribedTimeSpecified}":
          return "LR_TRANSCRIBED_ON";

        case "{content:ReportInfo.ReportAuthor}":
          return "LR_AUTHOR";

        case "{content:ReportInfo.ReportStatus}":
          return "LR_REPORT_STATUS";

        case "{content:ReportInfo.Transcriber}":
          return "LR_TRANSCRIBED_BY";

        // The empty binding used for separators still has a caption constant of its own.
        case "{}":
          return "LR_SEPARATOR";

        // Logs the string and returns "". Every caller treats the empty result as "no localised
        // caption".
        default:
          string msg = 
            "unexpected dataBindingString: "+dataBindingString;
          log.Error("GetLRConstantForCaption: "+msg);
          return "";
      }

      // Reached only through the Info case's break, so this is the caption for patient info when
      // the permission is present.
      return "LR_PATIENT_INFORMATION";
    }

    /// <summary>
    /// Builds the description for the control named "AddressControl", with only its label set.
    /// </summary>
    private static VisualisationInfo GetVisualisationWithAddressControl(
      string captionFormat) 
    {
      VisualisationInfo result = 
        new VisualisationInfo("AddressControl");

      result.ControlProperties.Add("LABELTEXT", captionFormat);

      return result;
    }

    /// <summary>
    /// Builds the birth date control description with only a label. The caption format passed in
    /// keeps its colon.
    /// </summary>
    private static VisualisationInfo GetVisualisationWithBirthdayControl(
      string captionFormat) 
    {
      VisualisationInfo result = 
        new VisualisationInfo("BirthDayControl");

      result.ControlProperties.Add("LABELTEXT", captionFormat);

      return result;
    }

    /// <summary>
    /// Builds a check box description carrying the label, the editable flag and the permission key.
    /// The callers pass an empty key for the read-only boxes.
    /// </summary>
    private static VisualisationInfo GetVisualisationWithCheckBoxControl(
      string captionFormat, 
      bool editable, string permissionCheck) 
    {
      VisualisationInfo result = new VisualisationInfo("CheckBoxControl"); 

      result.ControlProperties.Add("LABELTEXT", captionFormat);
      result.ControlProperties.Add("EDITABLE", editable);
      result.ControlProperties.Add("PERMISSIONCHECK", permissionCheck);

      return result;
    }

    /// <summary>
    /// Builds the single-line priority description, which has no properties at all.
    /// </summary>
    private static VisualisationInfo GetVisualisationWithPriorityControl() 
    {
      // 2004-04-12: PriorityControl no longer has a LABELTEXT property.

      VisualisationInfo result = 
        new VisualisationInfo("PriorityControl");

      return result;
    }

    /// <summary>
    /// The controlName argument selects the control type itself, so one helper serves the
    /// performing physician, radiologist and priority drop-downs.
    /// </summary>
    private static VisualisationInfo GetVisualisationWithDropDownControl(
      string controlName,
      string captionFormat) 
    {
      VisualisationInfo result = new VisualisationInfo(controlName);
      
      result.ControlProperties.Add("LABELTEXT", captionFormat);

      return result;
    }
    
    /// <summary>
    /// NUMBEROFLINES is stored as an int. Callers in this class pass 2, 3, 5 or 7 depending on the
    /// field.
    /// </summary>
    private static VisualisationInfo GetVisualisationWithMultiLineControl(
      string captionFormat, int numberOfLines)
    {
      VisualisationInfo result = 
        new VisualisationInfo("MultiLineControl");

      result.ControlProperties.Add("LABELTEXT", captionFormat);
      result.ControlProperties.Add("NUMBEROFLINES", numberOfLines);

      return result;
    }

    /// <summary>
    /// Same two properties as the multi-line helper, but for the control named
    /// "ExtendedMultiLineControl"; only clinical info uses it, with 10 lines.
    /// </summary>
    private static VisualisationInfo GetVisualisationWithExtendedMultiLineControl(
      string captionFormat, int numberOfLines)
    {
      VisualisationInfo result = 
        new VisualisationInfo("ExtendedMultiLineControl");

      result.ControlProperties.Add("LABELTEXT", captionFormat);
      result.ControlProperties.Add("NUMBEROFLINES", numberOfLines);

      return result;
    }

    /// <summary>
    /// The common five-property NameValueControl description. The property names are upper-case
    /// strings that the control side reads back.
    /// </summary>
    private static VisualisationInfo GetVisualisationWithNameValueControl(
      string captionFormat,
      bool underline,
      string contentSeparator,
      bool editable,
      string permissionCheck) 
    {
      VisualisationInfo result = 
        new VisualisationInfo("NameValueControl");

      result.ControlProperties.Add("LABELTEXT", captionFormat);
      result.ControlProperties.Add("UNDERLINE", underline);
      result.ControlProperties.Add("CONTENTSEPARATOR", contentSeparator);
      result.ControlProperties.Add("EDITABLE", editable);
      result.ControlProperties.Add("PERMISSIONCHECK", permissionCheck);

      return result;
    }

    /// <summary>
    /// Builds the five standard properties through the base overload, then adds DEFAULTVALUE. Only
    /// AETitle uses this overload.
    /// </summary>
    private static VisualisationInfo GetVisualisationWithNameValueControl(
      string captionFormat,
      bool underline,
      string contentSeparator,
      bool editable,
      string permissionCheck,
      string defaultValue) 
    {
      VisualisationInfo result = 
        GetVisualisationWithNameValueControl(
          captionFormat,
          underline,
          contentSeparator,
          editable,
          permissionCheck);
      result.ControlProperties.Add("DEFAULTVALUE", defaultValue);
      return result;
    }

    /// <summary>
    /// Same five properties as NameValueControl, under the control name "ValueSpecifiedControl",
    /// which is used for value and Specified pairs and for the date bindings.
    /// </summary>
    private static VisualisationInfo GetVisualisationWithValueSpecifiedControl(
      string captionFormat,
      bool underline,
      string contentSeparator,
      bool editable,
      string permissionCheck) 
    {
      VisualisationInfo result = 
        new VisualisationInfo("ValueSpecifiedControl");

      result.ControlProperties.Add("LABELTEXT", captionFormat);
      result.ControlProperties.Add("UNDERLINE", underline);
      result.ControlProperties.Add("CONTENTSEPARATOR", contentSeparator);
      result.ControlProperties.Add("EDITABLE", editable);
      result.ControlProperties.Add("PERMISSIONCHECK", permissionCheck);

      return result;
    }

    /// <summary>
    /// The single-line patient control carries nothing but its content separator: "|", "/" or ","
    /// depending on the binding.
    /// </summary>
    private static VisualisationInfo GetVisualisationWithPatientInfoControl(
      string contentSeparator) 
    {
      VisualisationInfo result = 
        new VisualisationInfo("PatientInfoControl");

      result.ControlProperties.Add("CONTENTSEPARATOR", contentSeparator);

      return result;
    }

    /// <summary>
    /// The second label holds the phone caption format, and it is empty where showPhone is false.
    /// The three flags are stored under SHOWPHONE, SHOWDETAILS and UNDERLINENAME next to the
    /// editable flag and the permission key.
    /// </summary>
    private static VisualisationInfo GetVisualisationWithPersonControl(
      string captionFormat,
      string caption2Format,
      bool showPhone,
      bool showDetails, 
      bool underlineName,
      bool editable, 
      string permissionCheck) 
    {
      VisualisationInfo result = new VisualisationInfo("PersonControl");
      
      result.ControlProperties.Add("LABELTEXT", captionFormat);
      result.ControlProperties.Add("LABEL2TEXT", caption2Format);
      result.ControlProperties.Add("SHOWPHONE", showPhone);
      result.ControlProperties.Add("SHOWDETAILS", showDetails);
      result.ControlProperties.Add("UNDERLINENAME", underlineName);
      result.ControlProperties.Add("EDITABLE", editable);
      result.ControlProperties.Add("PERMISSIONCHECK", permissionCheck);

      return result;
    }

    /// <summary>
    /// Builds the grid description for user-defined properties, with only the label set.
    /// </summary>
    private static VisualisationInfo GetVisualisationWithUDPGrid(
      string captionFormat) 
    {
      VisualisationInfo result = 
        new VisualisationInfo("UDPGrid");

      result.ControlProperties.Add("LABELTEXT", captionFormat);

      return result;
    }

    //--------------------------------------------------------------------------------//

    private static VisualisationInfo GetVisualisationWithSeparator(bool isHorizontalSeparator) 
    {
      // The flag tells the separator's orientation: true from the single-line layout and false
      // from the column layout.
      VisualisationInfo result = 
        new VisualisationInfo("Separator");

      result.ControlProperties.Add("HORIZONTALSEPARATOR", isHorizontalSeparator);

      return result;
    }
    
    #endregion

    /// <summary>
    /// A single class-level logger. GetCurrentMethod().DeclaringType inside the static field
    /// initializer resolves to this class, so every log.Error above is logged under this class's
    /// name.
    /// </summary>
    private static readonly log4net.ILog log = 
      log4net.LogManager.GetLogger(
        System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
  }
}
