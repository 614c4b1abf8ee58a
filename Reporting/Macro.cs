/*
 * Automates the VBA side of Word documents: it checks whether a module exists, runs macros through
 * the shared Word application held by WordFactory, renames and swaps modules, copies missing
 * procedures between modules and removes project references. Each public method catches its own
 * failures, logs them and returns false rather than throwing, so callers must check the bool.
 * MoveModule builds on ModulePresent and RenameModule to replace a module in one document with the
 * copy from another. Insert_New_Hooks relies on HookContent both to list a module's procedures and
 * to pull out the text of one of them. Several methods call GC.Collect before returning, on
 * success and on failure alike.
 */
using System;
using Word = Microsoft.Office.Interop.Word;
using System.IO;
using Visio = Microsoft.Vbe.Interop;
using Quatenex.Dalmetro.Common.ReportingComponent;

namespace Reporting
{
	/// <summary>
	/// Class which centralises all the functions which are related to macros inside Word.
	/// </summary>
	internal class Macro
	{
		public Macro()
		{

		}

		/// <summary>
		/// Shared by all the static methods; it is built once from the log target and log level
		/// read from the ini file named in LoggingVariables.
		/// </summary>
		private static Logging log = Logging.GetInstance(LoggingVariables.GetLogTarget(LoggingVariables.IniFileName), LoggingVariables.GetLogLevel(LoggingVariables.IniFileName), typeof(Macro));
        
		/// <summary>
		/// Looks the module up in the VBA project of the document's attached template, not in the
		/// document's own project. Any failure gives false, whether the name is missing or access
		/// to the project is refused.
		/// </summary>
		public static bool ModulePresent(string sPModuleName, Word.Document PDocument)
		{
			try
			{
				Word.Template wTemplate = (Word.Template)PDocument.AttachedTemplate;
				log._logger.Debug("Attached templated: " + wTemplate.Name);
				Object sModuleName = sPModuleName;
				// Item throws when no component has this name, and that exception is what turns
				// into the false result.
				Visio.VBComponent module = wTemplate.VBProject.VBComponents.Item(sModuleName);
				log._logger.Debug("Module found: " + module.Name);
				GC.Collect();
				return true;
			}
			catch
			{
				GC.Collect();
				return false;
			}
    	}

		/// <summary>
		/// Executes a macro named sPMacroName.
		/// WARNING : A document must be opened.
		/// </summary>
		/// <param name="sPMacroName">The macro's name.</param>
		/// <returns>True if all is fine, false if an error occurred.</returns>
		public static bool ExecuteMacro(string sPMacroName)
		{
            //41307 handling application level Macro's
            try
			{
				// RunOld is tried first. Only if it throws is Run tried, and false is returned
				// only when both calls fail.
				log._logger.Debug("Executing macro " + sPMacroName);
			    //RunOld that Interop has to run macro as was before interop - It has support for Parameters.
			    //In Interop:Run--> Only for backword compatibility it has parameter support for backword compatibility(Previous version of Word)
			    WordFactory.MyWord.RunOld(sPMacroName);
			}
			catch
			{
				try
				{
                    // The one missing-value object is passed by reference in every optional
                    // argument slot of Run, so the macro receives no arguments.
                    object oTemp = WordFactory.oMissing;
					WordFactory.MyWord.Run(sPMacroName, ref oTemp, ref oTemp, ref oTemp, ref oTemp, ref oTemp, ref oTemp, ref oTemp, ref oTemp, ref oTemp, ref oTemp,
						ref oTemp, ref oTemp, ref oTemp, ref oTemp, ref oTemp, ref oTemp, ref oTemp, ref oTemp, ref oTemp,
						ref oTemp, ref oTemp, ref oTemp, ref oTemp, ref oTemp, ref oTemp, ref oTemp, ref oTemp, ref oTemp,ref oTemp,ref oTemp);
				}
				catch
				{
					log._logger.Debug("Unable to execute " + sPMacroName + " macro.");
                    return false;
				}
			}
			// Reached after either RunOld or the Run fallback returned without throwing.
			log._logger.Debug(sPMacroName + " executed successfully");
			return true;
		}


		/// <summary>
		/// Works on the document's own VBA project, whereas ModulePresent searches the attached
		/// template. Returns false if the name is not found, if the new name is rejected, or if
		/// access to the project is refused, which is the cause the log message suggests.
		/// </summary>
		public static bool RenameModule(Word.Document PDocument, string from, string to)
		{
			try
			{
				Visio.VBComponent moduleToRename = PDocument.VBProject.VBComponents.Item(from);
				moduleToRename.Name = to;
			    GC.Collect();
				return true;
			}
			catch
			{
                GC.Collect();
				log._logger.Debug("Unable to rename the module. Do you have check Word option 'Trust access to Visual Basic projects' (Word - Tools - Macro - Security) ?");
				return false;
			}
		}
    
		/// <summary>
		/// Replaces moduleName in targetDocument with the copy from sourceDocument. For "Hooks",
		/// the target's Hooks is renamed Hooks_old, the source's Hooks is exported to Hooks.bas in
		/// the source document's folder and imported into the target, and Hooks_old is exported
		/// beside the target document and then removed. Finally the target is saved and the temp
		/// file deleted. Renaming before the import frees the name for the imported module, and
		/// removing the old module afterwards avoids duplicate procedure names.
		/// </summary>
		public static bool MoveModule(Word.Document sourceDocument, Word.Document targetDocument, string moduleName)
		{
			// Stays null until the export path is known, so the catch block can tell whether there
			// may be a temp file to delete.
			string exportedFile = null;
			try
			{
				string oldModuleName = moduleName + "_old";

				log._logger.Debug("MoveModule --> 1. If old module is already present in target Document, this old module is deleted first");
				// A leftover module with the "_old" name would clash with the rename in step 2. If
				// ModulePresent reports one, it is removed from the target's project first.
				if (ModulePresent(oldModuleName, targetDocument))
				{
					Visio.VBComponent oldModule = targetDocument.VBProject.VBComponents.Item(oldModuleName);
					targetDocument.VBProject.VBComponents.Remove(oldModule);
					log._logger.Debug("Deleting Vb Module " + oldModuleName);
				}
				log._logger.Debug("MoveModule --> 2. Rename macro in the target document");
				// If the target has no module with this name, the rename fails and the method
				// stops before anything is exported or imported.
				if (!RenameModule(targetDocument, moduleName, oldModuleName))
				{
					GC.Collect();
					log._logger.Debug("MoveModule --> Return value = FALSE");
					return false;
				}
			
				log._logger.Debug("MoveModule --> 3. Export source module into file");
				Visio.VBComponent newModule = sourceDocument.VBProject.VBComponents.Item(moduleName);
				exportedFile = Path.Combine(sourceDocument.Path, moduleName + ".bas");
				newModule.Export(exportedFile);

				log._logger.Debug("MoveModule --> 4. Import source module into target document");
				// Import names the new component from the exported file's contents, so it arrives
				// under moduleName, the name freed by the rename in step 2.
				targetDocument.VBProject.VBComponents.Import(exportedFile);

				log._logger.Debug("MoveModule --> 5. Exporting old module from target document into file (target document location)");
				Visio.VBComponent targetOldModule = targetDocument.VBProject.VBComponents.Item(oldModuleName);
				string targetOldModulePath = Path.Combine(targetDocument.Path, oldModuleName + ".bas");
				// This export of the replaced code is not deleted by the method; only the source
				// module's temp file is removed in step 8.
				targetOldModule.Export(targetOldModulePath);

				log._logger.Debug("MoveModule --> 6. Deleting old module after import to avoid conflict in function name");
                //40999: script error 'name conflicts with existing module, class or project'
                targetDocument.VBProject.VBComponents.Item(oldModuleName);
                targetDocument.VBProject.VBComponents.Remove(targetOldModule);

				log._logger.Debug("MoveModule --> 7. Saving target Document (with new module. the old module is removed)");
				targetDocument.Save();

				log._logger.Debug("MoveModule --> 8. Deleting Temp module file");
				File.Delete(exportedFile);

                log._logger.Debug("MoveModule --> 9. Check if the new module is present in the target Document");
				// The result comes from this final lookup, so the method can still return false
				// after every earlier step has succeeded.
				bool result = ModulePresent(moduleName, targetDocument);

                log._logger.Debug("MoveModule --> Return value = " + result.ToString());
                GC.Collect();
				return result;
			}
			catch
			{
                // Deletes the temp file on a best-effort basis and ignores any error, so the
                // method still returns false. Changes already made to the target's project, such
                // as the rename, are left in place.
                if (exportedFile != null)
                {
                    try { File.Delete(exportedFile); } catch { }
                }
                GC.Collect();
                log._logger.Debug("MoveModule --> Return value = FALSE");
                return false;
			}
		}

		/// <summary>
		/// Passes oParam1 as Run's first argument and the missing value in all the other slots.
		/// Unlike ExecuteMacro, it makes no RunOld attempt first.
		/// </summary>
		public static bool ExecuteMacroWithParameter(string sPMacroName, object oParam1)
		{
			object oMissing = WordFactory.oMissing;
			try
			{
				log._logger.Debug("Executing macro " + sPMacroName + " with parameter " + oParam1.ToString());
				WordFactory.MyWord.Run(sPMacroName, ref oParam1, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
					ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing);
				log._logger.Debug(sPMacroName + " executed successfully (Parameter: " + oParam1.ToString() + ")");
				return true;
			}
			catch (Exception ex)
			{
				log._logger.Debug("Unable to execute " + sPMacroName + " macro (Parameter: " + oParam1.ToString() + "). " + ex.Message+ex.StackTrace);
				return false;
			}
		}

		/// <summary>
		/// With bPRemoveAllBrokenRef set, removes every broken reference. Otherwise it removes
		/// references whose name contains the text, compared without regard to case.
		/// </summary>
		public static bool Remove_Broken_References(Word.Document PDocument, string sPReferenceToRemove, bool bPRemoveAllBrokenRef)
		{
			try
			{
				Visio.References loReferences = PDocument.VBProject.References; 
				foreach (Visio.Reference loReference in loReferences)
				{
					// When bPRemoveAllBrokenRef is true, sPReferenceToRemove is ignored. When it
					// is false and the text is null, nothing is removed. For example, the text
					// "office" removes a reference named "Office".
					if (bPRemoveAllBrokenRef)
					{
						if (loReference.IsBroken)
						{
							loReferences.Remove(loReference);
						}
					}
					else
					{
						if (sPReferenceToRemove != null)
						{
							if (loReference.Name.ToUpper().IndexOf(sPReferenceToRemove.ToUpper()) >= 0)
							{
								loReferences.Remove(loReference);
							}
						}
					}
				}
				GC.Collect();
				return true;
			}
			catch (Exception ex)
			{
                GC.Collect();
				log._logger.Debug("Unable to remove broken references. Do you have check Word option 'Trust access to Visual Basic projects' (Word - Tools - Macro - Security) ?");
                log._logger.Debug(ex.Message+" "+ex.Source+" "+ex.StackTrace);
				return false;
			}
		}


		/// <summary>
		/// Gets the source module's procedure names as a comma-separated list from HookContent with
		/// an empty name. For each name the target module (which has the same module name) lacks,
		/// it appends the source procedure's text. A procedure already in the target is left as it
		/// is, even if its body differs. If either module is missing, the method throws inside the
		/// try, logs at Fatal level and returns false.
		/// </summary>
		public static bool Insert_New_Hooks(Word.Document sourceDocument, Word.Document targetDocument, string moduleName) 
		{
			try
			{
				Visio.VBComponent sourceModule = sourceDocument.VBProject.VBComponents.Item(moduleName);
				Visio.VBComponent targetModule = targetDocument.VBProject.VBComponents.Item(moduleName);
				string [] t_Hooks = HookContent(sourceModule, "").Split(',');
				for (int iHook = 0; iHook < t_Hooks.Length; iHook++)
				{
					// Empty entries are skipped. A null result from HookContent means the target
					// has no procedure with that name.
					if (t_Hooks[iHook] != "" && HookContent(targetModule, t_Hooks[iHook]) == null)
					{
						string sLines = HookContent(sourceModule, t_Hooks[iHook]);
						targetModule.CodeModule.AddFromString(sLines);
						log._logger.Debug("Importing hook: " + t_Hooks[iHook]);
					}
				}
			    GC.Collect();
				log._logger.Debug("Import successfull");
				return true;
			}
			catch (Exception ex)
			{
				GC.Collect();
                log._logger.Fatal("Error when importing new hooks." + ex.Message+ex.StackTrace);
				return false;
			}
		}
		
		private static string HookContent(Visio.VBComponent PModule, string PHookName) 
		{
			int iStart = 0;
			int iEnd = 0;
			string sTmp = "";
			bool bFound = false;
			string sFuncName = "";
			int iFirstLine = 0;
			int iLastLine = 0;
			int iCount = 0;

			//Get macro's declaration information
			iStart = PModule.CodeModule.CountOfDeclarationLines;
			iEnd = PModule.CodeModule.CountOfLines;

			//Get the name of the first current subroutine
			Visio.vbext_ProcKind i_ProcKind;
			// The first procedure is seeded here, so the list returned for an empty name always
			// begins with this name.
			sFuncName = PModule.CodeModule.get_ProcOfLine(iStart + 1, out i_ProcKind);
			iFirstLine = iStart + 1;
			sTmp = sFuncName;
			
			//Search for functions number in the module
			for (int iLine = iStart + 1; iLine <= iEnd; iLine++)
			{
				//This test is used to catch name of the new procedure
				if (sFuncName != PModule.CodeModule.get_ProcOfLine(iLine, out i_ProcKind))
				{
					// The current line is the last line of the current sub
					iLastLine = iLine - 1;
					// When a hook is requested and the procedure that just ended is that hook, the
					// loop stops. iFirstLine and iLastLine then still bound it. For "A" in the
					// example, they are 4 and 8.
					if (PHookName != "")
					{
						if (sFuncName == PHookName)
						{
							bFound = true;
							break;
						}
					}
					// Catched the new function's name
					iCount++;
					sFuncName = PModule.CodeModule.get_ProcOfLine(iLine, out i_ProcKind);
					iFirstLine = iLine;
					iLastLine = 0;
					sTmp = sTmp + "," + sFuncName;
				}
				// The last procedure never meets a name change, so it is closed at the module's
				// last line here.
				if (iLine == iEnd)
				{
					//the current line is the last of the file. Force iLastLine=last line of the file to copy the last procedure
					iLastLine = iEnd;
					if (PHookName != "")
					{
						if (sFuncName == PHookName)
						{
							bFound = true;
						}
					}
				}
			}

			if (PHookName != "")
			{
				// get_Lines takes a start line and a count. In the "B" example the count is 12 - 9
				// + 1 = 4.
				if (bFound)
				{
					// If the procedure is found, then return the source code lines of the procedure (Package name and comment are not returned)
					return PModule.CodeModule.get_Lines(iFirstLine, iLastLine-iFirstLine+1); 
				}
				else
				{
					return null;
				}
			}
			else
			{
				return sTmp;
			}
		}
	}
}
