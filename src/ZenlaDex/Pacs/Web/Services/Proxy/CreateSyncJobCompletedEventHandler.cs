namespace ZenlaDex.Pacs.Web.Services.Proxy {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void CreateSyncJobCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
