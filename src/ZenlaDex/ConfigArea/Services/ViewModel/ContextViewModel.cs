/*
 * Pairs a display name with a command. The command is required and fixed after construction, while
 * the name may be null and can change later.
 */
using System;
using System.Windows.Input;

namespace ZenlaDex.ConfigArea.Services.ViewModel
{
	/// <summary>
	/// Summary description for ContextViewModel.
	/// </summary>
	public class ContextViewModel
	{
		public ContextViewModel(string name, ICommand command)
		{
			if (command == null) { throw new ArgumentNullException("command"); }
			
			Name = name;
			Command = command;
		}

		public string Name { get; set; }

		public ICommand Command { get; private set;}

	}
}
