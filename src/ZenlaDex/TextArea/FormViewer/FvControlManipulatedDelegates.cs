using ZenlaDex.TextArea.FormViewer.Controls;

namespace ZenlaDex.TextArea.FormViewer
{
    /// <summary>
    /// Represents the method that handles the event FvControlManipulated.
    /// </summary>
    public delegate void FvControlManipulatedEventHandler(object sender, FvControlManipulatedEventArgs ea);

    /// <summary>
    /// Represents the method that handles the event ValueChanged.
    /// </summary>
    public delegate void ValueChangedEventHandler(object sender, ValueChangedEventArgs vcea);

    /// <summary>
    /// Represents the method that handles the event FvMouseUp.
    /// </summary>
    public delegate void FvMouseUpEventHandler(object sender, FvMouseUpEventArgs cmea);    
}
