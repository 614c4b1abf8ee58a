/*
 * Runs a local CD query by giving a new QueryModel the stored DICOMDIR folder location and
 * returning the model's header and study rows.
 */
using System.Collections;

namespace ZenlaDex.LocalCDQuery
{
	/// <summary>
	/// Summary description for QueryController.
	/// </summary>
	public class QueryController
	{
		string dicomDirLocation; 

		string[] columnsToReturn;

		public string DicomDirLocation {
			get {
				return dicomDirLocation;
			}
			set {
				dicomDirLocation = value;
			}
		}
		public string[] ColumnsToReturn {
			get {
				return columnsToReturn;
			}
			set {
				columnsToReturn = value;
			}
		}


		public System.Collections.ArrayList QueryCD()
		{
			ZenlaDex.LocalCDQuery.QueryModel model = new ZenlaDex.LocalCDQuery.QueryModel();
			
			// The model joins DICOMDIR onto this path, so the property must hold the folder
			// containing that file, not the file itself.
			model.DicomDirLocation = dicomDirLocation;

			System.Collections.ArrayList results = model.QueryLocalCD();
			
			model = null;
			return results;
		}
	}
}
