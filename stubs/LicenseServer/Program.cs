// Stand-in for the licensing web service that PerfectIt.Licensing.LicenseActivationService calls (its token
// endpoint AuthUrl + "/Token" and its activation endpoint LicensingApiUrl + "/users/{email}/licenses/activate").
// It listens on http://127.0.0.1:18650/ only and refuses every request: a token request gets 401 with an
// OAuth-style error, any other request 403 with {"Status":"REFUSED"}. It never grants anything.
//
// Usage: LicenseServer.exe [--seconds N]   (stops after N seconds, 3600 by default, or on Ctrl+C)
using System;
using System.Net;
using System.Text;
using System.Threading;

namespace LicenseServer
{
    internal static class Program
    {
        private const string Prefix = "http://127.0.0.1:18650/";

        private static int Main(string[] args)
        {
            var seconds = 3600;
            for (var i = 0; i < args.Length; i++)
            {
                if (args[i] == "--seconds" && i + 1 < args.Length && int.TryParse(args[i + 1], out var n) && n > 0)
                    seconds = n;
            }

            var listener = new HttpListener();
            listener.Prefixes.Add(Prefix);
            try
            {
                listener.Start();
            }
            catch (Exception e) when (e is HttpListenerException || e is System.Net.Sockets.SocketException)
            {
                // Mono reports a port another process already serves as a SocketException.
                Console.Error.WriteLine("LicenseServer: cannot listen on " + Prefix + ": " + e.Message);
                return 1;
            }

            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            new Thread(() => Serve(listener)) { IsBackground = true }.Start();
            Console.WriteLine("LicenseServer: refusing every request on " + Prefix + " for " + seconds + " s");

            stop.WaitOne(TimeSpan.FromSeconds(seconds));
            listener.Close();
            Console.WriteLine("LicenseServer: stopped");
            return 0;
        }

        private static void Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Refuse(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("LicenseServer: " + e.Message);
                }
            }
        }

        private static void Refuse(HttpListenerContext context)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath.TrimEnd('/');
            var isToken = path.EndsWith("/Token", StringComparison.OrdinalIgnoreCase);
            var status = isToken ? 401 : 403;
            var body = isToken
                ? "{\"error\":\"invalid_client\",\"error_description\":\"This licence server grants no tokens.\"}"
                : "{\"Status\":\"REFUSED\",\"Message\":\"This licence server activates nothing.\"}";
            Console.WriteLine("LicenseServer: " + request.HttpMethod + " " + request.Url.AbsolutePath + " -> " + status);

            var bytes = Encoding.UTF8.GetBytes(body);
            var response = context.Response;
            response.StatusCode = status;
            response.ContentType = "application/json; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
    }
}
