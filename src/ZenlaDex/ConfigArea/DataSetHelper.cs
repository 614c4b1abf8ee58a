/*
 * Builds and merges the typed RoleData and UserData DataSets used by the configuration area.
 * ExtractRoleDataBranch copies one role, its chain of ancestors and its own permissions into a
 * fresh RoleData. GetRoleDataChanges collects pending changes and pulls in the unchanged profile
 * and link rows that changed rows refer to, so the change set can be read on its own.
 * MergeProfileData and MergeUserData fold data from another copy into an existing one, matching
 * rows by Guid and giving new rows IDs one above the current maximum. All row lookups go through
 * filter expressions, with EscapeString quoting the values.
 */
using System;
using System.Text;
using System.Data;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using ZenlaDex.User.Data;
using ZenlaDex.Framework;
using ZenlaDex;
using log4net;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Helper class for manipulating DataSets.
	/// </summary>
	public static class DataSetHelper
	{
		/// <summary>
		/// Extract the given role and all of it's ancestors from the roledata, copy 
		/// them to a new roledata and return the roledata.
		/// </summary>
		public static RoleData ExtractRoleDataBranch(int roleID, RoleData roleData)
		{
			// The stack reverses the parent walk: the role is pushed first and the topmost
			// ancestor last.
			RoleData result = new RoleData();
			Stack roleStack = new Stack();

			// Follow the parent of this role and all of it's parents in a stack
			RoleData.RoleRow row = roleData.Role.FindByID(roleID);
			roleStack.Push(row);

			// Climbs parent IDs until a role with no parent is reached, so the stack ends up
			// holding the whole chain up to the root.
			while (!row.IsParentIDNull())
			{
				row = roleData.Role.FindByID(row.ParentID);
				roleStack.Push(row);
			}

			// Get the stack contents
			IEnumerator enu = roleStack.GetEnumerator();

			// Iterate the stack from the top, ie. the topmost ancestor first, and
			// add the info in the rows to the result roledata.
			while (enu.MoveNext())
			{
				try
				{
					// A Stack enumerates from its top, so ancestors are added before their
					// descendants; for a chain root, mid, leaf the rows are added in that order.
					row = (RoleData.RoleRow)enu.Current;
					RoleData.RoleRow newRow = result.Role.NewRoleRow();

					if (!row.IsDataSrcNameNull())
					{
						newRow.DataSrcName = row.DataSrcName;
					}

					newRow.ID = row.ID;
					newRow.IsEnterprise = row.IsEnterprise;
					newRow.IsPreferenceConfigured = row.IsPreferenceConfigured;

					if (!row.IsNameNull())
					{
						newRow.Name = row.Name;
					}

					if (!row.IsParentNull())
					{
						newRow.Parent = row.Parent;
					}

					if (!row.IsParentIDNull())
					{
						newRow.ParentID = row.ParentID;
					}

					if (!row.IsGuidNull())
					{
						newRow.Guid = row.Guid;
					}

					// If this add throws, only the stack trace is printed and this role is left
					// out while the loop goes on with the next one.
					result.Role.AddRoleRow(newRow);
				}
				catch (Exception ex)
				{
					Console.WriteLine(ex.StackTrace);
				}
			}

			// Get the permissions
			RoleData.PermissionRow[] rows = roleData.Permission.Select("RoleID = " + roleID) as RoleData.PermissionRow[];

			// Only the permissions of the requested role are copied, not those of its ancestors.
			if (rows != null)
			{
				foreach (RoleData.PermissionRow row2 in rows)
				{
					RoleData.PermissionRow newRow = result.Permission.NewPermissionRow();

					newRow.DataSrcName = row2.DataSrcName;

					if (!row2.IsNameNull())
					{
						newRow.Name = row2.Name;
					}

					if (!row2.IsGuidNull())
					{
						newRow.Guid = row2.Guid;
					}

					newRow.RoleID = row2.RoleID;

					try
					{
						result.Permission.AddPermissionRow(newRow);
					}
					catch (Exception ex)
					{
						Console.WriteLine(ex.StackTrace);
					}
				}
			}

			// Marks every copied row Unchanged, so the branch carries no pending changes.
			result.AcceptChanges();

			return result;
		}



		private static void CopyProfileRows(bool doRoleUser, int id, ref RoleData roleData, ref RoleData changes)
		{
			// The profile is copied only if the change set does not already hold a row with this
			// ID, so repeated calls for the same profile add it once.
			DataRow[] userProfileRows = changes.UserProfile.Select("ID =" + id);

			if (userProfileRows.Length < 1)
			{
				DataRow[] rows = roleData.UserProfile.Select("ID =" + id);

				foreach (DataRow tempRow in rows)
				{
					RoleData.UserProfileRow row = tempRow as RoleData.UserProfileRow;

					RoleData.UserProfileRow newRow = changes.UserProfile.NewUserProfileRow();
					CopyProfileRow(ref row, ref newRow, true);
					changes.UserProfile.AddUserProfileRow(newRow);
					// Accepting the copied row leaves it Unchanged, so it travels as context
					// rather than as a change of its own.
					newRow.AcceptChanges();
 
					if (doRoleUser)
					{
						// With doRoleUser set, every link row for this profile is copied too, each
						// likewise accepted.
						DataRow[] rows2 = roleData.RoleUserProfile.Select("UserProfileID =" + id);

						foreach (DataRow tempRow2 in rows2)
						{
							RoleData.RoleUserProfileRow row2 = tempRow2 as RoleData.RoleUserProfileRow;

							RoleData.RoleUserProfileRow newRow2 = changes.RoleUserProfile.NewRoleUserProfileRow();
							CopyRoleUserProfileRow(ref row2, ref newRow2);
							changes.RoleUserProfile.AddRoleUserProfileRow(newRow2);
							newRow2.AcceptChanges();
						}
					}
				}
			}
		}



		private static void CopyProfileRow(
			ref RoleData.UserProfileRow srcRow,
			ref RoleData.UserProfileRow destRow,
			bool copyId)
		{
			if (!srcRow.IsDataSrcNameNull())
			{
				destRow.DataSrcName = srcRow.DataSrcName;
			}

			if (!srcRow.IsDisabledNull())
			{
				destRow.Disabled = srcRow.Disabled;
			}

			if (!srcRow.IsGuidNull())
			{
				destRow.Guid = srcRow.Guid;
			}

			// Merging passes false here, because the destination assigns its own ID from NextId.
			if (copyId)
			{
				destRow.ID = srcRow.ID;
			}

			destRow.IsPreferenceConfigured = srcRow.IsPreferenceConfigured;

			if (!srcRow.IsNameNull())
			{
				destRow.Name = srcRow.Name;
			}
		}



		private static void CopyRoleUserProfileRow(
			ref RoleData.RoleUserProfileRow srcRow,
			ref RoleData.RoleUserProfileRow destRow)
		{
			destRow.IsDefault = srcRow.IsDefault;
			destRow.RoleID = srcRow.RoleID;
			destRow.UserProfileID = srcRow.UserProfileID;
		}



		public static RoleData GetRoleDataChanges(RoleData roleData) 
		{			
			// Constraints are relaxed while related rows are added to the change set and are
			// restored before returning; returns null when nothing changed.
			roleData.EnforceConstraints = false;
			RoleData changes = roleData.GetChanges() as RoleData;

			if (changes != null)
			{
				// Merges every role into the change set, so the links in it can refer to roles
				// that did not change themselves.
				changes.Merge(roleData.Role); 

				if (changes.RoleUserProfile.Count > 0)
				{
					foreach (RoleData.RoleUserProfileRow row in changes.RoleUserProfile)
					{
						bool isDeleted = false;
					
						if (row.RowState == DataRowState.Deleted ||
							row.RowState == DataRowState.Detached)
						{
							isDeleted = true;
							// A deleted row's current values cannot be read, so the deletion is
							// undone long enough to read UserProfileID and then redone below.
							row.RejectChanges(); 
						}

                        // Copy the given Profile row to the 'changes' dataset.
						CopyProfileRows(false, row.UserProfileID, ref roleData, ref changes);
						
                        if (isDeleted)
						{
							row.Delete();
						}				
					}			
				}

				if (changes.User.Count > 0)
				{
					foreach (RoleData.UserRow row in changes.User)
					{
						bool isDeleted = false;
					
						if (row.RowState == DataRowState.Deleted ||
							row.RowState == DataRowState.Detached)
						{
							isDeleted = true;
							row.RejectChanges(); 
						}

						// For a user, the profile is copied together with all its role links.
						CopyProfileRows(true, row.ProfileId, ref roleData, ref changes);
							
						if (isDeleted)
						{
							row.Delete();
						}				
					}			
				}
			}

			roleData.EnforceConstraints = true;

			return changes;
		}


		public static string ExtractErrorMessages(DataSet dataSet)
		{
			StringBuilder sb = new StringBuilder();
			
			if (dataSet.HasErrors)
			{
				foreach (DataTable table in dataSet.Tables)
				{
					if (table.HasErrors)
					{
						foreach (DataRow row in table.Rows)
						{
							if (row.HasErrors)
							{
								// Each row error ends with CRLF; the result is an empty string
								// when the set has no errors.
								sb.Append(row.RowError).Append("\r\n");
							}
						}
					}
				}
			}


			return sb.ToString();
		}


		/// <summary>
		/// Escapes a string image using single quotes for usage in the 
		/// filter expressions with argument, to cover case when LR return 
		/// strings containing essential single quotes.
		/// </summary>
		/// <param name="text">String to be converted to an escaped image.</param>
		/// <returns>Returns the string converted to a proper escaped image.</returns>
		public static string EscapeString(string text)
		{
			// Doubles each single quote so the value can sit inside a quoted filter literal, for
			// example it's becomes it''s; null is returned unchanged.
			return (text == null || text.IndexOf('\'') == -1) ? text : text.Replace("'", "''");
		}

		private static readonly ILog log = LogManager.GetLogger(typeof(DataSetHelper));

		/// <summary>
		/// Creates a collection of profile rows from the originalRoleData that match profiles by Guid in the newRoleData.
		/// If no profiles are located in the collection we have provided then they have been deleted from the server.
		/// </summary>
		public static List<DataRow> LookupProfileRows(RoleData originalRoleData, RoleData newRoleData)
		{
		    List<DataRow> matchingProfiles = new List<DataRow>();
		    
            foreach (RoleData.UserProfileRow localProfileRow in newRoleData.UserProfile)
			{
				if (!localProfileRow.IsGuidNull())
				{
					// FindByGuid returns a row only when exactly one matches, so profiles with no
					// Guid, no match or duplicate Guids are left out.
					DataRow foundProfileRow = FindByGuid(originalRoleData.UserProfile, localProfileRow.Guid);
					if (foundProfileRow != null)
					{
						matchingProfiles.Add(foundProfileRow);
					}
				}
			}
			return matchingProfiles;
		}

		public static void MergeProfileData(RoleData originalRoleData, RoleData newRoleData)
		{
			foreach (RoleData.RoleUserProfileRow row in newRoleData.RoleUserProfile)
			{
				// Finds the profile that this link points to within the incoming data, by its ID.
				RoleData.UserProfileRow found = (newRoleData.UserProfile.Select("ID=" + row.UserProfileID))[0] as RoleData.UserProfileRow;

                if (found != null)
				{
					// Copy any changes into our original dataset
					int profileId = FillProfile(originalRoleData, newRoleData, found);

					// Construct our guid based relationship between the role user and the profile
					RoleData.RoleRow newRow = FindByID(newRoleData.Role, row.RoleID) as RoleData.RoleRow;
					
					if (newRow == null)
					{
						log.WarnFormat("MergeProfileData: could not find the corresponding role {0} for the given profile: {1}", 
							row.RoleID, row.UserProfileID);
						continue;
					}

					RoleData.RoleRow oldRow = FindByGuid(originalRoleData.Role, newRow.Guid) as RoleData.RoleRow;

					if (oldRow == null)
					{
						log.WarnFormat("MergeProfileData: could not find the role in our current list of roles: {0}", newRow.Guid);
						continue;
					}

					DataRow[] existingRows = originalRoleData.RoleUserProfile.Select(
						String.Format("RoleID={0} And UserProfileID={1}", oldRow.ID, profileId));

					// Adds the link only when the original has no row for this role and profile
					// pair, so repeated merges do not duplicate it.
					if (existingRows.Count() == 0)
					{
						originalRoleData.RoleUserProfile.AddRoleUserProfileRow(oldRow.ID, profileId, row.IsDefault);
					}

					originalRoleData.RoleUserProfile.AcceptChanges();
				}
			}
		}


		public static void MergeUserData(UserData originalData, UserData newData)
		{
			foreach (UserData.UserRow newRow in newData.User)
			{
				// Find existing
				UserData.UserRow old = FindByAttribute(originalData.User, "GUID", newRow.GUID) as UserData.UserRow;
				// Users are matched by GUID; if none or more than one matches, a new row is
				// created.
				bool isNew = (old == null);

				if (isNew)
				{
					old = originalData.User.NewUserRow();
					old.GUID = newRow.GUID;
				}

				// Every column is copied including nulls, so a null in the incoming row clears the
				// existing value.
				if (newRow.IsAddressNull())
					old.SetAddressNull();
				else
					old.Address = newRow.Address;

				if (newRow.IsCompanyNull())
					old.SetCompanyNull();
				else
					old.Company = newRow.Company;

				if (newRow.IsDataSrcNameNull())
					old.SetDataSrcNameNull();
				else
					old.DataSrcName = newRow.DataSrcName;

				if (newRow.IsDisabledNull())
					old.SetDisabledNull();
				else
					old.Disabled = newRow.Disabled;

				if (newRow.IsEmailNull())
					old.SetEmailNull();
				else
					old.Email = newRow.Email;

				if (newRow.IsLoginNameNull())
					old.SetLoginNameNull();
				else
					old.LoginName = newRow.LoginName;

				if (newRow.IsNameNull())
					old.SetNameNull();
				else
					old.Name = newRow.Name;

				if (newRow.IsPasswordNull())
					old.SetPasswordNull();
				else
					old.Password = newRow.Password;

				if (newRow.IsPhoneNull())
					old.SetPhoneNull();
				else
					old.Phone = newRow.Phone;

				if (newRow.IsSidNull())
					old.SetSidNull();
				else
					old.Sid = newRow.Sid;

				if (isNew)
				{
					// The ID is taken before the row is added, as one above the current highest
					// User ID.
					old.ID = NextId(originalData, "User");
					originalData.User.AddUserRow(old);
				}

				originalData.User.AcceptChanges();
			}
		}

		private static int FillProfile(RoleData originalRoleData, 
			RoleData newRoleData, RoleData.UserProfileRow profile)
		{
			// Profiles are matched by Guid; the ID is not copied because IDs are local to each
			// set.
			RoleData.UserProfileRow found = FindByGuid(originalRoleData.UserProfile, profile.Guid) as RoleData.UserProfileRow;

			bool isNew = (found == null);
			
            if (isNew)
			{
				found = originalRoleData.UserProfile.NewUserProfileRow();
			}

			CopyProfileRow(ref profile, ref found, false);

			if (isNew)
			{
				found.ID = NextId(originalRoleData, "UserProfile");

				originalRoleData.UserProfile.AddUserProfileRow(found);

				// Safe place to start users for this profile
				int id = NextId(originalRoleData, "User");

				// Users are carried over only for a profile that is new on the original side, and
				// they are linked to its new ID.
				foreach (DataRow row in newRoleData.User.Select("ProfileId=" + profile.ID))
				{
					RoleData.UserRow user = (RoleData.UserRow) row;

					FillUser(originalRoleData, user, id++, found.ID);
				}
			}

			originalRoleData.UserProfile.AcceptChanges();

			return found.ID;
		}

		private static void FillUser(RoleData originalRoleData, RoleData.UserRow user, int id, int profileId)
		{
			// Always adds a new user row; no check is made for an existing user with the same
			// Guid.
			RoleData.UserRow found = originalRoleData.User.NewUserRow();
			found.ID = id;
			if (user.IsDataSrcNameNull())
				found.SetDataSrcNameNull();
			else
			found.DataSrcName = user.DataSrcName;

			if (user.IsDomainNameNull())
				found.SetDomainNameNull();
			else
			found.DomainName = user.DomainName;

			found.Guid = user.Guid;
			found.Name = user.Name;
			found.ProfileId = profileId;
			found.Type = user.Type;

			originalRoleData.User.AddUserRow(found);

			originalRoleData.User.AcceptChanges();
		}

		private static int NextId(DataSet originalRoleData, string tableName)
		{
			DataTable table = originalRoleData.Tables[tableName];
			// Sorts all rows by ID descending so the first row holds the maximum: IDs 3 and 5 give
			// 6, and an empty table gives 0.
			DataRow[] result = table.Select("", "ID DESC");
			if (result.Count() <= 0)
			{
				return 0;
			}

			return 1 + (int)result[0]["ID"];
		}

		public static DataRow FindByID(DataTable table, int id)
		{
			// The ID is turned into a string and compared as a quoted literal in the filter, for
			// example ID='12'.
			return FindByAttribute(table, "ID", id.ToString());
		}

		private static DataRow FindByGuid(DataTable table, string guid)
		{
			return FindByAttribute(table, "Guid", guid);
		}

		private static DataRow FindByAttribute(DataTable table, string name, string value)
		{
			DataRow[] rows = table.Select(String.Format("{0}='{1}'", name, EscapeString(value)));
			// Zero matches and more than one match both give null.
			if (rows.Length != 1)
			{
				return null;
			}

			return rows[0];
		}
	}
}
