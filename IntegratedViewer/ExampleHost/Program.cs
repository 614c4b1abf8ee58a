// Example host program of the embeddable viewer control: what a program that embeds the client does.
// Usage: ExampleHost.exe <study UID> [user password [domain]] [-ticket <ticket> <ticket id>]
// It creates the control through 026's IntegrationComponentLoader (by CLSID, through COM) on Windows; under
// Mono, which has no COM, it creates the control's class itself. It puts the control in its window, answers the
// control's credentials events with the user and password given, sets the ticket when one is given, adds the
// study and shows the display list; closing the window shuts the control down.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Quatenex.Healthcare.Impax.Integrations.Embedded;

namespace ExampleHost
{
	public static class Program
	{
		[STAThread]
		public static int Main(string[] args)
		{
			if (args.Length == 0)
			{
				Console.Error.WriteLine("Usage: ExampleHost <study UID> [user password [domain]] [-ticket <ticket> <ticket id>]");
				return 1;
			}
			int ticketAt = Array.IndexOf(args, "-ticket");
			string[] credentials = (ticketAt < 0 ? args : args.Take(ticketAt).ToArray()).Skip(1).ToArray();

			IEmbeddedViewer viewer = CreateViewer();
			viewer.CredentialsRequested += delegate(ref string userID, ref string password, ref string domain, ref bool promptUser, ref bool cancel)
			{
				// Answer with the credentials given; without them the control asks the user itself.
				promptUser = credentials.Length < 2;
				if (!promptUser)
				{
					userID = credentials[0];
					password = credentials[1];
					domain = credentials.Length > 2 ? credentials[2] : domain;
				}
			};

			var window = new Form { Text = "Example host", Width = 1024, Height = 768 };
			var control = (Control)viewer;
			control.Dock = DockStyle.Fill;
			window.Controls.Add(control);
			window.Shown += delegate
			{
				viewer.Initialize();
				if (ticketAt >= 0)
					viewer.SetAuthenticationTicket(args[ticketAt + 1], args[ticketAt + 2]);
				// Logs on (with the ticket, else through the credentials event) and starts the client in the control.
				var status = (EmbeddedViewerStatus)viewer.RunApplication();
				Console.WriteLine("RunApplication: {0} {1}", status, viewer.LastErrorMessage);
				if (status != EmbeddedViewerStatus.Success)
					return;
				viewer.ResetDisplayList();
				viewer.AddStudyUID(args[0]);
				viewer.ShowDisplayList();
			};
			window.FormClosing += delegate { viewer.ShutDown(); };
			Application.Run(window);
			return 0;
		}

		/// <summary>
		/// The control as a host creates it: on Windows by CLSID through COM (the registered control). Elsewhere
		/// (Mono, where creating a COM class aborts the process) the control's class itself, registered the way an
		/// install registers it (its CodeBase under its CLSID, where the control finds its installation folder).
		/// </summary>
		private static IEmbeddedViewer CreateViewer()
		{
			if (Environment.OSVersion.Platform == PlatformID.Win32NT)
				return IntegrationComponentLoader.LoadViewer();
			using (RegistryKey key = Registry.ClassesRoot.CreateSubKey("CLSID\\{" + CLSIDS.INTEGRATED_VIEWER_GUID + "}\\InprocServer32"))
				key.SetValue("CodeBase", new Uri(typeof(IntegratedViewer).Assembly.Location).AbsoluteUri);
			return new IntegratedViewer();
		}
	}
}
