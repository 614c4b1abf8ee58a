/*
 * Minimum shape of a study: global ID, status, view state, and a read-only column data dictionary.
 */
using ZenlaDex.Clinical.Data;
using System.Collections;

namespace ZenlaDex.Pacs.Framework
{
	public interface IStudy
	{
		// study attributes
		GlobalStudyId GlobalStudyId { get; set; }
		IDictionary ColumnData { get; }
		PacsStudyStatus Status { get; set; }
		ViewState ViewState { get; set; }
	}
}
