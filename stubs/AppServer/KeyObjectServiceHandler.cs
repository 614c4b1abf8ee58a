// Stand-in for the application server's key object service (the client's proxy KeyObjectService): the document
// titles of data/documenttitles.xml, and the key image notes the client makes, changes, deletes and publishes, kept
// while the server runs. Publishing records the note's job; no DICOM key object document is written.
using System.Collections.Generic;
using System.Linq;
using ZenlaDex.Clinical.Data;

namespace AppServer
{
	public class KeyObjectServiceHandler
	{
		private readonly DataStore data;
		private readonly List<KeyImageNote> notes = new List<KeyImageNote>();
		private readonly List<long> published = new List<long>();
		private long lastKosdRef;

		public KeyObjectServiceHandler(DataStore data)
		{
			this.data = data;
		}

		/// <summary>The key object references whose notes were published (a job made or marked to publish).</summary>
		public List<long> Published
		{
			get { lock (notes) return published.ToList(); }
		}

		public List<DocumentTitle> GetAllDocumentTitles()
		{
			return data.Read<List<DocumentTitle>>("documenttitles");
		}

		public KeyImageNote GetKeyImageNote(long kosdRef, GlobalStudyId gsid)
		{
			lock (notes)
				return notes.FirstOrDefault(n => n.KosdRef == kosdRef);
		}

		public List<KeyImageNote> GetKeyImageNotesForStudy(GlobalStudyId gsid)
		{
			lock (notes)
				return notes.Where(n => n.GSID != null && gsid != null && n.GSID.StudyUid == gsid.StudyUid).ToList();
		}

		public long InsertKeyImageNotes(KeyImageNote keyImageNote, bool publishKosd, string accesionNumber)
		{
			lock (notes)
			{
				keyImageNote.KosdRef = ++lastKosdRef;
				notes.Add(keyImageNote);
				if (publishKosd)
					published.Add(keyImageNote.KosdRef);
				return keyImageNote.KosdRef;
			}
		}

		public void AddImagesToKeyImageNotes(KeyImageNote keyImageNote, bool publishKosd, string accesionNumber)
		{
			lock (notes)
			{
				KeyImageNote kept = notes.FirstOrDefault(n => n.KosdRef == keyImageNote.KosdRef);
				if (kept == null)
				{
					InsertKeyImageNotes(keyImageNote, publishKosd, accesionNumber);
					return;
				}
				kept.KeyImages.AddRange(keyImageNote.KeyImages.Where(k => !kept.KeyImages.Any(o => o.ImageUid == k.ImageUid && o.FrameNumber == k.FrameNumber)));
				if (publishKosd)
					published.Add(kept.KosdRef);
			}
		}

		public void ModifyDescription(KeyImageNote keyImageNote)
		{
			lock (notes)
			{
				KeyImageNote kept = notes.FirstOrDefault(n => n.KosdRef == keyImageNote.KosdRef);
				if (kept != null)
					kept.Description = keyImageNote.Description;
			}
		}

		public void DeleteImagesFromKeyImageNote(KeyImageNote keyImageNote)
		{
			lock (notes)
			{
				KeyImageNote kept = notes.FirstOrDefault(n => n.KosdRef == keyImageNote.KosdRef);
				if (kept != null)
					kept.KeyImages.RemoveAll(k => keyImageNote.KeyImages.Any(d => d.ImageUid == k.ImageUid && d.FrameNumber == k.FrameNumber));
			}
		}

		public void DeleteKeyImageNote(KeyImageNote keyImageNote)
		{
			lock (notes)
				notes.RemoveAll(n => n.KosdRef == keyImageNote.KosdRef);
		}

		public int CreateKosdJob(string accesionNumber, long kosdRef, KeyImageNote keyImageNote)
		{
			lock (notes)
			{
				published.Add(kosdRef);
				return published.Count;
			}
		}

		public int MakeKosdNeedPublishing(List<long> kosdRefList)
		{
			lock (notes)
			{
				published.AddRange(kosdRefList);
				return kosdRefList.Count;
			}
		}
	}
}
