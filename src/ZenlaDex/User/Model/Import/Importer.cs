/*
 * Runs an import: commands built from the request execute in turn against this Importer, which
 * passes them its trial-run flag and shared collections. Then the amendment is updated and the
 * chosen preference documents are saved. A command that throws has the error recorded on its own
 * action, and the loop goes on. Once a request sets TrialRun, the flag stays true for later
 * imports on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using ZenlaDex.User.Model.Import.Commands;
using log4net;

namespace ZenlaDex.User.Model.Import {


  public class Importer {

    private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    private readonly UserModel userModel;

    public UserModel Model { get { return userModel; } }

    public bool TrialRun { get; set; }

    public Dictionary<String, String> PreferencesToImport = new Dictionary<String, String>();

    public HashSet<String> RolesCreated = new HashSet<String>();


    public Importer(UserModel userModel) {
      if (userModel == null)
        throw new ArgumentNullException("cannot construct an Importer without specifying a valid userModel object, this cannot be null");
      this.userModel = userModel;
    }


    public ImportResponse Import(ImportRequest request, XmlReader preferences) {
      // This only turns the flag on, so a request whose policy is not a trial run leaves an
      // earlier true value in place.
      if (request.ImportPolicy.TrialRun)
        TrialRun = true;

      ImportResponse response = new ImportResponse { Actions = new List<ImportAction>() };
      List<IImportCommand> commands = CommandFactory.Create(userModel, request, response);

      if (log.IsDebugEnabled)
        log.Debug(String.Format("Import: parsed {0} commands", commands.Count));

      foreach (IImportCommand command in commands) {
        try {
          // Commands get this Importer so they can read TrialRun and use the shared collections.
          command.Execute(this);
        } catch (Exception e) {
          log.Error("Import: an error occurred", e);
          command.Action.AddMessage("Error", "Import", "An error occurred: " + e.Message);
          command.Action.Success = false;
        }
      }

      // Runs after every command; if it throws, the error is only logged.
      UpdateAmendment amendment = new UpdateAmendment(userModel) { Action = new ImportAction { Name = "UpdateAmendment" } };
      try {
        amendment.Execute(this);
      } catch (Exception e) {
        log.Error("Import: an error occurred updating the amendment", e);
      }

      // move forward to the first preference element
      while (preferences.Read() && !preferences.IsStartElement("preference")) { }

      // A do-while, so the preference the reader already sits on is handled before any sibling
      // search.
      do {
        if (preferences.MoveToAttribute("href")) {
          String href = preferences.GetAttribute("href");
          // Only preferences whose href is a key in PreferencesToImport are saved, under the value
          // mapped to that href.
          if (PreferencesToImport.ContainsKey(href)) {
            preferences.MoveToElement();
            preferences.ReadToDescendant("preferences");
            XmlDocument document = new XmlDocument();
            document.Load(preferences);
            if (!TrialRun)
              userModel.SavePreferences(PreferencesToImport[href], document);
            else
              log.Debug("Import: saving preferences for: " + href);
            // Stays on the end tag of the preference element so that the sibling search continues
            // from the right place.
            preferences.MoveToContent();
          } else {
            // Returns from the attribute to the element so ReadToNextSibling can move on.
            preferences.MoveToElement();
          }
        }
      } while (preferences.ReadToNextSibling("preference"));

      return response;
    }

  }
}
