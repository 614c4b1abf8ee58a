using System;
using System.Data;
using ZenlaDex.ConfigArea.ServiceAgents;
using ZenlaDex.Framework;
using ZenlaDex.User.Data;
using log4net;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// The licences of one role (EntityID): fetched through the licence agent, changed here
    /// (added from the licence pool, removed, reordered) and saved back. Ordinals give the order;
    /// a row without an ordinal is inherited from another level and is not the role's own.
    /// </summary>
    public class LicensingConfigModel : BaseModel
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(LicensingConfigModel));

        private LicenseConfigAgent agent;

        /// <summary>
        /// Raised when the licences of the role have arrived; RoleDataSet holds them.
        /// </summary>
        public event EventHandler LicensingDataReceived;

        public Uri AdminServiceUrl { get; set; }

        public string EntityID { get; set; }

        /// <summary>
        /// The highest ordinal among the role's own licences.
        /// </summary>
        public int CurrentMaxOrdinal { get; set; }

        public RoleData RoleDataSet
        {
            get { return agent == null ? null : agent.RoleDataSet; }
        }

        public bool Initialize()
        {
            agent = new LicenseConfigAgent();
            agent.AdminServiceUrl = AdminServiceUrl;
            agent.GetLicensesCompleted += OnGetLicensesCompleted;
            return agent.Initialize();
        }

        public override void ShutDown()
        {
            if (agent != null)
            {
                agent.GetLicensesCompleted -= OnGetLicensesCompleted;
                agent = null;
            }
            base.ShutDown();
        }

        /// <summary>
        /// Fetches the licences of the role at once (LicensingDataReceived follows), so a licence the
        /// controller adds right after selecting the role goes into them.
        /// </summary>
        public void GetLicenses()
        {
            if (EntityID == null)
            {
                return;
            }
            CurrentMaxOrdinal = 0;
            agent.GetLicenses(EntityID, false);
        }

        public void SaveLicenses()
        {
            if (EntityID != null && RoleDataSet != null)
            {
                agent.UpdateLicenses();
            }
        }

        /// <summary>
        /// Adds a licence of the pool (a row with DataSrcName and Name) after the role's own ones.
        /// A licence the role already has is not added twice.
        /// </summary>
        public void AddLicense(object licensePoolRow)
        {
            DataRow poolRow = licensePoolRow as DataRow;
            if (poolRow == null || RoleDataSet == null)
            {
                return;
            }
            string dataSrcName = poolRow["DataSrcName"] as string;
            foreach (RoleData.LicenseRow existing in RoleDataSet.License.Rows)
            {
                if (existing.RowState != DataRowState.Deleted && !existing.IsDataSrcNameNull() && existing.DataSrcName == dataSrcName && !existing.IsOrdinalNull())
                {
                    return;
                }
            }
            RoleData.LicenseRow row = RoleDataSet.License.NewLicenseRow();
            row.DataSrcName = dataSrcName;
            if (poolRow.Table.Columns.Contains("Name") && !poolRow.IsNull("Name"))
            {
                row.Name = (string)poolRow["Name"];
            }
            CurrentMaxOrdinal++;
            row.Ordinal = CurrentMaxOrdinal;
            RoleDataSet.License.AddLicenseRow(row);
            log.Debug("AddLicense(): " + dataSrcName + " added to " + EntityID);
        }

        /// <summary>
        /// Removes the role's own licence with the given data source name; the ordinals after it
        /// move up by one.
        /// </summary>
        public void RemoveLicense(string dataSrcName)
        {
            if (RoleDataSet == null)
            {
                return;
            }
            RoleData.LicenseRow removed = null;
            foreach (RoleData.LicenseRow row in RoleDataSet.License.Rows)
            {
                if (row.RowState != DataRowState.Deleted && !row.IsDataSrcNameNull() && row.DataSrcName == dataSrcName && !row.IsOrdinalNull())
                {
                    removed = row;
                    break;
                }
            }
            if (removed == null)
            {
                return;
            }
            int ordinal = removed.Ordinal;
            removed.Delete();
            foreach (RoleData.LicenseRow row in RoleDataSet.License.Rows)
            {
                if (row.RowState != DataRowState.Deleted && !row.IsOrdinalNull() && row.Ordinal > ordinal)
                {
                    row.Ordinal = row.Ordinal - 1;
                }
            }
            CurrentMaxOrdinal--;
        }

        /// <summary>
        /// Swaps the licence shown in grid row gridRow (1 for the first licence) with the one
        /// above it (up) or below it.
        /// </summary>
        public void MoveRows(bool up, int gridRow)
        {
            if (RoleDataSet == null)
            {
                return;
            }
            int index = gridRow - 1;
            int other = up ? index - 1 : index + 1;
            DataRowCollection rows = RoleDataSet.License.Rows;
            if (index < 0 || other < 0 || index >= rows.Count || other >= rows.Count)
            {
                return;
            }
            RoleData.LicenseRow first = (RoleData.LicenseRow)rows[index];
            RoleData.LicenseRow second = (RoleData.LicenseRow)rows[other];
            if (first.IsOrdinalNull() || second.IsOrdinalNull())
            {
                return;
            }
            int ordinal = first.Ordinal;
            first.Ordinal = second.Ordinal;
            second.Ordinal = ordinal;
        }

        private void OnGetLicensesCompleted(object sender)
        {
            if (LicensingDataReceived != null)
            {
                LicensingDataReceived(this, EventArgs.Empty);
            }
        }
    }
}
