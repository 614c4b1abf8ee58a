/*
 * Client-side SOAP proxy for key image note operations, where each remote operation comes in a
 * blocking form and a Begin/End asynchronous pair. Every method packs its arguments into an object
 * array, passes it with the operation name to the inherited Invoke or BeginInvoke, and casts the
 * first slot of the returned array to the declared result type. The ticket source given to the
 * constructor goes straight to the base class. An End call must receive the IAsyncResult returned
 * by the Begin call for the same operation.
 */
using System.Collections.Generic;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Web.Services.Proxy;
using ZenlaDex.User.Security.Web.Services.Proxy;

namespace ZenlaDex.Pacs.Web.Services.Proxy
{
	/// <summary>
	/// DebuggerStepThrough makes the debugger step over these thin wrappers, and
	/// DesignerCategory("code") keeps the class out of the visual designer; the binding name and
	/// namespace here must agree with the service's WSDL.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	[System.Web.Services.WebServiceBinding(Name="KeyObjectWebServiceSoap", Namespace="http://www.quatenex.com/hc")]
    [System.ComponentModel.DesignerCategory("code")]
	public class KeyObjectService : QuatenexAuthenticationSoapProxyBase
	{
		/// <summary>
		/// The ticket source is stored only by the base class; this constructor does nothing else.
		/// </summary>
		public KeyObjectService(ITicketSource ticketSource)
        : base(ticketSource)
		{
		}
		
        /// <summary>
        /// The attribute gives the SOAPAction and namespaces, and declares a literal, wrapped
        /// message: the parameters travel as child elements of one element named after the
        /// operation.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethod("http://www.quatenex.com/hc/GetAllDocumentTitles", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public List<DocumentTitle> GetAllDocumentTitles()
		{
            // An empty array sends an empty request wrapper, because the operation has no
            // parameters.
            object[] results = this.Invoke("GetAllDocumentTitles", new object[0]);
            // Slot 0 of the results array is the return value, so a reply of a different type
            // fails here with an InvalidCastException.
            return ((List<DocumentTitle>)(results[0]));
		}
		
		/// <summary>
		/// Starts the call without blocking, and the callback and state go to the base class
		/// unchanged; the list is read later through EndGetAllDocumentTitles.
		/// </summary>
		public System.IAsyncResult BeginGetAllDocumentTitles(System.AsyncCallback callback, object asyncState)
		{
            return this.BeginInvoke("GetAllDocumentTitles", new object[0], callback, asyncState);
		}
		
		/// <summary>
		/// Blocks until the call started by BeginGetAllDocumentTitles has finished, then applies
		/// the same slot-0 cast as the blocking form.
		/// </summary>
		public List<DocumentTitle> EndGetAllDocumentTitles(System.IAsyncResult asyncResult)
		{
            object[] results = this.EndInvoke(asyncResult);
            return ((List<DocumentTitle>)(results[0]));
		}

        /// <summary>
        /// The parameters are serialized by name in declaration order, so reordering the C#
        /// parameters changes the message.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethod("http://www.quatenex.com/hc/GetKeyImageNote", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public KeyImageNote GetKeyImageNote(long kosdRef, GlobalStudyId gsid)
		{
            // The array order must match the method's parameter order: kosdRef first, then gsid.
            object[] results = this.Invoke("GetKeyImageNote", new object[] {
                        kosdRef,
                        gsid});
            return ((KeyImageNote)(results[0]));
		}

        public System.IAsyncResult BeginGetKeyImageNote(long kosdRef, GlobalStudyId gsid, System.AsyncCallback callback, object asyncState)
		{
            return this.BeginInvoke("GetKeyImageNote", new object[] {
                        kosdRef,
                        gsid}, callback, asyncState);
		}

        public KeyImageNote EndGetKeyImageNote(System.IAsyncResult asyncResult)
		{
            object[] results = this.EndInvoke(asyncResult);
            return ((KeyImageNote)(results[0]));
		}

        /// <summary>
        /// Returns the notes for one study identifier as a single list.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethod("http://www.quatenex.com/hc/GetKeyImageNotesForStudy", RequestNamespace = "http://www.quatenex.com/hc", ResponseNamespace = "http://www.quatenex.com/hc", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public List<KeyImageNote> GetKeyImageNotesForStudy(GlobalStudyId gsid)
		{
            // A single-element array carries only the study identifier.
            object[] results = this.Invoke("GetKeyImageNotesForStudy", new object[] {
                        gsid});
            return ((List<KeyImageNote>)(results[0]));
		}

		public System.IAsyncResult BeginGetKeyImageNotesForStudy(GlobalStudyId gsid, System.AsyncCallback callback, object asyncState)
		{
            return this.BeginInvoke("GetKeyImageNotesForStudy", new object[] {
                        gsid}, callback, asyncState);
		}

        public List<KeyImageNote> EndGetKeyImageNotesForStudy(System.IAsyncResult asyncResult)
		{
            object[] results = this.EndInvoke(asyncResult);
            return ((List<KeyImageNote>)(results[0]));
		}

		/// <summary>
		/// The server returns a long result for the inserted note.
		/// </summary>
		[System.Web.Services.Protocols.SoapDocumentMethod("http://www.quatenex.com/hc/InsertKeyImageNotes", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public long InsertKeyImageNotes(KeyImageNote keyImageNote, bool publishKosd, string accesionNumber)
		{
            object[] results = this.Invoke("InsertKeyImageNotes", new object[] {
                        keyImageNote,
                        publishKosd,
                        accesionNumber});
            // Unboxing to long needs a boxed long in slot 0; a null result would throw here
            // instead of returning zero.
            return ((long)(results[0]));
		}

		public System.IAsyncResult BeginInsertKeyImageNotes(KeyImageNote keyImageNote, bool publishKosd, string accesionNumber, System.AsyncCallback callback, object asyncState)
		{
            return this.BeginInvoke("InsertKeyImageNotes", new object[] {
                        keyImageNote,
                        publishKosd,
                        accesionNumber}, callback, asyncState);
		}

		public long EndInsertKeyImageNotes(System.IAsyncResult asyncResult)
		{
            object[] results = this.EndInvoke(asyncResult);
            return ((long)(results[0]));
		}

		/// <summary>
		/// Takes the same three arguments as InsertKeyImageNotes but returns nothing; a server
		/// fault comes back to the caller as an exception thrown from Invoke.
		/// </summary>
		[System.Web.Services.Protocols.SoapDocumentMethod("http://www.quatenex.com/hc/AddImagesToKeyImageNotes", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AddImagesToKeyImageNotes(KeyImageNote keyImageNote, bool publishKosd, string accesionNumber)
		{
            // The results array is not used because the response carries no value.
            this.Invoke("AddImagesToKeyImageNotes", new object[] {
                        keyImageNote,
                        publishKosd,
                        accesionNumber});
		}

		public System.IAsyncResult BeginAddImagesToKeyImageNotes(KeyImageNote keyImageNote, bool publishKosd, string accesionNumber, System.AsyncCallback callback, object asyncState)
		{
            return this.BeginInvoke("AddImagesToKeyImageNotes", new object[] {
                        keyImageNote,
                        publishKosd,
                        accesionNumber}, callback, asyncState);
		}

		/// <summary>
		/// Even with no result, End must still be called so that any fault raised by the call is
		/// seen.
		/// </summary>
		public void EndAddImagesToKeyImageNotes(System.IAsyncResult asyncResult)
		{
            this.EndInvoke(asyncResult);
		}

		/// <summary>
		/// Sends the whole note, not only the new text, so the server takes whatever fields it
		/// needs from that object.
		/// </summary>
		[System.Web.Services.Protocols.SoapDocumentMethod("http://www.quatenex.com/hc/ModifyDescription", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ModifyDescription(KeyImageNote keyImageNote)
		{
            this.Invoke("ModifyDescription", new object[] {
                        keyImageNote});
		}

		public System.IAsyncResult BeginModifyDescription(KeyImageNote keyImageNote, System.AsyncCallback callback, object asyncState)
		{
            return this.BeginInvoke("ModifyDescription", new object[] {
                        keyImageNote}, callback, asyncState);
		}

		public void EndModifyDescription(System.IAsyncResult asyncResult)
		{
            this.EndInvoke(asyncResult);
		}

		/// <summary>
		/// Sends the whole note object; the call carries no separate list of images.
		/// </summary>
		[System.Web.Services.Protocols.SoapDocumentMethod("http://www.quatenex.com/hc/DeleteImagesFromKeyImageNote", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteImagesFromKeyImageNote(KeyImageNote keyImageNote)
		{
            this.Invoke("DeleteImagesFromKeyImageNote", new object[] {
                        keyImageNote});
		}

		public System.IAsyncResult BeginDeleteImagesFromKeyImageNote(KeyImageNote keyImageNote, System.AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("DeleteImagesFromKeyImageNote", new object[] {
						keyImageNote}, callback, asyncState);
		}

		public void EndDeleteImagesFromKeyImageNote(System.IAsyncResult asyncResult)
		{
            this.EndInvoke(asyncResult);
		}

		/// <summary>
		/// Like the other void operations, it reports success only by not throwing.
		/// </summary>
		[System.Web.Services.Protocols.SoapDocumentMethod("http://www.quatenex.com/hc/DeleteKeyImageNote", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteKeyImageNote(KeyImageNote keyImageNote)
		{
            this.Invoke("DeleteKeyImageNote", new object[] {
                        keyImageNote});
		}

		public System.IAsyncResult BeginDeleteKeyImageNote(KeyImageNote keyImageNote, System.AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("DeleteKeyImageNote", new object[] {
						keyImageNote}, callback, asyncState);
		}

        public void EndDeleteKeyImageNote(System.IAsyncResult asyncResult)
		{
            this.EndInvoke(asyncResult);
		}

		/// <summary>
		/// Unlike InsertKeyImageNotes, the accession number comes first here, and the note comes
		/// last.
		/// </summary>
		[System.Web.Services.Protocols.SoapDocumentMethod("http://www.quatenex.com/hc/CreateKosdJob", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int CreateKosdJob(string accesionNumber, long kosdRef, KeyImageNote keyImageNote)
		{
            object[] results = this.Invoke("CreateKosdJob", new object[] {
                        accesionNumber,
                        kosdRef,
                        keyImageNote});
            // The result is unboxed as int, not long, so the server must answer with a 32-bit
            // value.
            return ((int)(results[0]));
		}

		public System.IAsyncResult BeginCreateKosdJob(string accesionNumber, long kosdRef, KeyImageNote keyImageNote, System.AsyncCallback callback, object asyncState)
		{
            return this.BeginInvoke("CreateKosdJob", new object[] {
                        accesionNumber,
                        kosdRef,
                        keyImageNote}, callback, asyncState);
		}

		public int EndCreateKosdJob(System.IAsyncResult asyncResult)
		{
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
		}

		/// <summary>
		/// The whole list of references goes in one request, and the server answers with an int.
		/// </summary>
		[System.Web.Services.Protocols.SoapDocumentMethod("http://www.quatenex.com/hc/MakeKosdNeedPublishing", RequestNamespace="http://www.quatenex.com/hc", ResponseNamespace="http://www.quatenex.com/hc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int MakeKosdNeedPublishing(System.Collections.Generic.List<long> kosdRefList)
		{
            object[] results = this.Invoke("MakeKosdNeedPublishing", new object[] {
                        kosdRefList});
            return ((int)(results[0]));
		}

		public System.IAsyncResult BeginMakeKosdNeedPublishing(System.Collections.Generic.List<long> kosdRefList, System.AsyncCallback callback, object asyncState)
		{
            // The list is put into the request array as-is, so changing it before the call is
            // serialized may change what is sent.
            return this.BeginInvoke("MakeKosdNeedPublishing", new object[] {
                        kosdRefList}, callback, asyncState);
		}

		/// <summary>
		/// Uses the same int unboxing as the blocking MakeKosdNeedPublishing.
		/// </summary>
		public int EndMakeKosdNeedPublishing(System.IAsyncResult asyncResult)
		{
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
		}
	}
}
