using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Basic implementation of the IScriptEngine interface.
	/// Can be inherited by classes for easier implementation.
	/// </summary>
	public abstract class ScriptEngine : IScriptEngine
	{
		/// <summary>
		/// Keys use the default case-sensitive comparer, and each id holds at most one form.
		/// </summary>
		private readonly Dictionary<string, IScriptableForm> registeredForms = new Dictionary<string, IScriptableForm>();

		#region IScriptEngineForm-implementation

		/// <summary>
		/// Called by the form when the form is shown.
		/// <param name="item">Should be the calling form.</param>
		/// </summary>
		public abstract void FormShown(IScriptableForm item);

		/// <summary>
		/// Called by the form when the form is hidden.
		/// <param name="item">Should be the calling form.</param>
		/// </summary>
		public abstract void FormHidden(IScriptableForm item);

		/// <summary>
		/// Called by the form when the form is closed.
		/// <param name="item">Should be the calling form.</param>
		/// </summary>
		public abstract void FormClosed(IScriptableForm item);

		#endregion

		#region IScriptEngine-implementation

		/// <summary>
		/// Registers given form to the dictionary by using form's ID.
		/// </summary>
		/// <param name="id">ID of the form.</param>
		/// <param name="item">Form to store.</param>
		/// <returns>True if registration was success; false if registration failed.</returns>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="item"/> is a null reference.</exception>
		public bool RegisterScriptableForm(string id, IScriptableForm item)
		{
			// The id is checked first, so a null or blank id throws before item is checked. A
			// duplicate id returns false and keeps the existing form, even when item is null.
			if (IsFormRegistered(id))
			{
				return false;
			}

			if (item == null)
			{
				throw new ArgumentNullException("item", "Item cannot be null");
			}

			registeredForms.Add(id, item);
			return true;
		}

		/// <summary>
		/// Unregisters a form with the given ID from the dictionary.
		/// </summary>
		/// <param name="id">ID of the form.</param>
		/// <returns>True if unregistration was success; false if unreqistration failed.</returns>
		public bool UnregisterScriptableForm(string id)
		{
			ValidateIdParameterValue(id);
			// Returns false when the id is not registered.
			return registeredForms.Remove(id);
		}

		/// <summary>
		/// Determines whether form with given id is registered.
		/// </summary>
		/// <param name="id">ID of the form.</param>
		/// <returns>True if form is registered.</returns>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="id"/> is null.</exception>
		/// <exception cref="ArgumentOutOfRangeException">Thrown if <paramref name="id"/> is empty or blank.</exception>
		public bool IsFormRegistered(string id)
		{
			ValidateIdParameterValue(id);

			if (!registeredForms.ContainsKey(id))
			{
				return false;
			}

			return true;
		}

		private static void ValidateIdParameterValue(string value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("id", "ID cannot be null");
			}

			// Whitespace-only ids are rejected. Ids are stored untrimmed, so " a" and "a" are
			// different keys.
			if (value.Trim().Length == 0)
			{
				throw new ArgumentOutOfRangeException("id", "ID cannot be blank");
			}
		}

		/// <summary>
		/// Shows a form with the given ID.
		/// </summary>
		/// <param name="id">ID of the form.</param>
		public void ShowForm(string id)
		{
			IScriptableForm item;
			// The id is not validated here. A null id makes TryGetValue throw, while an unknown or
			// blank id does nothing. HideForm and both CloseForm overloads behave the same way.
			registeredForms.TryGetValue(id, out item);
			if (item != null)
			{
				item.Show();
			}
		}

		/// <summary>
		/// Hides a form with the given ID.
		/// </summary>
		/// <param name="id">ID of the form.</param>
		public void HideForm(string id)
		{
			IScriptableForm item;
			registeredForms.TryGetValue(id, out item);
			if (item != null)
			{
				item.Hide();
			}
		}

		/// <summary>
		/// Closes a form with the given ID.
		/// </summary>
		/// <param name="id">ID of the form.</param>
		public void CloseForm(string id)
		{
			IScriptableForm item;
			registeredForms.TryGetValue(id, out item);
			if (item != null)
			{
				item.Close();
			}
		}

		/// <summary>
		/// Closes a form with the given ID and set its return value to the given value.
		/// </summary>
		/// <param name="id">ID of the form.</param>
		/// <param name="result">Result value to set to the form.</param>
		public void CloseForm(string id, DialogResult result)
		{
			IScriptableForm item;
			registeredForms.TryGetValue(id, out item);
			if (item != null)
			{
				item.Close(result);
			}
		}

		#endregion IScriptEngine-implementation
	}
}
