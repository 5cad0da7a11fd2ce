/*
 * Carries a license key for activation requests, serialized under the JSON name "key". An implicit
 * conversion lets a LicenseData be passed wherever an ActivationKey is expected.
 */
using TorvoTor.Licensing.DataTypes;
using TorvoTor.Logging.NLog.Tracer.Adapters;

namespace PerfectIt.Licensing
{
    public class ActivationKey
    {
        private static LoggerAdapter logger = LogManagerAdapter.GetLogger(typeof(ActivationKey));

        [Newtonsoft.Json.JsonProperty("key")]
        public string Key { get; set; }

        /// <summary>
        /// Copies only the Key from the license. A null license throws NullReferenceException on
        /// license.Key, which is traced and rethrown.
        /// </summary>
        public static implicit operator ActivationKey(LicenseData license)
        {
            logger.TraceEnter(license);
            var stopwatch = System.Diagnostics.Stopwatch.GetTimestamp();
            try
            {
                return new ActivationKey
                {
                    Key = license.Key
                };
            }
            catch (System.Exception e)
            {
                logger.TraceLeave(stopwatch, e);
                throw;
            }
            finally
            {
                logger.TraceLeave(stopwatch, null);
            }
        }
    }
}
