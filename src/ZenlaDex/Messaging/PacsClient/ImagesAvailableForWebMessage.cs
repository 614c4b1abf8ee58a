/*
 * Study message that also carries the study's best location, stored as an int entry in the
 * MessageDTO after the base study fields.
 */
namespace ZenlaDex.Messaging.PacsClient
{
	using ZenlaDex.Clinical.Data;
	using ZenlaDex.Messaging.Common;

	public class ImagesAvailableForWebMessage : AbstractStudyMessage
	{
		private StudyLocation m_bestStudyLocation;
		
		#region ImagesAvailableForWebMessage constructors
		public ImagesAvailableForWebMessage()
		{
		}
	
		public ImagesAvailableForWebMessage(long studyRef, string studyUid, string clusterId, StudyLocation bestStudyLocation)
			: base(studyRef, studyUid, clusterId) 
		{
			BestStudyLocation = bestStudyLocation;
		}
		#endregion
		#region Best study location property
		public StudyLocation BestStudyLocation
		{
			get{ return m_bestStudyLocation; }
			// Negative values become UnknownBestLocation; for example, setting (StudyLocation)(-1)
			// stores UnknownBestLocation, while 0 and above are kept.
			set{ m_bestStudyLocation = (value < 0) ? StudyLocation.UnknownBestLocation : value; }
		}
		#endregion
		
		#region AbstractMessage base methods
		override public void WriteTo(MessageDTO msg)
		{
			base.WriteTo(msg);
			msg.SetInt("m_bestStudyLocation", (int)m_bestStudyLocation);
		}
	
		override public void ReadFrom(MessageDTO msg)
		{
			base.ReadFrom(msg);
			// Assigns the field directly and bypasses the setter, so a negative int read from the
			// DTO is kept as it is.
			m_bestStudyLocation = (StudyLocation)msg.GetInt("m_bestStudyLocation");
		}
		#endregion
	}
}
