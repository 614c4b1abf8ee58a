using System.Reflection;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Collections;
using ZenlaDex.Framework;

using log4net;

namespace ZenlaDex.Enterprise
{
    /// <summary>
    /// Provides base functionality for an Agent to execute query commands. Query commands contain the actual
    /// logic for querying data and returning results.  Agent exposes the mechanism for executing queries.  
    /// </summary>
    public abstract class Agent
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// A lock object.
        /// </summary>
        protected static object sync = new object();

        /// <summary>
        /// The super set of all required commands.
        /// </summary>
        protected ConcurrentDictionary<int, ArrayList> queryCommands = new ConcurrentDictionary<int, ArrayList>();

        /// <summary>
        /// The maximum number of query connections that are allowed at one time.
        /// </summary>
        protected const int MAX_QUERY_CONNECTIONS = 3;

        /// <summary>
        /// Singular key for all commands.
        /// </summary>
        private static int key = 0;

        /// <summary>
        /// The number of query connections currently open.
        /// </summary>
        protected int connectionCount;

        /// <summary>
        /// Abstract method that provides the method for notifying subscribers of query events.
        /// Besides those callback methods present in the QueryCommand, BroadcastQueryComplete 
        /// is used as the general means to notify the agent of a finished query.
        /// </summary>
        protected abstract void BroadcastQueryComplete(int commandKey, ArrayList commands);

        /// <summary>
        /// Notifier used when a query begins.
        /// </summary>
        protected abstract void BroadcastQueryStarted(IQueryCommand command, IQueryResults queryResults);

        /// <summary>
        /// Used for broadcasting various query command events to object that are using this class.
        /// </summary>
        protected abstract void BroadcastQueryEvent(IQueryCommand command, IQueryResults queryResults);

        /// <summary>
        /// Executes a ArrayList of commands, ensuring that the failed commands are executed.
        /// </summary>
        /// <param name="commands">ArrayList of commands where some of the commands have previously failed</param>
        /// <returns>True or false depending of sucess of requerying the failed commands.</returns>
        protected bool ReQueryFailedSources(ArrayList commands)
        {
            lock (sync)
            {
                // validateCommands throws QueryCommandInvalidArgumentException on a null or
                // non-command item, and returns false for an empty list.
                if (commands != null && validateCommands(commands))
                {
                    foreach (IQueryCommand cur in commands)
                    {
                        if (cur.Status == CommandStatus.FAILED)
                        {
                            // Only FAILED commands go back to PENDING; completed ones keep their
                            // status, so they are skipped when the batch runs again.
                            cur.Status = CommandStatus.PENDING;
                        }
                    }
                    return QueueOrExecuteQuery(commands);
                }
                else
                {
                    return false;
                }
            }
        }



        /// <summary>
        /// Generates a key for the queue of query commands; each query can have multiple sub-commands.  Each
        /// of these with have a unique key.
        /// </summary>
        /// <returns>The generated key.</returns>
        protected int GenerateKey()
        {
            log.Debug("GenerateKey(): Generating a unique key for this set of QueryCommands.");

            lock (sync)
            {
                // Keys start at 1 and are shared by all agents because the counter is static; the
                // increment and the read happen under one lock so no two callers get the same key.
                ++key;

                int curKey = key;
                return curKey;
            }
        }

        /// <summary>
        /// Gives every command in the list one new shared key and returns it. Items that are not
        /// IQueryCommand make cmd null and cause a NullReferenceException.
        /// </summary>
        protected int ResetCommandKeys(ArrayList commands)
        {
            int index = GenerateKey();

            foreach (var queryCommand in commands)
            {
                var cmd = queryCommand as IQueryCommand;
                cmd.CommandKey = index;
            }

            return index;
        }

        /// <summary>
        /// Execute an ArrayList of commands, if it is valid.
        /// </summary>
        /// <param name="commands">A non-empty ArrayList of commands.</param>
        /// <returns>
        /// True if the arrayList is valid and the commands in it are
        /// able to be added to the queues of query commands and execution was carried out
        /// </returns>
        protected bool QueueOrExecuteQuery(ArrayList commands)
        {
            if (commands != null && validateCommands(commands))
            {
                // The key is taken from the first command only; the batch is expected to share one
                // CommandKey, as ResetCommandKeys sets it.
                IQueryCommand first = (IQueryCommand)commands[0];

                // add the list to the master list of queued commands
                try
                {
                    log.Debug("QueueOrExecuteQuery(): Adding query command to master list of query commands.");
                    lock (sync)
                    {
                        // The indexer overwrites any list already stored under this key, so a
                        // re-query of an existing batch replaces its entry instead of throwing.
                        queryCommands[first.CommandKey] = commands;
                    }
                }
                catch(ArgumentException)
                {
                    log.Error("QueueOrExecuteQuery(): List of commands could not be added to master list.");
                    return false;
                }

                // are we at the maximum number of open connections
                if (connectionCount >= MAX_QUERY_CONNECTIONS)
                {
                    log.Debug("QueueOrExecuteQuery(): Available query connections are currently at maximum; current query will be added to queue.");
                }
                else // attempt to execute the commands
                {
                    // A false result only means no connection was free, and the batch stays
                    // queued, so the call still reports true.
                    if (!executeCommands()) // execute the commands
					{
						return true;
					}
                }
            }
            else
            {
                log.Debug("QueueOrExecuteQuery(): commands parameter is null.");
                return false;
            }

            return true;
        }



        /// <summary>
        /// Execute a query command, if valid.
        /// </summary>
        /// <param name="command">QueryCommand to queue/execute.</param>
        /// <returns>True if the command is added to the queue and is executed.</returns>
        protected bool QueueOrExecuteQuery(QueryCommand command)
        {
            ArrayList queryList = new ArrayList();
            queryList.Add(command);
            return QueueOrExecuteQuery(queryList);
        }

        /// <summary>
        /// Callback for when a query command has finished.
        /// </summary>
        /// <param name="command">The command that finished.</param>
        /// <param name="results">The results of the command.</param>
        protected void QueryComplete(IQueryCommand command, IQueryResults results)
        {
            lock (sync)
            { 
                // The connection is given back before anything else so the call to executeCommands
                // at the end can use it.
                connectionCount--;
            }

            log.Debug( "QueryComplete(): Broadcasting query event.");
            // notify our subscribers that query completed
            BroadcastQueryEvent(command, results);

            ArrayList queryList;
            lock (sync)
            {
                // Every command in a batch shares the batch's CommandKey, so this looks up the
                // whole list the finished command belongs to; it throws KeyNotFoundException if
                // the batch was already removed.
                queryList = queryCommands[command.CommandKey];
            }

            lock (sync)
            {
                // The status is updated under the lock so that commandListDone sees a consistent
                // set of statuses.
                command.UpdateStatus();

                if (commandListDone(queryList))
                {
                    log.Debug("QueryComplete(): Commands for this query are totally finished; Broadcasting query complete.");
                    try
                    {
                        // notify our subscribers that these query commands completed
                        BroadcastQueryComplete(command.CommandKey, queryList);
                    }
                    catch (Exception e)
                    {
                        log.Error("QueryComplete(): Error calling BroadcastQueryComplete. ", e);
                    }
                    finally
                    {
                        ArrayList dummy;
                        // The batch leaves the queue in finally, so a subscriber that throws can't
                        // keep a finished batch queued for ever.
                        this.queryCommands.TryRemove(command.CommandKey, out dummy);
                    }
                }
            }

            log.Debug( "QueryComplete(): Looking for the next command to execute.");
            // query complete so we see if we can execute the next queued commands
            executeCommands();
        }



        /// <summary>
        /// Returns true if the Command List is marked as complete.
        /// </summary>
        /// <param name="commands"></param>
        /// <returns></returns>
        private bool commandListDone(ArrayList commands)
        {
            // A null list, or a list with only null items, counts as done, so the batch is still
            // broadcast and removed.
            bool retVal = true;

            if (commands != null)
            {
                log.Debug("commandListDone:Checking contents of the command list, of " + commands.Count + " commands for doneness.");

                foreach (IQueryCommand command in commands)
                {
                    if (command != null)
                    {
                        // COMPLETED, FAILED, MISSING_AE_TITLE and STOPPED all count as finished;
                        // any other status means the batch is still running.
                        if (command.Status != CommandStatus.COMPLETED && command.Status != CommandStatus.FAILED && command.Status != CommandStatus.MISSING_AE_TITLE && command.Status != CommandStatus.STOPPED)
                        {
                            // command not done...try again later
                            retVal = false;
                            break;
                        }
                    }
                    else
                    {
                        log.Error("commandListDone:Command is empty.");
                    }
                }
            }
            else
            {
                log.Error("commandListDone:Command list is empty.");
            }

            return retVal;
        }

        /// <summary>
        /// Execute any queued QueryCommands.
        /// </summary>
        /// <returns>True if all possible commands have been initiated.</returns>
        private bool executeCommands()
        {
            // first look at the SYSTEM command
            if (!executeFromQueue(CommandType.SYSTEM))
            {
                log.Debug("executeCommands(): No connections available.  Cannot execute any SYSTEM commands from the queue.");
                return false;
            }

            // next look at remote commands
            if (!executeFromQueue(CommandType.REMOTE))
            {
                log.Debug("executeCommands(): No connections available.  Cannot execute any REMOTE commands from the queue.");
                return false;
            }

            return true;
        }



        /// <summary>
        /// Executes the command provided the conditions are right
        /// </summary>
        /// <param name="command">Command to execute</param>
        /// <param name="targetCommandType">What type the command must be in order to execute</param>
        /// <param name="targetCommandStatus">What Status the command msut be in order to execute</param>
        /// <returns>
        /// True if the command was initiated without error.
        /// False if one of the exceptions was thrown
        /// </returns>
        private ExecuteStatus execute(IQueryCommand command, CommandType targetCommandType, CommandStatus targetCommandStatus)
        {
            lock (sync)
            {
                if (connectionCount < MAX_QUERY_CONNECTIONS)
                {
                    if (command.Type == targetCommandType && command.Status == targetCommandStatus)
                    {
                        log.Debug("execute(): Executing a command with Type: " + targetCommandType);
                        // The connection is counted before PerformQuery runs, so the limit of
                        // three holds even while a query is still starting.
                        connectionCount++;
                        // Moving to STARTED keeps a later pass over the queue from starting the
                        // same command again, since only PENDING commands match.
                        command.Status = CommandStatus.STARTED;

                        try
                        {
                            if (!command.PerformQuery()) // failed
                            {
                                command.Status = CommandStatus.FAILED;
                                return ExecuteStatus.INITIATION_FAILED;
                            }
                            return ExecuteStatus.SUCCESS;
                        }
                        catch (Exception e)
                        {
                            log.Error("execute(): PerformQuery method on command has thrown an exception.", e);
                            command.Status = CommandStatus.FAILED;
                            // As on a false return, the connection is given back by the
                            // QueryComplete call in executeFromQueue.
                            return ExecuteStatus.INITIATION_FAILED;
                        }
                    }
                    else
                    {
                        log.Debug("execute(): Command to be executed doesn't match target type or status.  Will not be executed.");
                        return ExecuteStatus.WRONG_TYPE_OR_STATUS;
                    }
                }
                else
                {
                    log.Debug("execute(): All connections are in use.  Command will not be executed.");
                    return ExecuteStatus.MAX_CONNECTIONS_REACHED;
                }
            }
        }



        /// <summary>
        /// Execute any commands that are available given the number of open connections and commands in
        /// the queue.
        /// </summary>
        /// <param name="type">The type of command expected to be executed.</param>
        /// <returns>True if there are no commands or are available.  False if there are commands to be executed, but no connections.</returns>
        private bool executeFromQueue(CommandType type)
        {
            lock (sync)
            {
                foreach (KeyValuePair<int, ArrayList> kvp in queryCommands)
                {
                    ArrayList queryList = kvp.Value;

                    if (queryList != null)
                    {
                        // find commands of the requested type
                        foreach (IQueryCommand command in queryList)
                        {
                            // Every command in every batch is tried against the one type and
                            // PENDING status; commands of another type or status are skipped, not
                            // taken out of the queue.
                            ExecuteStatus ret = execute(command, type, CommandStatus.PENDING);
                            switch (ret)
                            {
                                case ExecuteStatus.SUCCESS:
                                    log.Debug("executeFromQueue(): Query Command initiation was successful.");
                                    break;
                                case ExecuteStatus.INITIATION_FAILED:
                                    log.Debug("executeFromQueue(): Query Command initiation failed.  Command status set to FAILED.");
                                    // On a failed start this calls QueryComplete, which takes back
                                    // one connection, broadcasts and then re-enters
                                    // executeCommands while this loop still runs; the lock on sync
                                    // is re-entrant, so the same thread gets through.
                                    QueryComplete(command, null); // sets the status as failed
                                    break;
                                case ExecuteStatus.MAX_CONNECTIONS_REACHED:
                                    log.Debug("executeFromQueue(): No connections available.  Cannot execute any commands.");
                                    // Once the connection limit is hit, no later batch is looked
                                    // at in this pass, so the caller stops before it tries the
                                    // REMOTE type.
                                    return false;
                                case ExecuteStatus.WRONG_TYPE_OR_STATUS:
                                    log.Debug("executeFromQueue(): Current query command does not match target type or status and will not be executed.");
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }

                return true;
            }
        }


        /// <summary>
        /// Validates that a ArrayList contains only objects that are a QueryCommand type.
        /// </summary>
        /// <param name="commands">ArrayList of commands to validate.</param>
        /// <returns>True if valid.</returns>
        private bool validateCommands(ArrayList commands)
        {
            if (commands != null && commands.Count > 0)
            {
                foreach (Object command in commands)
                {

                    // Null items and non-command items are reported as errors by throwing; they
                    // are never quietly dropped.
                    if (command != null && !(command is IQueryCommand))
                    {
                        log.Debug("validateCommands(): Invalid query command argument.");
                        throw new QueryCommandInvalidArgumentException("validateCommands(): Invalid query command argument.");
                    }
                    else if (command == null)
                    {
                        throw new QueryCommandInvalidArgumentException("validateCommands(): Command is null.");
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
