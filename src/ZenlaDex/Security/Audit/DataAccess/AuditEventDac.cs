/*
 * Writes audit events into the MAP_EVENT table and moves them through a sent_to_arr status cycle:
 * rows flagged 'F' are promoted to 'P', pending 'P' rows of class AUDIT are read oldest first, and
 * each is then marked 'T' or 'E'. Inserts take one of two paths chosen by DbHelper.ProviderType:
 * on SQL Server, batches of parameterised SELECTs are joined with UNION ALL; on Oracle, a single
 * array-bound INSERT runs. Both paths first split each event's EVENT_INFO into UTF-8 byte chunks,
 * and each chunk becomes its own row. A shared select command and a shared update command are
 * reused by every method, so each call clears the parameters and resets CommandText before
 * executing. Read-only lookups against the dosr_study, dosr_object and dosr_series tables also run
 * through the shared select command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Text;

using ZenlaDex.Data.Common;
using ZenlaDex.Data.SqlClient;
using ZenlaDex.Security.Audit.Data;

using log4net;

using Oracle.DataAccess.Client;

namespace ZenlaDex.Security.Audit.DataAccess
{
	/// <summary>
	/// Data access for MAP_EVENT audit rows. It inherits SqlConnection from SqlDacBase, and both
	/// reusable commands are bound to that connection.
	/// </summary>
	public class AuditEventDac : SqlDacBase, IAuditEventSink
	{
		#region Private Class Objects

		/// <summary>
		/// One static logger shared by all instances. Every insert, update and read failure is
		/// logged here and swallowed, never rethrown.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Security.Audit.DataAccess.AuditEventDac");

		/// <summary>
		/// Reused by every UPDATE method. Because it is shared state, each user clears its
		/// parameters before setting new text.
		/// </summary>
		private readonly SqlCommand sqlUpdateCommand;
		/// <summary>
		/// Reused by RetrieveAuditEvents and by every report query. Whichever method ran last
		/// leaves its own CommandText behind.
		/// </summary>
		private readonly SqlCommand sqlCommand;
		/// <summary>
		/// Keeps the pending-audit SELECT built in the constructor. RetrieveAuditEvents restores it
		/// because report methods overwrite sqlCommand.CommandText.
		/// </summary>
		private readonly string retrieveSql;

		#region Private Class

		/// <summary>
		/// Pairs an event with one UTF-8 chunk of its EVENT_INFO. An event whose info splits into
		/// several chunks appears once per chunk, all sharing the same entity.
		/// </summary>
		private class MapEventEntityWithEventInfo
		{
			public MapEventEntity Entity { get; private set; }
			public byte[] EventInfo { get; private set; }

			public MapEventEntityWithEventInfo(MapEventEntity entity, byte[] eventInfo)
			{
				Entity = entity;
				EventInfo = eventInfo;
			}
		}

		/// <summary>
		/// Collects values for one Oracle array-bound column. On export it swaps null entries for
		/// DBNull.Value, so reference-typed columns can carry SQL NULL per row.
		/// </summary>
		private class QuatenexColumn
		{
			private readonly List<object> list = new List<object>();

			public void Add(object value)
			{
				list.Add(value);
			}

			/// <summary>
			/// Builds a fresh array on each call, so later Adds do not affect arrays already handed
			/// out. Example: adding "a", then null, yields { "a", DBNull.Value }.
			/// </summary>
			public object[] ToArray()
			{
				var arr = new object[list.Count];
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] == null)
					{
						arr[i] = DBNull.Value;
					}
					else
					{
						arr[i] = list[i];
					}
				}
				return arr;
			}

			public int Count
			{
				get { return list.Count; }
			}
		}

		#endregion

		#region Event Sql constants

		/// <summary>
		/// Zero-based ordinals into the retrieve SELECT's column list: map_event_key is 0, host 1,
		/// user_id 2, date_time_created 3, event_type 4, event_info 5, object_type 6, object_ref 7,
		/// destination 8, study_uid 9, patient_id 10, data_id 11, machine_id 12. Reordering that
		/// SELECT breaks these reads.
		/// </summary>
		private const int HOST = 1;
		private const int USER = 2;
		private const int EVENT_TYPE = 4;
		private const int EVENT_INFO = 5;
		private const int OBJECT_TYPE = 6;
		private const int DESTINATION = 8;
		private const int STUDY_UID = 9;
		private const int PATIENT_ID = 10;
		private const int DATA_ID = 11;
		private const int MACHINE_ID = 12;

		#endregion

		#endregion

		#region Constructor(s)	

		/// <summary>
		/// Builds the pending-audit query once. It selects only rows with sent_to_arr 'P' and
		/// event_class 'AUDIT', oldest first, and wraps the three UTF-8 columns through DbHelper so
		/// the reader gets them as byte arrays.
		/// </summary>
		public AuditEventDac()
		{
			sqlCommand = new SqlCommand()
			{
				Connection = SqlConnection,
				CommandText = String.Format("SELECT map_event_key, host, {0}, date_time_created, event_type, {1}, object_type, object_ref, destination, study_uid, patient_id, {2}, machine_id FROM map_event WHERE sent_to_arr = 'P' and event_class ='AUDIT' ORDER BY date_time_created", 
				DbHelper.CreateColumnNameToSelectUtf8("USER_ID"),
				DbHelper.CreateColumnNameToSelectUtf8("EVENT_INFO"),
				DbHelper.CreateColumnNameToSelectUtf8("DATA_ID")
				)
			};
			retrieveSql = sqlCommand.CommandText;

			sqlUpdateCommand = new SqlCommand()
			{
				Connection = SqlConnection
			};
		}

		#endregion

		#region Insert Events

		/// <summary>
		/// Returns null when every statement succeeds, or an ArrayList holding a single 0 if any
		/// insert failed. Exceptions never reach the caller. The transaction is optional; without
		/// one, each path runs statements on its own connection handling.
		/// </summary>
		public ArrayList Insert(MapEventEntity[] eventData, IDbTransaction transaction = null)
		{
			if (DbHelper.ProviderType != ProviderTypes.Oracle)
			{
				return InsertSql(eventData, transaction);
			}
			else
			{
				return InsertOracle(eventData, transaction);
			}
		}

		#region SQL Methods

		/// <summary>
		/// Sends rows as INSERT ... SELECT ... UNION ALL SELECT ... statements in batches. Each
		/// row's parameters get a numeric suffix so names stay unique within one command.
		/// </summary>
		private ArrayList InsertSql(IEnumerable<MapEventEntity> eventEntities, IDbTransaction transaction)
		{
			var sqlMultiInsert = new SqlCommand()
			{
				Connection = SqlConnection
			};


			var sql = new StringBuilder();
			ArrayList returnArray = null;

			sql.Append("INSERT INTO MAP_EVENT( HOST, DATE_TIME_CREATED, USER_ID, EVENT_CLASS, EVENT_TYPE, EVENT_INDEX, EVENT_LEVEL, OBJECT_CLASS, OBJECT_TYPE, OBJECT_REF, IDENTIFIER, SOURCE, DESTINATION, NUM_OBJECTS, QUANTITY, ELAPSED_TIME, EVENT_INFO, VIEWED, JOB_ID, JOB_ISSUER_ID, STUDY_UID, PATIENT_ID, DATA_ID, MACHINE_ID, SENT_TO_ARR ) ");

			// Expands events into one element per EVENT_INFO chunk before batching. The batch
			// counter therefore counts chunks, not events.
			var eventEntityWithEventInfoChunkList = ChunkEventInfo(eventEntities);

			for (var i = 0; i < eventEntityWithEventInfoChunkList.Count; i++)
			{
				sql.AppendLine();
				// The suffix is the running chunk index formatted invariantly, so row 12's host
				// parameter is @host12. That name is never reused inside one command text.
				AddSqlEventParameters(i.ToString(CultureInfo.InvariantCulture), eventEntityWithEventInfoChunkList[i], sql, sqlMultiInsert);

				// && binds tighter than ||, so a batch is flushed when i is a nonzero multiple of
				// PATIENT_ID (10), or on the last chunk. Tracing 25 chunks: the first flush is at
				// i=10 and covers chunks 0–10 (11 rows), the next at i=20 covers chunks 11–20, and
				// the final one at i=24 covers 21–24. With zero chunks the loop never runs and
				// nothing executes.
				if (i != 0 && i % PATIENT_ID == 0 || i == eventEntityWithEventInfoChunkList.Count - 1)
				{
					try
					{
						// The whole accumulated text, including every UNION ALL branch, goes into
						// one command, so all rows of a batch share its parameter collection.
						sqlMultiInsert.CommandText = sql.ToString();
						if (transaction == null)
						{
							DbHelper.ExecuteNonQuery(sqlMultiInsert);
						}
						else
						{
							DbHelper.ExecuteNonQuery(sqlMultiInsert, transaction);
						}
					}
					catch (Exception e)
					{
						// A failed batch is only logged and remembered in the return value. Later
						// batches still run, so some rows of one call may be stored while others
						// are not.
						log.Error("InsertSql: failed to insert map_event record", e);
						returnArray = new ArrayList {0};
					}

					// The header and parameters are reset after every flush, whether it succeeded
					// or failed, so the next batch starts clean. The suffixes keep counting up and
					// do not restart.
					sql = new StringBuilder();
					sql.Append("INSERT INTO MAP_EVENT( HOST, DATE_TIME_CREATED, USER_ID, EVENT_CLASS, EVENT_TYPE, EVENT_INDEX, EVENT_LEVEL, OBJECT_CLASS, OBJECT_TYPE, OBJECT_REF, IDENTIFIER, SOURCE, DESTINATION, NUM_OBJECTS, QUANTITY, ELAPSED_TIME, EVENT_INFO, VIEWED, JOB_ID, JOB_ISSUER_ID, STUDY_UID, PATIENT_ID, DATA_ID, MACHINE_ID, SENT_TO_ARR ) ");
					sqlMultiInsert.Parameters.Clear();
				}
				else
				{
					sql.AppendLine();
					// Joins this row's SELECT to the next row's SELECT within the same INSERT.
					sql.Append(" UNION ALL ");
				}
			}
			return returnArray;
		}

		/// <summary>
		/// Adds 25 parameters for one row and appends its SELECT branch in the same column order as
		/// the INSERT header. USER_ID, EVENT_INFO and DATA_ID go in as VarBinary values. Their
		/// slots in the SELECT are expressions from DbHelper rather than bare parameter names.
		/// </summary>
		private void AddSqlEventParameters(string eventNumber, MapEventEntityWithEventInfo eventEntityWithEventInfo, StringBuilder sql, SqlCommand sqlInsertCommand)
		{
			MapEventEntity eventEntity = eventEntityWithEventInfo.Entity;
			sqlInsertCommand.Parameters.Add(CreateSqlParameter("@host" + eventNumber, SqlDbType.VarChar, 64, "HOST", true, eventEntity.HOST));
			sqlInsertCommand.Parameters.Add(CreateSqlParameter("@date_time_created" + eventNumber, SqlDbType.Int, 4, "DATE_TIME_CREATED", false, eventEntity.DATE_TIME_CREATED));
			sqlInsertCommand.Parameters.Add(CreateSqlParameter("@user_id" + eventNumber, SqlDbType.VarBinary, 255, "USER_ID", false, DbHelper.CreateParameterValueToInsertUtf8(eventEntity.USER_ID)));
			sqlInsertCommand.Parameters.Add(CreateSqlParameter("@event_class" + eventNumber, SqlDbType.VarChar, 64, "EVENT_CLASS", false, eventEntity.EVENT_CLASS));
			sqlInsertCommand.Parameters.Add(CreateSqlParameter("@event_type" + eventNumber, SqlDbType.VarChar, 64, "EVENT_TYPE", false, eventEntity.EVENT_TYPE));
			sqlInsertCommand.Parameters.Add(CreateSqlParameter("@event_index" + eventNumber, SqlDbType.Int, 4, "EVENT_INDEX", true, eventEntity.EVENT_INDEX));
			sqlInsertCommand.Parameters.Add(CreateSqlParameter("@event_level" + eventNumber, SqlDbType.Int, 4, "EVENT_LEVEL", true, eventEntity.EVENT_LEVEL));
			sqlInsertCommand.Parameters.Add(CreateSqlParameter("@object_class" + eventNumber, SqlDbType.VarChar, 64, "OBJECT_CLASS", true, eventEntity.OBJECT_CLASS));
			sqlInsertCommand.Parameters.Add(CreateSqlParameter("@object_type" + eventNumber, SqlDbType.VarChar, 64, "OBJECT_TYPE", true, eventEntity.OBJECT_TYPE));
			sqlInsertCommand.Parameters.Add(CreateSqlParameter("@object_ref" + eventNumber, SqlDbType.BigInt, 8, "OBJECT_REF", true, eventEntity.OBJECT_REF));
			sqlInsertCommand.Parameters.Add(CreateSqlParameter("@identifier" + eventNumber, SqlDbType.VarChar, 64, "IDENTIFIER", true, eventEntity.IDENTIFIER));
			sqlInsertCommand.Parameters.Add(CreateSqlParameter("@source" + eventNumber, SqlDbType.VarChar, 64, "SOURCE", true, eventEntity.SOURCE));
			sqlInsertCommand.Parameters.Add(CreateSqlParameter("@destination" + eventNumber, SqlDbType.VarChar, 64, "DESTINATION", true, eventEntity.DESTINATION));
			sqlInsertCommand.Parameters.Add(CreateSqlParameter("@num_objects" + eventNumber, SqlDbType.Int, 4, "NUM_OBJECTS", true, eventEntity.NUM_OBJECTS));
			sqlInsertCommand.Parameters.Add(CreateSqlParameter("@quantity" + eventNumber, SqlDbType.Int, 4, "QUANTITY", true, eventEntity.QUANTITY));
			sqlInsertCommand.Parameters.Add(CreateSqlParameter("@elapsed_time" + eventNumber, SqlDbType.Int, 4, "ELAPSED_TIME", true, eventEntity.ELAPSED_TIME));
			// Binds the chunk bytes, not the entity's whole EVENT_INFO string. That is how one
			// long info value becomes several rows.
			sqlInsertCommand.Parameters.Add(CreateSqlParameter("@event_info" + eventNumber, SqlDbType.VarBinary, 3000, "EVENT_INFO", true, eventEntityWithEventInfo.EventInfo));
			sqlInsertCommand.Parameters.Add(CreateSqlParameter("@viewed" + eventNumber, SqlDbType.VarChar, 1, "VIEWED", true, eventEntity.VIEWED));
			sqlInsertCommand.Parameters.Add(CreateSqlParameter("@job_id" + eventNumber, SqlDbType.VarChar, 64, "JOB_ID", true, eventEntity.JOB_ID));
			sqlInsertCommand.Parameters.Add(CreateSqlParameter("@job_issuer_id" + eventNumber, SqlDbType.VarChar, 64, "JOB_ISSUER_ID", true, eventEntity.JOB_ISSUER_ID));
			sqlInsertCommand.Parameters.Add(CreateSqlParameter("@study_uid" + eventNumber, SqlDbType.VarChar, 64, "STUDY_UID", true, eventEntity.STUDY_UID));
			sqlInsertCommand.Parameters.Add(CreateSqlParameter("@patient_id" + eventNumber, SqlDbType.VarChar, 64, "PATIENT_ID", true, eventEntity.PATIENT_ID));
			sqlInsertCommand.Parameters.Add(CreateSqlParameter("@data_id" + eventNumber, SqlDbType.VarBinary, 3000, "DATA_ID", true, DbHelper.CreateParameterValueToInsertUtf8(eventEntity.DATA_ID)));
			sqlInsertCommand.Parameters.Add(CreateSqlParameter("@machine_id" + eventNumber, SqlDbType.VarChar, 64, "MACHINE_ID", true, eventEntity.MACHINE_ID));
			sqlInsertCommand.Parameters.Add(CreateSqlParameter("@sent_to_arr" + eventNumber, SqlDbType.VarChar, 1, "SENT_TO_ARR", true, eventEntity.SENT_TO_ARR));

			// {0} is the row suffix. {1}, {2} and {3} are the DbHelper expressions for the three
			// UTF-8 columns, built from the suffixed parameter name and the entity's value.
			sql.AppendFormat(" SELECT @host{0}, @date_time_created{0}, {1}, @event_class{0}, @event_type{0}, @event_index{0}, @event_level{0}, @object_class{0}, @object_type{0}, @object_ref{0}, @identifier{0}, @source{0}, @destination{0}, @num_objects{0}, @quantity{0}, @elapsed_time{0}, {2}, @viewed{0}, @job_id{0}, @job_issuer_id{0}, @study_uid{0}, @patient_id{0}, {3}, @machine_id{0}, @sent_to_arr{0} ",
				eventNumber,
				DbHelper.CreateColumnNameToInsertUtf8("@user_id" + eventNumber, eventEntity.USER_ID),
				DbHelper.CreateColumnNameToInsertUtf8("@event_info" + eventNumber, eventEntity.EVENT_INFO),
				DbHelper.CreateColumnNameToInsertUtf8("@data_id" + eventNumber, eventEntity.DATA_ID));
		}

		/// <summary>
		/// For nullable columns, a null value becomes DBNull.Value so the parameter sends SQL NULL.
		/// For non-nullable columns the value is passed through as given. The precision argument is
		/// used as the parameter size.
		/// </summary>
		private SqlParameter CreateSqlParameter(string parmName, SqlDbType type, int precision, string columnName, bool isNullable, object value)
		{
			var sqlParameter = new SqlParameter(parmName, type, precision, columnName);
			if (isNullable)
			{
				sqlParameter.IsNullable = true;
				sqlParameter.Value = value ?? DBNull.Value;
			}
			else
			{
				sqlParameter.IsNullable = false;
				sqlParameter.Value = value;
			}


			return sqlParameter;
		}

		#endregion

		#region Oracle Methods

		/// <summary>
		/// Inserts every chunk row in one ExecuteNonQuery using Oracle array binding. An empty
		/// input does nothing and returns null.
		/// </summary>
		private ArrayList InsertOracle(MapEventEntity[] eventData, IDbTransaction transaction)
		{
			ArrayList returnArray = null;

			if (eventData.Length > 0)
			{
				using (var sqlMultiInsert = new OracleCommand())
				{
					if (transaction == null)
					{
						// With no transaction, the command gets its own connection from DbHelper.
						// That connection is opened here and disposed in the finally below.
						sqlMultiInsert.Connection = (OracleConnection) DbHelper.CreateConnection();
						sqlMultiInsert.Connection.Open();
					}
					else
					{
						// With a transaction, the command reuses that transaction's connection,
						// and ownership stays with the caller, so the finally leaves it open.
						sqlMultiInsert.Connection = transaction.Connection as OracleConnection;
					}

					AddOracleEventParameters(eventData, sqlMultiInsert);

					// Each :name here is bound to an array of per-row values, so the statement
					// runs once per array element. UTL_RAW.CAST_TO_VARCHAR2 turns the Raw byte
					// parameters back into character columns on the server.
					sqlMultiInsert.CommandText = "INSERT INTO MAP_EVENT( HOST, DATE_TIME_CREATED, USER_ID, EVENT_CLASS, EVENT_TYPE, EVENT_INDEX, EVENT_LEVEL, OBJECT_CLASS, OBJECT_TYPE, OBJECT_REF, IDENTIFIER, SOURCE, DESTINATION, NUM_OBJECTS, QUANTITY, ELAPSED_TIME, EVENT_INFO, VIEWED, JOB_ID, JOB_ISSUER_ID, STUDY_UID, PATIENT_ID, DATA_ID, MACHINE_ID, SENT_TO_ARR ) VALUES( :host, :date_time_created, UTL_RAW.CAST_TO_VARCHAR2(:user_id), :event_class, :event_type, :event_index, :event_level, :object_class, :object_type, :object_ref, :identifier, :source, :destination, :num_objects, :quantity, :elapsed_time, UTL_RAW.CAST_TO_VARCHAR2(:event_info), :viewed, :job_id, :job_issuer_id, :study_uid, :patient_id, UTL_RAW.CAST_TO_VARCHAR2(:data_id), :machine_id, :sent_to_arr ) ";

					try
					{
						try
						{
							if (log.IsDebugEnabled)
							{
								// FormatCommand is only called when debug logging is on, which
								// avoids formatting a whole array-bound command otherwise.
								log.Debug("InsertOracle: executing " + DbHelper.FormatCommand(sqlMultiInsert));
							}
							sqlMultiInsert.ExecuteNonQuery();
						}
						catch (Exception e)
						{
							log.Error("InsertOracle: failed to insert map_event record", e);
							// As on the SQL Server path, failure is logged and reported only as a
							// single 0 in the returned list.
							returnArray = new ArrayList {0};
						}
					}
					finally
					{
						if (transaction == null)
						{
							sqlMultiInsert.Connection.Dispose();
						}
					}

				}
			}

			return returnArray;
		}

		/// <summary>
		/// Turns the events into parallel per-column arrays: element k of every array belongs to
		/// chunk row k. Every list receives exactly one Add per loop pass, so all counts match
		/// ArrayBindCount.
		/// </summary>
		private void AddOracleEventParameters(IEnumerable<MapEventEntity> eventData, OracleCommand sqlMultiInsert)
		{
			// Copies the input into a list before ChunkEventInfo walks it.
			var data = new List<MapEventEntity>(eventData);

			var host = new QuatenexColumn();
			// Value-typed columns use plain typed lists because their elements cannot be null.
			// Reference-typed nullable columns use QuatenexColumn so nulls become DBNull.
			var dateTimeCreated = new List<int>();
			// The three UTF-8 columns hold whatever DbHelper.CreateParameterValueToInsertUtf8
			// returns, or the chunk bytes for EVENT_INFO, so they are kept as object lists.
			var userId = new List<object>();
			var eventClass = new List<string>();
			var eventType = new List<string>();
			var eventIndex = new List<int>();
			var eventLevel = new List<int>();
			var objectClass = new QuatenexColumn();
			var objectType = new QuatenexColumn();
			var objectRef = new List<long>();
			var identifier = new QuatenexColumn();
			var source = new QuatenexColumn();
			var destination = new QuatenexColumn();
			var numObjects = new List<int>();
			var quantity = new List<int>();
			var elapsedTime = new List<int>();
			var eventInfo = new List<object>();
			var viewed = new QuatenexColumn();
			var jobId = new QuatenexColumn();
			var jobIssuerId = new QuatenexColumn();
			var studyUId = new QuatenexColumn();
			var patientId = new QuatenexColumn();
			var dataId = new List<object>();
			var machineId = new QuatenexColumn();
			var senttoArr = new QuatenexColumn();

			int numRecords = 0;
			foreach (var entityWithEventInfo in ChunkEventInfo(data))
			{
				var eventEntity = entityWithEventInfo.Entity;
				var eventInfoChunk = entityWithEventInfo.EventInfo;

				if (log.IsDebugEnabled)
				{
					// Decodes the chunk only for the debug line. A chunk cut inside a multi-byte
					// character would show replacement characters here.
					var eventInfoString = Encoding.UTF8.GetString(eventInfoChunk);
					log.DebugFormat("{0}MAP_EVENT insert row #{1} HOST is: {2} USER_ID is: {3} EVENT_INFO is: {4} DATA_ID is: {5}",
						"AddOracleEventParameters: ", numRecords, eventEntity.HOST, eventEntity.USER_ID, eventInfoString, eventEntity.DATA_ID);
				}
				host.Add(eventEntity.HOST);
				dateTimeCreated.Add(eventEntity.DATE_TIME_CREATED);
				userId.Add(DbHelper.CreateParameterValueToInsertUtf8(eventEntity.USER_ID));
				// EVENT_CLASS and EVENT_TYPE are stored by their ToString text.
				// RetrieveAuditEvents later parses event_type back with Enum.Parse, so the two
				// must stay in step.
				eventClass.Add(eventEntity.EVENT_CLASS.ToString());
				eventType.Add(eventEntity.EVENT_TYPE.ToString());
				eventIndex.Add(eventEntity.EVENT_INDEX);
				eventLevel.Add(eventEntity.EVENT_LEVEL);
				objectClass.Add(eventEntity.OBJECT_CLASS);
				objectType.Add(eventEntity.OBJECT_TYPE);
				objectRef.Add(eventEntity.OBJECT_REF);
				identifier.Add(eventEntity.IDENTIFIER);
				source.Add(eventEntity.SOURCE);
				destination.Add(eventEntity.DESTINATION);
				numObjects.Add(eventEntity.NUM_OBJECTS);
				quantity.Add(eventEntity.QUANTITY);
				elapsedTime.Add(eventEntity.ELAPSED_TIME);
				eventInfo.Add(eventInfoChunk);
				viewed.Add(eventEntity.VIEWED);
				jobId.Add(eventEntity.JOB_ID);
				jobIssuerId.Add(eventEntity.JOB_ISSUER_ID);
				studyUId.Add(eventEntity.STUDY_UID);
				patientId.Add(eventEntity.PATIENT_ID);
				dataId.Add(DbHelper.CreateParameterValueToInsertUtf8(eventEntity.DATA_ID));
				machineId.Add(eventEntity.MACHINE_ID);
				senttoArr.Add(eventEntity.SENT_TO_ARR);
				numRecords++;
			}

			// Sets how many times the statement repeats. It uses the host column count, which
			// equals every other column's count.
			sqlMultiInsert.ArrayBindCount = host.Count;
			sqlMultiInsert.Parameters.Add(CreateOracleParameter(":host", OracleDbType.Varchar2, 64, "HOST", true, host.ToArray()));
			sqlMultiInsert.Parameters.Add(CreateOracleParameter(":date_time_created", OracleDbType.Int32, 4, "DATE_TIME_CREATED", false, dateTimeCreated.ToArray()));
			sqlMultiInsert.Parameters.Add(CreateOracleParameter(":user_id", OracleDbType.Raw, 255, "USER_ID", false, userId.ToArray()));
			sqlMultiInsert.Parameters.Add(CreateOracleParameter(":event_class", OracleDbType.Varchar2, 64, "EVENT_CLASS", false, eventClass.ToArray()));
			sqlMultiInsert.Parameters.Add(CreateOracleParameter(":event_type", OracleDbType.Varchar2, 64, "EVENT_TYPE", false, eventType.ToArray()));
			sqlMultiInsert.Parameters.Add(CreateOracleParameter(":event_index", OracleDbType.Int32, 4, "EVENT_INDEX", true, eventIndex.ToArray()));
			sqlMultiInsert.Parameters.Add(CreateOracleParameter(":event_level", OracleDbType.Int32, 4, "EVENT_LEVEL", true, eventLevel.ToArray()));
			sqlMultiInsert.Parameters.Add(CreateOracleParameter(":object_class", OracleDbType.Varchar2, 64, "OBJECT_CLASS", true, objectClass.ToArray()));
			sqlMultiInsert.Parameters.Add(CreateOracleParameter(":object_type", OracleDbType.Varchar2, 64, "OBJECT_TYPE", true, objectType.ToArray()));
			sqlMultiInsert.Parameters.Add(CreateOracleParameter(":object_ref", OracleDbType.Int64, 8, "OBJECT_REF", true, objectRef.ToArray()));
			sqlMultiInsert.Parameters.Add(CreateOracleParameter(":identifier", OracleDbType.Varchar2, 64, "IDENTIFIER", true, identifier.ToArray()));
			sqlMultiInsert.Parameters.Add(CreateOracleParameter(":source", OracleDbType.Varchar2, 64, "SOURCE", true, source.ToArray()));
			sqlMultiInsert.Parameters.Add(CreateOracleParameter(":destination", OracleDbType.Varchar2, 64, "DESTINATION", true, destination.ToArray()));
			sqlMultiInsert.Parameters.Add(CreateOracleParameter(":num_objects", OracleDbType.Int32, 4, "NUM_OBJECTS", true, numObjects.ToArray()));
			sqlMultiInsert.Parameters.Add(CreateOracleParameter(":quantity", OracleDbType.Int32, 4, "QUANTITY", true, quantity.ToArray()));
			sqlMultiInsert.Parameters.Add(CreateOracleParameter(":elapsed_time", OracleDbType.Int32, 4, "ELAPSED_TIME", true, elapsedTime.ToArray()));
			// Each EVENT_INFO element is one chunk, bound as Raw with a size of 3000, matching the
			// VarBinary size on the SQL Server path.
			sqlMultiInsert.Parameters.Add(CreateOracleParameter(":event_info", OracleDbType.Raw, 3000, "EVENT_INFO", true, eventInfo.ToArray()));
			sqlMultiInsert.Parameters.Add(CreateOracleParameter(":viewed", OracleDbType.Varchar2, 1, "VIEWED", true, viewed.ToArray()));
			sqlMultiInsert.Parameters.Add(CreateOracleParameter(":job_id", OracleDbType.Varchar2, 64, "JOB_ID", true, jobId.ToArray()));
			sqlMultiInsert.Parameters.Add(CreateOracleParameter(":job_issuer_id", OracleDbType.Varchar2, 64, "JOB_ISSUER_ID", true, jobIssuerId.ToArray()));
			sqlMultiInsert.Parameters.Add(CreateOracleParameter(":study_uid", OracleDbType.Varchar2, 64, "STUDY_UID", true, studyUId.ToArray()));
			sqlMultiInsert.Parameters.Add(CreateOracleParameter(":patient_id", OracleDbType.Varchar2, 64, "PATIENT_ID", true, patientId.ToArray()));
			sqlMultiInsert.Parameters.Add(CreateOracleParameter(":data_id", OracleDbType.Raw, 3000, "DATA_ID", true, dataId.ToArray()));
			sqlMultiInsert.Parameters.Add(CreateOracleParameter(":machine_id", OracleDbType.Varchar2, 64, "MACHINE_ID", true, machineId.ToArray()));
			sqlMultiInsert.Parameters.Add(CreateOracleParameter(":sent_to_arr", OracleDbType.Varchar2, 1, "SENT_TO_ARR", true, senttoArr.ToArray()));
		}

		/// <summary>
		/// Encodes EVENT_INFO as UTF-8, with null treated as the empty string, and asks
		/// Utf8Helpers.Split for pieces limited by 3000. Each piece is paired with its owning
		/// entity. Output order follows input order, and within an event it follows chunk order.
		/// </summary>
		private static IList<MapEventEntityWithEventInfo> ChunkEventInfo(IEnumerable<MapEventEntity> eventEntities)
		{
			var eventEntityWithEventInfoChunkList = new List<MapEventEntityWithEventInfo>();
			foreach (var eventEntity in eventEntities)
			{
				var eventInfo = Encoding.UTF8.GetBytes(eventEntity.EVENT_INFO ?? string.Empty);
				var eventInfoChunks = Utf8Helpers.Split(eventInfo, 3000);
				eventEntityWithEventInfoChunkList.AddRange(eventInfoChunks.Select(chunk => new MapEventEntityWithEventInfo(eventEntity, chunk)));
			}
			return eventEntityWithEventInfoChunkList;
		}

		/// <summary>
		/// Binds the whole values array to one parameter. The command's ArrayBindCount decides how
		/// many elements are used.
		/// </summary>
		private OracleParameter CreateOracleParameter(string parmName, OracleDbType type, int precision, string columnName, bool isNullable, Array values)
		{
			var sqlParameter = new OracleParameter(parmName, type, precision, columnName);
			sqlParameter.IsNullable = isNullable;
			sqlParameter.Value = values;

			return sqlParameter;
		}

		#endregion

		#endregion

		#region Retrieve Events

		/// <summary>
		/// Reads up to numRowsToFetch pending audit rows, oldest first, as (map_event_key, entity)
		/// pairs. It does not change their status, so callers must mark them sent or errored
		/// afterwards.
		/// </summary>
		public IList<KeyValuePair<long, MapEventEntity>> RetrieveAuditEvents(int numRowsToFetch)
		{
			var returnArray = new List<KeyValuePair<long, MapEventEntity>>();

			// Restores the pending-audit query, since the report methods may have left other text
			// and parameters on the shared command.
			sqlCommand.Parameters.Clear();
			sqlCommand.CommandText = retrieveSql;
			IDataReader reader = null;
			try
			{
				reader = DbHelper.ExecuteReader(sqlCommand);
				int numberRowsFetched = 0;
				// The count check comes before Read, so the reader never advances past the limit.
				// A limit of 0 or less returns an empty list.
				while (numberRowsFetched < numRowsToFetch && reader.Read())
				{
					try
					{
						// Incremented before parsing, so a row that fails and is skipped still
						// counts toward the limit and toward the logged total.
						numberRowsFetched++;
						var eventTypeParsed = reader.GetString(4);
						// event_type text must name a MapEventType member. Any other text throws,
						// and the row is logged and left out of the result.
						var parsedEventType = (MapEventType) Enum.Parse(typeof (MapEventType), eventTypeParsed);
						var dateCreated = Convert.ToInt32(reader["DATE_TIME_CREATED"]);
						var objectRef = Convert.ToInt64(reader["OBJECT_REF"]);
						var mapEventKey = Convert.ToInt64(reader["MAP_EVENT_KEY"]);

						// A NULL user_id becomes the empty string, while NULL event_info and
						// data_id stay null.
						string userId = "";
						if (!reader.IsDBNull(2))
						{
							userId = Encoding.UTF8.GetString((byte[]) reader[2]);
						}
						string eventInfo = null;
						if (!reader.IsDBNull(5))
						{
							eventInfo = Encoding.UTF8.GetString((byte[]) reader[5]);
						}
						string dataId = null;
						if (!reader.IsDBNull(DATA_ID))
						{
							dataId = Encoding.UTF8.GetString((byte[]) reader[DATA_ID]);
						}
						// Only columns present in the SELECT are filled from the row. Every other
						// field is set to 0 or null, so the entity is not a full copy of the
						// stored row.
						var returnEventEntity = new MapEventEntity
						{
							HOST = reader.IsDBNull(1) ? null : reader.GetString(1),
							DATE_TIME_CREATED = dateCreated,
							USER_ID = userId,
							EVENT_CLASS = 0,
							EVENT_TYPE = parsedEventType,
							EVENT_INDEX = 0,
							EVENT_LEVEL = 0,
							OBJECT_CLASS = null,
							OBJECT_REF = objectRef,
							OBJECT_TYPE = reader.IsDBNull(OBJECT_TYPE) ? null : reader.GetString(OBJECT_TYPE),
							IDENTIFIER = null,
							SOURCE = null,
							DESTINATION = reader.IsDBNull(DESTINATION) ? null : reader.GetString(DESTINATION),
							NUM_OBJECTS = 0,
							QUANTITY = 0,
							ELAPSED_TIME = 0,
							VIEWED = null,
							EVENT_INFO = eventInfo,
							JOB_ID = null,
							JOB_ISSUER_ID = null,
							STUDY_UID = reader.IsDBNull(STUDY_UID) ? null : reader.GetString(STUDY_UID),
							PATIENT_ID = reader.IsDBNull(PATIENT_ID) ? null : reader.GetString(PATIENT_ID),
							MACHINE_ID = reader.IsDBNull(MACHINE_ID) ? null : reader.GetString(MACHINE_ID),
							DATA_ID = dataId,
							SENT_TO_ARR = null
						};
						returnArray.Add(new KeyValuePair<long, MapEventEntity>(mapEventKey, returnEventEntity));
					}
					catch (Exception e)
					{
						// Per-row failures are logged and the loop continues. The result can
						// therefore hold fewer pairs than rows consumed.
						log.Error("RetrieveAuditEvents: Can't construct MapEventEntity object. (Will continue with the rest)", e);
					}
				}
				log.DebugFormat("{0}retrieved {1} events", "RetrieveAuditEvents: ", numberRowsFetched);
			}
			catch (Exception e)
			{
				// If executing or reading fails, the pairs built so far are still returned rather
				// than an exception.
				log.Error("RetrieveAuditEvents: Can't READ Events from MAP_EVENT Table", e);
			}
			finally
			{
				if (reader != null)
					reader.Close();
			}


			return returnArray;
		}

		#endregion

		#region Update Event Methods

		/// <summary>
		/// Sets one row's status to 'T' by its key, as returned by RetrieveAuditEvents.
		/// </summary>
		public void MarkAuditEventsAsSent(long mapEventKey)
		{
			UpdateMapEventTable(mapEventKey, "T");
		}

		/// <summary>
		/// Marks the oldest numRecords pending audit rows as sent. This matches the rows
		/// RetrieveAuditEvents returned only if no rows were added or changed in between.
		/// </summary>
		public void MarkAuditEventsAsSent(int numRecords)
		{
			UpdateEventsAsSent(numRecords);
		}

		/// <summary>
		/// Sets one row's status to 'E' by its key. Errored rows leave the pending set and are not
		/// fetched again.
		/// </summary>
		public void MarkAuditEventsAsError(long mapEventKey)
		{
			UpdateMapEventTable(mapEventKey, "E");
		}

		#endregion

		#region Update Private Methods

		/// <summary>
		/// Parameterised single-row update on the shared update command. A failure is logged and
		/// treated as 0 rows updated, never thrown.
		/// </summary>
		private void UpdateMapEventTable(long mapEventKey, string newSentToArrValue)
		{
			sqlUpdateCommand.Parameters.Clear();
			sqlUpdateCommand.CommandText = "UPDATE map_event SET sent_to_arr = @sentToArr WHERE map_event_key = @mapEventKey";
			sqlUpdateCommand.Parameters.AddWithValue("@sentToArr", newSentToArrValue);
			sqlUpdateCommand.Parameters.AddWithValue("@mapEventKey", mapEventKey);

			int returnValue;
			try
			{
				returnValue = DbHelper.ExecuteNonQuery(sqlUpdateCommand);
			}
			catch (Exception e)
			{
				log.Error("UpdateMapEventTable:  updating map_event table has failed. (Shall continue)", e);
				returnValue = 0;
			}

			log.DebugFormat("{0} sent_to_arr updated to '{1}' for '{2}' rows.", "UpdateMapEventTable: ", newSentToArrValue, returnValue);
		}

		/// <summary>
		/// Builds provider-specific SQL that picks the oldest numRecords rows with status 'P' and
		/// class AUDIT, then sets them to 'T'. numRecords is an int written straight into the text.
		/// </summary>
		private void UpdateEventsAsSent(int numRecords)
		{
			sqlUpdateCommand.Parameters.Clear();

			if (DbHelper.ProviderType == ProviderTypes.Oracle)
			{
				// Oracle applies ROWNUM after the innermost ordered subquery, so ROWNUM <= n keeps
				// the n oldest pending keys. The outer EXISTS ties the update to those keys.
				var updateSql = "UPDATE map_event me SET me.sent_to_arr = 'T' WHERE me.sent_to_arr = 'P' AND me.event_class = 'AUDIT' AND EXISTS";
				updateSql += " (SELECT map_event_key FROM ( SELECT map_event_key FROM ( SELECT map_event_key FROM map_event WHERE sent_to_arr = 'P' AND EVENT_CLASS = 'AUDIT' ORDER BY date_time_created ) WHERE ROWNUM <= ";
				updateSql += numRecords;
				updateSql += " ) WHERE map_event_key = me.map_event_key )";
				sqlUpdateCommand.CommandText = string.Format(updateSql);
			}
			else if (DbHelper.ProviderType == ProviderTypes.MicrosoftSql)
			{
				// SQL Server picks the same keys with TOP n plus ORDER BY date_time_created in a
				// derived table aliased x.
				var updateSql = "UPDATE map_event SET sent_to_arr = 'T' FROM map_event me WHERE me.sent_to_arr = 'P' AND me.event_class = 'AUDIT' AND EXISTS";
				updateSql += " (SELECT map_event_key FROM (SELECT TOP ";
				updateSql += numRecords;
				updateSql += " map_event_key FROM map_event WHERE sent_to_arr = 'P' AND EVENT_CLASS = 'AUDIT' ORDER BY date_time_created) x WHERE x.map_event_key = me.map_event_key )";
				sqlUpdateCommand.CommandText = string.Format(updateSql);
			}

			log.DebugFormat("{0} updating the sent_to_arr to T for {1} records.", "updateEventsAsSent: ", numRecords);

			int returnValue = 0;
			try
			{
				returnValue = DbHelper.ExecuteNonQuery(sqlUpdateCommand);
			}
			catch (Exception e)
			{
				log.Error("updateEventsAsSent:  : Can't execute UPDATE statement", e);
			}

			// A mismatch is logged as an error but nothing is rolled back. Fewer pending rows than
			// numRecords produces this log line.
			if (returnValue != numRecords)
			{
				log.Error(string.Format("{0} expected to update '{1}' rows instead updated '{2}' rows.", "updateEventsAsSent: ", numRecords, returnValue));
			}
		}

		/// <summary>
		/// Promotes the oldest numRecords AUDIT rows from 'F' to 'P', which makes them visible to
		/// RetrieveAuditEvents. The SQL mirrors UpdateEventsAsSent with 'F' in place of 'P'.
		/// </summary>
		public void UpdateMapEventRecordToProgress(int numRecords)
		{
			sqlUpdateCommand.Parameters.Clear();

			if (DbHelper.ProviderType == ProviderTypes.Oracle)
			{
				var updateSql = "UPDATE map_event me SET me.sent_to_arr = 'P' WHERE me.sent_to_arr = 'F' AND me.event_class = 'AUDIT' AND EXISTS";
				updateSql += " (SELECT map_event_key FROM ( SELECT map_event_key FROM ( SELECT map_event_key FROM map_event WHERE sent_to_arr = 'F' AND EVENT_CLASS = 'AUDIT' ORDER BY date_time_created ) WHERE ROWNUM <= ";
				updateSql += numRecords;
				updateSql += " ) WHERE map_event_key = me.map_event_key )";
				sqlUpdateCommand.CommandText = string.Format(updateSql);
			}
			else if (DbHelper.ProviderType == ProviderTypes.MicrosoftSql)
			{
				var updateSql = "UPDATE map_event SET sent_to_arr = 'P' FROM map_event me WHERE me.sent_to_arr = 'F' AND me.event_class = 'AUDIT' AND EXISTS";
				updateSql += " (SELECT map_event_key FROM (SELECT TOP ";
				updateSql += numRecords;
				updateSql += " map_event_key FROM map_event WHERE sent_to_arr = 'F' AND EVENT_CLASS = 'AUDIT' ORDER BY date_time_created) x WHERE x.map_event_key = me.map_event_key )";
				sqlUpdateCommand.CommandText = string.Format(updateSql);
			}

			log.DebugFormat("{0} updating the sent_to_arr to P for {1} records.", "UpdateMapEventRecordToProgress: ", numRecords);

			int returnValue = 0;
			try
			{
				returnValue = DbHelper.ExecuteNonQuery(sqlUpdateCommand);
			}
			catch (Exception e)
			{
				log.Error("UpdateMapEventRecordToProgress:  : Can't execute UPDATE statement", e);
			}

			// Here a count mismatch is only debug-logged, since there may simply be fewer 'F' rows
			// than requested.
			if (returnValue != numRecords)
			{
				log.DebugFormat("{0} expected to update '{1}' rows instead updated '{2}' rows.", "UpdateMapEventRecordToProgress: ", numRecords, returnValue);
			}
		}

		#endregion

		#region Report Methods

		/// <summary>
		/// Counts rows with the given status across every event_class, not only AUDIT. It returns
		/// -1 if the reader yields no row. Exceptions from executing the query are not caught here.
		/// </summary>
		public long GetNumberOfEvents(string sentToArr)
		{
			sqlCommand.Parameters.Clear();
			sqlCommand.CommandText = "SELECT count(*) FROM map_event WHERE sent_to_arr = @sent_to_arr";
			long returnValue;

			var sqlParameter = new SqlParameter("@sent_to_arr", SqlDbType.VarChar) {Value = sentToArr};
			sqlCommand.Parameters.Add(sqlParameter);

			var reader = DbHelper.ExecuteReader(sqlCommand);
			try
			{
				if (reader.Read())
				{
					// count(*) is converted through Int32 before widening to the long return type.
					returnValue = Convert.ToInt32(reader[0]);
					log.DebugFormat("{0} retrieved '{1}' records from map_event table with sent_to_arr = {2}", "GetNumberOfEvents: ", returnValue, sentToArr);
				}
				else
				{
					log.DebugFormat("{0} could not retrieved events with sent_to_arr = {1}", "GetNumberOfEvents: ", sentToArr);
					returnValue = -1;
				}
			}
			finally
			{
				if (reader != null)
					reader.Dispose();
			}
			return returnValue;
		}

		/// <summary>
		/// Returns the empty string both when the study is missing and when patient_name is NULL.
		/// Callers cannot tell the two apart.
		/// </summary>
		public string GetPatientName(long studyRef)
		{
			sqlCommand.Parameters.Clear();
			sqlCommand.CommandText = "SELECT patient_name FROM dosr_study WHERE study_ref = @study_ref";
			sqlCommand.Parameters.AddWithValue("@study_ref", studyRef);

			using (IDataReader myReader = DbHelper.ExecuteReader(sqlCommand))
			{
				string patientName;
				if (myReader.Read())
				{
					patientName = (myReader.IsDBNull(0) ? "" : myReader.GetString(0));
				}
				else
				{
					log.DebugFormat("{0} could not find patient_name for study_ref = {1}", "GetPatientName: ", studyRef);
					patientName = "";
				}
				log.DebugFormat("{0}retrieved patient_name = '{1}' for study_ref = {2}", "GetPatientName: ", patientName, studyRef);
				return patientName;
			}
		}

		/// <summary>
		/// Returns every sop_instance_uid for the study as strings. An unknown study gives an empty
		/// list.
		/// </summary>
		public ArrayList GetListOfSopInstanceUids(long studyRef)
		{
			var returnArray = new ArrayList();

			sqlCommand.Parameters.Clear();
			sqlCommand.CommandText = "SELECT sop_instance_uid FROM dosr_object WHERE study_ref = @study_ref";
			sqlCommand.Parameters.AddWithValue("@study_ref", studyRef);

			using (IDataReader myReader = DbHelper.ExecuteReader(sqlCommand))
				while (myReader.Read())
				{
					returnArray.Add(myReader.GetString(0));
				}
			log.DebugFormat("{0}retrieved {1} sop_instance_uids for study_ref = {2}", "GetListOfSopInstanceUids: ", returnArray.Count, studyRef);
			return returnArray;
		}

		/// <summary>
		/// Returns the first matching value as text, or the empty string when no object matches.
		/// DBNull also renders as the empty string through ToString.
		/// </summary>
		public string GetSopInstanceUid(long objectRef)
		{
			string returnValue = "";
			sqlCommand.Parameters.Clear();
			sqlCommand.CommandText = "SELECT sop_instance_uid FROM dosr_object WHERE object_ref = @object_ref";
			sqlCommand.Parameters.AddWithValue("@object_ref", objectRef);

			using (var myReader = DbHelper.ExecuteReader(sqlCommand))
			{
				if (myReader.Read())
				{
					returnValue = myReader.GetValue(0).ToString();
				}
				log.DebugFormat("{0}retrieved {1} sop_instance_uid for object_ref = {2}", "GetSopInstanceUid: ", returnValue, objectRef);
			}
			return returnValue;
		}

		/// <summary>
		/// Same pattern as GetPatientName: a missing study or NULL accession_number both yield the
		/// empty string.
		/// </summary>
		public string GetAccessionNumber(long studyRef)
		{
			sqlCommand.Parameters.Clear();
			sqlCommand.CommandText = "SELECT accession_number FROM dosr_study WHERE study_ref = @study_ref";
			sqlCommand.Parameters.AddWithValue("@study_ref", studyRef);

			using (IDataReader myReader = DbHelper.ExecuteReader(sqlCommand))
			{
				string accessionNumber;
				if (myReader.Read())
				{
					accessionNumber = (myReader.IsDBNull(0) ? "" : myReader.GetString(0));
				}
				else
				{
					log.DebugFormat("{0} could not find accession_number for study_ref = {1}", "GetAccessionNumber: ", studyRef);
					accessionNumber = "";
				}
				log.DebugFormat("{0}retrieved accession_number = '{1}' for study_ref = {2}", "GetAccessionNumber: ", accessionNumber, studyRef);
				return accessionNumber;
			}
		}

		/// <summary>
		/// Returns 0 when no series matches, so 0 serves as the not-found value for study
		/// references.
		/// </summary>
		public long GetStudyRefForSeries(long seriesRef)
		{
			sqlCommand.Parameters.Clear();
			sqlCommand.CommandText = "SELECT study_ref FROM dosr_series WHERE series_ref = @series_ref";
			sqlCommand.Parameters.AddWithValue("@series_ref", seriesRef);

			using (var myReader = DbHelper.ExecuteReader(sqlCommand))
			{
				if (myReader.Read())
				{
					var studyRef = Convert.ToInt64(myReader[0]);
					log.DebugFormat("{0}retrieved studyRef = '{1}' for series_ref = {2}", "GetStudyRefForSeries: ", studyRef, seriesRef);
					return studyRef;
				}
				else
				{
					log.DebugFormat("{0} could not find study_ref for series_ref = {1}", "GetStudyRefForSeries: ", seriesRef);
					return 0;
				}
			}
		}

		/// <summary>
		/// Like GetStudyRefForSeries, but keyed by object_ref in dosr_object. It returns 0 when
		/// nothing is found and logs the value in both cases.
		/// </summary>
		public long GetStudyRefForObject(long objectRef)
		{
			sqlCommand.Parameters.Clear();
			sqlCommand.CommandText = "SELECT study_ref FROM dosr_object WHERE object_ref = @object_ref";
			sqlCommand.Parameters.AddWithValue("@object_ref", objectRef);

			using (IDataReader myReader = DbHelper.ExecuteReader(sqlCommand))
			{
				long returnValue;
				if (myReader.Read())
				{
					returnValue = Convert.ToInt64(myReader[0]);
				}
				else
				{
					log.DebugFormat("{0} could not find study_ref for object_ref = {1}", "GetStudyRefForObject: ", objectRef);
					returnValue = 0;
				}
				log.DebugFormat("{0}retrieved study_ref = '{1}' for object_ref = {2}", "GetStudyRefForObject: ", returnValue, objectRef);
				return returnValue;
			}
		}

		#endregion
	}
}
