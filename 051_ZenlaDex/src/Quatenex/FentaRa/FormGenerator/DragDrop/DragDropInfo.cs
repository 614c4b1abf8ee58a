using System.Xml.Serialization;

namespace Quatenex.FentaRa.FormGenerator.DragDrop
{
}
