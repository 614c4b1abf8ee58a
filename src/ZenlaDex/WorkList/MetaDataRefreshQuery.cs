/*
 * A worklist command that re-runs a metadata query for changes since lastPollTime. It calls the
 * two-argument DoQuery overload on the model. The constructor rejects null metadata and marks the
 * command as SYSTEM or REMOTE from the AE id, the same way the full metadata query does.
 */
using System;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Enterprise;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Web.Services.Proxy;
using log4net;

namespace ZenlaDex.WorkList
{
    public class MetaDataRefreshQuery : WorkListQueryCommand
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(MetaDataRefreshQuery));
        private WorkListMetaData metaData;
        private DateTime lastPollTime;

        public MetaDataRefreshQuery(IWorkListContentModel queryModel, WorkListMetaData workListMetaData, GlobalAeId aeId, DateTime lastUpdated, int key, IAgentQueryComplete callBack)
        {
            if (workListMetaData == null)
            {
                throw (new QueryCommandInvalidArgumentException("MetaDataRefreshQuery(): WorkListMetaDataData parameter passed to QueryCommand is null."));
            }

            // A refresh never clears existing results and carries no reason or emergency study
            // IDs.
            Setup(queryModel, callBack,  false, null, null);

            this.metaData     = workListMetaData;
            this.location     = aeId;
            this.lastPollTime = lastUpdated;

            // SYSTEM when there is no location or its AeRef is zero or less; otherwise REMOTE.
            if ((this.location == null) || (this.location.AeRef <= 0))
            {
                this.commandType = CommandType.SYSTEM;
            }
            else
            {
                this.commandType = CommandType.REMOTE;
            }

            this.commandKey   = key;
        }

        public override Boolean PerformQuery()
        {
            log.Debug("MetaDataQuery.PerformQuery(): About to call doQuery on the model.");
            // Only the metadata and the poll time go to the model; the refresh returns whatever
            // the model reports.
            return this.model.DoQuery(this.metaData, this.lastPollTime);
        }
    }
}
