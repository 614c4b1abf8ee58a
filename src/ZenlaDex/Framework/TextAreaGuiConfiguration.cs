using System;

namespace ZenlaDex.Framework
{
	public class TextAreaGuiConfiguration
	{
		private string databaseName;
		private TaReportingFacilities defaultReportingFacility;
		private PersonNameScripts preferredPersonNameScript;

		/// <summary>
		/// Gets/sets the database name.
		/// </summary>
		public string Database
		{
			get
			{
				return databaseName;
			}
			set
			{
				databaseName = value;
			}
		}
		
		/// <summary>
		/// Gets/sets the reporting facility you want to use as default. 
		/// </summary>
		public TaReportingFacilities DefaultReportingFacility
		{
			get
			{
				return defaultReportingFacility;
			}
			set
			{
				defaultReportingFacility = value;
			}
		}

		/// <summary>
		/// Gets/sets the name script you want to use by default in the TA. 
		/// </summary>
		public PersonNameScripts PreferredPersonNameScript
		{
			get
			{
				return preferredPersonNameScript;
			}
			set
			{
				preferredPersonNameScript = value;
			}
		}

		/// <summary>
		/// Defines the different reporting system formats
		/// </summary>
		[Flags]
		public enum TaReportingFacilities
		{
			None    	= 0,
			QdSpeech 	= 1,
			Talk		= 2,
			Serial 	= 3,

			// Facilities no member above means (flag bits)
			TextArea = 4,
			Analog = 8,
			ThirdPartyVA = 16,
			ris = 32
		};

		/// <summary>
		/// Defines the different preferred name scripts
		/// </summary>
		public enum PersonNameScripts
		{
			SingleByte 	= 0, 
			Phonetic 	= 1, 
			Ideographic 	= 2,
			Ascii 	= 3,

			// All scripts: no member above means it
			all = 4 
		}
		
		/// <summary>
		/// All settings start at their defaults: Database is null, the facility is None and the
		/// name script is SingleByte.
		/// </summary>
		public TextAreaGuiConfiguration()
		{
		}
	}
}
