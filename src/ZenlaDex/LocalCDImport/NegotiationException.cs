/*
 * Defines an internal exception type that carries only a message, passed unchanged to the
 * ApplicationException base constructor.
 */
using System;
using System.Timers;
using System.Windows.Forms;

using Microsoft.Win32;


using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Web.Services.Proxy;

namespace ZenlaDex.LocalCDImport
{
	internal class NegotiationException : ApplicationException
	{
		public NegotiationException(string message)
			: base(message)
		{
		}
	}
}
