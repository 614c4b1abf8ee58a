using System;
using System.IO;
using System.Data.OleDb;
using System.Collections;

using log4net;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.CDDlg
{
	/// <summary>
	/// An utility class.
	/// </summary>
	public class NodeUtil
	{
		#region Block variables
		/// <summary>
		/// Lookups count levels down from the node passed in. Level 1 means its direct children,
		/// which are patients when starting from a volume.
		/// </summary>
		public const int PatientLevel = 1;
		public const int StudyLevel = 2;
		public const int SeriesLevel = 3;
		public const int ObjectLevel = 4;
		#endregion

		#region Constant variables
		/// <summary>
		/// Safety space for a volume (KB).
		/// </summary>
		private const int SafetySpace = 1000;
		/// <summary>
		/// Viewer space (KB).
		/// </summary>
		private const int ViewerSpace = 120000;
		/// <summary>
		/// Media capacity for a CD (KB)
		/// </summary>
		private const int MediaCapacityCd = 700000;
		/// <summary>
		/// Media capacity for a DVD (KB)
		/// </summary>
		private const int MediaCapacityDvd = 4800000;

		#endregion
		#region data
		private static string dataDir = "";
		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.MediaExportClient.NodeUtil");
		#endregion

		#region public methods
		public static string DataDir
		{
			get { return dataDir; }
			set { dataDir = value; }
		}

		/// <summary>
		/// Get the media capacity.
		/// </summary>
		/// <param name="mediaIsCd">Checks if the media is a CD.</param>
		/// <param name="includeViewer">Checks if the viewer is included.</param>
		/// <returns>Returns the media capacity for a media.</returns>
		public static int GetMediaCapacity(bool mediaIsCd, bool includeViewer)
		{
			int rval;
			if (mediaIsCd)
				rval = MediaCapacityCd - SafetySpace;
			else
				rval = MediaCapacityDvd - SafetySpace;

			if (includeViewer)
				rval -= ViewerSpace;

			return rval;
		}

		/// <summary>
		/// Look up a child node.
		/// </summary>
		/// <param name="node">A CD node.</param>
		/// <param name="level">The level.</param>
		/// <param name="uid">The UID.</param>
		/// <returns>Returns a CD node.</returns>
		public static Node LookupChild(Node node, int level, String uid) {
			int childCount = node.ChildCount();
			Node n;
			for (int i = 0; i < childCount; i++) {
				n = node.ChildAt(i);
				if (level == PatientLevel) {
					if (n.Uid.Equals(uid))
						return n;
				} else {
					n = LookupChild(n, level - 1, uid);
					if (n != null)
						return n;
				}
			}

			return null;
		}

		/// <summary>
		/// Looks up a child node. 
		/// </summary>
		/// <param name="node">A CD node.</param>
		/// <param name="level">Checks the level.</param>
		/// <param name="reference">The child reference.</param>
		/// <returns>Returns a CD node.</returns>
		public static Node LookupChild(Node node, int level, long reference) {
			int childCount = node.ChildCount();
			Node n;
			for (int i = 0; i < childCount; i++) {
				n = node.ChildAt(i);
				if (level == PatientLevel) {
					if (n.Ref == reference)
						return n;
				} else {
					n = LookupChild(n, level - 1, reference);
					if (n != null)
						return n;
				}
			}

			return null;
		}

		/// <summary>
		/// Collect all the leaf CD nodes into a list.
		/// </summary>
		/// <param name="node">A node.</param>
		/// <param name="level">The level.</param>
		/// <returns>Returns a list - leaf CD nodes.</returns>
		public static IList Collect(Node node, int level)
		{
			IList list = new ArrayList();
			Collect(node, level, list);
			return list;
		}

		/// <summary>
		/// Collect all the leaf CD nodes into a list.
		/// </summary>
		/// <param name="node">A CD Node.</param>
		/// <param name="level">The level.</param>
		/// <param name="lst">An empty list.</param>
		public static void Collect(Node node, int level, IList lst)
		{
			int childCount = node.ChildCount();
			Node n;
			for (int i = 0; i < childCount; i++)
			{
				n = node.ChildAt(i);
				if (level == PatientLevel)
				{
					lst.Add(n);
				}
				else
				{
					Collect(n, level - 1, lst);
				}
			}
		}

		/// <summary>
		/// Determines the objects in a node.
		/// </summary>
		/// <param name="node">An object node.</param>
		/// <returns>Returns the node object count.</returns>
		public static int ObjectCount(Node node) {
			int childCount = node.ChildCount();
			if (node is SeriesNode)
				return childCount;

			int count = 0;
			for (int i = 0; i < childCount; i++)
				count += ObjectCount(node.ChildAt(i));

			return count;
		}

		/// <summary>
		/// Builds a tree from the database.
		/// </summary>
		/// <param name="temporaryDir">The temporary directory.</param>
		/// <returns>Returns a tree of CD nodes.</returns>
		public static RootNode LoadRoot(String temporaryDir)
		{
			RootNode root = new RootNode();
			VolumeNode volume = new VolumeNode(0);
			StudyNode study = null;
			SeriesNode series = null;

			OleDbConnection connection = null;
			try
			{
                connection = CDBurnUtilities.GetInstance().DBConnection;
			    connection.Open();
			}
			catch (OleDbException e)
			{
				log.Error("LoadRoot(): Unable to open OleDBConnection, error is " + e.Message);
				if (connection != null)
				{
					connection = null;
				}
				root = null;
				return root;
			}

		
			#region query studies and create patient and study nodes
			String commandString = "SELECT study_ref, study_date, study_uid, global_patient_id, patient_id, ";
			commandString += "patient_name, accession_number FROM dosr_study";
			
			OleDbCommand command = new OleDbCommand(commandString, connection);
			OleDbDataReader reader = null;
			ArrayList patientIds = new ArrayList();
			try
			{
			reader = command.ExecuteReader();

			while(reader.Read())
			{
				String patientId = reader["patient_id"].ToString();
				String globalPatientId = reader["global_patient_id"].ToString();
				String patientName = reader["patient_name"].ToString();
				// The count of distinct patient_id values drives ContainsMultiplePatients,
				// independently of how patient nodes were grouped.
				if(!patientIds.Contains(patientId))
					patientIds.Add(patientId);
				// Patient nodes are keyed by "globalId|patientId|name". Rows that differ in any
				// part produce separate patient nodes.
				PatientNode patient = LookupChild(volume, PatientLevel, globalPatientId + "|" + patientId + "|" + patientName) as PatientNode;
				
				if (patient == null) {
					patient = new PatientNode(globalPatientId, patientId, patientName);
					volume.AddChild(patient);
				} 
				
				study = new StudyNode(Convert.ToInt64(reader["study_ref"]),
					reader["study_uid"].ToString(),
					reader["accession_number"].ToString(),
					Convert.ToInt32(reader["study_date"]));
				
				patient.AddChild(study);

			}
			reader.Close();
			#endregion

			#region query series and create series nodes
			commandString = "SELECT study_ref, series_ref, series_uid, series_number ";
			commandString += "FROM dosr_series ORDER BY study_ref, series_ref";

			command = new OleDbCommand(commandString, connection);
			reader = command.ExecuteReader();

			study = null;
			while (reader.Read())
			{
				long studyRef = Convert.ToInt64(reader["study_ref"]);
				// Series rows come ordered by study_ref, so the study is looked up only when the
				// ref changes. Series whose study isn't found are dropped.
				if (study == null || study.Ref != studyRef)
				{
					study = LookupChild(volume, StudyLevel, studyRef) as StudyNode;
				}
				
				series = new SeriesNode(Convert.ToInt64(reader["series_ref"]),
					reader["series_uid"].ToString(),
					reader["series_number"].ToString());
				
				if (study != null)
				{
					study.AddChild(series);
				}
			}
			reader.Close();
			#endregion

			#region query objects and create object nodes
			commandString = "SELECT do.series_ref, do.object_ref, do.sop_instance_uid, do.image_number,ol.ordinal FROM dosr_object do, osr_location ol ";
			commandString+="WHERE do.object_ref=ol.object_ref order by do.series_ref,do.object_ref";


			command = new OleDbCommand(commandString, connection);
			reader = command.ExecuteReader();

			series = null;
			String dicomDir = Path.Combine(Path.Combine(temporaryDir, dataDir), "DICOM");

			while (reader.Read())
			{
				long seriesRef = Convert.ToInt64(reader["series_ref"]);
				if (series == null || series.Ref != seriesRef)
				{
					series = LookupChild(volume, SeriesLevel, seriesRef) as SeriesNode;
				}

				
				long ordinal = Convert.ToInt64(reader["ordinal"]);
				// Each object file is named by its ordinal as 8 uppercase hex digits, so ordinal
				// 255 becomes "000000FF".
				String rawFileName = String.Format("{0:X8}", ordinal);
				String fileName = Path.Combine(dicomDir, rawFileName);

				// Objects whose file is missing are skipped, which leaves series that Size() can
				// later prune as empty.
				if (File.Exists(fileName))
				{
					long objectRef = Convert.ToInt64(reader["object_ref"]);

					int imageNumber = 0;
					if (reader["image_number"] != System.DBNull.Value)
					{
						try
						{
							// An image number that can't be converted stays 0.
							imageNumber = Convert.ToInt32(reader["image_number"]);
						}
						catch (Exception) { }
					}
					
					ObjectNode node = new ObjectNode(objectRef,
						reader["sop_instance_uid"].ToString(),
						imageNumber,
                        fileName, (int)(new FileInfo(fileName).Length / 1024));

					if (series != null)
					{
						series.AddChild(node);
					}
				}
			}
			
			reader.Close();
			#endregion
            
			}
			finally
			{
				if (reader != null)
					reader.Close();
				CDBurnUtilities.GetInstance().CloseDBConnection();
			}


			// A deep sort also merges any siblings that compare equal.
			volume.Sort(false);

			root.ContainsMultiplePatients = patientIds.Count > 1;
			root.AddChild(volume);

			return root;
		}

        public static bool UseGPI()
        {
            return ApplicationConfiguration.Current.SiteInformation.EnterpriseEnabled;
        }
		#endregion
	}
}
