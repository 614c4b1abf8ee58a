/*
 * Study queries that name extra attributes to fetch. Studies are picked by an array of
 * GlobalStudyIds or by a constraint string. The five-argument constraint overload also takes an
 * array of emergency GlobalStudyIds.
 */
using System.Collections.Generic;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Pacs.Framework
{
	public interface IQueryStudy
	{
		PacsStudy GetPacsStudy(GlobalStudyId gsid, string[] additionalAttributes);

		List<PacsStudy> GetPacsStudies(GlobalStudyId[] gsid, string[] additionalAttributes);

		List<PacsStudy> GetPacsStudiesWithVIP(GlobalStudyId[] gsid, string[] additionalAttributes);

		List<PacsStudy> GetPacsStudies(string constraint, string[] additionalAttributes);

		List<PacsStudy> GetPacsStudies(string constraint, string[] additionalAttributes, GlobalStudyId[] emergencyGSIDs);
	}
}
