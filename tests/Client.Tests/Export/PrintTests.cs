using System;
using System.Threading;
using System.Xml;
using AppServer;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.PrintDlg;
using Xunit;

namespace Client.Tests.Export
{
    [Collection("Login session")]
    public class PrintTests
    {
        [Fact]
        public void ThePrintDialogsModelPrintsTheStudiesToAPresetOfTheServersPrinters()
        {
            var printer = new PrinterServiceHandler(new DataStore(ExportTestServer.DataFolder));
            SoapServer server = ExportTestServer.StartLoggedIn(new MediaExportServiceHandler(null), null, printer);
            try
            {
                var studies = new[] { new GlobalStudyId { ClusterId = "C1", StudyRef = 7, StudyUid = "1.2.3.1" } };
                var model = new PrintDlgModel(ApplicationConfiguration.GetServiceUri("PrintWebService").ToString(), studies, PrintDlgModel.ClientSource.WorkList);
                model.Initialize();
                XmlNode printers = null;
                string loaded = null;
                var done = new ManualResetEvent(false);
                model.DataLoadedEvent += (data, message) => { printers = data; loaded = message; done.Set(); };

                model.LoadData();

                Assert.True(done.WaitOne(TimeSpan.FromSeconds(20)));
                Assert.Equal("TRUE", loaded);
                XmlNode preset = printers.SelectSingleNode("PRINTERS/PRINTER/PRESETS/PRESET");
                long printerRef = long.Parse(printers.SelectSingleNode("PRINTERS/PRINTER").Attributes["printer_ae_ref"].Value);
                long presetRef = long.Parse(preset.Attributes["preset_ref"].Value);

                Assert.True(model.PrintObjects(RequestRefTypeEnum.Study, printerRef, presetRef, printerRef, presetRef,
                    "PORTRAIT", "PORTRAIT", "STANDARD\\1,1", "STANDARD\\1,1", "14INX17IN", "14INX17IN", 2, false, false, "", new DefaultModalityERMFSetting[0]));

                PrinterServiceHandler.PrintRequest request = Assert.Single(printer.Requests);
                Assert.Equal(new[] { "1.2.3.1" }, request.StudyUids);
                Assert.Equal(new long[] { 11, 21, 2 }, new[] { request.PrinterAeRef, request.PresetRef, request.Copies });
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
