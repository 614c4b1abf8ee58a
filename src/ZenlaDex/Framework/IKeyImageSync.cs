using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Synchronizes key images with the current study.
	/// </summary>
	public interface IKeyImageSync
	{
		/// <summary>
		/// Sets the study to synchronize with.
		/// </summary>
		void SetStudy(GlobalStudyId globalStudyId);
	}
}
