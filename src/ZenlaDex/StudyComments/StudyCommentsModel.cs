using System;
using System.Collections.Generic;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.TextArea;
using System.Collections;
using ZenlaDex.Framework.Services;
using ZenlaDex.Pacs.Data;
using System.Data;
using log4net;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.StudyComments
{
    /// <summary>
    /// Model for the study comments: loads and saves canned comments and checks a study for changed comments.
    /// </summary>
    public class StudyCommentsModel : BaseTaStudyDetailsModel
    {
        /// <summary>
        /// Carries the proxy and the comments known before the poll into the callback, so the diff
        /// can be computed against them.
        /// </summary>
        private class StudyCommentUpdatesAsyncResults
        {
            public Pacs.Web.Services.Proxy.EnterpriseStudyInfoService   StudyInfoService;
            public Comment[]        ExistingComments;

            public StudyCommentUpdatesAsyncResults( Pacs.Web.Services.Proxy.EnterpriseStudyInfoService studyInfoService, Comment[] currentComments )
            {
                StudyInfoService = studyInfoService;
                ExistingComments = currentComments;
            }
        }

        #region Public Members
        private static readonly ILog log = LogManager.GetLogger(typeof(StudyCommentsModel));

        public delegate void CommentsLoaded(object sender, ArrayList comments);
        public event CommentsLoaded commentsLoaded;
        public delegate void PollingCommentsUpdatedHandler( Comment[] addedComments, Comment[] editedComments, Comment[] deletedComments );
        public event PollingCommentsUpdatedHandler  pollingCommentsUpdated;

        /// <summary>
        /// Constructor
        /// </summary>
        public StudyCommentsModel( Func<IAdminConfigService> adminConfigServiceFactory )
        {
            this.adminConfigServiceFactory = adminConfigServiceFactory;
        }

        public void LoadComments()
        {
            IAdminConfigService service = adminConfigServiceFactory.Invoke();
            try
            {
                // The service travels as the async state so the callback can finish the call and
                // dispose it.
                service.BeginGetAllStudyComments(new AsyncCallback(LoadCommentsCallback), service);
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "LoadComments: could not load study comments: ", true, true); 
                // The exception is logged and then rethrown, so callers still see a failure to
                // start the load.
                service.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Call back method upon the "BeginGetAllStudyComments" finishing
        /// </summary>
        private void LoadCommentsCallback(IAsyncResult result)
        {
            log.Info("LoadCommentsCallback: load comments callback");

            //call the comments loaded delegate in the controller, which updates the view...
            ArrayList cannedComments;
            IAdminConfigService service = result.AsyncState as IAdminConfigService;
            if (service != null)
            {
                try
                {
                    // Replaces the whole canned comment set with the server copy. Any unsaved
                    // local edits are dropped.
                    this.cannedCommentsDataSet = service.EndGetAllStudyComments(result);
                    cannedComments = this.GetCannedComments();
                    if (commentsLoaded != null)
                    {
                        commentsLoaded(this, cannedComments);
                    }
                }
                catch (Exception e)
                {
                    ExceptionLogger.LogException(e, "LoadCommentsCallback: could not load study comments: ", true, true);
                }
                finally
                {
                    // The service is disposed whether or not the end call or the handlers fail.
                    service.Dispose();
                }
            }
            else
            {
                // no service retrieved from asyncstate
                string message = "LoadCommentsCallback: could not load study comments";
                log.Error(message);
            }

            log.Info("LoadCommentsCallback: finished load comments callback");
        }

        /// <summary>
        /// Get the comments passed to this model on line load.
        /// </summary>
        public ArrayList GetCannedComments()
        {
            ArrayList data = new ArrayList();

            // An empty filter selects every row, sorted by comment text ascending.
            foreach (DataRow row in this.cannedCommentsDataSet.StudyComment.Select("", "Comment ASC"))
            {
                StudyCommentData.StudyCommentRow commentRow = (StudyCommentData.StudyCommentRow)row;
                StudyCommentsController.CannedComment comment = new StudyCommentsController.CannedComment();
                comment.DataRow = commentRow;
                data.Add(comment);
            }

            return data;
        }

        /// <summary>
        /// Add a canned comment to the study comments dataset.
        /// Preparing for a save back to the webserver. 
        /// </summary>
        /// <param name="modality">The modality to which this comment applies.</param>
        /// <param name="comment">The canned comment that will show up in the popup window.</param>
        public void AddCannedComment(string modality, string comment)
        {
            // Each new comment gets a fresh GUID string and the local time as its last-modified
            // value.
            this.cannedCommentsDataSet.StudyComment.AddStudyCommentRow(modality, comment, Guid.NewGuid().ToString(), DateTime.Now);

            this.SendCannedCommentChanges();
        }

        /// <summary>
        /// Update all modified canned comments in the study comments dataset.
        /// Sends the changed data back to teh webserver.
        /// </summary>
        public void UpdateCannedComment()
        {
            foreach (StudyCommentData.StudyCommentRow row in this.cannedCommentsDataSet.StudyComment.Rows)
            {
                // Only rows in the Modified state get a new timestamp. Added and deleted rows keep
                // theirs.
                if (row.RowState != DataRowState.Modified)
                {
                    continue;
                }

                row.LastModified = DateTime.Now;
            }

            this.SendCannedCommentChanges();
        }

        /// <summary>
        /// Generic method to send the modified canned comments back to the webserver for update to the database.
        /// </summary>
        private void SendCannedCommentChanges()
        {
            // GetChanges returns null when nothing is added, modified or deleted, so no server
            // call is made.
            StudyCommentData changes = this.cannedCommentsDataSet.GetChanges() as StudyCommentData;
            if (changes == null)
            {
                // nothing to update, comment updates don't get affected by different lastmodified dates	
                return;
            }

            // Send changes back to webserver and save the response data that indicates which comments couldn't be saved because 
            // they have been changed by another user
            using (IAdminConfigService service = this.adminConfigServiceFactory.Invoke())
            {
                // The response replaces the local data set. Per the comment above, it marks the
                // comments another user had already changed.
                this.cannedCommentsDataSet = service.UpdateStudyComments(changes);
            }
            
            // reset the changes made to the dataset
            this.cannedCommentsDataSet.AcceptChanges();
        }

        public void CheckStudyCommentsForUpdates( StudyInfo studyInfo, Comment[] existingComments )
        {
            AsyncEnterpriseStudyInfoService   studyInfoService = new AsyncEnterpriseStudyInfoService();

            try
            {
                StudyCommentUpdatesAsyncResults    asyncState;

                asyncState = new StudyCommentUpdatesAsyncResults( studyInfoService, existingComments );

                // Only the PacsStudyComments property is requested, keeping the poll small.
                studyInfoService.BeginGetStudyPartially( studyInfo.ID, new StudyProperty[] {StudyProperty.PacsStudyComments},
                    new AsyncCallback( CheckStudyCommentsForUpdatesCompleted ), asyncState );
            }
            catch ( Exception ex )
            {
                //this isn't crucial, it is just for when comments are updated while a report is open.  Better to fail silently here.
                log.Debug( "CheckStudyCommentsForUpdates: Error checking for new study comments for study, ignoring since it isn't crucial: " + studyInfo.ID.IdText, ex );
            }
            finally
            {
                studyInfoService.Dispose();
            }
        }

        private void CheckStudyCommentsForUpdatesCompleted( IAsyncResult asyncResult )
        {
            StudyCommentUpdatesAsyncResults     asyncState;

            // Any other state type is ignored silently.
            asyncState = asyncResult.AsyncState as StudyCommentUpdatesAsyncResults;

            if ( asyncState != null )
            {
                try
                {
                    Pacs.Web.Services.Proxy.EnterpriseStudyInfoService      studyInfoService;

                    studyInfoService = asyncState.StudyInfoService;

                    if ( studyInfoService != null )
                    {
                        StudyInfo   studyInfo;
                        studyInfo = studyInfoService.EndGetStudyPartially( asyncResult );


                        // studyInfo can be null if we switch to another study before this poll gets finished.
                        if (studyInfo == null)
                        {
                            log.Error("CheckStudyCommentsForUpdatesCompleted: studyInfo is null from callback");
                            return;
                        }

                        // A null list here means all existing comments are reported as deleted.
                        Comment[] returnedComments = studyInfo.PacsStudyComments;
                        Comment[] added;
                        Comment[] edited;
                        Comment[] deleted;

                        // The handler fires only when something differs and a subscriber exists.
                        if ( CommentsHaveBeenUpdated( returnedComments, asyncState.ExistingComments, out added, out edited, out deleted ) && pollingCommentsUpdated != null )
                        {
                            pollingCommentsUpdated( added, edited, deleted );
                        }
                    }
                }
                catch ( Exception ex )
                {
                    // Failure to check for updates should not show any errors.  It could be a work in progress.  Will pick up ok next time
                    log.Debug( "CheckStudyCommentsForUpdatesCompleted: There was a problem extracting the comments on the callback", ex );
                }
            }
        }

        /// <summary>
        /// Compares comments by Id. Example: existing {1,2}, returned {2,3} gives added {3} and
        /// deleted {1}; comment 2 is edited only if Equals fails. Out arrays stay null for
        /// categories with no entries.
        /// </summary>
        private bool CommentsHaveBeenUpdated( Comment[] returnedComments, Comment[] existingComments, out Comment[] addedComments,
                  out Comment[] editedComments, out Comment[] deletedComments )
        {
            bool        commentsNeedUpdate = false;
            addedComments = null;
            editedComments = null;
            deletedComments = null;

    		// no comments before not any now
	    	if (returnedComments == null && existingComments == null)
		    	return false;

    		// all comments deleted
	    	if (returnedComments == null && existingComments != null)
		    {
			    // The clone gives the handler its own array, separate from the caller's existing
			    // list.
			    deletedComments = (Comment[])existingComments.Clone();
			    return true;
		    }
		    
		    // sort the new comments
            Array.Sort(returnedComments, new CommentDateComparer());      

            // look for new comments
		    ArrayList addedComment = new ArrayList();
		    ArrayList deletedComment = new ArrayList();
            ArrayList editedComment = new ArrayList();

		    foreach(Comment newComment in returnedComments) 
		    {
			    bool	foundComment = false;
			    if (null != existingComments)
			    {
					foreach(Comment oldComment in existingComments) 
					{
						// found
						if (null != newComment && newComment.Id == oldComment.Id)
						{
							foundComment = true;
							break;
						}						
					}
			    }

			    if (!foundComment)
			    {
				    addedComment.Add(newComment);
				    commentsNeedUpdate = true;
			    }
		    }

		    if (commentsNeedUpdate)
		    {
			    // addedComments is set only when a new comment was found. Up to this point
			    // commentsNeedUpdate is set only by the added case.
			    addedComments = new Comment[addedComment.Count];
                addedComment.CopyTo(addedComments);
		    }


            //Look for edited comments
		    if (null != existingComments)
		    {
				foreach (Comment oldComment in existingComments)
                {
                    bool foundComment = false;
                    foreach (Comment newComment in returnedComments)
                    {
                        if (null != oldComment && oldComment.Id == newComment.Id)
                        {
                            foundComment = true;

                            // Equals decides whether a matched comment counts as edited. An
                            // unchanged duplicate is skipped.
                            if (oldComment.Equals(newComment))  //it's the same comment, they are duplicates, no edititing done. 
                                break;

                            editedComment.Add(newComment);
                            commentsNeedUpdate = true;
                            break;
                        }

                    }

                    if (!foundComment)
                    {
                       // Any existing Id missing from the returned list is reported as deleted.
                       deletedComment.Add(oldComment);  //deleted comment for now, later check will find out if it's deleted or not
                       commentsNeedUpdate = true;
                    }

				}
			    if (editedComment.Count > 0)
			    {
					editedComments = new Comment[editedComment.Count];
					editedComment.CopyTo(editedComments);
			    }
                if (deletedComment.Count > 0)
                {
                    deletedComments = new Comment[deletedComment.Count];
                    deletedComment.CopyTo(deletedComments);
                }
		    }

            return commentsNeedUpdate;
        }

        public override void ShutDown()
        {
            // Only the load subscribers are cleared. Polling subscribers stay attached.
            commentsLoaded = null;
        }

        public void SetPacsStudyComments(StudyCommentsContext commentContext)
        {
            log.Info("ClientPerformance, begin SetPacsStudyComments(): ");

            // If we haven't been provided with data just populate with a TaskData instance
            //  cached local to this thread ... which should be a blank instance.
            if (this.taskData == null)
                this.taskData = TaskData.Instance;
            this.taskData.PersistStudyProperty(StudyProperty.PacsStudyComments.ToString(), commentContext.Study, commentContext);

            log.Info("ClientPerformance, end SetPacsStudyComments(): ");
        }

        #endregion

        #region Private and Internal Members
        private ZenlaDex.Pacs.Data.StudyCommentData cannedCommentsDataSet = new ZenlaDex.Pacs.Data.StudyCommentData();

        private Func<IAdminConfigService> adminConfigServiceFactory;

        #endregion
    }
}
