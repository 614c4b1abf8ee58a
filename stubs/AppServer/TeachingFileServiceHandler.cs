// Stand-in for the application server's teaching file service (TeachingFileService.asmx), the operations of
// the client's proxy TeachingFileWebService (014) that the teaching file browser calls: the user's default
// folders and their items, from data/teachingfiles.xml (the client's TeachingFileData in its XML).
using ZenlaDex.Pacs.Data;

namespace AppServer
{
	public class TeachingFileServiceHandler
	{
		private readonly DataStore data;

		public TeachingFileServiceHandler(DataStore data)
		{
			this.data = data;
		}

		public TeachingFileData GetDefaultFoldersAndItems()
		{
			return data.ReadDataSet<TeachingFileData>("teachingfiles");
		}
	}
}
