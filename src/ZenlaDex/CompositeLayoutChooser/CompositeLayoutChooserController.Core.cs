using ZenlaDex.Framework;
using log4net;
using ZenlaDex.Pacs.Data;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Runtime.InteropServices;

namespace ZenlaDex.CompositeLayoutChooser
{
    public class PrintableArea
    {
        [DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps")]
        public extern static short GetDeviceCaps
        (
            [In, MarshalAs(UnmanagedType.U4)] Int32 hDc,
            [In, MarshalAs(UnmanagedType.U2)] Int16 funct
        );

        /// <summary>
        /// These are the GDI GetDeviceCaps indexes for the physical page size, the printable offset
        /// and logical pixels per inch.
        /// </summary>
        public static short PHYSICALWIDTH = 110;
        public static short PHYSICALHEIGHT = 111;
        public static short PHYSICALOFFSETX = 112;
        public static short PHYSICALOFFSETY = 113;

        public static short LOGPIXELSX = 88;
        public static short LOGPIXELSY = 90;

        public static void GetPrintableAreaMarginFactors(int hDC, ref float x_margin_factor, ref float y_margin_factor)
        {
            float fX, pX, fY, pY;
            // http://msdn2.microsoft.com/en-us/library/aa983498(VS.71).aspx
            // GetPrintableAreaOffset
            // GetDeviceCaps will return an integer value.
            // In the case of a printer and the HORZRES/VERTRES constants
            // you will get the printer resolution capabilities in pixels.
            // Use this with the LOGPIXELSX/LOGPIXELSY constants to convert into inches.
            fX = Convert.ToSingle(GetDeviceCaps(hDC, PrintableArea.PHYSICALWIDTH));
            fY = Convert.ToSingle(GetDeviceCaps(hDC, PrintableArea.PHYSICALHEIGHT));
            pX = Convert.ToSingle(GetDeviceCaps(hDC, PrintableArea.PHYSICALOFFSETX));
            pY = Convert.ToSingle(GetDeviceCaps(hDC, PrintableArea.PHYSICALOFFSETY));

            // This is the printable share of the page with equal margins on both sides; for
            // example a width of 5100 with an offset of 150 gives (5100 - 300) / 5100, about 0.94.
            // A zero physical width divides by zero.
            x_margin_factor = (fX - 2 * pX) / fX;
            y_margin_factor = (fY - 2 * pY) / fY;
        }

        public static void GetPixelsPerInch(int hDC, ref int pixelsPerInchX, ref int pixelsPerInchY)
        {
            // These are device pixels per logical inch, returned as short values and widened to
            // int.
            pixelsPerInchX = GetDeviceCaps(hDC, PrintableArea.LOGPIXELSX);
            pixelsPerInchY = GetDeviceCaps(hDC, PrintableArea.LOGPIXELSY);
        }
    }

    public partial class CompositeLayoutChooserController : BaseController
    {
        private CompositeLayoutChooserModel model;
        private CompositeLayoutChooserView view;

        /// <summary>
        /// Creates and empty view that contains the controls to print a
        /// composite layout to a specific printer.
        /// </summary>
        /// <param name="thePrinterServiceUrl">The base url to use for web service calling</param>
        /// <param name="theReportServiceUrl">The base url to use for web service calling</param>
        /// <param name="theComponentContainer">The parent shell this window will use for a parent</param>
        public CompositeLayoutChooserController(string thePrinterServiceUrl, string theReportServiceUrl, Control theComponentContainer)
        {
            view = new CompositeLayoutChooserView();
            view.Parent = theComponentContainer;

            view.OnGetTextElementValues += new CompositeLayoutChooserView.OnGetTextElementValuesEventHandler(view_OnGetTextElementValues);
            view.OnPrintPreview += new CompositeLayoutChooserView.OnPrintPreviewEventHandler(view_OnPrintPreview);
            view.OnPrintEvent += new CompositeLayoutChooserView.OnPrintEventHandler(view_OnPrint);
            view.OnGetReportText += new CompositeLayoutChooserView.OnGetReportTextEventHandler(view_OnGetReportText);
            view.OnAudit += new CompositeLayoutChooserView.OnAuditEventHandler(view_OnAudit);

            // The view's handlers are attached before the model loads, so no request from the view
            // can be lost during loading.
            model = new CompositeLayoutChooserModel(thePrinterServiceUrl, theReportServiceUrl);
            model.DataLoadedEvent += new CompositeLayoutChooserModel.DataLoaded(model_OnDataLoaded);
            model.LoadData();
        }

        private void view_OnGetTextElementValues(object sender, string XmlTextElementRequestDoc)
        {
            XmlNode TextValuesResponse = model.GetTextElementValues(XmlTextElementRequestDoc);
            view.TextValuesRelpyNode = TextValuesResponse;
        }

        private void view_OnPrintPreview(object sender, Int64 printer_ae_ref, Int64 preset_ref, String XmlPreviewDoc, PrintJobType thePrintJobType)
        {
            Bitmap previewImage = model.GetPrintPreview(printer_ae_ref, preset_ref, XmlPreviewDoc);
            // Print job types other than film and paper get no preview image.
            if (thePrintJobType == PrintJobType.dicom)
                view.PrintPreviewImage = previewImage;
            else if (thePrintJobType == PrintJobType.paper)
                view.PaperPrintPreviewImage = previewImage;
        }

        /// <summary>
        /// Handle the print event
        /// </summary>
        /// <param name="sender"></param>
        private void view_OnPrint(object sender, Int64 printer_ae_ref, Int64 preset_ref, String XmlPreviewDoc, string calibrationUnit, DefaultModalityERMFSetting[] settings)
        {
            // The printer and preset references are passed twice with blank text fields and a copy
            // count of 1; the result feeds the view's PrintOK.
            bool printSucceeded = model.PrintDocument(XmlPreviewDoc, printer_ae_ref, preset_ref, printer_ae_ref, preset_ref, "", "", "", "", "", "", 1, false, false, calibrationUnit, settings);

            view.PrintOK = printSucceeded;
        }

        private void view_OnGetReportText(object sender, string studyUID)
        {
            ZenlaDex.Clinical.Data.Report.ReportBodyFormat format = ZenlaDex.Clinical.Data.Report.ReportBodyFormat.PlainText;
            string text = "";
            // The default TEXT format and empty text are always overwritten by the out parameters.
            model.GetReportText(studyUID, out format, out text);
            view.Format = format;
            view.ReportText = text;
        }

        /// <summary>
        /// Handle the audit event
        /// </summary>
        /// <param name="sender"></param>
        private void view_OnAudit(object sender, AuditStudies[] auditStudies, AuditPrintType auditPrintType)
        {
            model.Audit(auditStudies, auditPrintType);
        }

        public void LoadData()
        {
            model.LoadData();
        }

        /// <summary>
        /// This method will shut down the controller cleaning up
        /// after it self.
        /// </summary>
        public override void ShutDown()
        {
            if (view != null)
            {
                // The view is shut down before it is disposed; the model is shut down last.
                view.ShutDown();
                view.Dispose();
            }

            if (model != null)
            {
                model.ShutDown();
            }
        }
    }
}
