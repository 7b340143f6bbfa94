/*
 * Runs one RestSharp request as an asynchronous command. onExecute makes the blocking call on a
 * BackgroundWorker, then queues handleResponse through Stage.addEvent. handleResponse turns the
 * HTTP status and ResponseStatus into isSuccessful and errorMessage, calls complete(), and only
 * then dispatches successEvent or errorEvent, so listeners see a finished command. Listeners
 * attach through the events or through the chaining onSuccess and onError, and must do so before
 * the response is handled.
 */
using System;
using System.ComponentModel;
using ActionLib.Common.Commands;
using ActionLib.Common.Logging;
using ActionLib.Common.Utils;
using ActionLib.Display;
using RestSharp;

namespace Melrelix.Utils
{
    public class WebRequestCommand : AsyncCommandBase
    {
        /// <summary>
        /// Copied into each new command's _timeout at construction, so a later change affects only
        /// commands created afterwards.
        /// </summary>
        public static int defaultTimeout = 15000;
        private static readonly Logger _logger = Logger.create<WebRequestCommand>();
        private readonly RestRequest _request;
        private readonly RestClient _client;
        private string _errorMessage;
        /// <summary>
        /// Stays false unless handleResult runs, so a canceled or failed command reports false.
        /// </summary>
        private bool _isSuccessful;
        private int _timeout = defaultTimeout;
        private IRestResponse _response;

        public WebRequestCommand(string baseUrl, RestRequest request)
        {
            _request = request;
            _client = new RestClient(baseUrl);
        }

        public event Action<WebRequestCommand> successEvent;

        public event Action<WebRequestCommand> errorEvent;

        public bool isSuccessful
        {
            get
            {
                return this._isSuccessful;
            }
        }

        public string errorMessage
        {
            get
            {
                return this._errorMessage;
            }
        }

        public int timeout
        {
            get
            {
                return this._timeout;
            }
            set
            {
                this._timeout = value;
            }
        }

        public IRestResponse response
        {
            get
            {
                return this._response;
            }
        }

        protected override void onExecute()
        {
            WebRequestCommand._logger.debugFormat("request: {0}", this._request.Resource);
            BackgroundWorker backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += (sender, e) =>
            {
                // The timeout is read when the worker runs, not at construction, so a value set
                // before execution is used.
                this._client.Timeout = this._timeout;
                this._response = this._client.Execute(this._request);
                // handleResponse is queued through Stage.addEvent instead of being called on the
                // worker thread.
                Stage.addEvent(() => this.handleResponse());
            };
            backgroundWorker.RunWorkerAsync();
        }

        private void handleResponse()
        {
            // A canceled command neither completes nor dispatches any event.
            if (this.executionState == ExecutionState.CANCELED)
                return;
            int num = (int) this.response.StatusCode;
            WebRequestCommand._logger.debugFormat("response: {0}", this._request.Resource);
            // A status outside 2xx, including 0, completes the command with errorEvent.
            if (num < 200 || num > 299)
            {
                WebRequestCommand._logger.errorFormat("{0}: {1}", num, this.response.StatusDescription);
                // A 404 gets a fixed message; other statuses use the body, and handleError falls
                // back to response.ErrorMessage when Content is null.
                this.handleError(this.response, num == 404 ? "resource not found" : this.response.Content);
                this.complete();
                EventUtil.dispatch<WebRequestCommand>(this.errorEvent, this);
            }
            else
            {
                WebRequestCommand._logger.debugFormat("{0}: {1}", num, this.response.StatusDescription);
                // Only Completed counts as success; a 2xx with None, Error, TimedOut or Aborted
                // still ends with errorEvent.
                switch (this.response.ResponseStatus)
                {
                    case ResponseStatus.None:
                        this.handleError(this.response, "None");
                        break;
                    case ResponseStatus.Completed:
                        this.handleResult(this.response);
                        break;
                    case ResponseStatus.Error:
                        this.handleError(this.response, this.response.ErrorMessage);
                        break;
                    case ResponseStatus.TimedOut:
                        this.handleError(this.response, "TimedOut");
                        break;
                    case ResponseStatus.Aborted:
                        this.handleError(this.response, "Aborted");
                        break;
                    default:
                        // An unlisted ResponseStatus value throws before complete() is reached.
                        throw new ArgumentOutOfRangeException();
                }
                this.complete();
                if (this.isSuccessful)
                    EventUtil.dispatch<WebRequestCommand>(this.successEvent, this);
                else
                    EventUtil.dispatch<WebRequestCommand>(this.errorEvent, this);
            }
        }

        /// <summary>
        /// Returns this so handlers chain, as in new WebRequestCommand(url,
        /// request).onSuccess(a).onError(b).
        /// </summary>
        public WebRequestCommand onSuccess(Action<WebRequestCommand> action)
        {
            this.successEvent += action;
            return this;
        }

        public WebRequestCommand onError(Action<WebRequestCommand> action)
        {
            this.errorEvent += action;
            return this;
        }

        private void handleResult(IRestResponse response)
        {
            this._isSuccessful = true;
        }

        /// <summary>
        /// Protected so derived commands can mark failure; a null message falls back to
        /// response.ErrorMessage.
        /// </summary>
        protected void handleError(IRestResponse response, string message = null)
        {
            this._isSuccessful = false;
            this._errorMessage = message ?? response.ErrorMessage;
            WebRequestCommand._logger.errorFormat("{0}", this._errorMessage);
        }

        public object getUrl()
        {
            // Builds the full request URI from the client's base URL and the request without
            // sending it.
            return this._client.BuildUri(this._request).ToString();
        }
    }
}
