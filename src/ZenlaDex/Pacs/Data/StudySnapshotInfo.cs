/*
 * Describes one stored snapshot of a study: its name, creator, position index, snapshot and study
 * references, comment, snapshot XML and global study ID. An index or reference of -1 marks a value
 * that was never set, and strings start as "". The parameterless constructor reapplies these same
 * defaults, while the full constructor sets every value through the properties without any checks.
 * Every property is a plain read and write of its field.
 */
using System;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Pacs.Data
{
    public class StudySnapshotInfo
    {
        /// <summary>
        /// -1 marks an index or reference that was never set, so code reading these values should
        /// test for -1 rather than 0.
        /// </summary>
        private const int ERROR_INDEX = -1;
        private const int ERROR_REF = -1;

        private string name = "";
        private string creator = "";
        private int index = ERROR_INDEX;
        private long studySnapshotRef = ERROR_REF;
        private string comment = "";
        private string snapshotXML = "";
        private long studyRef = ERROR_REF;

        /// <summary>
        /// Starts as a new GlobalStudyId, so GSID has a value before any assignment.
        /// </summary>
        private GlobalStudyId gsID = new GlobalStudyId();

        /// <summary>
        /// Repeats the field initializers, giving the same result; gsID keeps the instance created
        /// by its initializer.
        /// </summary>
        public StudySnapshotInfo()
        {
            index = ERROR_INDEX;
            name = "";
            creator = "";
            snapshotXML = "";
            studySnapshotRef = ERROR_REF;
            comment = "";
            studyRef = ERROR_REF;
        }
        /// <summary>
        /// Copies every argument through the properties without validation, so -1, null or empty
        /// values are stored as given.
        /// </summary>
        public StudySnapshotInfo(long studySnapshotRef, long studyRef, int index, string name, string creator, string comment, string xml, GlobalStudyId globalStudyID)
        {
            this.StudySnapshotRef = studySnapshotRef;
            this.StudyRef = studyRef;
            this.Index = index;
            this.Name = name;
            this.Creator = creator;
            this.Comment = comment;
            this.SnapshotXML = xml;
            // Replaces the default GlobalStudyId from the field initializer with the argument,
            // even when that argument is null.
            gsID = globalStudyID;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string Creator
        {
            get { return creator; }
            set { creator = value; }
        }
        public long StudyRef
        {
            get { return studyRef; }
            set { studyRef = value; }
        }
        public string Comment
        {
            get { return comment; }
            set { comment = value; }
        }
        public string SnapshotXML
        {
            get { return snapshotXML; }
            set { snapshotXML = value; }
        }
        public int Index
        {
            get { return index; }
            set { index = value; }
        }
        public long StudySnapshotRef
        {
            get { return studySnapshotRef; }
            set { studySnapshotRef = value; }
        }

        public GlobalStudyId GSID
        {
            get { return gsID; }
            set { gsID = value; }
        }
    }
}
