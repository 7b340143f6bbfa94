using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using ActionLib.Common.Logging;
using ActionLib.Common.Utils;
using ActionLib.Display;
using ActionLib.Platforms;
using Newtonsoft.Json;

namespace ActionLib.Projects.Debug.Reporting
{
    /// <summary>
    /// Files exceptions or dumps as issues through an HTTP POST to the tracker's issue endpoint
    /// with Basic authentication. The tracker is a setting; by default it is looked for on this
    /// machine.
    /// </summary>
    public class JiraErrorReporter
    {
        private static readonly Logger _logger = Logger.create<JiraErrorReporter>();

        public string serviceUrl = "http://localhost:8080";
        public string username = string.Empty;
        public string password = string.Empty;
        public string projectKey = "MEL";
        public string issueType = "Bug";

        public void sendDump(string dumpData)
        {
            string summary = string.Format("{0}, {1}: location dump", AppInfo.version, getSender());
            sendIssue(summary, dumpData, "Dumping data:");
        }

        public void sendException(Exception e, string log = "")
        {
            string description = ErrorHandler.getErrorText(e, log);
            // The same failure at the same place gets the same tag, so repeats can be spotted.
            string hash = CryptoUtil.md5String(e.Message + e.StackTrace);
            string summary = string.Format("{0}, {1}: {2} [{3}]", AppInfo.version, getSender(), e.Message, hash);
            sendIssue(summary, description, "Exception: " + e.Message);
        }

        /// <summary>
        /// Shows a message at once and the result when the request ends, on the stage thread.
        /// </summary>
        void sendIssue(string summary, string description, string messageCaption)
        {
            AppPlatform.instance.showDebugAlert(messageCaption, "Sending issue...", false);
            _logger.infoFormat("sending issue to {0}: {1}", serviceUrl, summary);

            string issue = JsonConvert.SerializeObject(new
            {
                fields = new
                {
                    project = new { key = projectKey },
                    summary = summary,
                    description = description,
                    issuetype = new { name = issueType }
                }
            });

            Task.Run(() => sendRequest(issue))
                .ContinueWith(task => Stage.addEvent(() => AppPlatform.instance.showDebugAlert(string.Empty, task.Result, true)));
        }

        async Task<string> sendRequest(string json)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    string authInfo = Convert.ToBase64String(Encoding.ASCII.GetBytes(username + ":" + password));
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", authInfo);
                    StringContent content = new StringContent(json, Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await client.PostAsync(serviceUrl + "/rest/api/2/issue", content);
                    return response.StatusCode == HttpStatusCode.Created
                        ? "Issue submitted successfully"
                        : "Request error: " + (int)response.StatusCode;
                }
            }
            catch (Exception error)
            {
                return "Error: " + error.Message;
            }
        }

        string getSender()
        {
            return AppPlatform.instance.getDeviceName();
        }
    }
}
