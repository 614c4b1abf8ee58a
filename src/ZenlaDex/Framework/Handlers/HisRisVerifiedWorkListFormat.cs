#region

using System;
using Type = System.Type;

#endregion

namespace ZenlaDex.Framework.Handlers 
{

	/// <summary>
	/// This class formats the worklist data to date time verified text.
	/// </summary>
	public class HisRisVerifiedWorkListFormat : IWorkListFormat 
	{
		#region Members

		#endregion //Members
		#region IWorkListFormat implementation
		
		public Type Type
		{
			get 
			{
				return typeof(string);
			}
		}
		/// <summary>
		/// Any formatting failure, or raw data that is not a string, is swallowed and yields an
		/// empty string.
		/// </summary>
		public object Format(Object rawData) 
		{
			string actualData = "";

			try 
			{
				actualData = Utilities.FormatData(Pacs.Framework.DataTypes.DateTimeVerified, "study.date_time_verified", rawData as string);
			}
			catch(Exception)
			{
				; // if problem, just assign default value from above...
			}
			
			return actualData;		
		}
        #endregion //IWorkListFormat implementation
    }

}
