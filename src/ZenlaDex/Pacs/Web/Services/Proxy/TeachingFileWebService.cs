/*
 * Client-side SOAP proxy for a teaching-file folder service. Each operation packs its arguments
 * into a document/literal, wrapped SOAP request, sends it through the invoke methods inherited
 * from the authentication proxy base, and casts the first element of the returned array to the
 * declared result type. Most operations come in three forms: a blocking call, a Begin method that
 * starts the same request and returns an IAsyncResult, and an End method that takes that
 * IAsyncResult and yields the result. The Begin and End methods carry no SOAP attributes, so they
 * rely on the attributed blocking method with the same operation name for the message shape.
 * Folders are addressed by GlobalFolderId and items by long references, with TeachingFileData
 * carrying folder and item content in both directions.
 */
namespace ZenlaDex.Pacs.Web.Services.Proxy
{
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Collections;
    using ZenlaDex.Pacs.Data;
    using System.Collections.Generic;
    using System.Xml;

    /// <summary>
    /// DebuggerStepThrough makes the debugger step over these thin wrappers, and
    /// DesignerCategory("code") marks the class as plain code for design-time tools. XmlInclude
    /// registers ArrayList with the XmlSerializer as a known type. WebServiceBinding names the SOAP
    /// binding and the XML namespace that all the operation attributes below repeat.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ArrayList))]   // DO NOT DELETE
    [System.Web.Services.WebServiceBindingAttribute(Name="TeachingFileWebServiceSoap", Namespace="http://www.quatenex.com/hc")]
    public class TeachingFileWebService : ZenlaDex.User.Security.Web.Services.Proxy.QuatenexAuthenticationSoapProxyBase
    {

        /// <summary>
        /// The ticket source is only forwarded to the base constructor. The proxy declares no
        /// fields of its own, so any per-instance state lives in the base class.
        /// </summary>
        public TeachingFileWebService(ZenlaDex.User.Security.Web.Services.Proxy.ITicketSource ticketSource)
            : base(ticketSource)
        {            
        }

        /// <summary>
        /// The action URI identifies the operation in the SOAPAction header. Literal use with
        /// Wrapped style means the request body is one element named after the method, in the given
        /// namespace, with one child per argument in parameter order. The response wrapper defaults
        /// to the method name plus "Response".
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetDefaultFoldersAndItems", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TeachingFileData GetDefaultFoldersAndItems()
        {
            // The empty array matches the method's zero parameters; the arguments array must line
            // up with the signature of the attributed method whose name is passed. A SOAP fault
            // surfaces as an exception from Invoke rather than as a null result.
            object[] results = this.Invoke("GetDefaultFoldersAndItems", new object[0]);
            // results[0] holds the deserialized return value. The direct cast turns an empty
            // result into null and throws InvalidCastException if the reply deserializes to
            // another type.
            return ((ZenlaDex.Pacs.Data.TeachingFileData)(results[0]));
        }

        /// <summary>
        /// Returns at once; callback runs when the reply arrives, and asyncState comes back as the
        /// AsyncState of the returned IAsyncResult.
        /// </summary>
        public System.IAsyncResult BeginGetDefaultFoldersAndItems(System.AsyncCallback callback, object asyncState)
        {
            // Passing the same operation name makes the request identical to the blocking
            // GetDefaultFoldersAndItems call.
            return this.BeginInvoke("GetDefaultFoldersAndItems", new object[0], callback, asyncState);
        }

        /// <summary>
        /// Must be given the IAsyncResult that BeginGetDefaultFoldersAndItems returned on this same
        /// proxy; calling it before completion waits for the reply.
        /// </summary>
        public ZenlaDex.Pacs.Data.TeachingFileData EndGetDefaultFoldersAndItems(System.IAsyncResult asyncResult)
        {
            // Errors raised while the background request ran are rethrown here, so callers handle
            // failures at the End call rather than in Begin.
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.TeachingFileData)(results[0]));
        }
        
        /// <summary>
        /// With wrapped literal style the child element is named after the parameter, so renaming
        /// parentFolderId changes the XML the service receives.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetFoldersAndItems", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TeachingFileData GetFoldersAndItems(GlobalFolderId parentFolderId)
        {            
            // The single GlobalFolderId is serialized as the only child of the GetFoldersAndItems
            // request element.
            object[] results = this.Invoke("GetFoldersAndItems", new object[] { parentFolderId});
            return ((ZenlaDex.Pacs.Data.TeachingFileData)(results[0]));
        }

        /// <summary>
        /// Asynchronous form of GetFoldersAndItems; the folder id is captured into the arguments
        /// array when the call starts.
        /// </summary>
        public System.IAsyncResult BeginGetFoldersAndItems(ZenlaDex.Pacs.Data.GlobalFolderId parentFolderId, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetFoldersAndItems", new object[] {
                        parentFolderId}, callback, asyncState);
        }

        /// <summary>
        /// Pairs only with BeginGetFoldersAndItems; the cast mirrors the blocking method.
        /// </summary>
        public ZenlaDex.Pacs.Data.TeachingFileData EndGetFoldersAndItems(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.TeachingFileData)(results[0]));
        }

        /// <summary>
        /// Items are addressed by a long reference rather than a GlobalFolderId, unlike the folder
        /// operations.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetItemDetail", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TeachingFileData GetItemDetail(long itemRef)
        {
            // The long is boxed into the arguments array and written as an XML long element named
            // itemRef.
            object[] results = this.Invoke("GetItemDetail", new object[] { itemRef });
            return ((ZenlaDex.Pacs.Data.TeachingFileData)(results[0]));
        }

        /// <summary>
        /// The item reference is copied into the arguments array by value when the request starts.
        /// </summary>
        public System.IAsyncResult BeginGetItemDetail(long itemRef, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetItemDetail", new object[] {
                        itemRef}, callback, asyncState);
        }

        /// <summary>
        /// Returns the same TeachingFileData shape as GetItemDetail.
        /// </summary>
        public ZenlaDex.Pacs.Data.TeachingFileData EndGetItemDetail(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.TeachingFileData)(results[0]));
        }

        /// <summary>
        /// Takes one folder id and returns whatever TeachingFileData the service builds for it.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetFamilyTree", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TeachingFileData GetFamilyTree(GlobalFolderId folderId)
        {
            // Argument order here must stay in step with the parameter list of GetFamilyTree.
            object[] results = this.Invoke("GetFamilyTree", new object[] { folderId });
            return ((ZenlaDex.Pacs.Data.TeachingFileData)(results[0]));
        }

        /// <summary>
        /// Asynchronous form of GetFamilyTree.
        /// </summary>
        public System.IAsyncResult BeginGetFamilyTree(ZenlaDex.Pacs.Data.GlobalFolderId folderId, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetFamilyTree", new object[] {
                        folderId}, callback, asyncState);
        }

        /// <summary>
        /// Only valid with a result from BeginGetFamilyTree.
        /// </summary>
        public ZenlaDex.Pacs.Data.TeachingFileData EndGetFamilyTree(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.TeachingFileData)(results[0]));
        }

        /// <summary>
        /// Takes no arguments, so the request element is empty apart from its wrapper.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetBannedStations", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TeachingFileData GetBannedStations()
        {
            // A zero-length array is required because the operation has no parameters.
            object[] results = this.Invoke("GetBannedStations", new object[0]);
            return ((ZenlaDex.Pacs.Data.TeachingFileData)(results[0]));
        }

        /// <summary>
        /// Asynchronous form of GetBannedStations, with no request arguments.
        /// </summary>
        public System.IAsyncResult BeginGetBannedStations(System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetBannedStations", new object[0], callback, asyncState);
        }

        /// <summary>
        /// Casts the reply to TeachingFileData like the blocking form.
        /// </summary>
        public ZenlaDex.Pacs.Data.TeachingFileData EndGetBannedStations(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.TeachingFileData)(results[0]));
        }

        /// <summary>
        /// Sends a full TeachingFileData describing the folder plus the id of the folder it is
        /// placed under, and returns the TeachingFileData the service sends back.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/CopyFolder", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TeachingFileData CopyFolder(TeachingFileData folderToAdd, GlobalFolderId newParentFolderId)
        {
            // folderToAdd is serialized first and newParentFolderId second, following the
            // signature order.
            object[] results = this.Invoke("CopyFolder", new object[] { folderToAdd, newParentFolderId });
            return ((ZenlaDex.Pacs.Data.TeachingFileData)(results[0]));
        }

        /// <summary>
        /// Asynchronous form of CopyFolder.
        /// </summary>
        public System.IAsyncResult BeginCopyFolder(ZenlaDex.Pacs.Data.TeachingFileData folderToAdd, ZenlaDex.Pacs.Data.GlobalFolderId newParentFolderId, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("CopyFolder", new object[] {
                        folderToAdd,
                        newParentFolderId}, callback, asyncState);
        }

        /// <summary>
        /// Pairs with BeginCopyFolder.
        /// </summary>
        public ZenlaDex.Pacs.Data.TeachingFileData EndCopyFolder(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.TeachingFileData)(results[0]));
        }

        /// <summary>
        /// Both the original and the new parent id are sent, so the service receives the source and
        /// the target of the move in one request.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/MoveFolder", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TeachingFileData MoveFolder(TeachingFileData folderToUpdate, GlobalFolderId originalParentFolderId, GlobalFolderId newParentFolderId)
        {
            // The three arguments must stay in this order; swapping the two ids in this array
            // would not match the signature order.
            object[] results = this.Invoke("MoveFolder", new object[] {
                        folderToUpdate,
                        originalParentFolderId,
                        newParentFolderId});
            return ((ZenlaDex.Pacs.Data.TeachingFileData)(results[0]));
        }

        /// <summary>
        /// Asynchronous form of MoveFolder, carrying the same three arguments.
        /// </summary>
        public System.IAsyncResult BeginMoveFolder(ZenlaDex.Pacs.Data.TeachingFileData folderToUpdate, ZenlaDex.Pacs.Data.GlobalFolderId originalParentFolderId, ZenlaDex.Pacs.Data.GlobalFolderId newParentFolderId, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("MoveFolder", new object[] {
                        folderToUpdate,
                        originalParentFolderId,
                        newParentFolderId}, callback, asyncState);
        }

        /// <summary>
        /// Pairs with BeginMoveFolder and returns TeachingFileData like the blocking form.
        /// </summary>
        public ZenlaDex.Pacs.Data.TeachingFileData EndMoveFolder(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.TeachingFileData)(results[0]));
        }

        /// <summary>
        /// Unlike CopyFolder, this returns only a GlobalFolderId, so callers get the id of the new
        /// folder and no folder data.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/AddFolder", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GlobalFolderId AddFolder(TeachingFileData folderToAdd, GlobalFolderId parentFolderId)
        {
            object[] results = this.Invoke("AddFolder", new object[] { folderToAdd, parentFolderId });
            // The cast is to GlobalFolderId; a reply of another type throws InvalidCastException
            // here.
            return ((ZenlaDex.Pacs.Data.GlobalFolderId)(results[0]));
        }

        /// <summary>
        /// Asynchronous form of AddFolder.
        /// </summary>
        public System.IAsyncResult BeginAddFolder(ZenlaDex.Pacs.Data.TeachingFileData folderToAdd, ZenlaDex.Pacs.Data.GlobalFolderId parentFolderId, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("AddFolder", new object[] {
                        folderToAdd,
                        parentFolderId}, callback, asyncState);
        }

        /// <summary>
        /// Returns a GlobalFolderId to match AddFolder.
        /// </summary>
        public ZenlaDex.Pacs.Data.GlobalFolderId EndAddFolder(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.GlobalFolderId)(results[0]));
        }

        /// <summary>
        /// The response wrapper name is given explicitly here, while most other operations rely on
        /// the default of the method name plus "Response".
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/AddFolderItem", RequestNamespace = "http://www.quatenex.com/hc", ResponseElementName = "AddFolderItemResponse", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TeachingFileData AddFolderItem(TeachingFileData folderItemToAdd, string originalStudyUID, GlobalFolderId parentFolderId)
        {
            // The study UID string travels between the item data and the parent folder id, in
            // signature order.
            object[] results = this.Invoke("AddFolderItem", new object[] {
                        folderItemToAdd,
                        originalStudyUID,
                        parentFolderId});
            // Returns the TeachingFileData the service sends back for the added item.
            return ((ZenlaDex.Pacs.Data.TeachingFileData)(results[0]));
        }

        /// <summary>
        /// Asynchronous form of AddFolderItem.
        /// </summary>
        public System.IAsyncResult BeginAddFolderItem(ZenlaDex.Pacs.Data.TeachingFileData folderItemToAdd, string originalStudyUID, ZenlaDex.Pacs.Data.GlobalFolderId parentFolderId, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("AddFolderItem", new object[] {
                        folderItemToAdd,
                        originalStudyUID,
                        parentFolderId}, callback, asyncState);
        }

        /// <summary>
        /// Pairs with BeginAddFolderItem.
        /// </summary>
        public ZenlaDex.Pacs.Data.TeachingFileData EndAddFolderItem(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.TeachingFileData)(results[0]));
        }

        /// <summary>
        /// Copies by item reference, so no TeachingFileData is sent, only a long and the target
        /// folder id.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/CopyFolderItem", RequestNamespace = "http://www.quatenex.com/hc", ResponseElementName = "CopyFolderItemResponse", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TeachingFileData CopyFolderItem(long originalItemRef, GlobalFolderId newFolderId)
        {
            // The boxed long and the folder id become two child elements, in signature order.
            object[] results = this.Invoke("CopyFolderItem", new object[] {
                        originalItemRef,
                        newFolderId});
            return ((ZenlaDex.Pacs.Data.TeachingFileData)(results[0]));
        }

        /// <summary>
        /// Asynchronous form of CopyFolderItem.
        /// </summary>
        public System.IAsyncResult BeginCopyFolderItem(long originalItemRef, ZenlaDex.Pacs.Data.GlobalFolderId newFolderId, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("CopyFolderItem", new object[] {
                        originalItemRef,
                        newFolderId}, callback, asyncState);
        }

        /// <summary>
        /// Pairs with BeginCopyFolderItem.
        /// </summary>
        public ZenlaDex.Pacs.Data.TeachingFileData EndCopyFolderItem(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.TeachingFileData)(results[0]));
        }

        /// <summary>
        /// Returns a bool instead of data, so the caller learns only whether the service reported
        /// success.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/MoveFolderItem", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool MoveFolderItem(TeachingFileData folderItemToUpdate, GlobalFolderId originalParentFolderId, GlobalFolderId newParentFolderId)
        {
            object[] results = this.Invoke("MoveFolderItem", new object[] {
                        folderItemToUpdate,
                        originalParentFolderId,
                        newParentFolderId});
            // The cast unboxes; a null result throws NullReferenceException rather than yielding
            // false.
            return ((bool)(results[0]));
        }

        /// <summary>
        /// Asynchronous form of MoveFolderItem.
        /// </summary>
        public System.IAsyncResult BeginMoveFolderItem(ZenlaDex.Pacs.Data.TeachingFileData folderItemToUpdate, ZenlaDex.Pacs.Data.GlobalFolderId originalParentFolderId, ZenlaDex.Pacs.Data.GlobalFolderId newParentFolderId, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("MoveFolderItem", new object[] {
                        folderItemToUpdate,
                        originalParentFolderId,
                        newParentFolderId}, callback, asyncState);
        }

        /// <summary>
        /// Unboxes to bool like the blocking form, with the same failure on a null result.
        /// </summary>
        public bool EndMoveFolderItem(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }

        /// <summary>
        /// sopInstanceUIDs is an untyped ArrayList, so each element is written according to its
        /// runtime type and must be a type the XmlSerializer can handle.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/AddImagesToFolderItem", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TeachingFileData AddImagesToFolderItem(TeachingFileData folderItemToAdd, System.Collections.ArrayList sopInstanceUIDs, GlobalFolderId parentFolderId)
        {
            // The list is sent as it is, between the item data and the parent folder id.
            object[] results = this.Invoke("AddImagesToFolderItem", new object[] { folderItemToAdd, sopInstanceUIDs, parentFolderId });
            return ((ZenlaDex.Pacs.Data.TeachingFileData)(results[0]));
        }

        /// <summary>
        /// Asynchronous form of AddImagesToFolderItem; the list reference is placed in the
        /// arguments array, so changing it before the request is sent may affect what is
        /// serialized.
        /// </summary>
        public System.IAsyncResult BeginAddImagesToFolderItem(ZenlaDex.Pacs.Data.TeachingFileData folderItemToAdd, System.Collections.ArrayList sopInstanceUIDs, ZenlaDex.Pacs.Data.GlobalFolderId parentFolderId, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("AddImagesToFolderItem", new object[] {
                        folderItemToAdd,
                        sopInstanceUIDs,
                        parentFolderId}, callback, asyncState);
        }

        /// <summary>
        /// Pairs with BeginAddImagesToFolderItem.
        /// </summary>
        public ZenlaDex.Pacs.Data.TeachingFileData EndAddImagesToFolderItem(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.TeachingFileData)(results[0]));
        }

        /// <summary>
        /// Same shape as AddImagesToFolderItem, but the ArrayList holds series UIDs.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/AddSeriesToFolderItem", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TeachingFileData AddSeriesToFolderItem(TeachingFileData folderItemToAdd, System.Collections.ArrayList seriesUIDs, GlobalFolderId parentFolderId)
        {
            // Argument order follows the signature: item data, series list, parent folder id.
            object[] results = this.Invoke("AddSeriesToFolderItem", new object[] { folderItemToAdd, seriesUIDs, parentFolderId });
            return ((ZenlaDex.Pacs.Data.TeachingFileData)(results[0]));
        }

        /// <summary>
        /// Asynchronous form of AddSeriesToFolderItem.
        /// </summary>
        public System.IAsyncResult BeginAddSeriesToFolderItem(ZenlaDex.Pacs.Data.TeachingFileData folderItemToAdd, System.Collections.ArrayList seriesUIDs, ZenlaDex.Pacs.Data.GlobalFolderId parentFolderId, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("AddSeriesToFolderItem", new object[] {
                        folderItemToAdd,
                        seriesUIDs,
                        parentFolderId}, callback, asyncState);
        }

        /// <summary>
        /// Pairs with BeginAddSeriesToFolderItem.
        /// </summary>
        public ZenlaDex.Pacs.Data.TeachingFileData EndAddSeriesToFolderItem(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.TeachingFileData)(results[0]));
        }

        /// <summary>
        /// Takes only the folder data, with no separate parent id, and returns a GlobalFolderId.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/UpdateFolder", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GlobalFolderId UpdateFolder(TeachingFileData folderToUpdate)
        {
            object[] results = this.Invoke("UpdateFolder", new object[] { folderToUpdate });
            // The cast is to GlobalFolderId, matching AddFolder rather than the data-returning
            // operations.
            return ((ZenlaDex.Pacs.Data.GlobalFolderId)(results[0]));
        }

        /// <summary>
        /// Asynchronous form of UpdateFolder.
        /// </summary>
        public System.IAsyncResult BeginUpdateFolder(ZenlaDex.Pacs.Data.TeachingFileData folderToUpdate, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("UpdateFolder", new object[] {
                        folderToUpdate}, callback, asyncState);
        }

        /// <summary>
        /// Pairs with BeginUpdateFolder.
        /// </summary>
        public ZenlaDex.Pacs.Data.GlobalFolderId EndUpdateFolder(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.GlobalFolderId)(results[0]));
        }

        /// <summary>
        /// Item updates send a parent folder id alongside the data and return only a bool.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/UpdateFolderItem", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UpdateFolderItem(TeachingFileData folderItemToUpdate, GlobalFolderId parentFolderId)
        {
            object[] results = this.Invoke("UpdateFolderItem", new object[] { folderItemToUpdate, parentFolderId });
            // Unboxing here throws if the reply carried no value.
            return ((bool)(results[0]));
        }

        /// <summary>
        /// Asynchronous form of UpdateFolderItem.
        /// </summary>
        public System.IAsyncResult BeginUpdateFolderItem(ZenlaDex.Pacs.Data.TeachingFileData folderItemToUpdate, ZenlaDex.Pacs.Data.GlobalFolderId parentFolderId, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("UpdateFolderItem", new object[] {
                        folderItemToUpdate,
                        parentFolderId}, callback, asyncState);
        }

        /// <summary>
        /// Pairs with BeginUpdateFolderItem.
        /// </summary>
        public bool EndUpdateFolderItem(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }

        /// <summary>
        /// Deletes by folder id alone and reports the service's bool result.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/DeleteFolder", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteFolder(GlobalFolderId folderId)
        {
            object[] results = this.Invoke("DeleteFolder", new object[] { folderId });
            // A false result is returned as is; only a null result makes the unboxing throw.
            return ((bool)(results[0]));
        }

        /// <summary>
        /// Asynchronous form of DeleteFolder.
        /// </summary>
        public System.IAsyncResult BeginDeleteFolder(ZenlaDex.Pacs.Data.GlobalFolderId folderId, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("DeleteFolder", new object[] {
                        folderId}, callback, asyncState);
        }

        /// <summary>
        /// Pairs with BeginDeleteFolder.
        /// </summary>
        public bool EndDeleteFolder(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }

        /// <summary>
        /// Item deletion needs both the long item reference and the parent folder id.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/DeleteFolderItem", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteFolderItem(long folderItemRef, GlobalFolderId parentFolderId)
        {
            // The reference is sent first and the folder id second, following the signature.
            object[] results = this.Invoke("DeleteFolderItem", new object[] { folderItemRef, parentFolderId });
            return ((bool)(results[0]));
        }

        /// <summary>
        /// Asynchronous form of DeleteFolderItem.
        /// </summary>
        public System.IAsyncResult BeginDeleteFolderItem(long folderItemRef, ZenlaDex.Pacs.Data.GlobalFolderId parentFolderId, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("DeleteFolderItem", new object[] {
                        folderItemRef,
                        parentFolderId}, callback, asyncState);
        }

        /// <summary>
        /// Pairs with BeginDeleteFolderItem.
        /// </summary>
        public bool EndDeleteFolderItem(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }

        #region Permissions

        /// <summary>
        /// Get folder permissions
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetFolderPermissions", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Xml.XmlNode GetFolderPermissions(GlobalFolderId globalFolderId, string ownerId)
        {
            // The folder id and owner string are sent, and the permissions come back as a raw
            // XmlNode with no typed mapping, so callers must read the XML themselves.
            object[] results = this.Invoke("GetFolderPermissions", new object[] { globalFolderId, ownerId });
            // An XmlNode return lets the serializer hand over the reply element without mapping it
            // to a class.
            return ((System.Xml.XmlNode)(results[0]));
        }

        /// <summary>
        /// Asynchronous form of GetFolderPermissions with the same two arguments.
        /// </summary>
        public System.IAsyncResult BeginGetFolderPermissions(GlobalFolderId globalFolderId, string ownerId, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetFolderPermissions", new object[] { globalFolderId, ownerId }, callback, asyncState);
        }

        /// <summary>
        /// Returns the raw XmlNode, like the blocking form.
        /// </summary>
        public System.Xml.XmlNode EndGetFolderPermissions(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlNode)(results[0]));
        }


        /// <summary>
        /// Update folder permissions
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/UpdateFolderPermissions", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GlobalFolderId UpdateFolderPermissions(System.Xml.XmlNode xml, string ownerId)
        {
            // The XmlNode is embedded as is inside the request element, so the caller is
            // responsible for its content; the reply is a GlobalFolderId.
            object[] results = this.Invoke("UpdateFolderPermissions", new object[] {xml, ownerId});
            return ((ZenlaDex.Pacs.Data.GlobalFolderId)(results[0]));
        }

        /// <summary>
        /// Asynchronous form of UpdateFolderPermissions.
        /// </summary>
        public System.IAsyncResult BeginUpdateFolderPermissions(System.Xml.XmlNode xml, string ownerId, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("UpdateFolderPermissions", new object[] {xml, ownerId}, callback, asyncState);
        }

        /// <summary>
        /// Pairs with BeginUpdateFolderPermissions and casts to GlobalFolderId.
        /// </summary>
        public ZenlaDex.Pacs.Data.GlobalFolderId EndUpdateFolderPermissions(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((ZenlaDex.Pacs.Data.GlobalFolderId)(results[0]));
        }


        /// <summary>
        /// Get configured teaching folder system permissions
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/GetTeachingFolderSystemPermissions", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] GetTeachingFolderSystemPermissions()
        {
            // Takes no arguments and returns a string array; an absent array comes back as null
            // through the cast.
            object[] results = this.Invoke("GetTeachingFolderSystemPermissions", new object[0]);
            return ((string[])(results[0]));
        }

        public System.IAsyncResult BeginGetTeachingFolderSystemPermissions(string preferenceName, System.AsyncCallback callback, object asyncState)
        {
            // Starts the same argument-less request as the blocking form.
            return this.BeginInvoke("GetTeachingFolderSystemPermissions", new object[0], callback, asyncState);
        }

        /// <summary>
        /// Casts to string[] like the blocking form.
        /// </summary>
        public string[] EndGetTeachingFolderSystemPermissions(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }

        /// <summary>
        /// The generic list is serialized as a sequence of LANRATIXTeachingFileInfo elements inside
        /// the tfInfoList element, and the service replies with a bool.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.quatenex.com/hc/AddLANRATIXTeachingFile", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool AddLANRATIXTeachingFile(List<LANRATIXTeachingFileInfo> tfInfoList)
        {
            // The whole list goes in as a single argument, so the service receives every entry in
            // one request.
            object[] results = this.Invoke("AddLANRATIXTeachingFile", new object[] { tfInfoList });
            // Unboxes the reply; a null result throws rather than reading as false.
            return ((bool)(results[0]));
        }

        #endregion
    }
}
