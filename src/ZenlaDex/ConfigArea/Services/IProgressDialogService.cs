/*
 * Progress dialog that can be opened and updated both through an event-handler-shaped progress
 * callback and through downloaded byte counts.
 */
using System;
using System.ComponentModel;

namespace ZenlaDex.ConfigArea.Services
{
	public interface IProgressDialogService
	{
		bool OpenProgressDialog();

		void OnProgressChanged(Object sender, ProgressChangedEventArgs e);
        
		void UpdateBytes(long downloaded);
	}
}
