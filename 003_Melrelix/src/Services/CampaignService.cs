/*
 * Sends a one-time bonus request to the campaign server with the device uid and app bundle id. It
 * then records a successful reply under DATA_ID so that later startups skip the request. The
 * persisted record is the only state: while it is missing, each initialize call sends the request
 * again.
 */
using System;

using ActionLib.Common.Logging;
using ActionLib.Platforms;

using Melrelix.Abstracts;
using Melrelix.Utils;
using AppContext = Melrelix.Abstracts.AppContext;

namespace Melrelix.Services
{
    public class CampaignService : AppContext
    {
        private static readonly Logger _logger = Logger.create<CampaignService>();
        public const string SERVER_URL = "http://campaign.example";
        public const string DATA_ID = "Melrelix.Services.CampaignService";

        public CampaignService() : base()
        {
            
        }

        public void initialize()
        {
            // The presence of any data under DATA_ID counts as "already done". The stored content
            // is never read back.
            if(!PersistenceProvider.instance.dataExists(DATA_ID))
            {
                sendRequest();
            }
        }

        private void sendRequest()
        {
            RestSharp.RestRequest request = new RestSharp.RestRequest("google_play_ads/add_bonus", RestSharp.Method.GET);
            request.AddParameter("uid", AppPlatform.instance.deviceUid);
            request.AddParameter("game_id", app.gameConfig.appBundleId);

            WebRequestCommand command = new WebRequestCommand(SERVER_URL, request);
            _logger.info("Sending request");
            _logger.info(command.getUrl());
            // Registers a handler only for success. Anything else produces no callback here and
            // nothing is persisted.
            command.onSuccess(onResponse).execute();
        }

        private void onResponse(WebRequestCommand command)
        {
            // A null response body is treated as empty, which falls into the error branch below.
            string responseText = command.response.Content ?? string.Empty;

            // Strips double and single quotes and lowercases the text, so replies such as "\"OK\""
            // or "'ok'" both become "ok".
            string valueToParse = responseText.Replace("\"", string.Empty).Replace("'", string.Empty).ToLower();

            if (valueToParse == "ok")
            {
                // Stores the raw reply text, not the normalised one.
                PersistenceProvider.instance.writeData(DATA_ID, responseText);
                _logger.info(command.response.Content);
            }
            else
            {
                _logger.error(command.response.Content);
            }

        }
    }
}
