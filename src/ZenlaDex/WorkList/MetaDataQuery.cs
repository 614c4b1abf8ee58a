/*
 * A worklist query command that holds WorkListMetaData together with a clear flag, a query reason
 * and emergency study IDs, and runs by passing them to the model's DoQuery. The constructor
 * rejects null metadata, stores the key, and marks the command as SYSTEM or REMOTE based on the AE
 * id.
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
    public class MetaDataQuery : WorkListQueryCommand
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(MetaDataQuery));
        private WorkListMetaData workListMetaData;

        public MetaDataQuery(IWorkListContentModel queryModel, WorkListMetaData metaData, Boolean clear, GlobalAeId aeId, String reasonForQuery, GlobalStudyId[] emergGSIDs, Int32 key, IAgentQueryComplete callBack)
        {
            if (metaData == null)
            {
                throw (new QueryCommandInvalidArgumentException("MetaDataQuery(): WorkListMetaData parameter passed to QueryCommand is null."));
            }

            Setup(queryModel, callBack, clear, reasonForQuery, emergGSIDs);

            this.workListMetaData = metaData;
            this.location         = aeId;

            // A null location or an AeRef of zero or less means SYSTEM; for example, an AeRef of 5
            // means REMOTE.
            if ((this.location == null) || (this.location.AeRef <= 0))
            {
                this.commandType = CommandType.SYSTEM;
            }
            else
            {
                this.commandType = CommandType.REMOTE;
            }

            this.commandKey = key;
        }

        public override Boolean PerformQuery()
        {
            log.Debug("MetaDataQuery.PerformQuery(): About to call doQuery on the model.");
            // Passes on the model's result, using the values given to Setup in the constructor.
            return this.model.DoQuery(this.workListMetaData, this.clearResults, this.reason, this.emergencyGSIDs);
        }
    }
}
