/*
 * Extension methods that hand add, update and delete calls for a model object to the model it
 * belongs to, plus conversions between distinguished names under the user root and slash-separated
 * paths.
 */
using System.Linq;
using System;
using ZenlaDex.User.Model;

namespace ZenlaDex.User.Model
{
    public static class ModelExtensions
    {
        private const string UserRoot = "CN=User,CN=Quatenex,CN=healthcare,DC=quatenex,DC=com";


        public static void AddChild<T>( this T obj, T child ) where T : ModelObject
        {
            // The child goes first and obj second, as its parent.
            obj.Model.AddChild(child, obj);
        }

        public static bool Update<T>( this T obj ) where T : ModelObject
        {
            // After the update, the object's Id is looked up again as a Ref to copy the current
            // revision onto it; First throws if no entry has that Id.
            Boolean updated = obj.Model.Update( obj );

            // Set revision of this object. The revision may have been changed, but the LDAP connection in the model 
            // may not have been updated. Just grab it ourselves.

            var objRef = obj.Model.CreateQuery<Ref>().Where( objref => objref.Id == obj.Id ).First();
            obj.Revision = objRef.Revision;

            return updated;
        }

        public static void Delete<T>( this T obj ) where T : ModelObject
        {
            // An object with no model is skipped without error.
            if( obj.Model != null )
                obj.Model.Delete(obj);
        }

        public static void DeleteRecursive<T>( this T obj ) where T : ModelObject
        {
            if( obj.Model != null )
                obj.Model.DeleteRecursive( obj );
        }

        public static string ConvertDnToPath( this string dn )
        {
            if( dn.Length > UserRoot.Length )
            {
                // Expects dn to end with "," plus UserRoot: "CN=Nurse,CN=Staff," plus the root
                // becomes "Staff/Nurse", each RDN losing its three-character prefix.
                var rdns = dn.Remove(dn.Length - UserRoot.Length - 1).Split(',');
                var tempPath = (from s in rdns select s.Substring(3))
                            .Aggregate((temppath, next) => next + '/' + temppath);

                return tempPath;
            }
            else
            {
                return string.Empty;
            }
        }


        public static string ConvertPathToDn( this string path )
        {
            // "Staff/Nurse" becomes "CN=Nurse,CN=Staff," plus UserRoot; a null path gives an empty
            // string with no root appended.
            var dn = ( path == null ) ? string.Empty :
                (from s in path.Split('/') select "CN=" + s)
                    .Aggregate((rdn, next) => next + ','  + rdn );
            if( 0 < dn.Length ) dn += ',' + UserRoot;

            return dn;
        }

    }
}
