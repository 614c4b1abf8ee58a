/*
 * Declares three exception types, each deriving from ApplicationException with the usual three
 * constructors. CryptokiDevice throws them when no reader slot exists, when C_Logout finds no user
 * logged in, and on library initialization or enumeration failures.
 */
using System;

namespace ZenlaDex.Authentication.SmartCard
{
	public class CryptokiDeviceIFDNotFoundException	: ApplicationException
	{
		public CryptokiDeviceIFDNotFoundException() : base() {}
		public CryptokiDeviceIFDNotFoundException(string message) : base (message) {}
		public CryptokiDeviceIFDNotFoundException(string message, System.Exception inner) : base (message, inner) {}
	}


	public class CryptokiDeviceInvalidLogout : ApplicationException
	{
		public CryptokiDeviceInvalidLogout() : base() {}
		public CryptokiDeviceInvalidLogout(string message) : base (message) {}
		public CryptokiDeviceInvalidLogout(string message, System.Exception inner) : base (message, inner) {}
	}


	public class CryptokiDeviceException : ApplicationException
	{
		public CryptokiDeviceException() : base() {}
		public CryptokiDeviceException(string message) : base (message) {}
		public CryptokiDeviceException(string message, System.Exception inner) : base (message, inner) {}
	}
}
