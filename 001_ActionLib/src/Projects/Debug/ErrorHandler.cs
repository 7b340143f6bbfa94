/*
 * Formats exceptions together with build, device and Android OS details. It then either writes
 * that text to a timestamped log file in the documents folder or posts it as an XML issue report
 * over HTTP with Basic authentication. ErrorHandler holds the shared text formatting and the
 * optional global exception hook, and the reporter builds its descriptions from
 * ErrorHandler.getErrorText. The reporter shows progress and results through AppPlatform debug
 * alerts. Its serviceUrl, credentials, projectId and assigneeId should be set before sending,
 * because they go straight into the URL, the Authorization header and the XML body.
 */
using ActionLib.Common.Utils;
using ActionLib.Platforms;
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;

namespace ActionLib.Projects.Debug
{
    public static class ErrorHandler
    {
        //==================================================
        //
        //  Public Static Properties
        //
        //==================================================

        public static Action<Exception> globalAction;

        //==================================================
        //
        //  Public Static Methods
        //
        //==================================================

        public static void handleGlobalError(Exception e)
        {
            // When no global hook is installed, the exception is thrown again to the caller, so an
            // installed hook decides whether errors stop here.
            if (globalAction != null)
            {
                globalAction(e);
                return;
            }

            throw e;
        }

        public static string getErrorText(Exception e, string appLog = "")
        {
            // The layout is the system info lines, a blank line, the message, the stack trace on
            // the next line, another blank line, then appLog. With the default empty appLog the
            // text ends in that blank line.
            return string.Format("{0}\n\n{1}\n{2}\n\n{3}",
                getSystemInfo(),
                e.Message,
                e.StackTrace,
                appLog);
        }

        public static void logException(Exception e, string log = "")
        {
            // Exception logs always use the fixed prefix "error".
            writeLogFile("error", getErrorText(e, log));
        }

        public static void writeLogFile(string namePreffix, string content)
        {
            // open the file
            string folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);

            // The timestamp is local time to the second. Because FileMode.Create overwrites, a
            // second file with the same prefix written within the same second replaces the first.
            string time = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
            string filename = string.Format("{0}_{1}.log", namePreffix, time);
            string fullName = Path.Combine(folder, filename);

            FileStream fs = new FileStream(fullName, FileMode.Create, FileAccess.Write, FileShare.Write);
            // Disposing the StreamWriter also closes fs, so the file is released when the block
            // ends.
            using (StreamWriter outStream = new StreamWriter(fs))
            {
                // Writes string to the file 
                outStream.Write(content);
            }

            Console.WriteLine("Log: " + fullName);
        }

        public static string getSystemInfo()
        {
            // Each value becomes one "Label: value" line. The Android.OS.Build values tie this
            // method to Android.
            string[] lines = {
                string.Format("Build: {0}", AppInfo.version),
                string.Format("Device: {0}", AppPlatform.instance.getDeviceName()),
                string.Format("OS Codename: {0}", global::Android.OS.Build.VERSION.Codename),
                string.Format("OS Release: {0}", global::Android.OS.Build.VERSION.Release),
                string.Format("OS Sdk: {0}", global::Android.OS.Build.VERSION.Sdk),
                string.Format("OS SdkInt: {0}", global::Android.OS.Build.VERSION.SdkInt)
            };

            return string.Join("\n", lines);
        }
    }

    /// <summary>
    /// Sends exception reports and data dumps as XML records, by POST, to the project endpoint
    /// built by getTicketsUrl. Each send shows a progress alert first and a result dialog
    /// afterwards.
    /// </summary>
    public class UnfuddleErrorReporter
    {
        //==================================================
        //
        //  Constants
        //
        //==================================================

        const int TICKET_PRIORITY = 4;

        //==================================================
        //
        //  Public Properties
        //
        //==================================================

        public string serviceUrl = string.Empty;
        /// <summary>
        /// Combined as "username:password" into the Basic Authorization header of every request.
        /// </summary>
        public string username = string.Empty;
        public string password = string.Empty;

        public string logDir;
        public int projectId;
        public int assigneeId;

        /// <summary>
        /// When true, requests run on a BackgroundWorker; when false, the caller blocks until the
        /// HTTP exchange finishes.
        /// </summary>
        public bool async = true;

        //==================================================
        //
        //  Public Methods
        //
        //==================================================

        public void sendDump(string dumpData)
        {
            // The summary holds the build version, the device name and a fixed label. The dump
            // text becomes the description unchanged.
            string summary = string.Format("{0}, {1}: location dump", AppInfo.version, getSender());
            sendTicket(summary, dumpData, "Dumping data:");
        }

        public void sendException(Exception e, string log = "")
        {
            string description = ErrorHandler.getErrorText(e, log);
            // The value CryptoUtil.md5String returns for the message plus stack trace goes in
            // brackets at the end of the summary. Reports of the same exception therefore carry
            // the same tag.
            string hash = CryptoUtil.md5String(e.Message + e.StackTrace);
            string summary = string.Format("{0}, {1}: {2} [{3}]", AppInfo.version, getSender(), e.Message, hash);

            sendTicket(summary, description, "Exception: " + e.Message);
        }

        //==================================================
        //
        //  Private Methods
        //
        //==================================================

        void sendTicket(string summary, string description, string messageCaption)
        {
            // The progress alert is shown before the request is built, so it appears in
            // synchronous mode too, where the caller then waits.
            showMessage(messageCaption, "Sending ticket...");

            // Summary and description sit in CDATA sections, so XML-special characters in messages
            // and stack traces are not parsed as markup. The description is also wrapped in <pre>
            // to keep its line breaks.
            string[] lines = {
                "<ticket>",
                string.Format("<summary><![CDATA[{0}]]></summary>", summary),
                string.Format("<priority>{0}</priority>", TICKET_PRIORITY),
                string.Format("<assignee-id>{0}</assignee-id>", assigneeId),
                string.Format("<description><![CDATA[<pre>{0}</pre>]]></description>", description),
                "</ticket>",
            };

            // ContentLength is later taken from this byte array, not from the string, because
            // non-ASCII characters take more than one UTF-8 byte.
            byte[] requestData = Encoding.UTF8.GetBytes(string.Join("\n", lines));


            if (!async)
            {
                showDialog(string.Empty, sendRequest(requestData));
            }
            else
            {
                // DoWork runs sendRequest off the calling thread, and RunWorkerCompleted passes
                // its string result to showDialog. BackgroundWorker raises that event on the
                // starting thread's synchronization context when one exists.
                BackgroundWorker bkg = new BackgroundWorker();


                bkg.DoWork += (sender, workEventArgs) =>
                {
                    workEventArgs.Result = sendRequest(requestData);
                };

                bkg.RunWorkerCompleted += (sender, workEventArgs) =>
                {
                    showDialog(string.Empty, (string)workEventArgs.Result);
                };

                bkg.RunWorkerAsync();
            }
        }

        string sendRequest(byte[] data)
        {
            // Every outcome, including exceptions, becomes a message string, so callers never
            // receive an exception from here.
            string returnMessage; try
            {
                WebRequest tRequest = WebRequest.Create(getTicketsUrl());
                tRequest.Headers.Add("Authorization", getAuthHeader());
                tRequest.Method = "POST";
                tRequest.ContentType = "application/xml";
                tRequest.ContentLength = data.Length;


                // The body must be fully written and the request stream closed before GetResponse
                // is called.
                using (Stream dataStream = tRequest.GetRequestStream())
                {
                    dataStream.Write(data, 0, data.Length);
                }

                using WebResponse tResponse = tRequest.GetResponse();

                // Success is judged only by a "Status" response header equal to "201". Any other
                // value, including a missing header, is reported as a request error. Error HTTP
                // statuses make GetResponse throw a WebException, which lands in the catch below.
                string tResponseStatus = tResponse.Headers["Status"];

                if (tResponseStatus == "201")
                {
                    returnMessage = "Ticket submitted successfully";
                }
                else
                {
                    returnMessage = "Request error: " + tResponseStatus;
                }


            }
            catch (Exception error)
            {
                returnMessage = "Error: " + error.Message;
            }


            return returnMessage;
        }

        string getSender()
        {
            return AppPlatform.instance.getDeviceName();
        }

        /// <summary>
        /// showDialog and showMessage differ only in the final flag passed to showDebugAlert.
        /// Results go through showDialog and progress goes through showMessage.
        /// </summary>
        void showDialog(string title, string message)
        {
            AppPlatform.instance.showDebugAlert(title, message, true);
        }

        void showMessage(string title, string message)
        {
            AppPlatform.instance.showDebugAlert(title, message, false);
        }

        string getTicketsUrl()
        {
            // For projectId 12 the URL is serviceUrl followed by "/projects/12/tickets".
            return string.Format("{0}/projects/{1}/tickets", serviceUrl, projectId);
        }

        string getAuthHeader()
        {
            // With username "u" and password "p", "u:p" encodes to "dTpw", giving "Basic dTpw".
            // ASCII encoding replaces any character outside ASCII with '?'.
            string authInfo = string.Format("{0}:{1}", username, password);
            string token64 = Convert.ToBase64String(Encoding.ASCII.GetBytes(authInfo));
            return string.Format("Basic {0}", token64);
        }
    }
}
