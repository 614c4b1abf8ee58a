/*
 * Completes the event side of __context_server_EventProvider. Each of the 18 events of
 * __context_server_Event is implemented explicitly, and its accessors forward the handler to the
 * add_ or remove_ method for the same event name. Because the events are explicit, they can be
 * reached only through a __context_server_Event reference, not on the provider class itself. Every
 * event in the interface needs a line here, or the class does not compile.
 */
namespace allaro
{
   /// <summary>
   /// Joins the add_/remove_ methods of the other part of this class to the events of
   /// __context_server_Event (C# implements interface events only through event accessors).
   /// </summary>
   internal sealed partial class __context_server_EventProvider
   {
      /// <summary>
      /// The accessor passes on the handler from += or -= unchanged. Nothing here checks it for
      /// null or for a repeat, so those cases behave as add_action and remove_action handle them.
      /// </summary>
      event __context_server_actionEventHandler __context_server_Event.action { add { add_action(value); } remove { remove_action(value); } }
      event __context_server_ShowDisplayListTriggerEventHandler __context_server_Event.ShowDisplayListTrigger { add { add_ShowDisplayListTrigger(value); } remove { remove_ShowDisplayListTrigger(value); } }
      event __context_server_StudyReadTriggerEventHandler __context_server_Event.StudyReadTrigger { add { add_StudyReadTrigger(value); } remove { remove_StudyReadTrigger(value); } }
      event __context_server_AddToDisplayListTriggerEventHandler __context_server_Event.AddToDisplayListTrigger { add { add_AddToDisplayListTrigger(value); } remove { remove_AddToDisplayListTrigger(value); } }
      event __context_server_ResetDisplayListTriggerEventHandler __context_server_Event.ResetDisplayListTrigger { add { add_ResetDisplayListTrigger(value); } remove { remove_ResetDisplayListTrigger(value); } }
      event __context_server_LaunchApplicationTriggerEventHandler __context_server_Event.LaunchApplicationTrigger { add { add_LaunchApplicationTrigger(value); } remove { remove_LaunchApplicationTrigger(value); } }
      event __context_server_PerformUserValidationTriggerEventHandler __context_server_Event.PerformUserValidationTrigger { add { add_PerformUserValidationTrigger(value); } remove { remove_PerformUserValidationTrigger(value); } }
      event __context_server_StudyStatusChangeEventHandler __context_server_Event.StudyStatusChange { add { add_StudyStatusChange(value); } remove { remove_StudyStatusChange(value); } }
      /// <summary>
      /// The accessor's delegate type must be the one the interface declares for AlwaysOnTopChange,
      /// so add_AlwaysOnTopChange and remove_AlwaysOnTopChange must take that same delegate type.
      /// </summary>
      event __context_server_AlwaysOnTopChangeEventHandler __context_server_Event.AlwaysOnTopChange { add { add_AlwaysOnTopChange(value); } remove { remove_AlwaysOnTopChange(value); } }
      event __context_server_PasswordChangeEventHandler __context_server_Event.PasswordChange { add { add_PasswordChange(value); } remove { remove_PasswordChange(value); } }
      event __context_server_UserNameChangeEventHandler __context_server_Event.UserNameChange { add { add_UserNameChange(value); } remove { remove_UserNameChange(value); } }
      event __context_server_ApplicationNameChangeEventHandler __context_server_Event.ApplicationNameChange { add { add_ApplicationNameChange(value); } remove { remove_ApplicationNameChange(value); } }
      event __context_server_AccessionNumberChangeEventHandler __context_server_Event.AccessionNumberChange { add { add_AccessionNumberChange(value); } remove { remove_AccessionNumberChange(value); } }
      event __context_server_PatientIdentifierChangeEventHandler __context_server_Event.PatientIdentifierChange { add { add_PatientIdentifierChange(value); } remove { remove_PatientIdentifierChange(value); } }
      event __context_server_StudyIdentifierChangeEventHandler __context_server_Event.StudyIdentifierChange { add { add_StudyIdentifierChange(value); } remove { remove_StudyIdentifierChange(value); } }
      event __context_server_IconSizeChangeEventHandler __context_server_Event.IconSizeChange { add { add_IconSizeChange(value); } remove { remove_IconSizeChange(value); } }
      event __context_server_FontChangeEventHandler __context_server_Event.FontChange { add { add_FontChange(value); } remove { remove_FontChange(value); } }
      /// <summary>
      /// These accessors keep no handler list of their own. A -= for a handler that was never added
      /// still reaches remove_ScreenAttributeChange, and adds and removes go through in the order
      /// callers make them.
      /// </summary>
      event __context_server_ScreenAttributeChangeEventHandler __context_server_Event.ScreenAttributeChange { add { add_ScreenAttributeChange(value); } remove { remove_ScreenAttributeChange(value); } }
   }
}
