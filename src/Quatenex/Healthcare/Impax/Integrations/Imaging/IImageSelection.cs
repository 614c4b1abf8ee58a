namespace Quatenex.Healthcare.Impax.Integrations.Imaging
{
    /// <summary>
    /// This delegate is called when the selection of new objects is done.  The first parameter is the Image Selection XML.
    /// The second parameter is the errorMessage.  If it is empty or null then the selection was complete.
    /// </summary>
    public delegate void SelectionCompleteDelegate(byte[] selectionXML, string errorMessage);
    
    /// <summary>
    /// The IImageSelection interface defines a set of function and/or properties which allow the client
    /// to provide an other scope for selection and to allow for picking of new images.
    /// The client does not have to heed these interfaces.
    /// </summary>
    public interface IImageSelection
    {
        /// <summary>
        /// This property allows the host application to control whether the selection dialog provides for 
        /// 'couch' selection.  It can be used to always force the selection dialog to perform 'pick' behavior.
        /// </summary>
        bool IsManualSelectionMode { set; get; }
        
        /// <summary>
        /// This property is used to limit the selection objects. This is set by the main host.  If set
        /// to null then there are no additional limits on the selectable objects beyond those determined
        /// by the host.  If the value is set to a property of the main host and an empty array is given then
        /// there are no selectable objects.  See the documentation of the main host to determine what
        /// the selection scope is.
        /// </summary>
        string[] SelectionScope { set; get; }
        
        /// <summary>
        /// If the client application would like to provide additional XML attributes to the Image Selection XML 
        /// then it should define the correct custom namespace and attribute strings here.
        /// </summary>
        string[] ExtendedXMLAttributes { set; get; }
        
        /// <summary>
        /// Calling this function will start the selection process.  The SelectionCompleteDelegate will be called
        /// when the user has either selected or canceled.  It will remain in existence until new selections
        /// are required.  Passing in a SelectionCompleteDelegate will override the IImageSelection interface
        /// passed in with the IInterfaceFactory::GetInstance() function.
        /// </summary>
        void StartSelection(SelectionCompleteDelegate selectionCompleteDelegate);
    }
}
