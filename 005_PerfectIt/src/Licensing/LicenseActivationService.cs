/*
 * Activates a license over HTTP against endpoints taken from application settings. On the first
 * activation it logs in with client credentials to get a bearer token and caches it on the
 * instance for later calls. ActivateLicense posts the key as JSON to a per-user activate route and
 * returns true only for a "SUCCESS" status. Every failure inside the request, including login, is
 * logged through the injected logger and turns into false rather than an exception.
 */
using TorvoTor.Licensing.Core;
using TorvoTor.Licensing.DataTypes;
using TorvoTor.Logging;
using TorvoTor.Logging.NLog.Tracer.Adapters;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Text;

namespace PerfectIt.Licensing
{
    public class LicenseActivationService : ILicenseActivationService
    {
        private ILoggerService logger;
        private static LoggerAdapter staticLogger = LogManagerAdapter.GetLogger(typeof(LicenseActivationService));

        /// <summary>
        /// Set by the first successful Login and reused for the lifetime of the instance; nothing
        /// shown clears it or checks ExpiresIn.
        /// </summary>
        private string bearerToken;

        /// <summary>
        ///  url to get the token for processing protected URLs.
        /// </summary>
        private readonly string authUrl;

        /// <summary>
        /// the base url of the protected endpoints.
        /// </summary>
        private readonly string baseUrl;
        /// <summary>
        /// the client ID used to request the token.
        /// </summary>
        private static readonly string ClientId = "YOUR_CLIENT_ID";

        /// <summary>
        /// The two URLs are read from settings before the try block, so a settings failure is not
        /// traced here. A null logger throws ArgumentNullException.
        /// </summary>
        public LicenseActivationService(ILoggerService logger)
        {
            staticLogger.TraceEnter(logger);
            var stopwatch = System.Diagnostics.Stopwatch.GetTimestamp();
            authUrl = PerfectIt.Properties.Settings.Default.AuthUrl;
            baseUrl = PerfectIt.Properties.Settings.Default.LicensingApiUrl;
            try
            {
                this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
            }
            catch (Exception e)
            {
                staticLogger.TraceLeave(stopwatch, e);
                throw;
            }
            finally
            {
                staticLogger.TraceLeave(stopwatch, null);
            }
        }

        /// <summary>
        /// Logs in lazily. If Login throws, the field stays null, so the next call tries again.
        /// </summary>
        private string GetBearerToken()
        {
            return bearerToken ?? (bearerToken = Login());
        }

        private string Login()
        {
            // Sets TLS 1.2 on the process-wide ServicePointManager before the request is made.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            using (var client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                client.Headers.Clear();
                client.Headers.Add("Content-Type", "application/json");

                // The body is a JSON object with client_id and grant_type set to
                // client_credentials, and it is posted to the auth URL's /Token path.
                var body = "{\"client_id\": \"" + ClientId + "\",\"grant_type\": \"client_credentials\"}";
                var result = client.UploadString(authUrl + "/Token", body);

                var authData = JsonConvert.DeserializeObject<AuthData>(result);

                // Returns null if the reply has no access_token, and that null is then cached as
                // if it were a token.
                return authData.AccessToken;
            }
        }

        public bool ActivateLicense(string memberEmail, ActivationKey activationKey)
        {
            staticLogger.TraceEnter(memberEmail, activationKey);
            var stopwatch = System.Diagnostics.Stopwatch.GetTimestamp();
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                // This inner catch turns any login, network or parsing failure into a false
                // result. The outer catch therefore only traces failures outside it.
                try
                {
                    using (var client = new WebClient())
                    {
                        client.Encoding = Encoding.UTF8;
                        client.Headers.Clear();
                        client.Headers.Add("Content-Type", "application/json");
                        client.Headers.Add("authorization", "Bearer " + GetBearerToken());
                        var data = JsonConvert.SerializeObject(activationKey);
                        // The email is inserted into the path as given, between /users/ and
                        // /licenses/activate.
                        var result = client.UploadString(baseUrl + "/users/" + memberEmail + "/licenses/activate", data);
                        var response = JsonConvert.DeserializeObject<ActivationResponse>(result);
                        // The comparison is exact and case-sensitive, so "success" gives false. A
                        // null response object throws, and the inner catch turns that into false.
                        return response.Status == "SUCCESS";
                    }
                }
                catch (Exception e)
                {
                    // Logs through the injected logger, not the static trace logger.
                    logger.LogError(e);
                    return false;
                }
            }
            catch (Exception e)
            {
                staticLogger.TraceLeave(stopwatch, e);
                throw;
            }
            finally
            {
                staticLogger.TraceLeave(stopwatch, null);
            }
        }
    }
}
