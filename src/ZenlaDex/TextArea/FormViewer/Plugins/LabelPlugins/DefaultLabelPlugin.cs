/*
 * Exposes a control's label text under the key "LABELTEXT". It reads and writes
 * ILabelText.LabelText when the wrapped control implements it and Text otherwise. Text that is set
 * is first localised by replacing each {token} with the string LR returns for it.
 */
using System;
using System.Text;
using System.Windows.Forms;

using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;

using ZenlaDex.LanguageResources;
using ZenlaDex.TextArea.FormViewer.Controls;

namespace ZenlaDex.TextArea.FormViewer.Plugins.LabelPlugins
{
	/// <summary>
	/// Controls the Text property of a control.
	/// </summary>
	public class DefaultLabelPlugin : AbstractPlugin
	{
		private Control _wrappedCtrl;

		public DefaultLabelPlugin(IWrapper wrapper) : base(wrapper)
		{
			// The control is captured once at construction; the type checks below read it again
			// through the wrapper.
			_wrappedCtrl = Wrapper.WrappedControl;
		}

		/// <summary>
		/// Passes the text to the wrapped control's Text property.
		/// </summary>
		public string LabelText
		{
			get
			{
				if (this.Wrapper.WrappedControl is ILabelText)
				{
					return ((ILabelText) _wrappedCtrl).LabelText;
				}
				else
				{
					return _wrappedCtrl.Text;	
				}
			}
			set
			{
				if (this.Wrapper.WrappedControl is ILabelText)
				{
					((ILabelText) _wrappedCtrl).LabelText = LocaliseText(value);
				}
				else
				{
					_wrappedCtrl.Text = LocaliseText(value);
				}
			}
		}

		public override void Initialize()
		{
		}

		public override void RemoveEventHandlers()
		{
		}

		protected override void AddSupportedMembers()
		{
			Handles("LABELTEXT", "LabelText", new Type[] { typeof(String) });
		}

		internal static string LocaliseText(string originalText)
		{
			// If there is anything to localise...
			if (originalText.IndexOf("{") != -1)
			{
				//Replace the described parts with the according tokens with their localizations:

				char[] sep = new char[] { '}' };
				// Example: "Name {lblName}:" splits into "Name {lblName" and ":". The first part
				// becomes "Name " plus LR's string for lblName, and the last part is kept as is.
				string[] parts = originalText.Split(sep);

				// The last part follows the final '}', so it is never treated as a token; text
				// such as "a {b" stays literal.
				for (int i = 0; i < parts.Length - 1; i++)
				{
					string part = parts[i];
					int opening = part.LastIndexOf('{');
					if (opening != -1)
					{
						string token = part.Substring(opening + 1);
						string repl = part.Substring(0, opening);
						parts[i] = repl + LR.GetString(token);
					}
					else
					{
						// Restores a '}' that had no '{' before it; for example, in "x{y} a} b"
						// the part " a" becomes " a}" again.
						parts[i] = part + "}";
					}
				}

				return string.Concat(parts);
			}

			return originalText;
		}
	}
}
