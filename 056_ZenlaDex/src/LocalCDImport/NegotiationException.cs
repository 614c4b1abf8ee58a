using System;
using System.Timers;
using System.Windows.Forms;

using Microsoft.Win32;

using Dicom;

using Quatenex.Interop;
using Quatenex.Security;
using ZenlaDex.Analytics.Preferences;
using ZenlaDex.ClientApplication.Common.ExceptionHandling;
using ZenlaDex.ClientApplication.Common.ExceptionHandling.ExceptionMappers;
using ZenlaDex.Firefighter;
using ZenlaDex.Framework;
using ZenlaDex.Framework.GUI.Commons.Dialogs;
using ZenlaDex.GammaDicomEncryptionCommon;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Web.Services;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Runtime.Environment;
using ZenlaDex.Util;
using ZenlaDex.Util.GUI;
using ZenlaDex.Util.GUI.Import;

namespace ZenlaDex.LocalCDImport
{
	/// <summary>
	/// Raised for a failed negotiation during CD import; it carries only a message.
	/// </summary>
	internal class NegotiationException : ApplicationException
	{
		public NegotiationException(string message)
			: base(message)
		{
		}
	}
}
