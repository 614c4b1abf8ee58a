/*
 * Pairs a permission name with its query content. The constructor sets both values, and they are
 * exposed read-only, so a segment cannot change after it is built.
 */
using ZenlaDex.WorkListConstraints;

namespace ZenlaDex.Security.AccessControl.DataAccess
{
    public class StudyRuleQuerySegment
    {
        private string permissionName;
        private QueryContentData queryContent;

        public StudyRuleQuerySegment(string permissionName, QueryContentData queryContent)
        {
            this.permissionName = permissionName;
            this.queryContent = queryContent;
        }

        public string PermissionName
        {
            get { return permissionName; }
        }

        public QueryContentData QueryContent
        {
            get { return queryContent; }
        }
    }
}
