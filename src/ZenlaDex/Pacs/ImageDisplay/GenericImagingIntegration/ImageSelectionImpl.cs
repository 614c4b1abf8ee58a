/*
 * Serves a viewer plugin's image-selection requests. Callers first set SelectionScope and
 * ExtendedXMLAttributes. The scope is held as an enum plus a flag for undisplayable objects, and
 * the attributes are split into per-level lists for patient, study, series and image.
 * StartSelection moves the work onto the study image viewer's thread, checks that this plugin is
 * the active one, and asks the viewer for selection XML built from those lists and the scope. It
 * then prepends an XML declaration and passes the saved bytes to the caller's callback. Failures
 * after the thread switch reach the callback as null bytes plus a message instead of an exception.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using ZenlaDex.Framework;
using Quatenex.Healthcare.Impax.Integrations.Imaging;
using Quatenex.Healthcare.Impax.Integrations.ViewerPlugin;

namespace ZenlaDex.Pacs.ImageDisplay.GenericImagingIntegration
{
    public class ImageSelectionImpl : IImageSelection
    {
        private static readonly log4net.ILog log =
            log4net.LogManager.GetLogger("ZenlaDex.Pacs.ImageDisplay.GenericImageIntegration");

        private const string cfn = "ImageSelectionImpl: ";
        /// <summary>
        /// Set only in the constructor and always false; the property setter throws instead of
        /// changing it.
        /// </summary>
        private readonly bool isManualSelectionMode;
        /// <summary>
        /// Holds every requested attribute, lower-cased, for the getter. The four lists below hold
        /// the same entries split by prefix, and only they are passed to the viewer.
        /// </summary>
        private readonly UniqueStringList extendedXMLAttributes = new UniqueStringList(10);
        private readonly UniqueStringList extendedXMLAttributes_patient = new UniqueStringList(10);
        private readonly UniqueStringList extendedXMLAttributes_study = new UniqueStringList(10);
        private readonly UniqueStringList extendedXMLAttributes_series = new UniqueStringList(10);
        /// <summary>
        /// Receives both "object." and "object_detail." attributes.
        /// </summary>
        private readonly UniqueStringList extendedXMLAttributes_image = new UniqueStringList(10);
        private bool includeUndisplayableObjects = false;
        /// <summary>
        /// Matches StartSelectionCatchingExceptions so that it can be queued with BeginInvoke.
        /// </summary>
        public delegate void SelectionDelegate(SelectionCompleteDelegate selectionCompleteDelegate);

        /// <summary>
        /// The member names are the exact strings exchanged with callers and the viewer through
        /// Enum.GetName and Enum.IsDefined, so renaming one changes the accepted and reported
        /// values.
        /// </summary>
        private enum SelectionScopeEnum
        {
            SELECTED_IMAGES,
            ALL_IMAGES_IN_SELECTED_SERIES,
            ALL_IMAGES_IN_SELECTED_STUDY,
            ALL_IMAGES_FOR_PATIENT,
        };

        private SelectionScopeEnum selectionScope = SelectionScopeEnum.SELECTED_IMAGES;

        /// <summary>
        /// Compared with the active plugin's PluginId before each selection; a mismatch fails the
        /// selection.
        /// </summary>
        private readonly string pluginId;

        public ImageSelectionImpl(string pluginID)
        {
            isManualSelectionMode = false;
            selectionScope = SelectionScopeEnum.SELECTED_IMAGES;
            includeUndisplayableObjects = false;
            pluginId = pluginID;
        }

        public Boolean IsManualSelectionMode 
        {
            get { return isManualSelectionMode; }
            set {
                log.Info(cfn + "IImageSelection.IsManualSelectionMode is not implemented.");
                // Not currently supported, thus throw NotSupportedException.
                throw new NotSupportedException("IImageSelection.IsManualSelectionMode is not implemented.");
            }
        }

        /// <summary>
        /// Reports the scope name, followed by "INCLUDE_UNDISPLAYABLE_OBJECTS" when that flag is
        /// set. For example, it returns ALL_IMAGES_IN_SELECTED_SERIES plus that token.
        /// </summary>
        public string[] SelectionScope 
        {
            get
            {
                string[] result;
                if (includeUndisplayableObjects)
                    result = new string[] { System.Enum.GetName(typeof(SelectionScopeEnum), selectionScope), "INCLUDE_UNDISPLAYABLE_OBJECTS" };
                else
                    result = new string[] { System.Enum.GetName(typeof(SelectionScopeEnum), selectionScope) };
                return result;
            }
            set {
                // Both values return to their defaults before the new tokens are applied. An empty
                // array therefore yields SELECTED_IMAGES without the flag, and when several scope
                // tokens are given, the last one wins.
                SelectionScopeEnum backupSelectionScope = selectionScope;
                selectionScope = SelectionScopeEnum.SELECTED_IMAGES;  // back to default
                bool backupIncludeUndisplayableObjects = includeUndisplayableObjects;
                includeUndisplayableObjects = false;                  // back to default
                try
                {
                    foreach (string newSelectionScope in value)
                    {
                        // The flag token is matched ignoring case, but scope names must match the
                        // enum names exactly, because Enum.IsDefined compares names
                        // case-sensitively.
                        if (string.Compare(newSelectionScope, "INCLUDE_UNDISPLAYABLE_OBJECTS", StringComparison.OrdinalIgnoreCase) == 0)
                            includeUndisplayableObjects = true;
                        else
                            selectionScope = mapSelectionScopeStringToEnum(newSelectionScope);
                    }
                }
                catch (Exception)
                {
                    // An unknown scope token, or a null array, restores both previous values
                    // before the exception is rethrown.
                    selectionScope = backupSelectionScope;
                    includeUndisplayableObjects = backupIncludeUndisplayableObjects;
                    throw;
                }
            }
        }

        /// <summary>
        /// Retrieve the additional attributes that are being requested.
        /// This will be a union of the attributes being requested from the plugin
        /// (through the IImageSelectionProvider interface) and the attributes being
        /// requested by the feature.  Always defaults to UID attributes specified in
        /// the IImageSelection interface.
        /// Setting the Attributes overrides the default attributes. 
        /// </summary>
        public string[] ExtendedXMLAttributes
        {
            get {
                return extendedXMLAttributes.ToArray();
            }           
            set {
                // All five lists are cleared first. If an unsupported attribute throws, the
                // entries added before it stay in place.
                extendedXMLAttributes.Clear();
                extendedXMLAttributes_patient.Clear();
                extendedXMLAttributes_study.Clear();
                extendedXMLAttributes_series.Clear();
                extendedXMLAttributes_image.Clear();

                foreach (String s in value)
                {
                    // Values are stored lower-cased, and the message below quotes the caller's
                    // original spelling.
                    String szAttribute = s.ToLower();
                    extendedXMLAttributes.Add(szAttribute);
                    // The prefix test uses the lower-cased value, so "Patient.name" is accepted
                    // just like "patient.name".
                    if (szAttribute.StartsWith("patient."))
                    {
                        extendedXMLAttributes_patient.Add(szAttribute);
                    }
                    else if (szAttribute.StartsWith("study."))
                    {
                        extendedXMLAttributes_study.Add(szAttribute);
                    }
                    else if (szAttribute.StartsWith("series."))
                    {
                        extendedXMLAttributes_series.Add(szAttribute);
                    }
                    else if (szAttribute.StartsWith("object."))
                    {
                        extendedXMLAttributes_image.Add(szAttribute);
                    }
                    else if (szAttribute.StartsWith("object_detail."))
                    {
                        extendedXMLAttributes_image.Add(szAttribute);
                    }
                    else
                    {
                         string msg = "An unsupported extended attribute: " + s + " was provided.";
                         log.Error(cfn + msg);
                         throw new NotSupportedException(msg);
                    }
                }
            }
        }

        public void StartSelection(SelectionCompleteDelegate selectionCompleteDelegate)
        {
            // This check and the viewer lookup throw to the caller directly. Only later failures
            // are reported through the callback.
            if (selectionCompleteDelegate == null)
            {
                log.Error("StartSelection(): selectionCompleteDelegate must not be null");
                throw new ArgumentNullException("selectionCompleteDelegate must" +
						"\tnot\tbe null");
            }

            StudyImageViewer studyImageViewer = DisplayController.GetStudyImageViewer();
            if (studyImageViewer == null)
            {
                log.Error("StartSelection(): cannot get access to" +
						" the study image viewer");
                throw new ApplicationException("cannot get access to the" +
						" study image viewer");
            }

            // Off the viewer's thread, the work is queued with BeginInvoke and this method returns
            // at once, so the callback runs later on the viewer's thread.
            if (studyImageViewer.InvokeRequired)
            {
				studyImageViewer.BeginInvoke(new SelectionDelegate( StartSelectionCatchingExceptions), 
					new Object[] { selectionCompleteDelegate });
                return;
            }

            StartSelectionCatchingExceptions(selectionCompleteDelegate);
        }

        private void StartSelectionCatchingExceptions(SelectionCompleteDelegate selectionCompleteDelegate)
        {
            try
            {
                ImpaxViewerPluginInstance activePlugin = ImpaxViewerPlugins.GetInstance(
					new GIILogger("Quatenex.Healthcare.Impax.Integrations.PluginFramework")).ActivePlugin;
                if (activePlugin == null || pluginId != activePlugin.PluginId)
                {
                    log.Error("StartSelectionCatchingExceptions(): Cannot complete selection, this is not the active" +
                            "\tplugin");
                    throw new ApplicationException("Cannot complete selection, this is not the active" +
                            "\tplugin");
                }

                // Looked up again because a call queued through BeginInvoke may run after the
                // viewer has changed.
                StudyImageViewer studyImageViewer = DisplayController.GetStudyImageViewer();
                if (studyImageViewer == null)
                {
                    log.Error("StartSelectionCatchingExceptions(): cannot get access to" +
							" the study image viewer");
                    throw new ApplicationException("cannot get access to the" +
							" study image viewer");
                }

                // Called on every selection, so the UID attributes stay in the per-level lists
                // until the next ExtendedXMLAttributes set clears them. They are never added to
                // the combined list, so the getter does not report them.
                addDefaultXmlAttributes();
                String xmlSelection = studyImageViewer.getGIISelectionXML(
                       activePlugin.FeatureId,
                       extendedXMLAttributes_patient.ToArray(),
                       extendedXMLAttributes_study.ToArray(),
                       extendedXMLAttributes_series.ToArray(),
                       extendedXMLAttributes_image.ToArray(),
                       System.Enum.GetName(typeof(SelectionScopeEnum), selectionScope),
                       includeUndisplayableObjects);

                XmlDocument xmlDocument = new XmlDocument();
                // With no resolver, no external resources are fetched while the viewer's XML is
                // parsed.
                xmlDocument.XmlResolver = null;
                xmlDocument.LoadXml(xmlSelection);
                XmlDeclaration xmldecl;
                // The declaration names UTF-8, and XmlDocument.Save uses it when writing to the
                // stream, so the callback receives UTF-8 bytes.
                xmldecl = xmlDocument.CreateXmlDeclaration("1.0", "UTF-8", "yes");
                XmlElement root = xmlDocument.DocumentElement;
                xmlDocument.InsertBefore(xmldecl, root);

                MemoryStream memoryStream = new MemoryStream();
                xmlDocument.Save(memoryStream);
                byte[] xmlSelectionArray = memoryStream.ToArray();

                log.Debug("StartSelectionCatchingExceptions(): about to send XML selection" +
						"\tto the plugin delegate");
                // An empty error string together with non-null bytes signals success.
                selectionCompleteDelegate(xmlSelectionArray,"");
            }
            catch (Exception ex)
            {
                log.Error("StartSelectionCatchingExceptions(): cannot complete" +
						"\tselection: " + ex.Message);
                // An exception thrown by the callback in the success call is also caught here, so
                // the callback is then called again with the error.
                selectionCompleteDelegate(null, "cannot" +
						"\tcomplete selection:\t" + ex.Message);
            }
        }

        /// <summary>
        /// Map selectionscope string which is provided from GII 
        /// to SelectionScopeEnum.
        /// </summary>
        /// <param name="selectionScopeString"></param>
        /// <returns></returns>
        private SelectionScopeEnum mapSelectionScopeStringToEnum(string selectionScopeString)
        {
            // Only enum member names pass; a numeric string such as "0" is rejected, because
            // IsDefined with a string checks names only.
            if (System.Enum.IsDefined(typeof(SelectionScopeEnum), selectionScopeString))
            {
                return (SelectionScopeEnum)System.Enum.Parse(typeof(SelectionScopeEnum), selectionScopeString);
            }
            else
            {
                string msg = "An unsupported selection scope: " + selectionScopeString + " was provided.";
                throw new NotSupportedException(msg);
            }
        }

        /// <summary>
        /// Adds the UID attributes that every selection contains.
        /// </summary>
        private void addDefaultXmlAttributes()
        {
            // Ensures that every selection carries the patient id and the study, series and SOP
            // instance and class UIDs, whatever the caller requested.
            extendedXMLAttributes_patient.Add("patient.patient_id");
            extendedXMLAttributes_study.Add("study.study_uid");
            extendedXMLAttributes_series.Add("series.series_uid");
            extendedXMLAttributes_image.Add("object.sop_instance_uid");
            extendedXMLAttributes_image.Add("object.sop_class_uid");
        }
    }
}
