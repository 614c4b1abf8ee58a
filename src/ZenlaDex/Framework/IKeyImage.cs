/*
 * Declares key image operations. These record inserted and remove deleted key image markup
 * documents, show, fetch and clear key images, refresh a study, and publish or mark key object
 * documents for publishing. Studies are passed as GlobalStudyId, except in RefreshStudy and
 * NotifyViewerWithKosdPublishing, which take a study UID string.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Imaging;

using ZenlaDex;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// KeyImage controller interface.
	/// </summary>
	public interface IKeyImage
	{
		/// <summary>
		/// Takes the same parameters as RemoveDeletedKeyImageMarkupDoc. These are series UID, image
		/// ref and frame; the document title scheme, value, modifier scheme and modifier value; and
		/// the document and superseded SOP instance UIDs.
		/// </summary>
		void PopulateInsertedKeyImageMarkupDoc(GlobalStudyId globalStudyId, string seriesUid, long imageRef, int frameNumber, string kosdDocumentTitleScheme, string kosdDocumentTitleValue, string kosdDocumentTitleModifierScheme, string kosdDocumentTitleModifierValue, string kosdSopInstanceUid, string kosdSupersededSopInstanceUid);

		void RemoveDeletedKeyImageMarkupDoc(GlobalStudyId globalStudyId, string seriesUid, long imageRef, int frameNumber, string kosdDocumentTitleScheme, string kosdDocumentTitleValue, string kosdDocumentTitleModifierScheme, string kosdDocumentTitleModifierValue, string kosdSopInstanceUid, string kosdSupersededSopInstanceUid);

		void ShowKeyImage(GlobalStudyId globalStudyId, long seriesRef, string imageUid, int frameNumber);

		void RefreshStudy(string studyUid);

		void NotifyViewerWithKosdPublishing(string studyUid, long kosdRef, bool publishRequired);

		/// <summary>
		/// Takes the same four document title fields as the markup document methods, but no study
		/// or image.
		/// </summary>
		void AccumulateKoPresStateInfo(string kosdDocumentTitleScheme, string kosdDocumentTitleValue, string kosdDocumentTitleModifierScheme, string kosdDocumentTitleModifierValue);

		void GetKeyImage(GlobalStudyId globalStudyId, long koRef, int imageSize);

		void ClearKeyImage();

		void PublishKeyImageNotes(long kosdRef, string accessionNumber, GlobalStudyId globalStudyId, string keyImageSeriesXml);

		void MakeKosdNeedPublishing(List<long>kosdRefArray);

		int NumberOfKeyImages
		{ get; }
	}
}
