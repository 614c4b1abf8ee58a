/*
 * Starts or completes dictation for a study, named either by UID or by patient ID and accession
 * number.
 */
namespace ZenlaDex.Scripting
{
	public interface IScriptDictation
	{
		void StartDictation(string studyUid);
		void StartDictation(string patientId, string accessionNumber);

		void CompleteDictation(string studyUid);
		void CompleteDictation(string patientId, string accessionNumber);
	}
}
