namespace ZenlaDex.Client.Core.Data
{
   /// <summary>
   /// This class encapsulate different values to configure 
   /// the client.
   /// </summary>
   public class StationConfigEntity
   {
      /// <summary>
      /// -1 is set in the constructor as the default.
      /// </summary>
      public double MemoryAvailable { get; set; }
      /// <summary>
      /// Gets or Sets the number of MonitorListArea 
      /// </summary>
      public int MonitorListArea { get; set; }
      public int MonitorImageAreaStarting { get; set; }
      public int ImageAreaNumMonitors { get; set; }
      /// <summary>
      /// Gets or Sets the number of VideoCardDirectX 
      /// </summary>
      public int VideoCardDirectX { get; set; }

      /// <summary>
      /// Gets or Sets the barcode identifying field
      /// This can be a database column name - db.field_name
      /// Or one of a restricted set of application values
      /// - APP_SERIES_UID
      /// - APP_STUDY_UID
      /// - APP_SOP_UID 
      /// </summary>
      public string BarcodeField { get; set; }

      /// <summary>
      /// Gets or Sets the barcode prefix character
      /// </summary>
      public string BarcodeStartChar { get; set; }

      /// <summary>
      /// Gets or Sets the barcode suffix character
      /// </summary>
      public string BarcodeStopChar { get; set; }

      /// <summary>
      /// Gets or Sets the the Timing log level e.g. TIMING_NONE
      /// </summary>
      public int TimingLogLevel { get; set; }

      /// <summary>
      /// Gets or Sets the the log level e.g. ERROR, FATAL, INFO, ALL
      /// </summary>
      public string LogLevel { get; set; }

      /// <summary>
      /// Gets or Sets the the image Viewertezt log level e.g. ERROR, FATAL, INFO, ALL
      /// </summary>
      public string ImageViewerLogLevel { get; set; }


      /// <summary>
      /// Gets or Sets Wheter the ata a GlanceModeis on or off 
      /// </summary>
      public string AtAGlanceMode { get; set; }

      /// <summary> Gets or Sets availability of voice dictation </summary>
      public bool VoiceDictationAvailable { get; set; }

      /// <summary> Gets or Sets whether we use the integration voice dictation support </summary>
      public bool UseIntegrationVoiceDictation { get; set; }

      /// <summary>
      /// Gets or Sets the Montitorcalibration
      /// </summary>
      public string MonitorCalibration { get; set; }

      /// <summary> The gamma value for monitor 1 </summary>
      public double MonitorCalibrationGammaValue1 { get; set; }

      /// <summary> The gamma value for monitor 2 </summary>
      public double MonitorCalibrationGammaValue2 { get; set; }

      /// <summary> The gamma value for monitor 3 </summary>
      public double MonitorCalibrationGammaValue3 { get; set; }

      /// <summary> The gamma value for monitor 4 </summary>
      public double MonitorCalibrationGammaValue4 { get; set; }

      /// <summary>
      /// Gets or Sets the DisplaExtendedMonitor
      /// </summary>
      public bool DisplayExtendedMonitor { get; set; }

      /// <summary>
      /// Gets or Sets the DisplaExtendedMonitor
      /// </summary>
      public int DisplayExtendedMonitorNumber { get; set; }
      
      /// <summary>
      /// Gets or Sets if the Voxar should be saved 
      /// before closing 
      /// </summary>
      public bool VoxarSaveOnExit { get; set; }
      /// <summary>
      /// Gets or Sets the PixelSize 
      /// </summary>
      public double PixelSize { get; set; }

      /// <summary>
      /// Gets or Sets if the Voxar should be displayed 
      /// on the extanded monitor
      /// before closing 
      /// </summary>
      public bool VoxarIntegrationOnExtendedMonitor { get; set; }
      
      /// <summary>
      /// Gets or Sets if the VerticaleImageViewer should be 
      /// displayed on the extanded monitor
      /// before closing 
      /// </summary>
      public bool OrthopaedicApplicationOnExtendedMonitor { get; set; }
       
      /// <summary> Gets or Sets the web services compression</summary>
      public bool WebServicesCompression { get; set; }
      
      /// <summary> Gets or Sets the resolution settings </summary>
      public string ResolutionSettings { get; set; }

      /// <summary> Gets or Sets the logoff time in minutes </summary>
      public int SecurityAutomaticLogoffMins { get; set; }
      
      /// <summary> Gets or Sets the small button property </summary>
      public bool IsSmallButton { get; set; }
      
      /// <summary> Gets or Sets the manual config property </summary>
      public bool EnableManualConfig { get; set; }
      
      /// <summary> Gets or Sets the bar code action </summary>
      public string BarCodeAction { get; set; }
      
      /// <summary>
      /// These are the defaults for a station entry. XmlSerializer runs this constructor first and
      /// then overwrites only the elements present in the XML, so settings missing from older files
      /// keep these values.
      /// </summary>
      public StationConfigEntity()
      {
         this.ResolutionSettings = "";
         // Automatic logoff happens after 20 minutes unless this is configured.
         this.SecurityAutomaticLogoffMins = 20;

         this.WebServicesCompression = true;

         this.VoxarSaveOnExit = true;
         // Each of the four monitors gets a default gamma of 2.2, which matches the four-monitor
         // default of StationCustomEntity.MonitorsTotal.
         this.MonitorCalibrationGammaValue4 = 2.2;
         this.MonitorCalibrationGammaValue3 = 2.2;
         this.MonitorCalibrationGammaValue2 = 2.2;
         this.MonitorCalibrationGammaValue1 = 2.2;
         this.MonitorCalibration = "Nema";
         this.UseIntegrationVoiceDictation = true;
         this.VoiceDictationAvailable = true;
         this.AtAGlanceMode = "On";
         this.ImageViewerLogLevel = "Error";
         this.LogLevel = "Error";
         this.BarcodeStopChar = "#";
         this.BarcodeStartChar = "@";
         // The default is a database column in db.field_name form, and barcodes are framed by '@'
         // at the start and '#' at the end.
         this.BarcodeField = "study.accession_number";
         // Monitor fields that are not set here start at 0. ImageAreaNumMonitors starts at 1 and
         // VideoCardDirectX at 4.
         this.VideoCardDirectX = 4;
         this.MemoryAvailable = -1; 
         this.ImageAreaNumMonitors = 1; 
      }

      /// <summary>Gets or Sets the LookAndFeel for the WrappedDataGrid.BandedGridView</summary>
      public string Theme { get; set; }
   }
}
