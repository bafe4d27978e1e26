using System;
using System.Collections.Generic;
using System.Net;
using System.IO;

namespace DRAVEVIO.Robotics.Process.App
{
    /// <summary>
    /// http GET
    /// using HttpWebRequest
    /// </summary>
    public class RAHttpGet
    {
        private const string kUserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; SV1; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";

        /// <summary>
        /// Shared by all instances and threads, guarded by locking on itself; holds requests so
        /// CancelAll can abort them.
        /// </summary>
        private static List<HttpWebRequest> _requests = new List<HttpWebRequest>();

        public Action<bool, string> CallBack { get; set; }

        public void GetAsync(string url, Action<bool, string> callBack)
        {
            CallBack = callBack;
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            // Added to the pending list so CancelAll can abort it.
            lock (_requests) _requests.Add(request);
            request.BeginGetResponse(ReadCallback, request);
        }

        private void ReadCallback(IAsyncResult asynchronousResult)
        {
            bool success = false;
            string html = null;
            HttpWebRequest webRequest = (HttpWebRequest)asynchronousResult.AsyncState;

            lock (_requests) _requests.Remove(webRequest);

            try
            {
                HttpWebResponse response = (HttpWebResponse)webRequest.EndGetResponse(asynchronousResult);

                // reading
                using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                {
                    html = sr.ReadToEnd();
                    success = true;
                }
            }
            catch (Exception e)
            {
                RALogger.Error(e.Message);
            }

            // Runs on a thread-pool thread; the callback gets false and null on any error.
            if (this.CallBack != null) CallBack(success, html);
        }

        /// <summary>
        /// Gets the HTML string by the specified URL string.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <param name="timeout">The timeout in milliseconds. Null means system timeout.</param>
        /// <param name="isTimeout">if set to <c>true</c> [is timeout].</param>
        /// <returns>html string.</returns>
        public static string Get(string url, int? timeout, out bool isTimeout)
        {
            string html = null;
            isTimeout = false;
            HttpWebRequest request = null;

            try
            {
                RALogger.Debug("HTTP GET: {0}", url);

                // 建立一个新的WebRequest
                request = (HttpWebRequest)WebRequest.Create(url);

                // Use the system Proxy
                request.Proxy = WebRequest.GetSystemWebProxy();
                // Put in credentials, required to use a proxy in a corporate environment
                request.Proxy.Credentials = CredentialCache.DefaultCredentials;
                // Sets the Method property of the request to GET
                request.Method = "GET";
                // Sets the UserAgent
                request.UserAgent = kUserAgent;

                // Added before the request is sent so CancelAll can abort it while it waits, and
                // removed after completion.
                lock (_requests) _requests.Add(request);

                if (timeout != null)
                    request.Timeout = timeout.Value;

                // 发送请求，等待回应
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                // isTimeout is set from these status codes here, and in the catch below when a
                // timeout is thrown as an exception.
                if (response.StatusCode == HttpStatusCode.GatewayTimeout
                    || response.StatusCode == HttpStatusCode.RequestTimeout)
                    isTimeout = true;

                // 以StreamReader方式读取回应流
                using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                {
                    html = sr.ReadToEnd();
                }
            }
            catch (Exception exc)
            {
                // Every failure, including an abort by CancelAll, returns null instead of
                // throwing.
                RALogger.Debug(exc.ToString());
                WebException webExc = exc as WebException;
                if (webExc != null)
                {
                    HttpWebResponse errResponse = webExc.Response as HttpWebResponse;
                    if (webExc.Status == WebExceptionStatus.Timeout
                        || (errResponse != null && (errResponse.StatusCode == HttpStatusCode.GatewayTimeout
                            || errResponse.StatusCode == HttpStatusCode.RequestTimeout)))
                        isTimeout = true;
                }
            }
            finally
            {
                if (request != null)
                    lock (_requests) _requests.Remove(request);
            }

            return html;
        }

        /// <summary>
        /// Cancels all.
        /// </summary>
        public static void CancelAll()
        {
            HttpWebRequest[] pending;
            lock (_requests)
            {
                pending = _requests.ToArray();
                _requests.Clear();
            }
            foreach (HttpWebRequest request in pending)
            {
                request.Abort();
            }
        }
    }
}
