// Stand-in for the application server's print service (PrintWebService.asmx): what the config area's printer
// and print preset pages call: the installed printers and their presets (data/printers.xml; a user's own
// preset names its profile in user_id; its other settings in attributes named by their columns), presets added,
// changed or removed, one printer's details; the options of
// a composite layout: the film sizes and orientations of the presets there, matrices up to 4 x 4; the default
// printers of a profile (USER_DEFAULT_PRINTER elements; the system's are SELECTED_*_PRINTER) and the split flag
// and print date format (GLOBAL_PRINT_SETTINGS); the printer types supported (data/supportedprinters.xml) and a
// printer added by the add-printer wizard (its alias, host, port and type kept beside its name, what it was set up
// with in data/installedprinters.xml), a printer removed, its test pages printed.
using System.Data;
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.Pacs.Data;

namespace AppServer
{
	public partial class PrinterServiceHandler
	{
		/// <summary>
		/// The installed printers and their presets: the system's (no user_id) and the user's own.
		/// </summary>
		public PrinterConfigInstalledData GetListOfPresets(string userProfileIDin)
		{
			return Installed(userProfileIDin, true);
		}

		/// <summary>
		/// The installed printers (the same for every user).
		/// </summary>
		public PrinterConfigInstalledData GetListOfInstalledPrintersById(string ProfileId)
		{
			return Installed(ProfileId, false);
		}

		public WYSIWYGConfigData GetTemplateOptions()
		{
			var options = new WYSIWYGConfigData();
			lock (data.SyncRoot)
			{
				foreach (XElement size in data["printers"].Descendants("FILM_SIZE").GroupBy(f => (string)f.Attribute("database_value")).Select(g => g.First()))
					options.FilmSizes.AddFilmSizesRow((string)size.Attribute("display_value"), (string)size.Attribute("database_value"));
				foreach (XElement orientation in data["printers"].Descendants("ORIENTATION").GroupBy(f => (string)f.Attribute("database_value")).Select(g => g.First()))
					options.Orientation.AddOrientationRow((string)orientation.Attribute("display_value"), (string)orientation.Attribute("database_value"));
			}
			for (int x = 1; x <= 4; x++)
				for (int y = 1; y <= 4; y++)
					options.TemplateMatrix.AddTemplateMatrixRow(x, y);
			options.AcceptChanges();
			return options;
		}

		public void UpdateUserDefaultPrinter(string ProfileId, long ColorAeRef, long MonoAeRef)
		{
			lock (data.SyncRoot)
			{
				XElement root = data["printers"].Root;
				if (ProfileId == "SYSTEM")
				{
					root.Element("SELECTED_COLOUR_PRINTER").SetAttributeValue("printer_ae_ref", ColorAeRef);
					root.Element("SELECTED_GRAYSCALE_PRINTER").SetAttributeValue("printer_ae_ref", MonoAeRef);
				}
				else
				{
					root.Elements("USER_DEFAULT_PRINTER").Where(d => (string)d.Attribute("profile_id") == ProfileId).Remove();
					root.Add(new XElement("USER_DEFAULT_PRINTER", new XAttribute("profile_id", ProfileId), new XAttribute("colour_ae_ref", ColorAeRef), new XAttribute("grayscale_ae_ref", MonoAeRef)));
				}
				data.Save("printers");
			}
		}

		/// <summary>
		/// Keeps the split flag and print date format of the data's printer defaults.
		/// </summary>
		public bool UpdatePrinterDetails(PrinterConfigInstalledData pciData)
		{
			if (pciData.PrinterDefaults.Count == 0)
				return false;
			lock (data.SyncRoot)
			{
				XElement settings = data["printers"].Root.Element("GLOBAL_PRINT_SETTINGS");
				settings.SetAttributeValue("split_mixed_print_jobs", pciData.PrinterDefaults[0].SplitColour ? "T" : "F");
				settings.SetAttributeValue("print_date_format", pciData.PrinterDefaults[0].PrintDateFormat);
				data.Save("printers");
			}
			return true;
		}

		/// <summary>
		/// Keeps the presets of the data: a new one (preset ref -1) under its printer with the next free ref, owned by
		/// its user unless it is the system's; a known one takes the new name, colour type and film size.
		/// </summary>
		public bool UpdatePrinter(PrinterConfigInstalledData printerConfigInstalledData)
		{
			lock (data.SyncRoot)
			{
				XElement printers = data["printers"].Root.Element("PRINTERS");
				foreach (PrinterConfigInstalledData.PresetsRow row in printerConfigInstalledData.Presets)
				{
					XElement preset = printers.Descendants("PRESET").FirstOrDefault(p => (long)p.Attribute("preset_ref") == row.PresetRef);
					if (preset == null)
					{
						XElement printer = printers.Elements("PRINTER").First(p => (long)p.Attribute("printer_ae_ref") == row.RelatedAeRef);
						if (printer.Element("PRESETS") == null)
							printer.Add(new XElement("PRESETS"));
						preset = new XElement("PRESET", new XAttribute("preset_ref", printers.Descendants("PRESET").Select(p => (long)p.Attribute("preset_ref")).DefaultIfEmpty(0).Max() + 1),
							string.Equals(row.UserID, "system", System.StringComparison.OrdinalIgnoreCase) ? null : new XAttribute("user_id", row.UserID));
						printer.Element("PRESETS").Add(preset);
					}
					preset.SetAttributeValue("name", row.Name);
					preset.SetAttributeValue("is_colour", row.IsNull("IsColourPreset") ? "F" : row.IsColourPreset);
					preset.SetAttributeValue("recommended_film_size", row.IsNull("FilmSize") ? null : row.FilmSize);
					// the rest of the preset's settings under their column names
					foreach (DataColumn column in row.Table.Columns.Cast<DataColumn>().Where(c => !KeptApart.Contains(c.ColumnName)))
						preset.SetAttributeValue(column.ColumnName, row.IsNull(column) ? null : System.Convert.ToString(row[column], System.Globalization.CultureInfo.InvariantCulture));
				}
				data.Save("printers");
			}
			return true;
		}

		/// <summary>
		/// The printer types the server supports (data/supportedprinters.xml).
		/// </summary>
		public PrinterConfigSupportedData GetListOfSupportedPrinters()
		{
			return data.ReadDataSet<PrinterConfigSupportedData>("supportedprinters");
		}

		/// <summary>
		/// What the printer type (its name in the data or as shown) offers: the supported data with that type only.
		/// </summary>
		public PrinterConfigSupportedData GetPrinterDetailsByType(string printerType)
		{
			PrinterConfigSupportedData supported = GetListOfSupportedPrinters();
			foreach (PrinterConfigSupportedData.AvailablePrinterDataRow row in supported.AvailablePrinterData.Where(r => r.PrinterType_DB != printerType && r.PrinterType_GUI != printerType).ToList())
				row.Delete();
			supported.AcceptChanges();
			return supported;
		}

		/// <summary>
		/// One installed printer (with its presets) and what its type offers; no installed data when the ref is unknown.
		/// </summary>
		public PrinterConfigDataSets GetPrinterDetailsByAERef(long printerAERef)
		{
			var details = new PrinterConfigDataSets { PrinterConfigInstalledEntity = new PrinterConfigInstalledEntity(), PrinterConfigSupportedEntity = new PrinterConfigSupportedEntity() };
			PrinterConfigInstalledData installed = details.PrinterConfigInstalledEntity.printerConfigInstalledData;
			installed.Merge(Installed("", true));
			foreach (DataTable table in installed.Tables)
				foreach (DataRow row in table.Rows.Cast<DataRow>().ToList())
					if (table.Columns.Contains("AeRef") && (long)row["AeRef"] != printerAERef || table == installed.Presets && (long)row["RelatedAeRef"] != printerAERef)
						row.Delete();
			installed.AcceptChanges();
			if (installed.InstalledPrinterConfig.Count == 1)
				details.PrinterConfigSupportedEntity.printerConfigSupportedData.Merge(GetPrinterDetailsByType(installed.InstalledPrinterConfig[0].PrinterType_DB));
			return details;
		}

		/// <summary>
		/// Removes a preset; false when no preset has the ref.
		/// </summary>
		public bool DeletePreset(long presetRef)
		{
			lock (data.SyncRoot)
			{
				XElement preset = data["printers"].Root.Element("PRINTERS").Descendants("PRESET").FirstOrDefault(p => (long)p.Attribute("preset_ref") == presetRef);
				if (preset == null)
					return false;
				preset.Remove();
				data.Save("printers");
			}
			return true;
		}

		/// <summary>
		/// Installs the printer of the wizard (its PrinterConfigInstalledData as XML) under a new AE ref; false when
		/// its alias is taken.
		/// </summary>
		public bool CreatePrinter(string xmlString)
		{
			var created = new PrinterConfigInstalledData();
			created.ReadXml(new System.IO.StringReader(xmlString), System.Data.XmlReadMode.IgnoreSchema);
			PrinterConfigInstalledData.InstalledPrinterConfigRow printer = created.InstalledPrinterConfig[0];
			lock (data.SyncRoot)
			{
				XElement printers = data["printers"].Root.Element("PRINTERS");
				if (printers.Elements("PRINTER").Any(p => ((string)p.Attribute("alias") ?? (string)p.Attribute("name")) == printer.Alias))
					return false;
				long aeRef = printers.Elements("PRINTER").Select(p => (long)p.Attribute("printer_ae_ref")).DefaultIfEmpty(0).Max() + 1;
				printers.Add(new XElement("PRINTER", new XAttribute("name", printer.Name), new XAttribute("printer_ae_ref", aeRef), new XAttribute("alias", printer.Alias),
					new XAttribute("host", printer.Host), new XAttribute("port", printer.Port), new XAttribute("type", printer.PrinterType_DB)));
				data.Save("printers");
				// what the printer was set up with, under its AE ref
				PrinterConfigInstalledData settings = data.ReadDataSet<PrinterConfigInstalledData>("installedprinters");
				foreach (DataTable table in created.Tables.Cast<DataTable>().Where(t => t.Columns.Contains("AeRef") && t != created.InstalledPrinterConfig))
					foreach (DataRow row in table.Rows)
					{
						row["AeRef"] = aeRef;
						settings.Tables[table.TableName].ImportRow(row);
					}
				data.WriteDataSet("installedprinters", settings);
			}
			return true;
		}

		/// <summary>
		/// Removes the installed printer with its presets and what it was set up with; false when no printer has the ref.
		/// </summary>
		public bool DeletePrinter(long printerAERef)
		{
			lock (data.SyncRoot)
			{
				XElement printer = data["printers"].Root.Element("PRINTERS").Elements("PRINTER").FirstOrDefault(p => (long)p.Attribute("printer_ae_ref") == printerAERef);
				if (printer == null)
					return false;
				printer.Remove();
				data.Save("printers");
				PrinterConfigInstalledData settings = data.ReadDataSet<PrinterConfigInstalledData>("installedprinters");
				foreach (DataTable table in settings.Tables.Cast<DataTable>().Where(t => t.Columns.Contains("AeRef")))
					foreach (DataRow row in table.Select("AeRef = " + printerAERef))
						row.Delete();
				settings.AcceptChanges();
				data.WriteDataSet("installedprinters", settings);
			}
			return true;
		}

		/// <summary>
		/// Takes the test pages of an installed printer on one of its film sizes as a print request; false for an unknown
		/// printer.
		/// </summary>
		public bool PrintTestPages(long printerAeRef, string filmSize)
		{
			lock (data.SyncRoot)
				if (!data["printers"].Root.Element("PRINTERS").Elements("PRINTER").Any(p => (long)p.Attribute("printer_ae_ref") == printerAeRef))
					return false;
			return Take(new PrintRequest { Document = "TEST_PAGES", PrinterAeRef = printerAeRef, FilmSize = filmSize, Copies = 1 });
		}

		/// <summary>
		/// The preset columns kept in the print dialog's own attributes (preset_ref, name, user_id...).
		/// </summary>
		private static readonly string[] KeptApart = { "PresetRef", "RelatedAeRef", "UserID", "Name", "IsColourPreset", "FilmSize" };

		private PrinterConfigInstalledData Installed(string userId, bool withPresets)
		{
			var installed = new PrinterConfigInstalledData();
			lock (data.SyncRoot)
			{
				XElement root = data["printers"].Root;
				XElement user = root.Elements("USER_DEFAULT_PRINTER").FirstOrDefault(d => (string)d.Attribute("profile_id") == userId);
				XElement settings = root.Element("GLOBAL_PRINT_SETTINGS");
				long systemColour = (long)root.Element("SELECTED_COLOUR_PRINTER").Attribute("printer_ae_ref"), systemGrey = (long)root.Element("SELECTED_GRAYSCALE_PRINTER").Attribute("printer_ae_ref");
				long colour = user != null ? (long)user.Attribute("colour_ae_ref") : systemColour, grey = user != null ? (long)user.Attribute("grayscale_ae_ref") : systemGrey;
				installed.PrinterDefaults.AddPrinterDefaultsRow(colour, grey,
					(string)settings.Attribute("split_mixed_print_jobs") == "T", (string)settings.Attribute("print_date_format") ?? "%d/%m/%Y");
				foreach (XElement printer in data["printers"].Root.Element("PRINTERS").Elements("PRINTER"))
				{
					long aeRef = (long)printer.Attribute("printer_ae_ref");
					// flagged as the profile's default colour and grayscale printer: its own, or the system's where it keeps 0
					installed.InstalledPrinterConfig.AddInstalledPrinterConfigRow(aeRef, (string)printer.Attribute("name"), (string)printer.Attribute("alias") ?? (string)printer.Attribute("name"),
						(string)printer.Attribute("host") ?? "", (int?)printer.Attribute("port") ?? 104, (string)printer.Attribute("type") ?? "", (string)printer.Attribute("type") ?? "",
						aeRef == (colour != 0 ? colour : systemColour), aeRef == (grey != 0 ? grey : systemGrey));
					foreach (XElement preset in printer.Elements("PRESETS").Elements("PRESET").Where(p => withPresets && ((string)p.Attribute("user_id") ?? userId) == userId))
					{
						PrinterConfigInstalledData.PresetsRow row = installed.Presets.NewPresetsRow();
						row.PresetRef = (long)preset.Attribute("preset_ref");
						row.RelatedAeRef = aeRef;
						row.UserID = (string)preset.Attribute("user_id") ?? "system";
						row.Name = (string)preset.Attribute("name");
						row.IsColourPreset = (string)preset.Attribute("is_colour");
						row.FilmSize = (string)preset.Attribute("recommended_film_size");
						foreach (DataColumn column in installed.Presets.Columns.Cast<DataColumn>().Where(c => !KeptApart.Contains(c.ColumnName) && preset.Attribute(c.ColumnName) != null))
							row[column] = System.Convert.ChangeType((string)preset.Attribute(column.ColumnName), column.DataType, System.Globalization.CultureInfo.InvariantCulture);
						installed.Presets.AddPresetsRow(row);
					}
				}
				installed.Merge(data.ReadDataSet<PrinterConfigInstalledData>("installedprinters"));
			}
			installed.AcceptChanges();
			return installed;
		}
	}
}
