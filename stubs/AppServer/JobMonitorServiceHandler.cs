// Stand-in for the application server's job monitor service (JobMonitorWebService.asmx), the operations of the
// client's proxy JobMonitorWebService that the job monitor calls: job counts and the job list for
// the query XML the client sends (FILTER_CRITERIA with job_type and JOB_STATUS children), and retry, priority
// and delete of the jobs a JOBS_LIST names. The jobs are those of data/jobs.xml, where changes are kept. A query for
// the user IMPAX_CURRENT_USER has the jobs of the ticket's user (named as login names the user), IMPAX_ALL_USERS all.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace AppServer
{
	public class JobMonitorServiceHandler
	{
		private const int Success = 0;

		private readonly DataStore data;
		private readonly LoginServiceHandler login;

		public JobMonitorServiceHandler(DataStore data, LoginServiceHandler login)
		{
			this.data = data;
			this.login = login;
		}

		/// <summary>
		/// One JOBS_COUNTED element (query_id, number) per FILTER_CRITERIA of the query.
		/// </summary>
		public string GetJobCounts(string queryXml)
		{
			var answer = new XElement("JOB_COUNTS");
			lock (data.SyncRoot)
			{
				foreach (XElement criteria in XElement.Parse(queryXml).Elements("FILTER_CRITERIA"))
				{
					answer.Add(new XElement("JOBS_COUNTED",
						new XAttribute("query_id", (string)criteria.Attribute("query_id") ?? ""),
						new XAttribute("number", Matching(criteria).Count())));
				}
			}
			return answer.ToString(SaveOptions.DisableFormatting);
		}

		/// <summary>
		/// The jobs of the query's first FILTER_CRITERIA, one JOB element each with the job's attributes.
		/// </summary>
		public string GetJobs(string queryXml)
		{
			XElement criteria = XElement.Parse(queryXml).Element("FILTER_CRITERIA");
			lock (data.SyncRoot)
			{
				var answer = new XElement("JOBS");
				if (criteria != null)
					answer.Add(Matching(criteria).Select(j => new XElement("JOB", j.Attributes())));
				return answer.ToString(SaveOptions.DisableFormatting);
			}
		}

		public int RetryJobs(string jobsXml)
		{
			return Change(jobsXml, job => job.SetAttributeValue("status", "NEW"));
		}

		public int IncreaseJobsPriority(string jobsXml)
		{
			return Change(jobsXml, job => job.SetAttributeValue("priority", (int)job.Attribute("priority") + 1));
		}

		public int DecreaseJobsPriority(string jobsXml)
		{
			return Change(jobsXml, job => job.SetAttributeValue("priority", Math.Max(0, (int)job.Attribute("priority") - 1)));
		}

		public int DeleteJobs(string jobsXml)
		{
			return Change(jobsXml, job => job.Remove());
		}

		private IEnumerable<XElement> Jobs()
		{
			return data["jobs"].Root.Elements("Job");
		}

		private IEnumerable<XElement> Matching(XElement criteria)
		{
			string type = (string)criteria.Attribute("job_type") ?? "ALL";
			string[] statuses = criteria.Elements("JOB_STATUS").Select(s => (string)s.Attribute("status")).ToArray();
			string user = (string)criteria.Attribute("user") == "IMPAX_CURRENT_USER" ? login.NameOfTicket(RequestContext.Current.Ticket) ?? "" : null;
			return Jobs().Where(j => (type == "ALL" || (string)j.Attribute("type") == type) && (user == null || (string)j.Attribute("user") == user)
				&& (statuses.Length == 0 || statuses.Contains("ALL") || statuses.Contains((string)j.Attribute("status")))).ToArray();
		}

		private int Change(string jobsXml, Action<XElement> change)
		{
			var refs = new HashSet<string>(XElement.Parse(jobsXml).Elements("JOB").Select(j => (string)j.Attribute("job_ref")));
			lock (data.SyncRoot)
			{
				foreach (XElement job in Jobs().Where(j => refs.Contains((string)j.Attribute("job_ref"))).ToArray())
					change(job);
				data.Save("jobs");
			}
			return Success;
		}
	}
}
