/*
 * Outcomes a run reports, each pinned to a fixed integer.
 */
namespace ZenlaDex.Pacs.Application.ApplicationStates
{
   public enum RunState
   {
      Success = 0,
      LoginFailed = 1,
      ProgramException = 2,
      InvalidLicense = 3,
      NotInitialized = 4,
   }
}
