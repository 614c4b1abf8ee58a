using System;
using System.Collections;
using System.Collections.Generic;
using ZenlaDex.Pacs.Data;
using ZenlaDex.TextArea;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using Patient = ZenlaDex.Clinical.Data.Patient;
using log4net;

namespace ZenlaDex.Enterprise {
   /// <summary>
   /// for getting studies
   /// </summary>
   public class PatientStudiesAgent : Agent, IPatientStudiesAgent, IPatientStudiesProgressHandler {
      private static readonly ILog log = LogManager.GetLogger("ZenlaDex.TextArea.PatientStudiesAgent");
      /// <summary>
      /// A location whose AeRef equals this value is queried as the local system rather than as an
      /// enterprise location.
      /// </summary>
      private const long systemLocationAeRef = 0;
      private readonly IEnterpriseStudyInfoService studyInfoService;

      /// <summary>
      /// map of outstanding query keys to loaders of results for those queries 
      /// The loader is the form or Worklist Terminal that wants to get the results once the query has
      /// completed execution.
      /// </summary>
      private readonly Dictionary<int, IStudyListLoader> loaderMap;

      #region IEnterpriseAgent Members

      /// <summary>
      /// 
      /// The loader will be called back when a study has arrived.
      /// 
      /// It will get called on the main thread. 
      /// 
      /// Get studies on behalf of client 
      /// for the given patient
      /// limited to the given locations
      /// 
      /// Since we aren't clone aware yet in the ENTERPRISE portion of CM,
      /// pass in the locations, to get what we need to talk to, so
      /// that we go talk to the ones we know about that will be clones.
      /// </summary>
      public bool GetStudiesForPatientFromLocations(Patient patient, IEnumerable locations, IStudyListLoader loader) {
         // One key covers every command built for this call, so all per-location results route
         // back to the same loader.
         int key = GenerateKey();

         // The loader is stored before any command is queued, because a command that completes
         // immediately looks its loader up by this key and would fail to find it otherwise.
         rememberStudyListLoader(key, loader);
         ArrayList Commands = BuildCommandList(key, patient, locations);
         return QueueOrExecuteQuery(Commands);
      }

      /// <summary>
      /// Requeries the specified commands
      /// </summary>
      /// <param name="commands">The commands to retry</param>
      /// <param name="loader">The study lists loader</param>
      /// <returns>True, If the query was a success</returns>
      public bool ReQuerySources(ArrayList commands, IStudyListLoader loader) {
         // Failed commands are given a fresh shared key so their callbacks reach the new loader
         // rather than the one forgotten when the first round completed.
         int key = ResetCommandKeys(commands);

         rememberStudyListLoader(key, loader);
         return ReQueryFailedSources(commands);
      }

      #endregion

      /// <summary>
      /// Creates a new Patient Studies Agent
      /// </summary>
      /// <param name="studyInfoService">Used for querying for study information.</param>
      public PatientStudiesAgent(IEnterpriseStudyInfoService studyInfoService) {
         if (studyInfoService == null)
            throw new ArgumentNullException("studyInfoService");

         this.studyInfoService = studyInfoService;
         loaderMap = new Dictionary<int, IStudyListLoader>();
      }

      private void rememberStudyListLoader(int key, IStudyListLoader loader) {
         if (loader == null) {
            log.Warn("rememberStudyListLoader: loader is null - unable to continue");
            throw new ArgumentNullException("loader");
         }

         // Loader callbacks can come from query threads while new requests are registered, so
         // every access to the map takes the shared lock.
         lock (sync) {
            loaderMap[key] = loader;
         }
      }

      private IStudyListLoader getStudyListLoader(int key) {
         lock (sync) {
            // Throws KeyNotFoundException if the key was never registered or was already forgotten
            // by a completed broadcast.
            return loaderMap[key];
         }
      }

      private IStudyListLoader forgetStudyListLoader(int key) {
         IStudyListLoader loader;

         lock (sync) {
            // Throws for an unknown key, so a second completion broadcast for the same key fails
            // instead of reaching a loader twice.
            loader = loaderMap[key];
            loaderMap.Remove(key);
         }

         return loader;
      }

      private static void broadcastCommandListComplete(IStudyListLoader loader, ArrayList commands) {

         // Converts the untyped list to a typed array and throws InvalidCastException if any
         // element is not an IQueryCommand.
         loader.QueryComplete((IQueryCommand[])commands.ToArray(typeof(IQueryCommand)));
      }

      #region IPatientStudiesAgent implementation

      /// <summary>
      /// Broadcasts the completion of the query operation
      /// </summary>
      /// <param name="commandKey">The command key</param>
      /// <param name="commands">The list of IQueryCommands</param>
      protected override void BroadcastQueryComplete(int commandKey, ArrayList commands) {
         log.Info("BroadcastQueryComplete: about to broadcast for command with key " + commandKey);
         // The loader is removed here, so no started or arrived broadcast for this key may follow
         // completion.
         IStudyListLoader loader = forgetStudyListLoader(commandKey);

         broadcastCommandListComplete(loader, commands);
      }

      /// <summary>
      /// Broadcasts the arrival of query results
      /// </summary>
      /// <param name="command">The IQuerycommand</param>
      /// <param name="results">The Results (generic query results, specific Patiens Studies results are stashed upon the query)</param>
      protected override void BroadcastQueryEvent(IQueryCommand command, IQueryResults results) {
         log.Info("BroadcastQueryEvent: about to broadcast for command with key " + command.CommandKey);
         IStudyListLoader loader = getStudyListLoader(command.CommandKey);

         loader.PostStudiesArrived(command); // causes it to appear
      }

      /// <summary>
      /// Broadcasts the start of a query operation.
      /// </summary>
      /// <param name="command">The IQueryCommand</param>
      /// <param name="queryResults">The query results (contains no data yet)</param>
      protected override void BroadcastQueryStarted(IQueryCommand command, IQueryResults queryResults) {
         log.Debug("BroadcastQueryStarted: command was started with key " + command.CommandKey);
         IStudyListLoader loader = getStudyListLoader(command.CommandKey);

         // The cast requires every command routed through this agent to derive from
         // PatientStudiesCommand.
         loader.QueryStarted((PatientStudiesCommand)command);
      }
      #endregion
      #region IPatientStudiesProgressHandler Members
      /// <summary>
      /// Call when a query has started
      /// </summary>
      /// <param name="query">The query</param>
      public void QueryStarted(IQueryCommand query) {
         BroadcastQueryStarted(query, null);
      }

      /// <summary>
      /// Called when a query is complete
      /// </summary>
      /// <param name="query">Thet query</param>
      public void QueryComplete(IQueryCommand query) {
         // No results are passed on completion; loaders read results stashed on the command
         // itself.
         base.QueryComplete(query, null);
      }
      #endregion

      private ArrayList BuildCommandList(int key, Patient patient, IEnumerable locations) {
         if (locations == null)
            throw new ArgumentNullException("locations");
         IEnumerator lenum = locations.GetEnumerator();

         // An empty location list is rejected up front, so every key always has at least one
         // command and therefore one completion.
         if (!lenum.MoveNext())
            throw new ArgumentException("locations has no members", "locations");

         ArrayList ret = new ArrayList();

         do {
            // Each element must be a GlobalAeId; any other type throws InvalidCastException.
            GlobalAeId location = (GlobalAeId)lenum.Current;

            if (location == null)
               throw new ArgumentException("locations contains a null member", "locations");

            // Per-location choice: system command for the system AeRef, enterprise command
            // carrying the location otherwise; the factories are public fields, so callers can
            // swap them.
            ret.Add(location.AeRef == systemLocationAeRef ? SystemCommandFactory(key, this, studyInfoService, patient) : EnterpriseCommandFactory(key, this, studyInfoService, patient, location));
         } while (lenum.MoveNext());

         return ret;
      }

      /// <summary>
      /// A factory for "system" queries.
      /// 
      /// Can be overriden by an inheriting class to construct a specialized type of command.
      /// </summary>
      /// <param name="key">The query key</param>
      /// <param name="agent">The agent we're using for dispatch</param>
      /// <param name="studyInfoService">The service used to get info about studies</param>
      /// <param name="patient">The patient to get studies for</param>
      /// <returns>A query command</returns>
      public System.Func<int, PatientStudiesAgent, IEnterpriseStudyInfoService, Patient, IQueryCommand> SystemCommandFactory = BuildSystemCommand;

      private static IQueryCommand BuildSystemCommand(int key, PatientStudiesAgent agent, IEnterpriseStudyInfoService studyInfoService, Patient patient) {
         return new GetSystemStudiesForPatientCommand(key, agent, studyInfoService, patient);
      }

      /// <summary>
      /// A factory for  "enterprise" queries.
      /// 
      /// Can be overriden by an inheriting class to construct a specialized type of command.
      /// </summary>
      /// <param name="key">The query key</param>
      /// <param name="agent">The agent we're using for dispatch</param>
      /// <param name="studyInfoService">The service user to get information about studies</param>
      /// <param name="patient">The patient to get studies for</param>
      /// <param name="location">The location to get the studies from</param>
      /// <returns>A query command</returns>
      public System.Func<int, PatientStudiesAgent, IEnterpriseStudyInfoService, Patient, GlobalAeId, IQueryCommand> EnterpriseCommandFactory = BuildEnterpriseCommand;

      private static IQueryCommand BuildEnterpriseCommand(int key, PatientStudiesAgent agent, IEnterpriseStudyInfoService studyInfoService, Patient patient, GlobalAeId location) {
         return new GetEnterpriseStudiesForPatientCommand(key, agent, studyInfoService, patient, location);
      }
   }
}
