using System;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.Framework.Services
{
    public interface IAdminConfigService : IDisposable
    {
        /// <summary>
        /// Gets enumerated values from pacs_config_data
        /// </summary>
        EnumeratedValuesData GetEnumeratedValues();

        /// <summary>
        /// updates enumerated pacs configuration data
        /// </summary>
        void UpdateEnumeratedValues(EnumeratedValuesData data);

        /// <summary>
        /// Updates the study comments in the comment group table.
        /// Inserts, Edits and Deletes comments in single or multiple comment groups as required
        /// </summary>
        StudyCommentData UpdateStudyComments(StudyCommentData data);

        /// <summary>
        /// Async pair: pass the IAsyncResult returned by Begin to End to get the comments.
        /// </summary>
        IAsyncResult BeginGetAllStudyComments(AsyncCallback callback, object asyncState);
        StudyCommentData EndGetAllStudyComments(IAsyncResult asyncResult);
    }
}
