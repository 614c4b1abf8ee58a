using System.Windows.Forms;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Keeps track of scriptable forms and shows, hides and closes them.
	/// </summary>
	public interface IScriptEngine
	{
		/// <summary>
		/// Forms are keyed by id; the result reports whether registration took place.
		/// </summary>
		bool RegisterScriptableForm(string id, IScriptableForm item);

		bool UnregisterScriptableForm(string id);

		bool IsFormRegistered(string id);

		void ShowForm(string id);

		void HideForm(string id);

		void CloseForm(string id);

		/// <summary>
		/// Closes the form with the given dialog result.
		/// </summary>
		void CloseForm(string id, DialogResult result);

		/// <summary>
		/// Called when a form is shown, hidden or closed.
		/// </summary>
		void FormShown(IScriptableForm item);

		void FormHidden(IScriptableForm item);

		void FormClosed(IScriptableForm item);
	}
}
