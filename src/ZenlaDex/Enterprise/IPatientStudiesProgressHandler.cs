/*
 * Declares callbacks for when a query command starts and when it completes.
 */
namespace ZenlaDex.Enterprise
{
    public interface IPatientStudiesProgressHandler
    {
        void QueryStarted(IQueryCommand query);
        void QueryComplete(IQueryCommand query);
    }
}
