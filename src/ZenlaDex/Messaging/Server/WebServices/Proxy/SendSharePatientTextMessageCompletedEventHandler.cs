namespace ZenlaDex.Messaging.Server.WebServices.Proxy {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void SendSharePatientTextMessageCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
