using System.Windows.Forms;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// A form that can be controlled by the script engine.
	/// </summary>
	public interface IScriptableForm
	{
		/// <summary>
		/// Name, title and category of the form.
		/// </summary>
		string Name
		{ get; }

		string Title
		{ get; }

		ScriptableFormCategory Category
		{ get; }

		void Show();

		void Hide();

		void Close();

		/// <summary>
		/// Closes with the given dialog result.
		/// </summary>
		void Close(DialogResult dialogResult);
	}
}
