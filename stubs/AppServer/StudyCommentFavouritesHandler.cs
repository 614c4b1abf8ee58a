// Stand-in for the application server's admin configuration service, the favourite (canned) study comments of the
// text area's study comments: data/cannedcomments.xml, which the server keeps (added, changed and removed
// favourites, by their CommentUid).
using System.Data;
using System.Linq;
using ZenlaDex.Pacs.Data;

namespace AppServer
{
	public partial class AdminConfigHandler
	{
		public StudyCommentData GetAllStudyComments()
		{
			return data.ReadDataSet<StudyCommentData>("cannedcomments");
		}

		public StudyCommentData UpdateStudyComments(StudyCommentData changes)
		{
			lock (data.SyncRoot)
			{
				StudyCommentData kept = GetAllStudyComments();
				foreach (StudyCommentData.StudyCommentRow row in changes.StudyComment.Rows)
				{
					DataRowVersion version = row.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Current;
					StudyCommentData.StudyCommentRow old = kept.StudyComment.FirstOrDefault(k => k.CommentUid == (string)row["CommentUid", version]);
					if (old != null)
						old.Delete();
					if (row.RowState != DataRowState.Deleted)
						kept.StudyComment.AddStudyCommentRow(row.Modality, row.Comment, row.CommentUid, row.LastModified);
				}
				kept.AcceptChanges();
				data.WriteDataSet("cannedcomments", kept);
				return kept;
			}
		}
	}
}
