/*
 * Declares the handler for requests to show a custom form definition.
 */
namespace ZenlaDex.TextArea.ViewConfiguration
{
    public delegate void RequestToShowCustomFormDefinitionEventHandler(
      object sender, 
      RequestToShowCustomFormDefinitionEventArgs ea);
}
