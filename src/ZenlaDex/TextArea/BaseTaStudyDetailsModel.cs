using System;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using Quatenex.FentaRa.ConfigurableGui.DataServices.Interfaces;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;

namespace ZenlaDex.TextArea
{
    /// <summary>
    /// Base model for text area components that show study details and serve their values through IDataBroker.
    /// </summary>
    public abstract class BaseTaStudyDetailsModel : BaseTaModel, IDataBroker
    {
        #region Public Members

        /// <summary>
        /// Provides a reference to the current (or most recently) supplied data for this model.
        /// </summary>
        public TaskData TaskData
        {
            // Can be null until UpdateData or RetrieveValue has been called.
            get { return taskData; }
        }

        /// <summary>
        /// Helper to update the model data.  Will also fire the ModelChanged event.
        /// </summary>
        public void UpdateData( TaskData newTaskData, bool clearing )
        {
            //clear all provided data.  We will repopulate.
            taskData = newTaskData;

            //fire model changed event to update UI
            OnModelChanged( clearing );
        }

        /// <summary>
        /// Retrieve a specific value from the encapsulated TaskData instance.
        /// </summary>
        public Object RetrieveValue( TaskData.SourceObjects sourceObject, string propertyName )
        {
            // The key is built before the null check so lookups go through the same
            // TaskPropertyInfo type that IDataBroker requires.
            TaskData.TaskPropertyInfo tpi = new TaskData.TaskPropertyInfo( sourceObject, propertyName );

            // If we haven't been provided with data just populate with a TaskData instance
            //  cached local to this thread ... which should be a blank instance.
            if ( taskData == null )
                taskData = TaskData.Instance;

            // Because of the substitution above, this lookup never runs against null.
            return taskData.GetProperty( tpi );
        }
        #endregion

        #region Private and Internal Members

        protected TaskData taskData;

        private static readonly ILog Log = LogManager.GetLogger(typeof(BaseTaStudyDetailsModel));
        #endregion

        #region IDataBroker Members

        /// <summary>
        /// Unlike RetrieveValue, this returns null when no data has been supplied, rather than
        /// substituting TaskData.Instance.
        /// </summary>
        Object IDataBroker.RetieveValue( Object valueRetrievalKey )
        {
            if ( !(valueRetrievalKey is TaskData.TaskPropertyInfo) )
            {
                Log.Error( "RetrieveValue: Parameter ValueRetrievalKey is of unexpected type. An exception is being thrown." );
                throw new ArgumentException( "Parameter should be of type TaskData.TaskPropertyInfo.", "valueRetrievalKey" );
            }
            else
            {
                // Null taskData falls through to return null without logging.
                if( taskData != null )
                    return taskData.GetProperty( (TaskData.TaskPropertyInfo)valueRetrievalKey );
            }

            return null;
        }

        void IDataBroker.StoreValue( Object valueRetrievalKey, Object value )
        {
            if ( !(valueRetrievalKey is TaskData.TaskPropertyInfo) )
            {
                Log.Error( "StoreValue: Parameter ValueRetrievalKey is of unexpected type. An exception is being thrown." );
                throw new ArgumentException( "Parameter should be of type TaskData.TaskPropertyInfo.", "valueRetrievalKey" );
            }
            else
            {
                TaskData.TaskPropertyInfo tpi = (TaskData.TaskPropertyInfo)valueRetrievalKey;

                // Store the value onto the TaskData object
                bool storeOk = true;
                try
                {
                    // If taskData is null this throws NullReferenceException, which the catch
                    // below logs, and nothing is persisted.
                    taskData.SetProperty( tpi, value );
                }
                catch ( Exception ex )
                {
                    Log.Error( "StoreValue: Failed to store the new value for " + tpi.ToString() + " on the model. " +
                               "Call to taskData.SetProperty generated the exception: " + ex.Message +
                               " Stored value is: " + ( value == null ? "{null}" : value.ToString() ) );
                    storeOk = false;
                }

                // Write the information back to the webserver if required.
                // No need to persist the value back if the value could not be stored succesfully onto the TaskData object.
                if ( storeOk )
                {
                    try
                    {
                        // Persisting happens only after the value is set locally. A persist
                        // failure is logged, and the local value stays changed.
                        taskData.PersistProperty( tpi );
                    }
                    catch ( Exception ex )
                    {
                        Log.Error( "StoreValue: Failed to Persist the new value for " + tpi.ToString() + " to " +
                                   "the webserver. Call to taskData.PersistProperty generated the exception: " +
                                    ex.Message );
                    }
                }
            }
        }

        /// <summary>
        /// Intentionally empty. This broker does not take data through UpdateUsedData.
        /// </summary>
        void IDataBroker.UpdateUsedData( Object data )
        {
        }

        /// <summary>
        /// Queries are not supported. The callback is never invoked.
        /// </summary>
        void IDataBroker.ExecuteQuery( IQueryDefinition queryDefinition, Control controlOnThread, QueryFinishedDelegate callBack, IQueryCallContext callerContext )
        {
        }
        #endregion
    }
}
