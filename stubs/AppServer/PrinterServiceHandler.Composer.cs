// Stand-in for the application server's print service (PrintWebService.asmx): what the print composer (the composite
// layout chooser) calls: all printers (data/printers.xml), the composite layout templates and the text attributes they
// may show (data/printtemplates.xml), the templates added, changed and deleted by the config area's layout editor,
// and the preview of a composed film: the page of the printable area drawn with
// each cell of the layout, the images placed in it and its texts.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using ZenlaDex.Pacs.Data;

namespace AppServer
{
	public partial class PrinterServiceHandler
	{
		public XmlNode GetAllPrinters()
		{
			return Printers();
		}

		public WYSIWYGConfigData GetAllTemplates()
		{
			return data.ReadDataSet<WYSIWYGConfigData>("printtemplates");
		}

		/// <summary>A new template under its name; false where the name is taken.</summary>
		public bool CreateWysiwygTemplates(string templateName, string templateXML)
		{
			lock (data.SyncRoot)
			{
				if (Template(templateName) != null)
					return false;
				XNamespace ns = data["printtemplates"].Root.Name.Namespace;
				data["printtemplates"].Root.Add(new XElement(ns + "Templates", new XElement(ns + "Name", templateName), new XElement(ns + "XMLString", templateXML)));
				data.Save("printtemplates");
				return true;
			}
		}

		public bool UpdateWysiwygTemplate(string templateName, string templateXML)
		{
			lock (data.SyncRoot)
			{
				XElement template = Template(templateName);
				if (template == null)
					return false;
				template.Element(template.Name.Namespace + "XMLString").Value = templateXML;
				data.Save("printtemplates");
				return true;
			}
		}

		public bool DeleteWysiwygTemplate(string templateName)
		{
			lock (data.SyncRoot)
			{
				XElement template = Template(templateName);
				if (template == null)
					return false;
				template.Remove();
				data.Save("printtemplates");
				return true;
			}
		}

		private XElement Template(string name)
		{
			XNamespace ns = data["printtemplates"].Root.Name.Namespace;
			return data["printtemplates"].Root.Elements(ns + "Templates").FirstOrDefault(t => (string)t.Element(ns + "Name") == name);
		}

		public WYSIWYGConfigData GetTemplateTextAttributes()
		{
			return data.ReadDataSet<WYSIWYGConfigData>("printtemplates");
		}

		/// <summary>
		/// The film as a PNG, one pixel per millimetre of the printable area: black (or white) ground, each cell of the
		/// layout framed, a cell with an image filled grey, a text cell with its text.
		/// </summary>
		public byte[] PrintPreview(long printerAeRef, long presetRef, string xmlPreviewDoc)
		{
			XElement job = XElement.Parse(xmlPreviewDoc);
			XElement area = job.Element("DOSR_PRINT_ELEMENT");
			XElement layout = job.Element("TEMPLATE_ELEMENT");
			bool portrait = (string)area.Attribute("film_orientation") == "PORTRAIT";
			int width = (int)area.Attribute(portrait ? "portrait_printable_width_mm" : "landscape_printable_width_mm");
			int height = (int)area.Attribute(portrait ? "portrait_printable_height_mm" : "landscape_printable_height_mm");
			float cellWidth = (float)width / (int)layout.Attribute("matrix_x_value");
			float cellHeight = (float)height / (int)layout.Attribute("matrix_y_value");
			bool white = (string)area.Attribute("white_background") == "T";
			using (var page = new Bitmap(width, height))
			using (Graphics g = Graphics.FromImage(page))
			using (var pen = new Pen(white ? Color.Black : Color.White))
			using (var font = new Font(FontFamily.GenericSansSerif, 8))
			{
				g.Clear(white ? Color.White : Color.Black);
				foreach (XElement cell in layout.Elements("TEMPLATE_DATA_ELEMENT"))
				{
					var box = RectangleF.FromLTRB((int)cell.Attribute("from_x") * cellWidth, (int)cell.Attribute("from_y") * cellHeight,
						(int)cell.Attribute("to_x") * cellWidth, (int)cell.Attribute("to_y") * cellHeight);
					string location = (string)cell.Attribute("template_location");
					if (job.Descendants("IMAGE_ELEMENT").Any(i => (string)i.Attribute("template_location") == location))
						g.FillRectangle(Brushes.Gray, box);
					XElement text = job.Elements("TEXT_ELEMENT").FirstOrDefault(t => (string)t.Attribute("template_location") == location);
					if (text != null)
						g.DrawString((string)text.Attribute("data_string"), font, white ? Brushes.Black : Brushes.White, box);
					g.DrawRectangle(pen, box.X, box.Y, box.Width - 1, box.Height - 1);
				}
				using (var png = new MemoryStream())
				{
					page.Save(png, ImageFormat.Png);
					return png.ToArray();
				}
			}
		}
	}
}
