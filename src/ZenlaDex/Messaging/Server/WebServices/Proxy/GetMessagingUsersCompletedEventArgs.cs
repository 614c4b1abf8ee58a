namespace ZenlaDex.Messaging.Server.WebServices.Proxy {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetMessagingUsersCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetMessagingUsersCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public System.Collections.Generic.List<ZenlaDex.Messaging.Common.MessagingUser> Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.Collections.Generic.List<ZenlaDex.Messaging.Common.MessagingUser>)(this.results[0]));
            }
        }
    }
}
