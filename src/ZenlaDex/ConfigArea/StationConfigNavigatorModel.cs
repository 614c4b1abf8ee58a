using System;
using System.Data;
using System.Text;
using System.Windows.Controls;
using System.Xml;
using System.Windows;

using ZenlaDex.ConfigArea.ServiceAgents;
using ZenlaDex.Framework;
using ZenlaDex.User.Data;

using log4net;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Inherits from BaseModel
    /// Main functionality associated with the station config navigator:
    /// holds the hierarchical station list data and relays changes made to it
    /// to the database through the station config agent.
    /// </summary>
    public class StationConfigNavigatorModel  : BaseModel
    {
        #region private members
        
        // logger
        private static readonly ILog log = LogManager.GetLogger( "ZenlaDex.ConfigArea.StationConfigNavigatorModel" );

        // service agent to process database requests
        private StationConfigAgent stationConfigAgent = null;

        // object containing hierarchical tree of station configuration data
        private StationListData stationList = null;
        #endregion

        #region public members
        public StationListData StationList
        {
            get { return stationList; }
        }
        #endregion

        #region methods
        /// <summary>
        /// Default constructor
        /// </summary>
        public StationConfigNavigatorModel()
            : base()
        {
        }

        /// <summary>
        /// Performs initialization - gets a hold on station config agent
        /// </summary>
        /// <returns> true on success, false otherwise</returns>
        public bool Initialize()
        {
            stationConfigAgent = new StationConfigAgent();

            if ( false == stationConfigAgent.Initialize() )
            {
                log.Error( "Initialize(): initialization failed" );
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rejects the last changes and returns the dataset to its original state
        /// Useful when error occurs during the change and an undo operation is good.
        /// </summary>
        public void RejectCurrentChanges()
        {
            // This discards every pending change in the whole dataset, not only the most recent
            // operation.
            stationList.RejectChanges();
        }

        /// <summary>
        /// Checks whether an item with the given name already exists
        /// under the given parent
        /// </summary>
        /// <param name="itemName">name of the item</param>
        /// <param name="itemNodeID">node ID of the item</param>
        /// <param name="parentNodeID">node ID of the parent</param>
        /// <returns>true if such an item exists, false otherwise</returns>
        public bool DuplicateItem( string itemName, string itemNodeID, string parentNodeID )
        {
            if ( null == stationList )
            {
                log.Error( "GetStationRow(): station list data is null, returning immediately" );
                return false;
            }

            // filter on name and parent
            StringBuilder filter = new StringBuilder();
            filter.Append( "Name = '" );
            filter.Append( DataSetHelper.EscapeString( itemName ) );
            filter.Append( "' and ParentDataSrcName = '" );
            filter.Append( DataSetHelper.EscapeString( parentNodeID ) );
            filter.Append( "'" );
            DataRow[] drs = stationList.StationList.Select( filter.ToString() );
            // A single sibling with the same name is enough to count as a duplicate. Matching is
            // case-insensitive only if the table's CaseSensitive setting allows it.
            if ( drs.Length >= 1 )
            {
                log.Debug( "GetStationRow(): item '" + itemName + "' already exists" );
                return true;
            }

            return false;
        }

        /// <summary>
        /// Queries the database and updates the main station list dataset member
        /// This is a complete update, refreshes all data entries in the
        /// station list dataset
        /// </summary>
        /// <returns>true on success, false otherwise</returns>
        public bool UpdateStationList()
        {
            // The agent fills stationList by reference. This overload must run before any method
            // that reads stationList, because every one of them dereferences it.
            if ( false == stationConfigAgent.GetStationList( ref stationList ) )
            {
                log.Error( "UpdateStationList(): call get station list failed" );
                return false;
            }

            return true;
        }

        /// <summary>
        /// Queries the database and updates the main station list dataset member
        /// Used it situations where only one branch in the tree should be
        /// updated
        /// </summary>
        /// <param name="nodeID">node ID of starting point</param>        
        /// <returns>true on success, false otherwise</returns>
        public bool UpdateStationList( string nodeID )
        {
            // ------------------
            // Get this from db
            // ------------------
            StationListData sld = new StationListData();
            if ( false == stationConfigAgent.GetStationList( ref sld, nodeID ) )
            {
                log.Error( "UpdateStationList(): call get station list failed" );
                return false;
            }
            // ---------------------------------
            // Remove appropriate rows from main
            // ---------------------------------
            if ( false == RemoveRows( nodeID, false ) )
            {
                log.Error( "UpdateStationList(): remove rows with node ID '" + nodeID + "' failed" );
                return false;
            }


            // ----------------
            // Copy new rows
            // ----------------

            // get first row from main for update
            StationListData.StationListRow mainRow = GetStationRow( stationList, nodeID );
            if ( null == mainRow )
            {
                log.Error( "UpdateStationList(): top level row  shouldn't be null" );
                return false;
            }

            // get first row from new receipt
            StationListData.StationListRow rcptRow = GetStationRow( sld, nodeID );
            if ( null == rcptRow )
            {
                log.Error( "UpdateStationList(): new top level row shouldn't be null" );
                return false;
            }

            try
            {
                // copy everything except for the node ID 
                // into the main row
                mainRow.ObjectClass = rcptRow.ObjectClass;
                mainRow.Name = rcptRow.Name;
                mainRow.IsParentConfig = rcptRow.IsParentConfig;
                mainRow.IsConfigured = rcptRow.IsConfigured;
                if ( !rcptRow.IsDescriptionNull() )
                {
                    mainRow.Description = rcptRow.Description;
                }

                // Remove this row from the receipt since it's part of the main now, all new 
                // rows can be processed the same way
                sld.StationList.RemoveStationListRow( rcptRow );
                sld.AcceptChanges();
            }
            catch ( Exception e )
            {
                log.Error( "UpdateStationList(): top level node copy failed, error message is:\n" + e.Message );
                return false;
            }

            // process everything else
            foreach ( DataRow dr in sld.StationList.Rows )
            {
                try
                {
                    // get row from receipt select
                    StationListData.StationListRow receiptRow = ( StationListData.StationListRow )dr;
                    // add new row to main dataset
                    StationListData.StationListRow mainNewRow = stationList.StationList.NewStationListRow();
                    // copy it over
                    mainNewRow.ID = receiptRow.ID;
                    mainNewRow.DataSrcName = receiptRow.DataSrcName;
                    if ( !receiptRow.IsParentDataSrcNameNull() )
                    {
                        mainNewRow.ParentDataSrcName = receiptRow.ParentDataSrcName;
                    }
                    mainNewRow.ObjectClass = receiptRow.ObjectClass;
                    mainNewRow.Name = receiptRow.Name;
                    if ( !receiptRow.IsParentIDNull() )
                    {
                        mainNewRow.ParentID = receiptRow.ParentID;
                    }
                    if ( !receiptRow.IsDescriptionNull() )
                    {
                        mainNewRow.Description = receiptRow.Description;
                    }
                    mainNewRow.IsParentConfig = receiptRow.IsParentConfig;
                    mainNewRow.IsConfigured = receiptRow.IsConfigured;
                    // add it to the main dataset
                    stationList.StationList.AddStationListRow( mainNewRow );

                }
                catch ( Exception e )
                {
                    log.Error( "UpdateStationList(): unable to create a new station list data row to the main data set, error message is:\n" + e.Message );
                    // If any row fails to copy, every uncommitted change in the main list is
                    // rolled back. That includes the descendant removal and the top-row update
                    // made earlier in this method.
                    stationList.RejectChanges();
                    return false;
                }
            }

            if ( log.IsDebugEnabled )
            {
                string str = stationList.GetXml();
                log.Debug( "UpdateStationList(): main station list data set after adding the filtered rows is:\n" + str );
            }

            // accept changes
            try
            {
                // Committing here stores the refreshed branch as the new baseline, so later
                // GetChanges calls will not send these rows back to the database.
                stationList.AcceptChanges();
            }
            catch ( Exception e )
            {
                log.Error( "UpdateStationList(): unable to accept changes, error message is:\n" + e.Message );
                return false;
            }

            return true;
        }

        /// <summary>
        /// Renames a container in the database and locally
        /// </summary>
        /// <param name="nodeId">nodeId of item to be renamed</param>
        /// <param name="newName">new name of the item</param>
        /// <returns>true on success, false otherwise</returns>
        public bool RenameItem( string nodeId, string newName )
        {
            // -- Function parameter check
            if ( ( null == nodeId ) ||
                 ( "" == nodeId )
                )
            {
                log.Error( "RenameItem(): node is null or empty, returning immediately" );
                return false;
            }
            if ( ( null == newName ) ||
                ( "" == newName )
               )
            {
                log.Error( "RenameItem(): new ittem is null or empty, returning immediately" );
                return false;
            }

            // -- Locate the station list row
            StationListData.StationListRow stationListRow = GetStationRow( stationList, nodeId );
            if ( null == stationListRow )
            {
                log.Error( "RenameItem(): Could not find station list row, given node ID '" + nodeId + "'" );
                return false;
            }

            // -- Change the value of the name field
            try
            {
                log.Debug( "RenameItem(): about to update the item name" );
                stationListRow.Name = newName;
            }
            catch ( Exception exception )
            {
                log.Error( "RenameItem(): could not change the item name, error message is:\n" + exception.Message );
                return false;
            }

            // -- Get the changes, just the changes
            StationListData changes = ( StationListData ) stationList.GetChanges();
            // -- Conditional check
            if ( log.IsDebugEnabled )
            {
                string str = changes.GetXml();
                log.Debug( "RenameItem(): the changes are:\n" + str );
            }

            // -- Update the dataset
            stationConfigAgent.UpdateStationList( ref changes );
            // -- Merge the changes back into the main
            try
            {
                log.Debug( "RenameItem(): about to merge the changes back into the main station list data" );
                stationList.Merge( changes );

                if ( log.IsDebugEnabled )
                {
                    string str = stationList.GetXml();
                    log.Debug( "RenameItem(): Updated station list data after merge is:\n" + str );
                }

                // Committing makes the rename the new baseline, so it is not sent again on a later
                // update.
                stationList.AcceptChanges();
            }
            catch ( Exception exception )
            {
                log.Error( "RenameItem(): merge or subsequent accept changes unsuccessful, error message is:\n" + exception.Message );
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates a new container in the database and the current view
        /// </summary>
        /// <param name="nodeItemArgs">Encapsulates node information passed to the browser</param>
        /// <param name="isDuplicate">true if duplicate has occured, false otherwise</param>
        /// <returns>true on success, false otherwise</returns>
        public bool CreateContainer( NodeItemArgs nodeItemArgs, ref bool isDuplicate )
        {
            // -- Parameter check
            if ( null == nodeItemArgs )
            {
                log.Error( "CreateContainer(): node item args is null, cannot continue" );
                return false;
            }

            // -- Duplicate check
            if ( DuplicateItem( nodeItemArgs.ItemName, nodeItemArgs.NodeID, nodeItemArgs.ParentNodeID ) )
            {
                isDuplicate = true;
                return false;
            }

            // -- New row of data for station query
            StationEntity stationEntity = new StationEntity();
            log.Debug( "CreateContainer(): adding a new row to station list data" );

            // -- Create new row for stationList
            StationListData.StationListRow newRow;
            try
            {
                newRow = stationList.StationList.NewStationListRow();

                // assign data row entries
                newRow.Name = nodeItemArgs.ItemName;
                newRow.DataSrcName = nodeItemArgs.NodeID;
                newRow.ParentDataSrcName = nodeItemArgs.ParentNodeID;
                newRow.ObjectClass = nodeItemArgs.NodeItemTypeString;
                // The stored flag is the inverse of the override option. An item that does not
                // override its configuration inherits it from its parent.
                newRow.IsParentConfig = !nodeItemArgs.IsConfigOverriden;
                newRow.IsConfigured = nodeItemArgs.IsItemConfigured;
                // The real parent ID is not known yet; the database update below is expected to
                // supply it. Note that ID is not set here either.
                newRow.ParentID = 0;
                

                // add the row to the data set
                stationList.StationList.AddStationListRow( newRow );

                // If station container type - create the station container
                if ( NodeItemArgs.ENodeItemType.StationContainer == nodeItemArgs.NodeItemType )
                {
                    // Create and assign default entity
                    stationEntity.Description = nodeItemArgs.StationDescription;
                    stationEntity.ObjectClass = nodeItemArgs.NodeItemTypeString;
                    stationEntity.Name = nodeItemArgs.ItemName;
                    // A new station container starts with empty station configuration and with
                    // default common and container XML. If building either default throws, an
                    // empty string is stored in its place.
                    stationEntity.StationConfigXml = "";
                    stationEntity.CommonConfigXml = GetDefaultCommonConfigXml();
                    stationEntity.StationContainerConfigXml = GetDefaultStationCustomConfigXml();
                }
            }
            catch ( Exception exception )
            {
                log.Error( "CreateContainer(): error occurred while adding a new station list row, error message is:\n" + exception.Message );
                return false;
            }

            // -- Only the changes
            StationListData changes = ( StationListData ) stationList.GetChanges( DataRowState.Added );
            if ( log.IsDebugEnabled )
            {
                string str = changes.GetXml();
                log.Debug( "CreateContainer(): the changes are:\n" + str );
            }

            // -- Update database with new row
            stationConfigAgent.UpdateStationList( ref changes );
            // -- Get node ID
            string freshNodeId;
            StationListData.StationListRow freshRow;
            // The database may assign a different DataSrcName, so the node ID is read back from
            // the returned row and written into nodeItemArgs for the caller. If the count is not
            // one, the method returns without merging or committing, and the new row stays pending
            // in the main list.
            if ( 1 == changes.StationList.Rows.Count )
            {
                freshRow = ( StationListData.StationListRow ) changes.StationList.Rows[ 0 ];
                freshNodeId = freshRow.DataSrcName;
                nodeItemArgs.NodeID = freshNodeId;
                log.Debug( "CreateContainer(): updated node ID is '" + nodeItemArgs.NodeID + "'" );
            }
            else
            {
                log.Error( "CreateContainer(): there should only be one row in the changes data set" );
                return false;
            }

            // -- Do more thing for station creation
            if ( NodeItemArgs.ENodeItemType.StationContainer == nodeItemArgs.NodeItemType )
            {
                // Assign container node id
                log.Debug( "CreateContainer(): about to call update station to set default data, node Id is '" +
                   freshNodeId + "'"
                   );
                // Default station data can only be written once the final node ID is known, which
                // is why this step comes after the list update.
                stationEntity.DataSrcName = freshNodeId;
                // Update default data
                stationConfigAgent.UpdateStation( stationEntity );
            }

            // -- Merge updated changes with main list
            try
            {
                log.Debug( "CreateContainer(): about to merge the changes back into the main station list data" );
                stationList.Merge( changes );

                if ( log.IsDebugEnabled )
                {
                    string str = stationList.GetXml();
                    log.Debug( "CreateContainer(): Updated station list data after merge is:\n" + str );
                }

                stationList.AcceptChanges();
            }
            catch ( Exception exception )
            {
                log.Error( "CreateContainer(): merge or subsequent accept changes unsuccessful, error message is:\n" + exception.Message );
                return false;
            }

            return true;
        }

        /// <summary>
        /// Removes a container from the local station list and database
        /// </summary>
        /// <param name="nodeItemArgs">node information of the container to remove</param>        
        /// <returns>true on success, false otherwise</returns>
        public bool RemoveContainer( NodeItemArgs nodeItemArgs )
        {

            // -- Parameter check
            if ( null == nodeItemArgs )
            {
                log.Error( "ClearConfigurationItem(): node item info is null, returning immediately" );
                return false;
            }

            // Get station list row for this node ID
            // locate station list data entry for this node ID
            StationListData.StationListRow rowAtHand = GetStationRow( stationList, nodeItemArgs.NodeID );
            if ( null == rowAtHand )
            {
                log.Error( "ClearConfigurationItem(): Could not find station list row, given node ID '" + nodeItemArgs.NodeID + "'" );
                return false;
            }

            // -- Remove the row
            try
            {
                log.Debug( "ClearConfigurationItem(): about to remove the affected row from the station list" );
                rowAtHand.Delete();
            }
            catch ( Exception exception )
            {
                log.Error( "ClearConfigurationItem(): could not remove the station list row from the station list, error message is:\n" + exception.Message );
                return false;
            }

            // -- Get the changes
            StationListData changes = ( StationListData ) stationList.GetChanges( DataRowState.Deleted );
            // -- Conditional check
            if ( log.IsDebugEnabled )
            {
                string str = changes.GetXml();
                log.Debug( "ClearConfigurationItem(): the changes are:\n" + str );
            }

            // -- Update database
            stationConfigAgent.UpdateStationList( ref changes );
            try
            {
                log.Debug( "ClearConfigurationItem(): about to remove row from main station list data" );
                // AcceptChanges physically removes the deleted row. No Merge is needed because
                // nothing comes back for a deleted row.
                stationList.AcceptChanges();
            }
            catch ( Exception exception )
            {
                log.Error( "ClearConfigurationItem(): unable to accept changes, error message is:\n" + exception.Message );
                return false;
            }

            // -- Conditional check
            if ( log.IsDebugEnabled )
            {
                string str = stationList.GetXml();
                log.Debug( "ClearConfigurationItem(): Updated station list data is:\n" + str );
            }

            return true;
        }
        /// <summary>
        /// Moves an item to a new location within the tree
        /// This is accomplished by giving it a new parent ID and creating a changes
        /// dataset that's used to update the database
        /// </summary>
        /// <param name="startNodeID">node ID of item to move</param>
        /// <param name="newParentID">new parent node ID of this item</param>
        /// <param name="newStartNodeID">new node ID for the start node</param>
        /// <returns>true on success, false otherwise</returns>
        public bool MoveItem( string startNodeID, string newParentID, ref string newStartNodeID )
        {
            // -- Parameter check - startNodeID cannot be null
            if ( ( null == startNodeID ) || ( "" == startNodeID ) )
            {
                log.Error( "MoveItem(): start node ID is null or empty, returning immediately" );
                return false;
            }

            // -- Parameter check - newParentID cannot be null
            if ( ( null == newParentID ) || ( "" == newParentID ) )
            {
                log.Error( "MoveItem(): parent node ID is null or empty, returning immediately" );
                return false;
            }

            // -- declare changes
            StationListData changes = new StationListData();

            // -- Filter the station list data and return what needs to get moved
            if ( false == FilterStationListData( ref changes, startNodeID ) )
            {
                log.Error( "MoveItem(): call to FilterStationListData failed" );
                return false;
            }

            // -- Conditional check
            if ( log.IsDebugEnabled )
            {
                string str = changes.GetXml();
                log.Debug( "MoveItem(): sld xml is:\n" + str );
            }

            // -- Accept changes
            changes.AcceptChanges();

            // -- Get the row that is marked as start node
            StationListData.StationListRow startRow = GetStationRow( changes, startNodeID );
            if ( null == startRow )
            {
                log.Error( "MoveItem(): cannot find station list row, given node ID of '" + startNodeID + '"' );
                return false;
            }
            // -- Change the parent ID of that row
            startRow.ParentDataSrcName = newParentID;
            // -- Get the row for that new node ID in the main dataset
            StationListData.StationListRow newParentRow = GetStationRow( stationList, newParentID );
            if ( null == newParentRow )
            {
                log.Error( "MoveItem(): cannot find station list row, given node ID of '" + newParentID + '"' );
                return false;
            }
            // -- Change the parent ID of that row
            startRow.ParentID = newParentRow.ID;

            // -- Update the database with the changes
            stationConfigAgent.UpdateStationList( ref changes );
        

            // --  Get new start node id
            StationListData.StationListRow newStartRow;
            if ( 0 < changes.StationList.Rows.Count )
            {
                newStartRow = ( StationListData.StationListRow ) changes.StationList.Rows[ 0 ];
                newStartNodeID = newStartRow.DataSrcName;
                log.Debug( "MoveItem(): updated node ID is '" + newStartNodeID + "'" );
            }
            else
            {
                log.Error( "MoveItem(): there should only be one row in the changes data set" );
                return false;
            }

            // Merge
            try
            {
                log.Debug( "MoveItem(): about to merge the changes back into the main station list data" );
                // The changes dataset was built from copies that carry the original ID values.
                // Merge matches rows by primary key, so the moved rows update the existing rows
                // rather than duplicating them, assuming ID is that key.
                stationList.Merge( changes );

                stationList.AcceptChanges();
            }
            catch ( Exception exception )
            {
                log.Error( "MoveItem(): merge or subsequent accept changes unsuccesful, error message is:\n" + exception.Message );
                return false;
            }

            // Show updated dataset
            if ( log.IsDebugEnabled )
            {
                string str = this.stationList.GetXml();
                log.Debug( "MoveItem(): Updated station list data after merge is:\n" + str );
            }

            // -- Everything is success then it must be true
            log.Debug( "MoveItem(): move item successful" );
            return true;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Returns a station list data row upon hitting gold
        /// This function ensures that the requested row
        /// is valid and unique
        /// </summary>
        /// <param name="sld">station list dataset to look through</param>
        /// <param name="nodeID">node id of the item to get</param>
        /// <returns> null if not found, valid station list data row otherwise</returns>
        private StationListData.StationListRow GetStationRow( StationListData sld, string nodeID )
        {
            // filter result set
            StringBuilder filter = new StringBuilder();
            filter.Append( "DataSrcName = '" );
            filter.Append( DataSetHelper.EscapeString( nodeID ) );
            filter.Append( "'" );
            log.Debug( "GetStationRow(): filter is '" + filter.ToString() + "'" );
            // The node ID is treated as unique. A result of zero rows or more than one row is
            // reported the same way, as null.
            DataRow[] drs = sld.StationList.Select( filter.ToString() );
            // make sure we get just one back
            if ( 1 != drs.Length )
            {
                log.Error( "GetStationRow(): should return exactly one row" );
                return null;
            }

            return ( StationListData.StationListRow ) drs[ 0 ];
        }

        /// <summary>
        /// Filters the station list data based on a node id (station)
        /// It is assumed that tree is being browsed by container to stations - not reverse:
        /// so the parentID of a station, for example, is a container and the datasrcname 
        /// is the node ID.
        /// Filter results and place in parameter dataset
        /// </summary>
        /// <param name="sld">new dataset to pass filter results back in</param>
        /// <param name="nodeID">node id of station</param>
        /// <returns>true on success, false otherwise</returns>
        private bool FilterStationListData( ref StationListData sld, string nodeID )
        {
            // This starts off with one row for this node ID where the
            // DataSrcName is equivalent to this node ID
            DataRow[] drs = this.stationList.StationList.Select( "DataSrcName = '" + DataSetHelper.EscapeString( nodeID ) + "'" );

            // if only one is returned - this the correct node id
            // usually the first container
            if ( 1 == drs.Length )
            {
                try
                {
                    // grab the one returned
                    StationListData.StationListRow originalRow = ( StationListData.StationListRow ) drs[ 0 ];
                    // create new one in new dataset
                    StationListData.StationListRow newRow = sld.StationList.NewStationListRow();
                    if ( false == CloneStationListRow( originalRow, newRow ) )
                    {
                        log.Error( "FilterStationListData(): clone failed" );
                        return false;
                    }
                    // add the new row to the set
                    sld.StationList.AddStationListRow( newRow );
                }
                catch ( Exception exception )
                {
                    log.Error( "FilterStationListData(): could not copy or add row, error message is:\n" + exception.Message );
                    return false;
                }
            }
            else
            {
                log.Error( "FilterStationListData(): should only return one row" );
                return false;
            }

            // -- helper function to do the bulk of the filtering
            if ( false == FilterStationListDataHelper( ref sld, nodeID ) )
            {
                log.Error( "FilterStationListData(): call to FilterStationListDataHelper failed" );
                return false;
            }

            // print out filtered result
            if ( log.IsDebugEnabled )
            {
                string str = sld.GetXml();
                log.Debug( "FilterStationListData(): the station list data is:\n" + str );
            }

            return true;
        }

        /// <summary>
        /// Helper function to FilterStationListData - starts the second level of
        /// node ID comparisons - use the ParentDataSrcName to obtain the correct
        /// branch of containers and stations
        /// </summary>
        /// <param name="sld">station list data to filter</param>
        /// <param name="nodeID">node id to filter on</param>
        /// <returns>true on success, false otherwise</returns>
        private bool FilterStationListDataHelper( ref StationListData sld, string nodeID )
        {

            StringBuilder filter = new StringBuilder();
            filter.Append( "ParentDataSrcName = '" );
            filter.Append( DataSetHelper.EscapeString( nodeID ) );
            filter.Append( "'" );

            // select by node ID
            DataRow[] drs = stationList.StationList.Select( filter.ToString() );

            // go through all rows and get all that have the node ID
            // as the parent            
            foreach ( DataRow dr in drs )
            {
                try
                {
                    StationListData.StationListRow originalRow = ( StationListData.StationListRow ) dr;
                    StationListData.StationListRow newRow = sld.StationList.NewStationListRow();

                    // copy row
                    if ( false == CloneStationListRow( originalRow, newRow ) )
                    {
                        log.Error( "FilterStationListDataHelper(): unable to clone row" );
                        return false;
                    }

                    // add result
                    sld.StationList.AddStationListRow( newRow );

                    // start recursing
                    if ( false == FilterStationListDataHelper( ref sld, newRow.DataSrcName ) )
                    {
                        log.Error( "FilterStationListDataHelper(): recursive call to FilterStationListDataHelper failed" );
                        return false;
                    }

                }
                catch ( Exception exception )
                {
                    log.Error( "FilterStationListDataHelper(): Error occurred during filtering, error message is:\n" + exception.Message );
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Clones a row into another one
        /// </summary>
        /// <param name="sourceRow">source row</param>
        /// <param name="destinationRow">destination row</param>
        /// <returns>true on success, false otherwise</returns>
        private bool CloneStationListRow( StationListData.StationListRow sourceRow,
            StationListData.StationListRow destinationRow
            )
        {
            // copy things over
            try
            {
                // ID is copied as well, so Merge can match the clone to its original row. Nullable
                // columns are copied only when set; otherwise they stay at the destination's
                // default.
                destinationRow.ID = sourceRow.ID;
                destinationRow.DataSrcName = sourceRow.DataSrcName;
                if ( !sourceRow.IsParentDataSrcNameNull() )
                {
                    destinationRow.ParentDataSrcName = sourceRow.ParentDataSrcName;
                }
                destinationRow.ObjectClass = sourceRow.ObjectClass;
                destinationRow.Name = sourceRow.Name;
                if ( !sourceRow.IsParentIDNull() )
                {
                    destinationRow.ParentID = sourceRow.ParentID;
                }
                if ( !sourceRow.IsDescriptionNull() )
                {
                    destinationRow.Description = sourceRow.Description;
                }
                destinationRow.IsParentConfig = sourceRow.IsParentConfig;
                destinationRow.IsConfigured = sourceRow.IsConfigured;
            }
            catch ( Exception exception )
            {
                log.Error( "CloneStationListRow(): clone failed, error message is:\n" + exception.Message );
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deletes a row from the main station list data
        /// </summary>
        /// <param name="filterNodeID">node ID that starts the deleting process</param>
        /// <param name="removeFirstRow">if true, the row associated with this node ID will also be removed</param>
        /// <returns> true if process succeeds, false otherwise</returns>
        private bool RemoveRows( string filterNodeID, bool removeFirstRow )
        {
            if ( log.IsDebugEnabled )
            {
                string str = this.stationList.GetXml();
                log.Debug( "RemoveRows(): the station list data before is:\n" + str );
            }

            // first delete any station list data rows that 
            // start with this particular node ID
            if ( removeFirstRow )
            {
                DataRow[] drs = stationList.StationList.Select( "DataSrcName = '" + DataSetHelper.EscapeString( filterNodeID ) + "'" );
                // make sure we get just one back
                if ( 1 == drs.Length )
                {
                    try
                    {
                        StationListData.StationListRow rowToRemove = ( StationListData.StationListRow ) drs[ 0 ];
                        stationList.StationList.RemoveStationListRow( rowToRemove );
                    }
                    catch ( Exception exception )
                    {
                        log.Error( "RemoveRows(): could not remove row, error message is:\n" + exception.Message );
                        return false;
                    }
                }
                else
                {
                    log.Error( "RemoveRows(): should only return one row" );
                    return false;
                }
            }

            // start recursive search for rows to delete
            if ( false == RemoveRowsHelper( filterNodeID ) )
            {
                log.Error( "RemoveRows(): remove rows failed, reverting back to original dataset" );
                // This undoes every pending change in the main list, including rows already
                // removed during this call.
                stationList.RejectChanges();
                return false;
            }

            if ( log.IsDebugEnabled )
            {
                string str = this.stationList.GetXml();
                log.Debug( "RemoveRows(): the station list data after is:\n" + str );
            }

            return true;
        }

        /// <summary>
        /// Helper function to RemoveRows which recursively deletes rows that
        /// match a certain node ID
        /// </summary>
        /// <param name="filterNodeID"> node ID of the data row(s) to erase</param>
        /// <returns>true on success, false otherwise</returns>
        private bool RemoveRowsHelper( string filterNodeID )
        {
            // filter result set
            StringBuilder filter = new StringBuilder();
            filter.Append( "ParentDataSrcName = '" );
            filter.Append( DataSetHelper.EscapeString( filterNodeID ) );
            filter.Append( "'" );
            // The Select result is a snapshot array, so removing rows while iterating it is
            // allowed. Children are removed before their parent, so the deepest rows go first.
            // Rows are removed outright rather than marked as deleted, so the database never sees
            // these removals.
            DataRow[] drs = stationList.StationList.Select( filter.ToString() );

            // go through all rows and get all that have the node ID
            // as the parent            
            foreach ( DataRow dr in drs )
            {
                try
                {
                    StationListData.StationListRow rowToRemove = ( StationListData.StationListRow ) dr;

                    log.Debug( "RemoveRowsHelper(): about to remove a station list data row" );

                    // recurse first
                    if ( false == RemoveRowsHelper( rowToRemove.DataSrcName ) )
                    {
                        log.Error( "RemoveRowsHelper(): recursive call to RemoveRowsHelper failed" );
                        return false;
                    }
                    // remove it and continue
                    stationList.StationList.RemoveStationListRow( rowToRemove );
                }
                catch ( Exception exception )
                {
                    log.Error( "RemoveRowsHelper(): unable to remove station list data row, error message is:\n" + exception.Message );
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Obtains default data from the entity class and returns the value as a
        /// Xml string
        /// </summary>
        /// <returns>default station config data as an xml string</returns>
        private string GetDefaultCommonConfigXml()
        {
            string dataString;
            ZenlaDex.Client.Core.Data.StationConfig defaultConfig = new ZenlaDex.Client.Core.Data.StationConfig();
            // set default values
            try
            {
                log.Debug( "GetDefaultCommonConfigXml(): adding station config data row with default data" );
                // One entity with default values produces the default common configuration XML.
                defaultConfig.StationConfigData.Add( new ZenlaDex.Client.Core.Data.StationConfigEntity() );
                // grab data and return
                dataString = defaultConfig.XmlString;
            }
            catch ( Exception exception )
            {
                log.Error( "GetDefaultCommonConfigXml(): could not create a default common config Xml, error message is\n" + exception.Message );
                return "";
            }

            return dataString;
        }

        /// <summary>
        /// Obtains default data from the entity class and returns the value as a
        /// Xml string
        /// </summary>
        /// <returns>default station custom config data as an xml string</returns>
        private string GetDefaultStationCustomConfigXml()
        {
            string dataString;
            ZenlaDex.Client.Core.Data.StationContainerCustomData defaultConfig =
                new ZenlaDex.Client.Core.Data.StationContainerCustomData();
            // set default values
            try
            {
                log.Debug( "GetDefaultStationCustomConfigXml(): adding station container custom data row with default data" );
                ZenlaDex.Client.Core.Data.StationContainerCustomData.StationContainerCustomRow row =
                    defaultConfig.StationContainerCustom.NewStationContainerCustomRow();

                // A new row with column defaults produces the default container XML. An empty
                // string is returned if this fails.
                defaultConfig.StationContainerCustom.AddStationContainerCustomRow( row );

                // grab data and return
                dataString = defaultConfig.GetXml();
            }
            catch ( Exception exception )
            {
                log.Error( "GetDefaultStationCustomConfigXml(): could not create a station custom config Xml, error message is\n" + exception.Message );
                return "";
            }

            return dataString;
        }
        #endregion
    }
}
