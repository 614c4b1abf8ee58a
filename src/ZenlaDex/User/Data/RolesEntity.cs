using System;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using ZenlaDex.Xml.Serialization;  
  
namespace ZenlaDex.User.Data
{
  /// <summary>
  /// Role data held in a RoleData DataSet; the static helpers edit its Group, User, UserProfile and
  /// RoleUserProfile tables.
  /// </summary>
  public class RolesEntity : ZenlaDex.Data.DataSetEntityBase
  {
    public RolesEntity()
      : base()
    {
    } // RolesEntity

    public static string DefaultDomain
    {
      get
      {
	      string domain = ConfigurationManager.AppSettings["DefaultDomain"];

	      // A missing or empty "DefaultDomain" app setting falls back to "local".
	      if (domain == null || domain.Length <= 0)
	      {
		      domain = "local";
	      }

	      return domain;
      } // get
    } // DefaultDomain

    public RoleData Roles
    {
      get { return (RoleData) PrimaryDataSet; }
    } // Roles

    public int Count
    {
      get
      {
	      if (Roles == null) 
	      {
		      return 0;
	      }
	      else 
	      {
		      return Roles.Role.Count;
	      }
      } // get
    } // Count

    /// <summary>
    /// Returns an empty list when there are no roles, and otherwise the DataSrcName of each role
    /// row.
    /// </summary>
    public UniqueStringList RoleDns
    {
      get
      {
        if (Count == 0)
        {
          return new UniqueStringList();
        } // if
        else
        {
          UniqueStringList answer = new UniqueStringList (Count);
          foreach (RoleData.RoleRow role in Roles.Role.Rows)
          {
            answer.Add(role.DataSrcName);
          } // foreach
          return answer;
        } // else
      } // get
    } // RoleDns

    /// <summary>
    /// Throws if Roles is null, although Count allows for that case.
    /// </summary>
    public override void Clear()
    {
	    Roles.Clear();
    } // Clear

    #region Component Designer generated code
    private void InitializeComponent()
    {
    } // InitializeComponent  
    #endregion

    public static void AddMapping(RolesEntity entity, int roleId, string location, string domainName)
    {
      // The default is applied before the key lookup, so an empty domain and the default domain
      // map to the same row.
      if (domainName == null || domainName.Length <= 0)
      {
	      domainName = RolesEntity.DefaultDomain;
      }

      // IS THIS MAPPING NOT EXIST ???
      if (!entity.Roles.Group.Rows.Contains(new object[] {location, roleId, domainName }))
      {
	      // ADD THE ROW
        RoleData.GroupRow group = entity.Roles.Group.NewGroupRow();
        group.DataSrcName = location;
        group.RoleID = roleId;
        group.DomainName = domainName;
        entity.Roles.Group.AddGroupRow(group);
      } // if
    } // AddMapping

    public static void DeleteMapping(RolesEntity entity, int roleId, string location, string domainName)
    {
      // As in AddMapping, an empty domain is replaced by the default before the key lookup.
      if (domainName == null || domainName.Length <= 0)
      {
	      domainName = RolesEntity.DefaultDomain;
      }
      DataRow row = entity.Roles.Group.Rows.Find(new object[] {location, roleId, domainName });
      if (row != null) 
      {
	      row.Delete();
      } // if
    } // DeleteMapping

    /// <summary>
    /// Adds users selected in the User Browser to the endopint
    /// role (should be the only selected role).
    /// Creates a RoleUserProfile entry for each new user row.
    /// </summary>
    public static void AddUsersToRole(RolesEntity rolesEntity, UserEntity userEntity, string domain, bool IsDefault)
    {
      // Every user row gets the same domain; an empty domain falls back to DefaultDomain.
      if (domain == null || domain.Length <= 0)
      {
	      domain = RolesEntity.DefaultDomain;
      }

      // Only one role should be selected in the role tree
      RoleData.RoleRow role= (RoleData.RoleRow)rolesEntity.Roles.Role.Rows[0];
      foreach (UserData.UserRow user in userEntity.UserData.User.Rows)
      {
        if (!user.DataSrcName.Equals (string.Empty))
        {
          // The filter is set on the shared DefaultView, so it stays in place after this method
          // returns.
          rolesEntity.Roles.User.DefaultView.RowFilter = "DataSrcName=" + ZenlaDex.Data.Common.DbHelper.FormatFilterString(user.DataSrcName);
          int profileId = 0;
          if (rolesEntity.Roles.User.DefaultView.Count > 0)
          {
            // Get the profile id from the existing user row
            profileId = (int) rolesEntity.Roles.User.DefaultView[0]["ProfileId"];          
          }
          else
          {
	          // Create a new user profile row for the user and get the profile id
	          RoleData.UserProfileRow profile = rolesEntity.Roles.UserProfile.AddUserProfileRow(user.Name, "", "", false, false);
	          if (profile != null) 
	          {
		          profileId = profile.ID;
	          }
	          string dataSrcName = user.DataSrcName;
	          // Rows with an empty DataSrcName were already skipped above, so this Sid fallback is
	          // never reached.
	          if (dataSrcName == null || dataSrcName.Length <= 0)
	          {
		          if (!user.IsSidNull() && user.Sid.Length > 0)
		          {
			          dataSrcName = user.Sid;
		          }
		          else
		          {
			          dataSrcName = string.Empty;
		          }
	          }
            //Add a new user row
	          RoleData.UserRow newUserRow = rolesEntity.Roles.User.NewUserRow();
	          newUserRow.DomainName = domain;
	          newUserRow.DataSrcName = dataSrcName;
            newUserRow.ProfileId = profileId;
            newUserRow.Name = user.Name;          

            rolesEntity.Roles.User.AddUserRow(newUserRow);
          }
          // Check for a duplicate link between role and user profile before trying to add one
          object[] rowPK = new object[] { role.ID, profileId };
          if (!rolesEntity.Roles.RoleUserProfile.Rows.Contains(rowPK))
          {
            // Add a new role user profile row
            rolesEntity.Roles.RoleUserProfile.AddRoleUserProfileRow(role.ID, profileId, IsDefault);
          }            
        }
      }
    }

    public static void AddUserToRole(
      RoleData roleData,
      string roleDn, 
      string domain, 
      string userDn,
      string userDisplayName,
      bool isDefault) 
    {
      // Overload with no SID, so the user row is keyed by the DN.
      AddUserToRole(roleData, roleDn, domain, userDn, userDisplayName, string.Empty, isDefault, false);
    } // AddUserToRole

    public static void AddUserToRole(
      RoleData roleData,
      string roleDn, 
      string domain, 
      string userDn,
      string userDisplayName,
      string userSid,
      bool isDefault) 
    {
      AddUserToRole(roleData, roleDn, domain, userDn, userDisplayName, userSid, isDefault, false);
    } // AddUserToRole

    public static void AddUserToRole(
      RoleData roleData,
      string roleDn, 
      string domain,
      string userDn,
      string userDisplayName,
      string userSid,
      bool isDefault,
      bool isDisabled) 
    {
      if (domain == null || domain.Length <= 0)
      {
	      domain = RolesEntity.DefaultDomain;
      }

      // When no display name is given, the value of the DN's first RDN is used, with escaped
      // commas unescaped. For example, "CN=Doe\, Jane,OU=x" gives "Doe, Jane".
      if (userDisplayName == null || userDisplayName == string.Empty) 
      {
	      // GET THE USER'S DISPLAY NAME FROM THE DN
	      if (DirectoryServices.DN.IsValidDn(userDn)) 
	      {
		      DirectoryServices.DN dn = new DirectoryServices.DN(userDn);
		      userDisplayName = dn.CurrentRdn.Value;
		      userDisplayName = userDisplayName.Replace("\\,", ",");
	      } // if
      } // if
      // CHECK FOR THE ROLE
	    DataRow [] foundRows = roleData.Role.Select("DataSrcName=" + ZenlaDex.Data.Common.DbHelper.FormatFilterString(roleDn));
      // Does nothing unless exactly one role matches roleDn.
      if (foundRows == null || foundRows.Length != 1)
      {
        return;
      }

      // The SID takes precedence over the DN as the user's DataSrcName, so one user added by DN
      // and again by SID ends up with two user rows.
      string userPrimaryKey = userSid != null && userSid != String.Empty ? userSid : userDn;
      roleData.User.DefaultView.RowFilter = "DataSrcName=" + ZenlaDex.Data.Common.DbHelper.FormatFilterString(userPrimaryKey);

      int profileId = 0;		
      // An existing user row reuses its profile; otherwise a new profile is made, and isDisabled
      // is applied only then.
      if (roleData.User.DefaultView.Count > 0) 
      {
	      // get the profile id from the existing user row
	      profileId = (int) roleData.User.DefaultView[0]["ProfileId"];
      } 
      else 
      {
	      // create a new user profile row for the user and get the profile id
        RoleData.UserProfileRow profile = roleData.UserProfile.AddUserProfileRow (userDisplayName, "", "", false, isDisabled);
	      // If no profile row comes back, profileId stays 0 and the user and link rows point to
	      // profile 0.
	      if (profile != null) 
	      {
		      profileId = profile.ID;
	      }
	      //and a new user row
	      RoleData.UserRow newUserRow = roleData.User.NewUserRow();
	      newUserRow.DataSrcName = userPrimaryKey;
	      newUserRow.DomainName = domain;
	      newUserRow.Name = userDisplayName;
	      newUserRow.ProfileId = profileId;

	      roleData.User.AddUserRow(newUserRow);
      } // else

      // check for a duplicate link between role and user profile before trying to add one
      object[] rowPK = new object[] { ((RoleData.RoleRow)foundRows[0]).ID, profileId };
      if (!roleData.RoleUserProfile.Rows.Contains(rowPK))
      {
	      // add a new role user profile row
	      roleData.RoleUserProfile.AddRoleUserProfileRow(((RoleData.RoleRow)foundRows[0]).ID, profileId, isDefault);
      } // if
    } // AddUserToRole

    /// <summary>
    /// Removes user from role.
    /// </summary>
    public static void DeleteUserFromRole(
      RoleData roleData, 
      string roleDn, 
      string userDn) 
    {
      // Only the user row is looked up by userDn, so a user stored under its SID is not found by
      // DN.
      if (userDn.Equals(string.Empty))
      {
        return;
      }

      //find role
      DataRow [] foundRows = roleData.Role.Select("DataSrcName=" + ZenlaDex.Data.Common.DbHelper.FormatFilterString(roleDn));
      if (foundRows == null || foundRows.Length != 1)
      {
	      return;
      }

      //find user
      roleData.User.DefaultView.RowFilter = "DataSrcName=" + ZenlaDex.Data.Common.DbHelper.FormatFilterString(userDn);
      if (roleData.User.DefaultView.Count == 0)
      {
	      return;
      }

      DataRowView foundUserRow = null;

      if (roleData.User.DefaultView.Count > 0)
      {
        foundUserRow = roleData.User.DefaultView[0];
      }

      if (foundUserRow != null)
      {
        int userProfileId = (int)foundUserRow["ProfileId"];

        // Remove the existing relation
        //find the ruser row
        object [] rowPK = new object[] { ((RoleData.RoleRow)foundRows[0]).ID, userProfileId };
        DataRow roleUserProfileRow = roleData.RoleUserProfile.Rows.Find(rowPK);

        if (roleUserProfileRow != null)
        {
          roleUserProfileRow.Delete();
        }
      }
    }

    public static void DeleteUsersFromRole(
      RolesEntity rolesEntity,
      UserEntity userEntity) 
    {
      // handling this role and each user
      RoleData.RoleRow role= (RoleData.RoleRow)rolesEntity.Roles.Role.Rows[0];
      foreach (UserData.UserRow user in userEntity.UserData.User.Rows)
      {
        // Users with an empty DataSrcName, or not found in role data, are skipped.
        if (user.DataSrcName.Equals(string.Empty))
        {
	        continue;
        }

        //Get the profile Id
        rolesEntity.Roles.User.DefaultView.RowFilter = "DataSrcName=" + ZenlaDex.Data.Common.DbHelper.FormatFilterString(user.DataSrcName);
        if (rolesEntity.Roles.User.DefaultView.Count == 0)
        {
	        continue;
        }

        DataRowView foundUserRow = null;
        if (rolesEntity.Roles.User.DefaultView.Count > 0)
        {
	        foundUserRow = rolesEntity.Roles.User.DefaultView[0];
        }

        if (foundUserRow != null)
        {
          int userProfileId = (int) foundUserRow["ProfileId"];

          //find the ruser row
          object [] rowPK = new object[] {role.ID, userProfileId};
          DataRow roleUserProfileRow = rolesEntity.Roles.RoleUserProfile.Rows.Find(rowPK);

          if (roleUserProfileRow != null)
          {
            roleUserProfileRow.Delete();
          }
        }      
      }
    }

    /// <summary>
    /// Checks for user changes and update the role data 
    /// if any. This update is required because role data  
    /// does not get any notification when user data changes  
    /// (can change if in user browser).
    /// </summary>
    public static int UpdateRoleDataWithUserChanges(
      UserData userData,
      RoleData roleData)
    {
      //check for any changed user rows
      DataView modifiedUserDataView = new DataView(userData.User, "", "", DataViewRowState.ModifiedCurrent);
      
      foreach (DataRowView modifiedUser in modifiedUserDataView)
      {
	      // Handle new user data row
		    if (modifiedUser.Row.IsNull ("Name") || modifiedUser ["Name"].Equals(string.Empty) ||
			     modifiedUser.Row.IsNull("GUID") ||
			     modifiedUser.Row.IsNull("DataSrcName"))
		    {
			    return -1;
		    } // if

		    //find matching user in role data
        roleData.User.DefaultView.RowFilter = "Guid=" + ZenlaDex.Data.Common.DbHelper.FormatFilterString((string) modifiedUser ["GUID"]);
      
        if (roleData.User.DefaultView.Count != 1)
        {
	        return -1;
	      }
      
	      DataRowView foundUserRow = roleData.User.DefaultView [0];

        if (foundUserRow != null && !foundUserRow.Row.IsNull("Name"))
        {
	        if ((string) foundUserRow ["Name"] != (string) modifiedUser ["Name"])
	        {
		        // the user name has changed
		
		        if (foundUserRow.Row.IsNull("ProfileId"))
		        {
      		  return -1;
      	    }
		    
            //find matching user profile in role data
            roleData.UserProfile.DefaultView.RowFilter = "Id=" + foundUserRow["ProfileId"];      

            if (roleData.UserProfile.DefaultView.Count != 1)
            {
              return -1;
            }
		    
            DataRowView foundUserProfileRow = roleData.UserProfile.DefaultView[0];
		    
            if (foundUserProfileRow == null || foundUserProfileRow.Row.IsNull("DataSrcName"))
            {
              return -1;
            }

            DirectoryServices.DN dn = null;

            try
            {
              dn = new DirectoryServices.DN((string)foundUserProfileRow["DataSrcName"]);
            }
            catch
            {
              return -1;
            }

            // The profile DN keeps its parent and gets a new CN. For example, "CN=Old,OU=Users"
            // with the name "New" becomes "CN=New,OU=Users".
            foundUserProfileRow["DataSrcName"] = buildNewDn(dn.GetParent().ToString(), (string) modifiedUser ["Name"]);
            foundUserProfileRow["Name"] = modifiedUser["Name"];

            //rename
            foundUserRow["Name"] = modifiedUser["Name"];
            foundUserRow["DataSrcName"] = modifiedUser["DataSrcName"];
          }
        } // if
      } // foreach

      // Accepting the changes stops the same edits from being applied again on the next call.
      userData.User.AcceptChanges();

      return 0;
    }

    public static string buildNewDn(string rootDn, string name)
    {
	    // Unescaping first and then escaping keeps commas from being escaped twice: "A\,B" and
	    // "A,B" both become "A\,B".
	    name = name.Replace("\\,", ",");
	    name = name.Replace(",", "\\,");
	    return "CN=" + name + "," + rootDn;
    } // buildNewDn

  } // RolesEntity
}
