/*
 * Plain EventArgs carrying login details: user id and name, password, failed-login count, a
 * services array and a day count. All of them are read-only after construction.
 */
using System;

using ZenlaDex.User.Security.Data;

namespace ZenlaDex.Framework
{
	public class LoginEventArgs : EventArgs
	{
		public LoginEventArgs(string id, string uName, int pwChangeCount, 
			int failedLoginCnt, string password, Service[] services)
		{
			UserId = id;
			UserName = uName;
			Password = password;
			// The pwChangeCount argument is what ValidDaysLeftCount returns.
			ValidDaysLeftCount = pwChangeCount;
			FailedLoginCount = failedLoginCnt;
			Services = services;
		}

		public string UserId { get; private set; }

		public string UserName { get; private set; }

		public int ValidDaysLeftCount { get; private set; }

		public int FailedLoginCount { get; private set; }

		public string Password { get; private set; }

		public Service[] Services { get; private set; }
	}
}
