/*
 * Maps the token endpoint's JSON reply onto properties through the names access_token, expires_in
 * and token_type. The login code reads only the access token.
 */
using TorvoTor.Logging.NLog.Tracer.Adapters;

namespace PerfectIt.Licensing
{
    public class AuthData
    {
        private static LoggerAdapter logger = LogManagerAdapter.GetLogger(typeof(AuthData));

        [Newtonsoft.Json.JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [Newtonsoft.Json.JsonProperty("expires_in")]
        public int ExpiresIn { get; set; }

        [Newtonsoft.Json.JsonProperty("token_type")]
        public string TokenType { get; set; }
    }
}
