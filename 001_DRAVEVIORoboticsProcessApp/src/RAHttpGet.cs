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
        /// Shared by all instances and threads without locking; holds requests so CancelAll can
        /// abort them.
        /// </summary>
        private static List<HttpWebRequest> _requests = new List<HttpWebRequest>();

        public Action<bool, string> CallBack { get; set; }

        public void GetAsync(string url, Action<bool, string> callBack)
        {
            CallBack = callBack;
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            // This request is never added to the pending list, so CancelAll does not abort it.
            request.BeginGetResponse(ReadCallback, request);
        }

        private void ReadCallback(IAsyncResult asynchronousResult)
        {
            bool success = false;
            string html = null;
            HttpWebRequest webRequest = (HttpWebRequest)asynchronousResult.AsyncState;

            _requests.Remove(webRequest);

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

            try
            {
                RALogger.Debug("HTTP GET: {0}", url);

                // 建立一个新的WebRequest
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);

                // Use the system Proxy
                request.Proxy = WebRequest.GetSystemWebProxy();
                // Put in credentials, required to use a proxy in a corporate environment
                request.Proxy.Credentials = CredentialCache.DefaultCredentials;
                // Sets the Method property of the request to GET
                request.Method = "GET";
                // Sets the UserAgent
                request.UserAgent = kUserAgent;

                // Added before the request is sent so CancelAll can abort it while it waits, but
                // it is never removed after completion.
                _requests.Add(request);

                if (timeout != null)
                    request.Timeout = timeout.Value;

                // 发送请求，等待回应
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                // isTimeout is set only from these status codes; a timeout thrown as an exception
                // leaves it false and html null.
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
            }

            return html;
        }

        /// <summary>
        /// Cancels all.
        /// </summary>
        public static void CancelAll()
        {
            foreach (HttpWebRequest request in _requests)
            {
                request.Abort();
            }
            _requests.Clear();
        }
    }
}
