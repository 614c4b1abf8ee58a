/*
 * Client-side SOAP proxy that sends printing, printer and preset configuration, print template and
 * audit requests to a remote web service and returns its decoded replies. Each operation is a thin
 * wrapper: it packs its arguments into an object array in parameter order, hands that array and a
 * message name to the inherited Invoke, and casts element 0 of the reply to the declared return
 * type. Every operation except the 17-argument PrintDocument overload also has a Begin/End pair
 * built on BeginInvoke and EndInvoke. The only shared state is what the base class holds: the
 * ticket source given to the constructor and the endpoint address set through the url property.
 */
using System;
using System.Web.Services;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Data;
using ZenlaDex.User.Security.Web.Services.Proxy;

namespace ZenlaDex.Pacs.Web.Services.Proxy {
/// <summary>
/// Proxy class for one SOAP binding. The namespace given to WebServiceBinding matches the request
/// and response namespace repeated on every method below. XmlInclude registers object[] with the
/// XML serializer so that an object array can be written where only object is declared.
/// DebuggerStepThrough makes the debugger step over these wrappers instead of into them. The class
/// holds no fields of its own, so one instance can be reused for any number of calls without
/// per-call setup.
/// </summary>
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(object[]))]
[System.Web.Services.WebServiceBindingAttribute(Name="PrinterServiceSoap", Namespace="http://www.quatenex.com/hc")]
public class PrinterService : QuatenexAuthenticationSoapProxyBase {
    
    
    /// <summary>
    /// Passes the ticket source straight to the base constructor and keeps no copy. Whatever
    /// credentials or tickets go with each request come from the base class, not from this type.
    /// </summary>
    public PrinterService(ITicketSource ticketSource) : base(ticketSource) {

    }

    /// <summary>
    /// Write-only property with no getter, so code that needs to read the current address must read
    /// the inherited Url instead. Every call made after the setter runs goes to the new address, so
    /// it should be set before the first request.
    /// </summary>
    public System.Uri url
    {
        set
        {
            // Calls ToString on the Uri before storing it, so a null value throws
            // NullReferenceException here instead of clearing the address.
            base.Url = value.ToString();
        }
    }

    /// <summary>
    /// Sends a single print document string and returns the reply as a raw XmlNode rather than a
    /// typed object, so callers must walk the XML themselves. Document/literal wrapped style means
    /// the argument travels as a child element of a wrapper element named after the operation, in
    /// the namespace given here.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetPrintersForDocument", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public System.Xml.XmlNode GetPrintersForDocument(string printDocument) {
        // The string passed to Invoke must match this method's message name, because Invoke uses
        // it to find the SOAP metadata attached to the method. A misspelt name fails at run time,
        // not at compile time.
        object[] results = this.Invoke("GetPrintersForDocument", new object[] {
                    printDocument});
        // Element 0 of the result array holds the decoded return value. A reference-type cast lets
        // null through, so an empty reply returns null here instead of throwing.
        return ((System.Xml.XmlNode)(results[0]));
    }
    
    /// <summary>
    /// Starts the same request as GetPrintersForDocument without waiting for it. The returned
    /// IAsyncResult must later be passed to EndGetPrintersForDocument to collect the reply. The
    /// callback, if given, runs when the call completes, and asyncState is handed back unchanged
    /// through the IAsyncResult.
    /// </summary>
    public System.IAsyncResult BeginGetPrintersForDocument(string printDocument, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("GetPrintersForDocument", new object[] {
                    printDocument}, callback, asyncState);
    }
    
    /// <summary>
    /// EndInvoke waits for the call if it is still running, then returns the decoded results. Any
    /// exception raised while the request was in flight, such as a SOAP fault from the server, is
    /// thrown from here, not from the Begin method.
    /// </summary>
    public System.Xml.XmlNode EndGetPrintersForDocument(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((System.Xml.XmlNode)(results[0]));
    }
    
    /// <summary>
    /// Asks for printers suited to a set of study references. refType is an enum sent alongside the
    /// array, so both values reach the server in a single request.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetPrintersWithObjects", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public System.Xml.XmlNode GetPrintersWithObjects(GlobalStudyId[] refListing, RequestRefTypeEnum refType) {
        // Array elements are matched to parameters by position, so refListing must come first and
        // refType second, just as in the method signature.
        object[] results = this.Invoke("GetPrintersWithObjects", new object[] {
                    refListing,
                    refType});
        return ((System.Xml.XmlNode)(results[0]));
    }
    
    /// <summary>
    /// Asynchronous form of GetPrintersWithObjects. It builds the same two-element argument array,
    /// and its IAsyncResult belongs with EndGetPrintersWithObjects.
    /// </summary>
    public System.IAsyncResult BeginGetPrintersWithObjects(GlobalStudyId[] refListing, RequestRefTypeEnum refType, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("GetPrintersWithObjects", new object[] {
                    refListing,
                    refType}, callback, asyncState);
    }
    
    /// <summary>
    /// Blocks until the reply arrives if needed and rethrows any failure from the call. A null
    /// reply comes back as null.
    /// </summary>
    public System.Xml.XmlNode EndGetPrintersWithObjects(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((System.Xml.XmlNode)(results[0]));
    }
    
    /// <summary>
    /// Prints a document string using separate printer, preset, orientation, format and film size
    /// settings for greyscale and colour output, plus copy count, colour splitting, saved-settings,
    /// calibration unit and per-modality settings. This overload keeps the default message name,
    /// PrintDocument, and sends sixteen arguments.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/PrintDocument", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public bool PrintDocument(string documentToPrint, long grayscalePrinterAeRef, long grayscalePresetRef, long colourPrinterAeRef, long colourPresetRef, string grayscaleOrientation, string colourOrientation, string grayscaleFormat, string colourFormat, string grayscaleFilmSize, string colourFilmSize, int numCopies, bool splitColour, bool useSavedSettings, string calibrationUnit, DefaultModalityERMFSetting[] defaultModalityERMFSettings) {
        // The sixteen elements must follow the parameter list exactly. For example, swapping
        // grayscaleOrientation and grayscaleFormat still compiles, since both are strings, but the
        // orientation value would then be sent as the format element and the format value as the
        // orientation element.
        object[] results = this.Invoke("PrintDocument", new object[] {
                    documentToPrint,
                    grayscalePrinterAeRef,
                    grayscalePresetRef,
                    colourPrinterAeRef,
                    colourPresetRef,
                    grayscaleOrientation,
                    colourOrientation,
                    grayscaleFormat,
                    colourFormat,
                    grayscaleFilmSize,
                    colourFilmSize,
                    numCopies,
                    splitColour,
                    useSavedSettings,
                    calibrationUnit,
                    defaultModalityERMFSettings});
        // This is an unboxing cast. A null in element 0 throws NullReferenceException, and a value
        // that is not a bool throws InvalidCastException. Neither case yields false.
        return ((bool)(results[0]));
    }
    
    /// <summary>
    /// Overload that adds includePageNumber as a seventeenth argument. Two methods named
    /// PrintDocument would otherwise share one message name, so MessageName and RequestElementName
    /// give this one the distinct name PrintDocument2. That is also the name of its wrapper element
    /// on the wire.
    /// </summary>
    [System.Web.Services.WebMethodAttribute(MessageName="PrintDocument2")]
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/PrintDocument2", RequestElementName="PrintDocument2", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public bool PrintDocument(string documentToPrint, long grayscalePrinterAeRef, long grayscalePresetRef, long colourPrinterAeRef, long colourPresetRef, string grayscaleOrientation, string colourOrientation, string grayscaleFormat, string colourFormat, string grayscaleFilmSize, string colourFilmSize, int numCopies, bool splitColour, bool useSavedSettings, string calibrationUnit, DefaultModalityERMFSetting[] defaultModalityERMFSettings, bool includePageNumber) {
        // Passing PrintDocument2 selects this overload's metadata. Passing PrintDocument would
        // select the sixteen-argument definition, which does not match this seventeen-element
        // array.
        object[] results = this.Invoke("PrintDocument2", new object[] {
                    documentToPrint,
                    grayscalePrinterAeRef,
                    grayscalePresetRef,
                    colourPrinterAeRef,
                    colourPresetRef,
                    grayscaleOrientation,
                    colourOrientation,
                    grayscaleFormat,
                    colourFormat,
                    grayscaleFilmSize,
                    colourFilmSize,
                    numCopies,
                    splitColour,
                    useSavedSettings,
                    calibrationUnit,
                    defaultModalityERMFSettings,
                    includePageNumber});
        // Same unboxing rule as the other overload: a null reply throws instead of returning
        // false.
        return ((bool)(results[0]));
    }
    
    /// <summary>
    /// Starts only the sixteen-argument PrintDocument message. No Begin/End pair exists for
    /// PrintDocument2, so includePageNumber can only be sent through the synchronous overload.
    /// </summary>
    public System.IAsyncResult BeginPrintDocument(string documentToPrint, long grayscalePrinterAeRef, long grayscalePresetRef, long colourPrinterAeRef, long colourPresetRef, string grayscaleOrientation, string colourOrientation, string grayscaleFormat, string colourFormat, string grayscaleFilmSize, string colourFilmSize, int numCopies, bool splitColour, bool useSavedSettings, string calibrationUnit, DefaultModalityERMFSetting[] defaultModalityERMFSettings, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("PrintDocument", new object[] {
                    documentToPrint,
                    grayscalePrinterAeRef,
                    grayscalePresetRef,
                    colourPrinterAeRef,
                    colourPresetRef,
                    grayscaleOrientation,
                    colourOrientation,
                    grayscaleFormat,
                    colourFormat,
                    grayscaleFilmSize,
                    colourFilmSize,
                    numCopies,
                    splitColour,
                    useSavedSettings,
                    calibrationUnit,
                    defaultModalityERMFSettings}, callback, asyncState);
    }
    
    /// <summary>
    /// Completes a call started by BeginPrintDocument. The bool unboxing and the rethrow of any
    /// failure work as they do in the synchronous form.
    /// </summary>
    public bool EndPrintDocument(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((bool)(results[0]));
    }
    
    /// <summary>
    /// Prints the objects named by refListing and refType with explicit greyscale and colour
    /// overrides, rather than a document string. Unlike PrintDocument it has no useSavedSettings
    /// argument, and it always sends includePageNumbers. Its MessageName equals the method name, so
    /// the message is named exactly as it would be by default.
    /// </summary>
    [System.Web.Services.WebMethodAttribute(MessageName="PrintObjectsUsingOverrides")]
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/PrintObjectsUsingOverrides", RequestElementName="PrintObjectsUsingOverrides", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public bool PrintObjectsUsingOverrides(GlobalStudyId[] refListing, RequestRefTypeEnum refType, long grayscalePrinterAeRef, long grayscalePresetRef, long colourPrinterAeRef, long colourPresetRef, string grayscaleOrientation, string colourOrientation, string grayscaleFormat, string colourFormat, string grayscaleFilmSize, string colourFilmSize, int numCopies, bool splitColour, string calibrationUnit, DefaultModalityERMFSetting[] defaultModalityERMFSettings, bool includePageNumbers) {
        // Seventeen elements in signature order. refListing and refType come first, and
        // includePageNumbers comes last, as in the parameter list.
        object[] results = this.Invoke("PrintObjectsUsingOverrides", new object[] {
                    refListing,
                    refType,
                    grayscalePrinterAeRef,
                    grayscalePresetRef,
                    colourPrinterAeRef,
                    colourPresetRef,
                    grayscaleOrientation,
                    colourOrientation,
                    grayscaleFormat,
                    colourFormat,
                    grayscaleFilmSize,
                    colourFilmSize,
                    numCopies,
                    splitColour,
                    calibrationUnit,
                    defaultModalityERMFSettings,
                    includePageNumbers});
        return ((bool)(results[0]));
    }
    
    /// <summary>
    /// Asynchronous form carrying the same seventeen values, includePageNumbers included. Pass the
    /// IAsyncResult it returns to EndPrintObjectsUsingOverrides.
    /// </summary>
    public System.IAsyncResult BeginPrintObjectsUsingOverrides(GlobalStudyId[] refListing, RequestRefTypeEnum refType, long grayscalePrinterAeRef, long grayscalePresetRef, long colourPrinterAeRef, long colourPresetRef, string grayscaleOrientation, string colourOrientation, string grayscaleFormat, string colourFormat, string grayscaleFilmSize, string colourFilmSize, int numCopies, bool splitColour, string calibrationUnit, DefaultModalityERMFSetting[] defaultModalityERMFSettings, bool includePageNumbers, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("PrintObjectsUsingOverrides", new object[] {
                    refListing,
                    refType,
                    grayscalePrinterAeRef,
                    grayscalePresetRef,
                    colourPrinterAeRef,
                    colourPresetRef,
                    grayscaleOrientation,
                    colourOrientation,
                    grayscaleFormat,
                    colourFormat,
                    grayscaleFilmSize,
                    colourFilmSize,
                    numCopies,
                    splitColour,
                    calibrationUnit,
                    defaultModalityERMFSettings,
                    includePageNumbers}, callback, asyncState);
    }
    
    /// <summary>
    /// Waits for the reply if needed and unboxes it to bool, so a null reply throws here.
    /// </summary>
    public bool EndPrintObjectsUsingOverrides(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((bool)(results[0]));
    }
    
    /// <summary>
    /// Prints referenced objects with only a calibration unit and per-modality settings. No
    /// printer, preset, orientation or copy count is sent, so any such choices are left to the
    /// server.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/PrintObjects", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public bool PrintObjects(GlobalStudyId[] refListing, RequestRefTypeEnum refType, string calibrationUnit, DefaultModalityERMFSetting[] defaultModalityERMFSettings) {
        // Four elements in signature order: references, reference type, calibration unit, then
        // settings.
        object[] results = this.Invoke("PrintObjects", new object[] {
                    refListing,
                    refType,
                    calibrationUnit,
                    defaultModalityERMFSettings});
        return ((bool)(results[0]));
    }
    
    /// <summary>
    /// Asynchronous form of PrintObjects with the same four arguments.
    /// </summary>
    public System.IAsyncResult BeginPrintObjects(GlobalStudyId[] refListing, RequestRefTypeEnum refType, string calibrationUnit, DefaultModalityERMFSetting[] defaultModalityERMFSettings, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("PrintObjects", new object[] {
                    refListing,
                    refType,
                    calibrationUnit,
                    defaultModalityERMFSettings}, callback, asyncState);
    }
    
    /// <summary>
    /// Collects the PrintObjects reply. A non-bool or null reply throws rather than returning
    /// false.
    /// </summary>
    public bool EndPrintObjects(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((bool)(results[0]));
    }
    
    /// <summary>
    /// Fetches every printer as a raw XmlNode. The request has no arguments.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetAllPrinters", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public System.Xml.XmlNode GetAllPrinters() {
        // An empty array, not null, is passed for a parameterless operation. This keeps the
        // argument list the same shape as the zero parameters of the method.
        object[] results = this.Invoke("GetAllPrinters", new object[0]);
        return ((System.Xml.XmlNode)(results[0]));
    }
    
    /// <summary>
    /// Asynchronous form, likewise sending an empty argument array.
    /// </summary>
    public System.IAsyncResult BeginGetAllPrinters(System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("GetAllPrinters", new object[0], callback, asyncState);
    }
    
    /// <summary>
    /// Returns the XmlNode reply, or null if element 0 is null.
    /// </summary>
    public System.Xml.XmlNode EndGetAllPrinters(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((System.Xml.XmlNode)(results[0]));
    }
    
    /// <summary>
    /// Fetches printers as a typed PrinterConfigDataSets object rather than raw XML, so callers
    /// read typed members instead of parsing nodes.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetListOfPrinters", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public PrinterConfigDataSets GetListOfPrinters() {
        object[] results = this.Invoke("GetListOfPrinters", new object[0]);
        // If the reply decodes to some other type, this cast throws InvalidCastException. A null
        // reply passes through as null.
        return ((PrinterConfigDataSets)(results[0]));
    }
    
    /// <summary>
    /// Asynchronous form of GetListOfPrinters. It takes no arguments beyond the callback and state.
    /// </summary>
    public System.IAsyncResult BeginGetListOfPrinters(System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("GetListOfPrinters", new object[0], callback, asyncState);
    }
    
    /// <summary>
    /// Completes GetListOfPrinters with the same cast rules as the synchronous form.
    /// </summary>
    public PrinterConfigDataSets EndGetListOfPrinters(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((PrinterConfigDataSets)(results[0]));
    }
    
    /// <summary>
    /// Fetches installed printers as PrinterConfigInstalledData. This is the same return type used
    /// below for presets and for printer and preset updates.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetListOfInstalledPrinters", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public PrinterConfigInstalledData GetListOfInstalledPrinters() {
        // Sends no arguments, so the reply is not tied to any profile.
        // GetListOfInstalledPrintersById is the variant that takes a ProfileId.
        object[] results = this.Invoke("GetListOfInstalledPrinters", new object[0]);
        return ((PrinterConfigInstalledData)(results[0]));
    }
    
    /// <summary>
    /// Asynchronous form of GetListOfInstalledPrinters.
    /// </summary>
    public System.IAsyncResult BeginGetListOfInstalledPrinters(System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("GetListOfInstalledPrinters", new object[0], callback, asyncState);
    }
    
    /// <summary>
    /// Returns the PrinterConfigInstalledData reply, or null if element 0 is null.
    /// </summary>
    public PrinterConfigInstalledData EndGetListOfInstalledPrinters(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((PrinterConfigInstalledData)(results[0]));
    }
    
    /// <summary>
    /// Same reply type as GetListOfInstalledPrinters, but narrowed by a ProfileId string sent as
    /// the only argument. A null ProfileId is passed on to the serializer as it is, and nothing
    /// here checks it.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetListOfInstalledPrintersById", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public PrinterConfigInstalledData GetListOfInstalledPrintersById(string ProfileId) {
        // The parameter name ProfileId is kept with its capital letter. It is the name the wrapped
        // request element is built from, so renaming it changes the element that is sent.
        object[] results = this.Invoke("GetListOfInstalledPrintersById", new object[] {
                    ProfileId});
        return ((PrinterConfigInstalledData)(results[0]));
    }
    
    /// <summary>
    /// Asynchronous form of GetListOfInstalledPrintersById.
    /// </summary>
    public System.IAsyncResult BeginGetListOfInstalledPrintersById(string ProfileId, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("GetListOfInstalledPrintersById", new object[] {
                    ProfileId}, callback, asyncState);
    }
    
    /// <summary>
    /// Collects the reply to GetListOfInstalledPrintersById.
    /// </summary>
    public PrinterConfigInstalledData EndGetListOfInstalledPrintersById(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((PrinterConfigInstalledData)(results[0]));
    }
    
    /// <summary>
    /// Fetches the supported printer list as PrinterConfigSupportedData. GetPrinterDetailsByType
    /// returns the same type for a single printer type.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetListOfSupportedPrinters", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public PrinterConfigSupportedData GetListOfSupportedPrinters() {
        // Parameterless request, sent with an empty argument array.
        object[] results = this.Invoke("GetListOfSupportedPrinters", new object[0]);
        return ((PrinterConfigSupportedData)(results[0]));
    }
    
    /// <summary>
    /// Asynchronous form of GetListOfSupportedPrinters.
    /// </summary>
    public System.IAsyncResult BeginGetListOfSupportedPrinters(System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("GetListOfSupportedPrinters", new object[0], callback, asyncState);
    }
    
    /// <summary>
    /// Collects the reply to GetListOfSupportedPrinters. A null reply passes through as null.
    /// </summary>
    public PrinterConfigSupportedData EndGetListOfSupportedPrinters(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((PrinterConfigSupportedData)(results[0]));
    }
    
    /// <summary>
    /// Looks up supported-printer details for one printer type string and returns them in the same
    /// shape as GetListOfSupportedPrinters.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetPrinterDetailsByType", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public PrinterConfigSupportedData GetPrinterDetailsByType(string printerType) {
        object[] results = this.Invoke("GetPrinterDetailsByType", new object[] {
                    printerType});
        return ((PrinterConfigSupportedData)(results[0]));
    }
    
    /// <summary>
    /// Asynchronous form of GetPrinterDetailsByType.
    /// </summary>
    public System.IAsyncResult BeginGetPrinterDetailsByType(string printerType, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("GetPrinterDetailsByType", new object[] {
                    printerType}, callback, asyncState);
    }
    
    /// <summary>
    /// Collects the reply to GetPrinterDetailsByType.
    /// </summary>
    public PrinterConfigSupportedData EndGetPrinterDetailsByType(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((PrinterConfigSupportedData)(results[0]));
    }
    
    /// <summary>
    /// Looks up one printer by its long AE reference and returns PrinterConfigDataSets, the same
    /// type as GetListOfPrinters rather than the installed-printer type.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetPrinterDetailsByAERef", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public PrinterConfigDataSets GetPrinterDetailsByAERef(long printerAERef) {
        // The long is boxed into the argument array. The serializer writes it back out by the
        // declared parameter type, long.
        object[] results = this.Invoke("GetPrinterDetailsByAERef", new object[] {
                    printerAERef});
        return ((PrinterConfigDataSets)(results[0]));
    }
    
    /// <summary>
    /// Asynchronous form of GetPrinterDetailsByAERef.
    /// </summary>
    public System.IAsyncResult BeginGetPrinterDetailsByAERef(long printerAERef, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("GetPrinterDetailsByAERef", new object[] {
                    printerAERef}, callback, asyncState);
    }
    
    /// <summary>
    /// Collects the reply to GetPrinterDetailsByAERef.
    /// </summary>
    public PrinterConfigDataSets EndGetPrinterDetailsByAERef(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((PrinterConfigDataSets)(results[0]));
    }
    
    /// <summary>
    /// Requests test pages on the printer with the given AE reference at the given film size, and
    /// returns the server's bool result.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/PrintTestPages", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public bool PrintTestPages(long printerAeRef, string filmSize) {
        // Two elements, the AE reference first and the film size second, matching the signature.
        object[] results = this.Invoke("PrintTestPages", new object[] {
                    printerAeRef,
                    filmSize});
        return ((bool)(results[0]));
    }
    
    /// <summary>
    /// Asynchronous form of PrintTestPages.
    /// </summary>
    public System.IAsyncResult BeginPrintTestPages(long printerAeRef, string filmSize, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("PrintTestPages", new object[] {
                    printerAeRef,
                    filmSize}, callback, asyncState);
    }
    
    /// <summary>
    /// Unboxes the reply to bool. A null reply throws here.
    /// </summary>
    public bool EndPrintTestPages(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((bool)(results[0]));
    }
    
    /// <summary>
    /// Sends a printer, a preset and a preview XML string, and gets back raw bytes. This proxy does
    /// not interpret the bytes; decoding them is up to the caller.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/PrintPreview", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public byte[] PrintPreview(long printerAeRef, long presetRef, string xmlPreviewDoc) {
        // Three elements in signature order: printer reference, preset reference, then XML.
        object[] results = this.Invoke("PrintPreview", new object[] {
                    printerAeRef,
                    presetRef,
                    xmlPreviewDoc});
        // The cast to byte[] lets null through, so callers should check for null before reading
        // the length.
        return ((byte[])(results[0]));
    }
    
    /// <summary>
    /// Asynchronous form of PrintPreview with the same three arguments.
    /// </summary>
    public System.IAsyncResult BeginPrintPreview(long printerAeRef, long presetRef, string xmlPreviewDoc, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("PrintPreview", new object[] {
                    printerAeRef,
                    presetRef,
                    xmlPreviewDoc}, callback, asyncState);
    }
    
    /// <summary>
    /// Collects the preview bytes, or null if element 0 is null.
    /// </summary>
    public byte[] EndPrintPreview(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((byte[])(results[0]));
    }
    
    /// <summary>
    /// Creates a printer from an XML string. UpdatePrinter, by contrast, takes a typed
    /// PrinterConfigInstalledData object, so creating and updating use different argument shapes.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/CreatePrinter", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public bool CreatePrinter(string xmlString) {
        object[] results = this.Invoke("CreatePrinter", new object[] {
                    xmlString});
        return ((bool)(results[0]));
    }
    
    /// <summary>
    /// Asynchronous form of CreatePrinter.
    /// </summary>
    public System.IAsyncResult BeginCreatePrinter(string xmlString, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("CreatePrinter", new object[] {
                    xmlString}, callback, asyncState);
    }
    
    /// <summary>
    /// Collects the bool reply to CreatePrinter. A null reply throws rather than returning false.
    /// </summary>
    public bool EndCreatePrinter(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((bool)(results[0]));
    }
    
    /// <summary>
    /// Deletes the printer with the given AE reference and returns the server's bool reply.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/DeletePrinter", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public bool DeletePrinter(long printerAERef) {
        object[] results = this.Invoke("DeletePrinter", new object[] {
                    printerAERef});
        return ((bool)(results[0]));
    }
    
    /// <summary>
    /// Asynchronous form of DeletePrinter.
    /// </summary>
    public System.IAsyncResult BeginDeletePrinter(long printerAERef, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("DeletePrinter", new object[] {
                    printerAERef}, callback, asyncState);
    }
    
    /// <summary>
    /// Collects the reply to DeletePrinter.
    /// </summary>
    public bool EndDeletePrinter(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((bool)(results[0]));
    }
    
    /// <summary>
    /// Sends a whole PrinterConfigInstalledData object. UpdatePrinterDetails takes the same type
    /// but a different message name, so the two are separate operations on the server even though
    /// their client code matches.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/UpdatePrinter", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public bool UpdatePrinter(PrinterConfigInstalledData printerConfigInstalledData) {
        object[] results = this.Invoke("UpdatePrinter", new object[] {
                    printerConfigInstalledData});
        return ((bool)(results[0]));
    }
    
    /// <summary>
    /// Asynchronous form of UpdatePrinter.
    /// </summary>
    public System.IAsyncResult BeginUpdatePrinter(PrinterConfigInstalledData printerConfigInstalledData, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("UpdatePrinter", new object[] {
                    printerConfigInstalledData}, callback, asyncState);
    }
    
    /// <summary>
    /// Collects the reply to UpdatePrinter.
    /// </summary>
    public bool EndUpdatePrinter(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((bool)(results[0]));
    }
    
    /// <summary>
    /// Same argument type as UpdatePrinter, sent under the UpdatePrinterDetails message. Which one
    /// to call depends on the server operation wanted, not on the data type.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/UpdatePrinterDetails", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public bool UpdatePrinterDetails(PrinterConfigInstalledData pciData) {
        object[] results = this.Invoke("UpdatePrinterDetails", new object[] {
                    pciData});
        return ((bool)(results[0]));
    }
    
    /// <summary>
    /// Asynchronous form of UpdatePrinterDetails.
    /// </summary>
    public System.IAsyncResult BeginUpdatePrinterDetails(PrinterConfigInstalledData pciData, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("UpdatePrinterDetails", new object[] {
                    pciData}, callback, asyncState);
    }
    
    /// <summary>
    /// Collects the reply to UpdatePrinterDetails.
    /// </summary>
    public bool EndUpdatePrinterDetails(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((bool)(results[0]));
    }
    
    /// <summary>
    /// Sets a profile's default colour and mono printers by AE reference. The parameter order is
    /// colour then mono, the reverse of the greyscale-then-colour order used by the print methods.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/UpdateUserDefaultPrinter", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public void UpdateUserDefaultPrinter(string ProfileId, long ColorAeRef, long MonoAeRef) {
        // The result array is discarded because the operation returns nothing. A failure still
        // surfaces as an exception thrown from Invoke.
        this.Invoke("UpdateUserDefaultPrinter", new object[] {
                    ProfileId,
                    ColorAeRef,
                    MonoAeRef});
    }
    
    /// <summary>
    /// Asynchronous form of UpdateUserDefaultPrinter. It sends the three values in the order
    /// ProfileId, ColorAeRef, MonoAeRef.
    /// </summary>
    public System.IAsyncResult BeginUpdateUserDefaultPrinter(string ProfileId, long ColorAeRef, long MonoAeRef, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("UpdateUserDefaultPrinter", new object[] {
                    ProfileId,
                    ColorAeRef,
                    MonoAeRef}, callback, asyncState);
    }
    
    /// <summary>
    /// Has no result to return, but it should still be called: it waits for completion and rethrows
    /// any failure, which would otherwise go unseen.
    /// </summary>
    public void EndUpdateUserDefaultPrinter(System.IAsyncResult asyncResult) {
        this.EndInvoke(asyncResult);
    }
    
    /// <summary>
    /// Fetches preset details for one printer AE reference. The reply comes back in the
    /// installed-printer data type.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetPresetDetails", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public PrinterConfigInstalledData GetPresetDetails(long printerAeRef) {
        object[] results = this.Invoke("GetPresetDetails", new object[] {
                    printerAeRef});
        return ((PrinterConfigInstalledData)(results[0]));
    }
    
    /// <summary>
    /// Asynchronous form of GetPresetDetails.
    /// </summary>
    public System.IAsyncResult BeginGetPresetDetails(long printerAeRef, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("GetPresetDetails", new object[] {
                    printerAeRef}, callback, asyncState);
    }
    
    /// <summary>
    /// Collects the reply to GetPresetDetails.
    /// </summary>
    public PrinterConfigInstalledData EndGetPresetDetails(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((PrinterConfigInstalledData)(results[0]));
    }
    
    /// <summary>
    /// Lists presets for a user profile ID string. The parameter name userProfileIDin is also the
    /// request element name.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetListOfPresets", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public PrinterConfigInstalledData GetListOfPresets(string userProfileIDin) {
        object[] results = this.Invoke("GetListOfPresets", new object[] {
                    userProfileIDin});
        return ((PrinterConfigInstalledData)(results[0]));
    }
    
    /// <summary>
    /// Asynchronous form of GetListOfPresets.
    /// </summary>
    public System.IAsyncResult BeginGetListOfPresets(string userProfileIDin, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("GetListOfPresets", new object[] {
                    userProfileIDin}, callback, asyncState);
    }
    
    /// <summary>
    /// Collects the reply to GetListOfPresets.
    /// </summary>
    public PrinterConfigInstalledData EndGetListOfPresets(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((PrinterConfigInstalledData)(results[0]));
    }
    
    /// <summary>
    /// Creates a preset from a PrinterConfigInstalledData object. UpdatePreset takes the same type
    /// but a different message name.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/CreatePreset", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public bool CreatePreset(PrinterConfigInstalledData printerConfigInstalledData) {
        object[] results = this.Invoke("CreatePreset", new object[] {
                    printerConfigInstalledData});
        return ((bool)(results[0]));
    }
    
    /// <summary>
    /// Asynchronous form of CreatePreset.
    /// </summary>
    public System.IAsyncResult BeginCreatePreset(PrinterConfigInstalledData printerConfigInstalledData, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("CreatePreset", new object[] {
                    printerConfigInstalledData}, callback, asyncState);
    }
    
    /// <summary>
    /// Collects the bool reply to CreatePreset.
    /// </summary>
    public bool EndCreatePreset(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((bool)(results[0]));
    }
    
    /// <summary>
    /// Updates a preset from a PrinterConfigInstalledData object and returns the server's bool
    /// result.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/UpdatePreset", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public bool UpdatePreset(PrinterConfigInstalledData printerConfigInstalledData) {
        object[] results = this.Invoke("UpdatePreset", new object[] {
                    printerConfigInstalledData});
        return ((bool)(results[0]));
    }
    
    /// <summary>
    /// Asynchronous form of UpdatePreset.
    /// </summary>
    public System.IAsyncResult BeginUpdatePreset(PrinterConfigInstalledData printerConfigInstalledData, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("UpdatePreset", new object[] {
                    printerConfigInstalledData}, callback, asyncState);
    }
    
    /// <summary>
    /// Collects the reply to UpdatePreset.
    /// </summary>
    public bool EndUpdatePreset(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((bool)(results[0]));
    }
    
    /// <summary>
    /// Deletes one preset, identified by its long reference.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/DeletePreset", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public bool DeletePreset(long presetRef) {
        object[] results = this.Invoke("DeletePreset", new object[] {
                    presetRef});
        return ((bool)(results[0]));
    }
    
    /// <summary>
    /// Asynchronous form of DeletePreset.
    /// </summary>
    public System.IAsyncResult BeginDeletePreset(long presetRef, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("DeletePreset", new object[] {
                    presetRef}, callback, asyncState);
    }
    
    /// <summary>
    /// Collects the bool reply to DeletePreset.
    /// </summary>
    public bool EndDeletePreset(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((bool)(results[0]));
    }
    
    /// <summary>
    /// Fetches every WYSIWYG template. All five template read operations below return the same
    /// WYSIWYGConfigData type, so the contents of the reply depend on which message was sent.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetAllTemplates", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public WYSIWYGConfigData GetAllTemplates() {
        object[] results = this.Invoke("GetAllTemplates", new object[0]);
        return ((WYSIWYGConfigData)(results[0]));
    }
    
    /// <summary>
    /// Asynchronous form of GetAllTemplates.
    /// </summary>
    public System.IAsyncResult BeginGetAllTemplates(System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("GetAllTemplates", new object[0], callback, asyncState);
    }
    
    /// <summary>
    /// Collects the reply to GetAllTemplates.
    /// </summary>
    public WYSIWYGConfigData EndGetAllTemplates(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((WYSIWYGConfigData)(results[0]));
    }
    
    /// <summary>
    /// Fetches one template by name. The name string is sent as it is, with no trimming or null
    /// check here.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetTemplate", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public WYSIWYGConfigData GetTemplate(string templateName) {
        object[] results = this.Invoke("GetTemplate", new object[] {
                    templateName});
        return ((WYSIWYGConfigData)(results[0]));
    }
    
    /// <summary>
    /// Asynchronous form of GetTemplate.
    /// </summary>
    public System.IAsyncResult BeginGetTemplate(string templateName, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("GetTemplate", new object[] {
                    templateName}, callback, asyncState);
    }
    
    /// <summary>
    /// Collects the reply to GetTemplate.
    /// </summary>
    public WYSIWYGConfigData EndGetTemplate(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((WYSIWYGConfigData)(results[0]));
    }
    
    /// <summary>
    /// Fetches template names in the same WYSIWYGConfigData type used for full templates.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetAllTemplateNames", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public WYSIWYGConfigData GetAllTemplateNames() {
        object[] results = this.Invoke("GetAllTemplateNames", new object[0]);
        return ((WYSIWYGConfigData)(results[0]));
    }
    
    /// <summary>
    /// Asynchronous form of GetAllTemplateNames.
    /// </summary>
    public System.IAsyncResult BeginGetAllTemplateNames(System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("GetAllTemplateNames", new object[0], callback, asyncState);
    }
    
    /// <summary>
    /// Collects the reply to GetAllTemplateNames.
    /// </summary>
    public WYSIWYGConfigData EndGetAllTemplateNames(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((WYSIWYGConfigData)(results[0]));
    }
    
    /// <summary>
    /// Parameterless request for template options, returned as WYSIWYGConfigData.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetTemplateOptions", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public WYSIWYGConfigData GetTemplateOptions() {
        object[] results = this.Invoke("GetTemplateOptions", new object[0]);
        return ((WYSIWYGConfigData)(results[0]));
    }
    
    /// <summary>
    /// Asynchronous form of GetTemplateOptions.
    /// </summary>
    public System.IAsyncResult BeginGetTemplateOptions(System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("GetTemplateOptions", new object[0], callback, asyncState);
    }
    
    /// <summary>
    /// Collects the reply to GetTemplateOptions.
    /// </summary>
    public WYSIWYGConfigData EndGetTemplateOptions(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((WYSIWYGConfigData)(results[0]));
    }
    
    /// <summary>
    /// Parameterless request for template text attributes, returned as WYSIWYGConfigData.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetTemplateTextAttributes", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public WYSIWYGConfigData GetTemplateTextAttributes() {
        object[] results = this.Invoke("GetTemplateTextAttributes", new object[0]);
        return ((WYSIWYGConfigData)(results[0]));
    }
    
    /// <summary>
    /// Asynchronous form of GetTemplateTextAttributes.
    /// </summary>
    public System.IAsyncResult BeginGetTemplateTextAttributes(System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("GetTemplateTextAttributes", new object[0], callback, asyncState);
    }
    
    /// <summary>
    /// Collects the reply to GetTemplateTextAttributes.
    /// </summary>
    public WYSIWYGConfigData EndGetTemplateTextAttributes(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((WYSIWYGConfigData)(results[0]));
    }
    
    /// <summary>
    /// Sends a request as an XML string and gets the values back as a raw XmlNode. The request goes
    /// out as text, not as a node, so the caller must build the string.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetCompositeTextElementValues", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public System.Xml.XmlNode GetCompositeTextElementValues(string textValuesRequestXML) {
        object[] results = this.Invoke("GetCompositeTextElementValues", new object[] {
                    textValuesRequestXML});
        return ((System.Xml.XmlNode)(results[0]));
    }
    
    /// <summary>
    /// Asynchronous form of GetCompositeTextElementValues.
    /// </summary>
    public System.IAsyncResult BeginGetCompositeTextElementValues(string textValuesRequestXML, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("GetCompositeTextElementValues", new object[] {
                    textValuesRequestXML}, callback, asyncState);
    }
    
    /// <summary>
    /// Collects the XmlNode reply, or null if element 0 is null.
    /// </summary>
    public System.Xml.XmlNode EndGetCompositeTextElementValues(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((System.Xml.XmlNode)(results[0]));
    }
    
    /// <summary>
    /// Creates a template from a name and its XML, in that order. Both are strings, so swapping
    /// them still compiles but sends each value under the other's element name.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/CreateWysiwygTemplates", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public bool CreateWysiwygTemplates(string templateName, string templateXML) {
        object[] results = this.Invoke("CreateWysiwygTemplates", new object[] {
                    templateName,
                    templateXML});
        return ((bool)(results[0]));
    }
    
    /// <summary>
    /// Asynchronous form of CreateWysiwygTemplates.
    /// </summary>
    public System.IAsyncResult BeginCreateWysiwygTemplates(string templateName, string templateXML, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("CreateWysiwygTemplates", new object[] {
                    templateName,
                    templateXML}, callback, asyncState);
    }
    
    /// <summary>
    /// Collects the bool reply to CreateWysiwygTemplates.
    /// </summary>
    public bool EndCreateWysiwygTemplates(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((bool)(results[0]));
    }
    
    /// <summary>
    /// Replaces a named template's XML. Its argument shape is the same as CreateWysiwygTemplates;
    /// only the message name differs.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/UpdateWysiwygTemplate", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public bool UpdateWysiwygTemplate(string templateName, string templateXML) {
        object[] results = this.Invoke("UpdateWysiwygTemplate", new object[] {
                    templateName,
                    templateXML});
        return ((bool)(results[0]));
    }
    
    /// <summary>
    /// Asynchronous form of UpdateWysiwygTemplate.
    /// </summary>
    public System.IAsyncResult BeginUpdateWysiwygTemplate(string templateName, string templateXML, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("UpdateWysiwygTemplate", new object[] {
                    templateName,
                    templateXML}, callback, asyncState);
    }
    
    /// <summary>
    /// Collects the reply to UpdateWysiwygTemplate.
    /// </summary>
    public bool EndUpdateWysiwygTemplate(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((bool)(results[0]));
    }
    
    /// <summary>
    /// Deletes a template by name and returns the server's bool result.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/DeleteWysiwygTemplate", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public bool DeleteWysiwygTemplate(string templateName) {
        object[] results = this.Invoke("DeleteWysiwygTemplate", new object[] {
                    templateName});
        return ((bool)(results[0]));
    }
    
    /// <summary>
    /// Asynchronous form of DeleteWysiwygTemplate.
    /// </summary>
    public System.IAsyncResult BeginDeleteWysiwygTemplate(string templateName, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("DeleteWysiwygTemplate", new object[] {
                    templateName}, callback, asyncState);
    }
    
    /// <summary>
    /// Collects the reply to DeleteWysiwygTemplate.
    /// </summary>
    public bool EndDeleteWysiwygTemplate(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((bool)(results[0]));
    }
    
    /// <summary>
    /// Sends an array of AuditStudies together with an AuditPrintType value, and returns the
    /// server's bool result.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/ExternalAuditRequest", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public bool ExternalAuditRequest(AuditStudies[] auditStudies, AuditPrintType auditPrintType) {
        object[] results = this.Invoke("ExternalAuditRequest", new object[] {
                    auditStudies,
                    auditPrintType});
        return ((bool)(results[0]));
    }
    
    /// <summary>
    /// Asynchronous form of ExternalAuditRequest, with the array first and the type second.
    /// </summary>
    public System.IAsyncResult BeginExternalAuditRequest(AuditStudies[] auditStudies, AuditPrintType auditPrintType, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("ExternalAuditRequest", new object[] {
                    auditStudies,
                    auditPrintType}, callback, asyncState);
    }
    
    /// <summary>
    /// Collects the reply to ExternalAuditRequest. A null reply throws on unboxing rather than
    /// reading as false.
    /// </summary>
    public bool EndExternalAuditRequest(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((bool)(results[0]));
    }
}
}
