using System;

namespace Quatenex.FentaRa.FormGenerator.PropertyGrid
{
	/// <summary>
	/// Describes a change made on a generated form, passed to the area data provider for tracking.
	/// </summary>
	public class FormGeneratorChangeEventArgs : EventArgs
	{
	}
}
