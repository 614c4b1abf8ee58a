/*
 * Polls a job-monitor web service for two job counts, one over a set of "good" statuses and one
 * over a set of "bad" statuses, and reports them through two events. Initialize fills the status
 * arrays and builds the query XML once. GetCurrentCounts then starts an asynchronous call with
 * that query, and GetJobCountsCallback parses the reply and raises updateHappyCounts and
 * updateSadCounts, using -1 for any count it could not read. Initialize must run before
 * GetCurrentCounts, or the query sent is null. ShutDown sets a flag that makes later callbacks
 * return without raising events.
 */
using System;
using log4net;
using System.Web.Services;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Framework;
using System.Xml;

namespace ZenlaDex.ImpaxClientJobMonitor
{
    public class JobMonitorModel : BaseModel
    {     
        /// <summary>
        /// Hides the base class logger with one named after this type.
        /// </summary>
        private new static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Receives a job count, where -1 means the count is unknown and should be cleared.
        /// </summary>
        public delegate void UpdateJobCounts(int numberOfJobs);

        public event UpdateJobCounts updateHappyCounts;
        public event UpdateJobCounts updateSadCounts;

        /// <summary>
        /// The order of these entries sets the order of the JOB_STATUS elements in the query; both
        /// arrays hold exactly four entries, matching the loop bounds in GetFullQueryXml.
        /// </summary>
        string[] goodStatus = new string[4];
        string[] badStatus = new string[4];
        /// <summary>
        /// Set by ShutDown and read by the callback, which may run on another thread once the web
        /// call completes.
        /// </summary>
        bool bailingOut = false;
        string queryDoc;

        #region Methods
        public void Initialize()
        {
            goodStatus[0] = "OPEN";
            goodStatus[1] = "NEW";
            goodStatus[2] = "PROGRESS";
            goodStatus[3] = "DONE";
            badStatus[0] = "ERROR";
            badStatus[1] = "RETRY";
            badStatus[2] = "SUSPENDED";
            badStatus[3] = "OFFLINE";

            // The arrays must be filled before this call, because GetFullQueryXml reads them to
            // build the status filters.
            queryDoc = GetFullQueryXml();
        }

        public override void ShutDown()
        {
            bailingOut = true;
        }

        public void GetCurrentCounts()
        {
            try
            {
                // Each poll creates its own proxy and passes it as the async state, so the
                // callback can end that call and dispose the proxy.
                JobMonitorWebService jobMonitorWebService = new JobMonitorWebService(LoginSessionManager.GetDefaultSession());
                // set Url property from ApplicationConfiguration which can be changed by admin.
                jobMonitorWebService.Url = ApplicationConfiguration.GetServiceUri("JobMonitorWebService").ToString();

                // Set up the ASynchronous call. Calling BeginGetJobCounts will result in a callback to GetJobCountsCallback eventually. 
                jobMonitorWebService.BeginGetJobCounts(queryDoc, new AsyncCallback(GetJobCountsCallback), jobMonitorWebService);
            }
            catch (Exception e)
            {
                // Failures while creating or starting the call are only logged; no event fires, so
                // displayed counts keep their previous values.
                log.Error("GetCurrentCounts(): could not get job counts", e);
            }
            
        }

        /// <summary>
        /// Builds a GET_JOB_COUNTS_QUERY root with two FILTER_CRITERIA children, query_id "good"
        /// then "bad", each holding four JOB_STATUS elements. If any step throws, the empty string
        /// is returned, because queryDoc is assigned only at the end.
        /// </summary>
        private string GetFullQueryXml()
        {
            string queryDoc = "";
            try
            {
                XmlDocument doc = new XmlDocument();
                // No XML declaration is added, so the root is the document's only child and
                // doc.ChildNodes[0] refers to it below.
                XmlNode rootNode = doc.CreateNode(XmlNodeType.Element, "GET_JOB_COUNTS_QUERY", "");
                doc.AppendChild(rootNode);
                XmlElement jcq = doc.CreateElement("", "FILTER_CRITERIA", "");
                XmlAttribute attribute = doc.CreateAttribute("query_id");
                attribute.Value = "good";
                jcq.Attributes.Append(attribute);
                attribute = doc.CreateAttribute("user");
                attribute.Value = "IMPAX_CURRENT_USER";
                jcq.Attributes.Append(attribute);
                attribute = doc.CreateAttribute("job_type");
                attribute.Value = "ALL";
                jcq.Attributes.Append(attribute);
                doc.ChildNodes[0].AppendChild(jcq);

                for (int i = 0; i < 4; i++)
                {
                    jcq = doc.CreateElement("", "JOB_STATUS", "");
                    attribute = doc.CreateAttribute("status");
                    attribute.Value = goodStatus[i];
                    jcq.Attributes.Append(attribute);
                    // ChildNodes[0] under the root is the "good" criteria element appended just
                    // above.
                    doc.ChildNodes[0].ChildNodes[0].AppendChild(jcq);
                }

                jcq = doc.CreateElement("", "FILTER_CRITERIA", "");
                attribute = doc.CreateAttribute("query_id");
                attribute.Value = "bad";
                jcq.Attributes.Append(attribute);
                attribute = doc.CreateAttribute("user");
                attribute.Value = "IMPAX_CURRENT_USER";
                jcq.Attributes.Append(attribute);
                attribute = doc.CreateAttribute("job_type");
                attribute.Value = "ALL";
                jcq.Attributes.Append(attribute);
                doc.ChildNodes[0].AppendChild(jcq);

                for (int i = 0; i < 4; i++)
                {
                    jcq = doc.CreateElement("", "JOB_STATUS", "");
                    attribute = doc.CreateAttribute("status");
                    attribute.Value = badStatus[i];
                    jcq.Attributes.Append(attribute);
                    // Index 1 is the "bad" criteria element; this holds only because it was
                    // appended second.
                    doc.ChildNodes[0].ChildNodes[1].AppendChild(jcq);
                }

                queryDoc = doc.InnerXml;
            }
            catch(Exception e)
            {
                log.Error("GetFullQueryXml(): could not generate xml", e);
            }
            return queryDoc;
        }

        public void GetJobCountsCallback(IAsyncResult result)
        {
            // These defaults stay -1 when the reply has no matching query_id or parsing fails
            // before that node is reached.
            int happyCount = -1;
            int sadCount = -1;

            // After ShutDown, the callback returns before ending the call or raising any event.
            if (bailingOut)
            {
                return;
            }

            JobMonitorWebService webService = result.AsyncState as JobMonitorWebService;
            if (webService == null)
            {
                log.Error("GetJobCountsCallback(): Unable to bind the Job Monitor service.  Counters will be cleared");
                updateHappyCounts(-1);
                updateSadCounts(-1);
                return;
            }
            try
            {
                log.Debug("GetJobCountsCallback(): attempting to get job counts from JobMonitorWebService.");
                string response = webService.EndGetJobCounts(result);
                
                // parse the response
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(response);

                // The reply's first child is taken as the container whose children each carry
                // query_id and number attributes.
                XmlNode jobsCounted = doc.FirstChild;
                foreach (XmlNode node in jobsCounted.ChildNodes)
                {
                    // A node missing query_id throws here and lands in the general catch. Counts
                    // already read are kept: for a reply of good=3 followed by such a node, the
                    // events fire with 3 and -1.
                    string qid = node.Attributes["query_id"].Value;
                    if (qid.Equals("good"))
                    {
                        // A non-numeric number attribute makes Convert.ToInt32 throw; the general
                        // catch logs it, and the count stays -1.
                        happyCount = Convert.ToInt32(node.Attributes["number"].Value);
                    }
                    else if (qid.Equals("bad"))
                    {
                        sadCount = Convert.ToInt32(node.Attributes["number"].Value);
                    }
                    else
                    {
                        log.Error("GetJobCountsCallback(): Encountered unexpected query_id: " + qid);
                    }
                }
            }
            catch (XmlException xe)
            {
                ExceptionLogger.LogException(xe, "XML document returned from JobMonitor web service was unparsable: ", true);
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "An unexpected exception was received while update job counts", true);
            }
            finally
            {
                // The proxy is disposed whether or not the reply was read and parsed.
                webService.Dispose();
            }
            // Raised after the try, so listeners are updated even after a parse failure, receiving
            // -1 for each count not read.
            updateHappyCounts(happyCount);
            updateSadCounts(sadCount);
        }
        #endregion Methods

    }
}
