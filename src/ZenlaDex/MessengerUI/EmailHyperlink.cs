/*
 * Pairs display text with an email address; Activate marks the link visited and hands a mailto:
 * URI to the shell, while ToString returns the text for display.
 */
using System.Windows;
using ZenlaDex.Messaging;

namespace ZenlaDex.MessengerUI
{
    public class EmailHyperlink
    {
        string text;
        string link;
        bool visited;

        public EmailHyperlink(string text, string link)
        {
            this.text = text;
            this.link = link;
            visited = false;
        }

        public bool Visited
        {
            get
            {
                return visited;
            }
        }

        public System.Diagnostics.Process Activate()
        {
            // Set before launching, so the link counts as visited even when starting the mail
            // program fails.
            visited = true;
            try
            {
                System.Diagnostics.Process process = new System.Diagnostics.Process();
                process.StartInfo = new System.Diagnostics.ProcessStartInfo();
                process.StartInfo.UseShellExecute = true;
                process.StartInfo.FileName = ("mailto:" + link);
                return System.Diagnostics.Process.Start(process.StartInfo);
            }
            catch (System.Exception)
            {
                // Any launch failure is swallowed here, so callers see null rather than an
                // exception.
                return null;
            }
        }

        public override string ToString()
        {
            return text;
        }

    }
}
