namespace ZenlaDex.Enterprise
{
    public interface IStudyListLoader
    {
        /// <summary>
        /// Called when a query command begins, before any studies arrive.
        /// </summary>
        void QueryStarted(IQueryCommand command);

        /// <summary>
        /// Called if at least on study has arrived.
        /// </summary>
        void PostStudiesArrived(IQueryCommand command);

        void QueryComplete(IQueryCommand[] commands);

    }
}
