/*
 * Sends license operations as JSON POST requests and turns each reply into a ServerResponse.
 * Activate, Check and Refresh each build a payload from the key and machine id and hand it to Post
 * with their own endpoint path. Post resolves the base URL from the config, writes the JSON, reads
 * the body on success or on an HTTP error status, and then lets Parse overlay the fields found in
 * the reply. Failures that produce no HTTP reply return early and never reach Parse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;
using Glide.Core;
using Resources;

namespace Glide.Engine
{
    // JSON-over-HTTPS client for the license service.
    public static class LicenseApi
    {
        public const string DefaultServerUrl = "https://api.license-server.example";
        public const string ProductName = "glide";
        /// <summary>
        /// Used for both the connect/response timeout and the stream read/write timeout: 10 seconds
        /// each.
        /// </summary>
        private const int RequestTimeoutMs = 10000;

        /// <summary>
        /// The static constructor ORs TLS 1.2 into the process-wide protocol set, so protocols
        /// already enabled stay on. Any failure is swallowed, so the class still loads.
        /// </summary>
        static LicenseApi()
        {
            try
            {
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            }
            catch { }
        }

        /// <summary>
        /// The extra value is trimmed and added only when it is non-blank; otherwise its key is
        /// left out of the payload.
        /// </summary>
        public static ServerResponse Activate(AppConfig config, string licenseKey, string machineId, string extra)
        {
            Dictionary<string, object> payload = NewPayload(licenseKey, machineId);
            if (!string.IsNullOrWhiteSpace(extra)) payload[ResourceStrings.StringResource51()] = extra.Trim();
            return Post(config, ResourceStrings.StringResource52(), payload);
        }

        public static ServerResponse Check(AppConfig config, string licenseKey, string machineId)
        {
            Dictionary<string, object> payload = NewPayload(licenseKey, machineId);
            return Post(config, ResourceStrings.StringResource53(), payload);
        }

        /// <summary>
        /// Same payload shape as Activate, posted to a different path.
        /// </summary>
        public static ServerResponse Refresh(AppConfig config, string licenseKey, string machineId, string extra)
        {
            Dictionary<string, object> payload = NewPayload(licenseKey, machineId);
            if (!string.IsNullOrWhiteSpace(extra)) payload[ResourceStrings.StringResource51()] = extra.Trim();
            return Post(config, ResourceStrings.StringResource54(), payload);
        }

        /// <summary>
        /// Builds a new dictionary on each call, so callers can add keys without affecting later
        /// requests.
        /// </summary>
        private static Dictionary<string, object> NewPayload(string licenseKey, string machineId)
        {
            return new Dictionary<string, object>
            {
                { ResourceStrings.StringResource47(), licenseKey },
                { ResourceStrings.StringResource48(), machineId },
                { ResourceStrings.StringResource49(), ResourceStrings.StringResource50() }
            };
        }

        /// <summary>
        /// A null config or a blank LicenseServerUrl falls back to a resource string. A configured
        /// value is trimmed and has its trailing slashes removed, so "x//" becomes "x" before the
        /// path is appended.
        /// </summary>
        private static string ServerUrl(AppConfig config)
        {
            string url = config == null ? null : config.LicenseServerUrl;
            if (!string.IsNullOrWhiteSpace(url)) return url.Trim().TrimEnd('/');
            return ResourceStrings.StringResource55();
        }

        /// <summary>
        /// Always returns a response and never throws. GetSuccess is true only when the server
        /// replied with a success status and Parse found no error field.
        /// </summary>
        private static ServerResponse Post(AppConfig config, string path, Dictionary<string, object> payload)
        {
            ServerResponse response = new ServerResponse();
            string url = ServerUrl(config) + path;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = ResourceStrings.StringResource56();
                request.ContentType = ResourceStrings.StringResource57();
                request.Accept = ResourceStrings.StringResource57();
                request.Timeout = RequestTimeoutMs;
                request.ReadWriteTimeout = RequestTimeoutMs;
                // Disables keep-alive, so each request opens its own connection.
                request.KeepAlive = false;
                // If the assembly has no version, ?. yields null and the user agent is just the
                // prefix.
                request.UserAgent = ResourceStrings.StringResource58() + typeof(LicenseApi).Assembly.GetName().Version?.ToString();
                string json = new JavaScriptSerializer().Serialize(payload);
                byte[] bytes = Encoding.UTF8.GetBytes(json);
                // The length is the UTF-8 byte count, not the character count. It is set before
                // the request stream is opened.
                request.ContentLength = bytes.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
                // HttpWebRequest throws WebException for error status codes, so this block only
                // runs for success replies.
                using (HttpWebResponse httpResponse = (HttpWebResponse)request.GetResponse())
                using (StreamReader reader = new StreamReader(httpResponse.GetResponseStream(), Encoding.UTF8))
                {
                    response.SetBody(reader.ReadToEnd());
                    response.SetSuccess(true);
                }
            }
            catch (WebException ex)
            {
                // With no HTTP reply (DNS failure, timeout, refused connection), the result is a
                // network error carrying the exception message, returned without parsing.
                HttpWebResponse errorResponse = ex.Response as HttpWebResponse;
                if (errorResponse == null)
                {
                    response.SetSuccess(false);
                    response.SetNetworkError(true);
                    response.SetBody(ex.Message);
                    return response;
                }
                // The error body is still read so that the server's JSON error details can be
                // parsed. If reading fails, the body becomes null and Parse leaves the response
                // unchanged.
                using (errorResponse)
                {
                    try
                    {
                        using (StreamReader reader = new StreamReader(errorResponse.GetResponseStream(), Encoding.UTF8))
                        {
                            response.SetBody(reader.ReadToEnd());
                        }
                    }
                    catch
                    {
                        response.SetBody(null);
                    }
                }
                response.SetSuccess(false);
                response.SetNetworkError(false);
            }
            catch (Exception ex)
            {
                response.SetSuccess(false);
                response.SetNetworkError(true);
                response.SetBody(ex.Message);
                return response;
            }
            return Parse(response);
        }

        /// <summary>
        /// Returns the response unchanged when the body is blank, is not JSON, or is JSON but not
        /// an object (an array, say), so callers then see the raw text.
        /// </summary>
        private static ServerResponse Parse(ServerResponse response)
        {
            if (string.IsNullOrWhiteSpace(response.GetBody())) return response;

            Dictionary<string, object> json;
            try
            {
                json = new JavaScriptSerializer().DeserializeObject(response.GetBody()) as Dictionary<string, object>;
            }
            catch
            {
                return response;
            }
            if (json == null) return response;

            object value;
            // An error field wins: it forces success and valid to false, replaces the body with
            // its text, and skips every other field.
            if (json.TryGetValue(ResourceStrings.StringResource59(), out value) && value != null)
            {
                response.SetSuccess(false);
                response.SetValid(false);
                response.SetBody(value.ToString());
                return response;
            }
            // The body is replaced by this field's text, so the raw JSON is no longer available
            // afterwards.
            if (json.TryGetValue(ResourceStrings.StringResource60(), out value) && value != null)
                response.SetBody(value.ToString());
            // Only true JSON booleans count. The string "true" is ignored, and valid then stays
            // false.
            if (json.TryGetValue(ResourceStrings.StringResource61(), out value) && value is bool)
                response.SetValid((bool)value);
            if (json.TryGetValue(ResourceStrings.StringResource62(), out value) && value is bool)
                response.SetRestricted((bool)value);
            if (json.TryGetValue(ResourceStrings.StringResource63(), out value) && value != null)
                response.SetMessage(value.ToString());
            if (json.TryGetValue(ResourceStrings.StringResource64(), out value) && value != null)
                response.SetToken(value.ToString());
            int code;
            // Accepts 3 or "3" alike, since the value's string form is parsed. A non-numeric or
            // missing value leaves code at 0, and the same holds for level below.
            if (json.TryGetValue(ResourceStrings.StringResource65(), out value) && value != null && int.TryParse(value.ToString(), out code))
                response.SetCode(code);
            int level;
            if (json.TryGetValue(ResourceStrings.StringResource66(), out value) && value != null && int.TryParse(value.ToString(), out level))
                response.SetLevel(level);
            return response;
        }
    }
}
