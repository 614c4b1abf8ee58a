using System;
using System.Configuration;
using log4net;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// The STAT workflow: when it is on, the studies of a patient are ordered by priority and the
	/// cycle flags a patient with a STAT study, one of HIGH priority not yet reported (status N,
	/// as the default STAT priority grouping rule has it). It is switched on by the setting
	/// "StatWorkflow" (enabled) in the application's settings; by default it is off.
	/// </summary>
	public static class StatWorkflow
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(StatWorkflow));

		/// <summary>
		/// True when the STAT workflow is on.
		/// </summary>
		public static bool EnableStatWorkflow { get; private set; }

		/// <summary>
		/// Reads the setting again.
		/// </summary>
		public static void ReadConfig()
		{
			string value = ConfigurationManager.AppSettings["StatWorkflow"];
			EnableStatWorkflow = !string.IsNullOrEmpty(value) && value.Equals("enabled", StringComparison.InvariantCultureIgnoreCase);
			log.Info("ReadConfig(): STAT workflow enabled: " + EnableStatWorkflow);
		}

		/// <summary>
		/// True when the STAT workflow is on and the study is not yet reported.
		/// </summary>
		public static bool EnableStatWorkflowForStudy(PacsStudy study)
		{
			return EnableStatWorkflow && study != null && (study.ColumnData[PacsStudy.StatusAttribute] as string) == "N";
		}
	}
}
