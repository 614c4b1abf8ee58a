// Stand-in for the ActiveX wrapper of Internet Explorer's browser (AxSHDocVw.AxWebBrowser): WinForms' WebBrowser.
using System.ComponentModel;
using System.Windows.Forms;

namespace AxSHDocVw
{
    public class AxWebBrowser : WebBrowser, ISupportInitialize
    {
        public ContainerControl ContainingControl { get; set; }
        public AxHost.State OcxState { get; set; }
        /// <summary>The ActiveX host's Enabled (WinForms' WebBrowser refuses a set).</summary>
        public new bool Enabled { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
        public void Navigate(string url, ref object flags, ref object targetFrameName, ref object postData, ref object headers)
        {
            Navigate(url, targetFrameName as string, postData as byte[], headers as string);
        }
    }
}
