/*
 * Locks and unlocks a Word document for a read-only reporting mode through the shared
 * WordFactory.MyWord instance. ReadOnlyOn adds a boolean "Read only" custom property, disables the
 * visible enabled command bars while recording their names in EnabledToolbars, protects the
 * document for comments only and marks document and template saved. ReadOnlyOff reverses this from
 * the recorded names, binds Ctrl+C to EditCopy and deletes the property. IsReadOnly tests whether
 * that property exists. Screen updating is off while the two switches run, and any failed step
 * switches it back on and returns, skipping the steps after it.
 */
using System;
using Microsoft.Office.Interop.Word;
using Quatenex.Dalmetro.Common.ReportingComponent;
using System.Windows.Forms;
using Microsoft.Office.Core;
using System.Collections.Specialized;

namespace Reporting
{
	internal class ReadOnly
	{
        private static Logging log = Logging.GetInstance(LoggingVariables.GetLogTarget(LoggingVariables.IniFileName), LoggingVariables.GetLogLevel(LoggingVariables.IniFileName), typeof(ReadOnly));
        /// <summary>
        /// Names of the command bars ReadOnlyOn disabled. The list is static, so it is shared by
        /// all documents and calls. Names are added but never removed, so ReadOnlyOff re-enables
        /// every bar recorded since the class was loaded.
        /// </summary>
        private static StringCollection EnabledToolbars = new StringCollection();

	    /// <summary>
		/// This function checks if the given document is readOnly.
		/// </summary>
		/// <param name="PDocument">Document to check if it is ReadOnly.</param>
		/// <returns>TRUE if document is ReadOnly,false otherwise.</returns>
		public static bool IsReadOnly (Microsoft.Office.Interop.Word.Document PDocument)
		{
			log._logger.Debug("Begin IsReadOnly");
			try
			{
				// CustomDocumentProperties comes back as a late-bound COM object, so Item and
				// Value are reached through reflection. Item throws when no property has this
				// name, which lands in the catch and yields false.
				object properties = PDocument.CustomDocumentProperties;

				string sWhat = "Read only";

				Type propertiesType = properties.GetType();

				log._logger.Debug("IsReadOnly: before Getting Item");
				Object objProp = propertiesType.InvokeMember("Item",
					System.Reflection.BindingFlags.GetProperty,
					null,
					properties,
					new Object[] { sWhat });
				log._logger.Debug("IsReadOnly: after Getting Item");

				Type objPropType = objProp.GetType();

				log._logger.Debug("IsReadOnly: before Getting Value");

				Object value = objPropType.InvokeMember("Value",
					System.Reflection.BindingFlags.GetProperty,
					null,
					objProp,
					new Object[] {});


				// The result depends only on whether Item and Value can be read. A "Read only"
				// property that holds false still gives true.
				string test = value.ToString();
				log._logger.Debug("IsReadOnly: after Getting Value");
				log._logger.Debug("End IsReadOnly -> Return TRUE");
				return true;
			}
			catch
			{
				log._logger.Debug("End IsReadOnly -> FALSE");
				return false;
			}
		}

		/// <summary>
		/// This function takes the report out of readOnly mode.
		/// </summary>
		public static void ReadOnlyOff (Microsoft.Office.Interop.Word.Document PDocument)
		{
			log._logger.Debug("Begin ReadOnlyOff");
			WordFactory.MyWord.ScreenUpdating = false;
			
			//--------------------------
			//Enable some commandbars...
			//--------------------------
			_CommandBars myBars = WordFactory.MyWord.CommandBars;
			// Only bars recorded by ReadOnlyOn are restored. If ReadOnlyOn has not run in this
			// process the list is empty and no bar is touched here.
			foreach (string barName in EnabledToolbars)
			{
				// A bar name that no longer exists is skipped.
				CommandBar myBar;
				try
				{
					myBar = myBars[barName];
				}
				catch
				{
					log._logger.Error("Unable to find commandbar " + barName);
					continue;
				}

				try
				{
					log._logger.Error("ReadOnlyOff: Enabling commandbar " + myBar.Name);
					myBar.Enabled = true;
					myBar.Reset();
				}
				catch
				{
					// A failure here ends the whole method, so the document stays protected and
					// the remaining recorded bars stay disabled.
					WordFactory.MyWord.ScreenUpdating = true;
					log._logger.Error("Unable to enable " + myBar.Name);
					return;
				}
			}
			try
			{
				//Enable the second CommandBar that contain part of the menu
				log._logger.Debug("Find control with ID 30002");
				
				object oType = MsoControlType.msoControlPopup;
				object oId = 30002;

				// FindControl searches the command bars for the first popup control with this ID,
				// and the bar that holds it is enabled. The bar named "Menu Bar" is also made
				// visible. If no control matches, the result is null, and reading Parent throws
				// into the catch.
				CommandBarControl myControl = myBars.FindControl(oType,oId,WordFactory.oMissing,WordFactory.oMissing);
				log._logger.Debug("Enable second commandbar");

				CommandBar myBar2 = myControl.Parent;
				myBar2.Enabled = true;
				myBars["Menu Bar"].Visible = true;
				
			}
			catch
			{
				WordFactory.MyWord.ScreenUpdating = true;
				log._logger.Error("Unable to enable the second commandbar");
				return;
			}
		
			//-----------------------------------
			//Display the horizontal scrollbars
			//-----------------------------------
			try
			{
				WordFactory.MyWord.DisplayScrollBars = true;
			}
			catch
			{
				WordFactory.MyWord.ScreenUpdating = true;
				log._logger.Error("Unable to display the scrollbars");
				return;
			}
			
			//-------------------
			//Unprotect document
			//-------------------
			try 
			{
				log._logger.Debug("Protection");
				// Only comments-only protection, the type ReadOnlyOn applies, is removed.
				// Unprotect is called without a password.
				if(PDocument.ProtectionType == WdProtectionType.wdAllowOnlyComments)
				{
					PDocument.Unprotect( ref WordFactory.oMissing);
				}
			} 
			catch 
			{
				WordFactory.MyWord.ScreenUpdating = true;
				log._logger.Error("Unable to unprotect the document");
				return;
			}


			//--------------------------------
			// Restore the keybinding for CTRL+C
			//--------------------------------
			try 
			{	
				log._logger.Debug("Restore control C");
				object oKeyCode = WdKey.wdKeyC;
				// BuildKeyCode combines Ctrl and C into one key code, and KeyBindings.Add maps
				// that code to Word's EditCopy command.
				int iKeyCode = WordFactory.MyWord.BuildKeyCode( WdKey.wdKeyControl, ref oKeyCode, ref WordFactory.oMissing, ref WordFactory.oMissing );
				WordFactory.MyWord.KeyBindings.Add( WdKeyCategory.wdKeyCategoryCommand, "EditCopy", iKeyCode, ref WordFactory.oMissing, ref WordFactory.oMissing );
			} 
			catch 
			{
				WordFactory.MyWord.ScreenUpdating = true;
				log._logger.Error("Unable to restore CTRL+C");
				return;
			}

			// Marking the document and its attached template as saved keeps Word from asking to
			// save them when they are closed.
			try 
			{
				//save document with no readonly property
				PDocument.Saved = true;

				Microsoft.Office.Interop.Word.Template template = (Microsoft.Office.Interop.Word.Template)PDocument.AttachedTemplate;
				log._logger.Debug("Name of attached template: " + template.Name);
				template.Saved = true;

				log._logger.Debug("Delete read only property");
				// Documents whose name starts with "__Addendum" keep their "Read only" property,
				// so IsReadOnly still returns true for them after this method.
				if (!PDocument.Name.StartsWith("__Addendum"))
				{
					DeleteReadOnlyProperty(PDocument);
				}
				
			}
			catch 
			{
				WordFactory.MyWord.ScreenUpdating = true;
				log._logger.Error("Unable to delete read only property");
				return;
			}
			WordFactory.MyWord.ScreenUpdating = true;
			log._logger.Debug("End ReadOnlyOff");
		}
	
		/// <summary>
		/// This function switches off the possibility of alterations in the document
		/// by putting the 'read only' switch on. The text is also protected and the user cannot
		/// access toolbars, menus, collapse the document etc.
		/// </summary>
		public static void ReadOnlyOn (Microsoft.Office.Interop.Word.Document PDocument)
		{
			log._logger.Debug("Begin ReadOnlyOn (no longer support old Custom TELRARIX toolbar)");

			WordFactory.MyWord.ScreenUpdating = false;
			try
			{
				if (!IsReadOnly(PDocument))
				{
					//put property Read only to true
					object properties = PDocument.CustomDocumentProperties;

					Type propType = properties.GetType();

					// The arguments follow CustomDocumentProperties.Add in order: the name,
					// LinkToContent false, a boolean type, and the value true.
					Object[] Parameters = new Object[4];
					Parameters[0] = "Read only";
					Parameters[1] = false;
					Parameters[2] = MsoDocProperties.msoPropertyTypeBoolean;
					Parameters[3] = true;

					propType.InvokeMember("Add",System.Reflection.BindingFlags.InvokeMethod, null, properties, Parameters);  
				}
			}
			catch
			{
				WordFactory.MyWord.ScreenUpdating = true;
				log._logger.Error("Unable to add a property/value pair to the CustomDocumentProperties");
				return;
			}

			try 
			{
				//Disable the visible and enabled command bars
				_CommandBars myBars = WordFactory.MyWord.CommandBars;
				// Only bars that are both visible and enabled are disabled and recorded. Hidden or
				// already disabled bars are left alone, so ReadOnlyOff will not enable them. If an
				// exception stops the loop, the bars disabled so far stay disabled and recorded.
				foreach (CommandBar myBar in myBars)
				{
					string barName = myBar.Name;
					if (myBar.Visible && myBar.Enabled)
					{
						log._logger.Debug("ReadOnlyOn: Disabling commandbar " + barName);
						myBar.Enabled = false;
						if (!EnabledToolbars.Contains(barName))
							EnabledToolbars.Add(barName);
					}
				}
			}
			catch
			{
				WordFactory.MyWord.ScreenUpdating = true;
				log._logger.Error("Unable to disable Commandbar ...");
				return;
			}

			//-------------------
			// Protect document
			//-------------------
			try 
			{
				log._logger.Debug("ReadOnlyOn: Unprotect the document if needed");
				//document has to be unprotected first, because invisible bookmarks will
				//be made during the unprotection process. 
				ProtectedDocument.Unprotect(PDocument);

				// Protection is applied only if the document has none after that call. If some
				// protection remains, it is left in place and no error is raised.
				if(PDocument.ProtectionType == WdProtectionType.wdNoProtection)
				{
					log._logger.Debug("ReadOnlyOn: Protect document with password");
					// Sets comments-only protection with the password held in
					// ProtectedDocument.oPassword. This is the exact protection type ReadOnlyOff
					// looks for.
					PDocument.Protect2002(WdProtectionType.wdAllowOnlyComments, ref WordFactory.oMissing, ref ProtectedDocument.oPassword);
				}
			} 
			catch 
			{
				WordFactory.MyWord.ScreenUpdating = true;
				log._logger.Error("ReadOnlyOn - Unable to protect document");
				return;
			}

			try 
			{
				PDocument.Saved = true;

				Microsoft.Office.Interop.Word.Template template = (Microsoft.Office.Interop.Word.Template)PDocument.AttachedTemplate;
				template.Saved = true;
			}
			catch 
			{
				WordFactory.MyWord.ScreenUpdating = true;
				log._logger.Error("Unable to put template to saved");
				return;
			}
			WordFactory.MyWord.ScreenUpdating = true;
			log._logger.Debug("End ReadOnlyOn");
		}

		/// <summary>
		/// Looks up the "Read only" custom property by name and calls its Delete method through
		/// reflection. A missing property or a failed delete is logged and swallowed, so
		/// ReadOnlyOff carries on either way.
		/// </summary>
		private static void DeleteReadOnlyProperty (Microsoft.Office.Interop.Word.Document PDocument)
		{
			log._logger.Debug("Begin DeleteReadOnlyProperty");
			try
			{
				object properties = PDocument.CustomDocumentProperties;

				string sWhat = "Read only";

				Type propertiesType = properties.GetType();

				Object objProp = propertiesType.InvokeMember("Item",
					System.Reflection.BindingFlags.GetProperty,
					null,
					properties,
					new Object[] { sWhat });

				Type objPropType = objProp.GetType();

				Object objOrg = objPropType.InvokeMember("Delete",System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod,null,objProp,new object[]{}); 

			}
			catch
			{
				log._logger.Error("Unable to delete the read only property");
				return;
			}
			log._logger.Debug("End DeleteReadOnlyProperty");
		}
	}
}
