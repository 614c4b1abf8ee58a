using System;
using System.Drawing;
using System.IO;
using System.Xml;
using log4net;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Xml.Serialization;

namespace ZenlaDex.CompositeLayoutChooser
{
    /// <summary>
    /// Model of the composite layout chooser (print composer): the installed printers and the layout templates with
    /// their text attributes from the printer service, print previews and printing, the text of a study's report from
    /// the report service, and the print audit.
    /// </summary>
    public class CompositeLayoutChooserModel
    {
        /// <summary>
        /// The printers node, the configuration (templates, text attributes) and an error message (empty when loading worked).
        /// </summary>
        public delegate void DataLoaded(XmlNode printersNode, WYSIWYGConfigData[] configData, string errorMessage);

        public event DataLoaded DataLoadedEvent;

        private static readonly ILog log = LogManager.GetLogger(typeof(CompositeLayoutChooserModel));

        private readonly string printerServiceUrl;
        private readonly string reportServiceUrl;

        public CompositeLayoutChooserModel(string thePrinterServiceUrl, string theReportServiceUrl)
        {
            printerServiceUrl = thePrinterServiceUrl;
            reportServiceUrl = theReportServiceUrl;
        }

        private PrinterService CreatePrinterService()
        {
            PrinterService service = new PrinterService(LoginSessionManager.GetDefaultSession());
            service.Url = printerServiceUrl;
            return service;
        }

        /// <summary>
        /// Loads the printers, templates and text attributes and hands them to the DataLoadedEvent handlers.
        /// </summary>
        public void LoadData()
        {
            XmlNode printersNode = null;
            WYSIWYGConfigData[] configData = new WYSIWYGConfigData[2];
            string errorMessage = "";
            try
            {
                using (PrinterService service = CreatePrinterService())
                {
                    printersNode = service.GetAllPrinters();
                    configData[0] = service.GetAllTemplates();
                    configData[1] = service.GetTemplateTextAttributes();
                }
            }
            catch (Exception e)
            {
                log.Error("LoadData: loading printers and templates failed", e);
                errorMessage = e.Message;
            }
            if (DataLoadedEvent != null)
            {
                DataLoadedEvent(printersNode, configData, errorMessage);
            }
        }

        public XmlNode GetTextElementValues(string xmlTextElementRequestDoc)
        {
            using (PrinterService service = CreatePrinterService())
            {
                return service.GetCompositeTextElementValues(xmlTextElementRequestDoc);
            }
        }

        /// <summary>
        /// The preview image the printer service renders for the layout, or null when it renders none.
        /// </summary>
        public Bitmap GetPrintPreview(long printerAeRef, long presetRef, string xmlPreviewDoc)
        {
            byte[] image;
            using (PrinterService service = CreatePrinterService())
            {
                image = service.PrintPreview(printerAeRef, presetRef, xmlPreviewDoc);
            }
            if (image == null || image.Length == 0)
            {
                return null;
            }
            using (MemoryStream stream = new MemoryStream(image))
            {
                return new Bitmap(stream);
            }
        }

        public bool PrintDocument(string documentToPrint, long grayscalePrinterAeRef, long grayscalePresetRef, long colourPrinterAeRef, long colourPresetRef,
            string grayscaleOrientation, string colourOrientation, string grayscaleFormat, string colourFormat, string grayscaleFilmSize, string colourFilmSize,
            int numCopies, bool splitColour, bool useSavedSettings, string calibrationUnit, DefaultModalityERMFSetting[] defaultModalityERMFSettings)
        {
            using (PrinterService service = CreatePrinterService())
            {
                return service.PrintDocument(documentToPrint, grayscalePrinterAeRef, grayscalePresetRef, colourPrinterAeRef, colourPresetRef,
                    grayscaleOrientation, colourOrientation, grayscaleFormat, colourFormat, grayscaleFilmSize, colourFilmSize,
                    numCopies, splitColour, useSavedSettings, calibrationUnit, defaultModalityERMFSettings, false);
            }
        }

        /// <summary>
        /// The body of the study's report and its format; empty text when the study has no report.
        /// </summary>
        public void GetReportText(string studyUID, out ReportBodyFormat format, out string text)
        {
            format = ReportBodyFormat.PlainText;
            text = "";
            ReportType reportType;
            string[] reportXmlList;
            using (ReportService service = new ReportService(LoginSessionManager.GetDefaultSession()))
            {
                service.Url = reportServiceUrl;
                if (!service.QueryReport(studyUID, out reportType, out reportXmlList) || reportXmlList == null || reportXmlList.Length == 0)
                {
                    return;
                }
            }
            DiagnosticRadiologyReport report = SerializationHelper.FromQualifiedXml(typeof(DiagnosticRadiologyReport), reportXmlList[0]) as DiagnosticRadiologyReport;
            if (report != null && report.ReportDetails != null && report.ReportDetails.ReportBody != null)
            {
                format = report.ReportDetails.ReportBody.format;
                text = report.ReportDetails.ReportBody.Value ?? "";
            }
        }

        public void Audit(AuditStudies[] auditStudies, AuditPrintType auditPrintType)
        {
            using (PrinterService service = CreatePrinterService())
            {
                service.ExternalAuditRequest(auditStudies, auditPrintType);
            }
        }

        public void ShutDown()
        {
            DataLoadedEvent = null;
        }
    }
}
