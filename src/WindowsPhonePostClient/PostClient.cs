/*
 * Sends an HTTP POST and reports the outcome through DownloadStringCompleted, raised on the UI
 * dispatcher. A constructor fills the form body, and BinaryData or BinaryDataList supply raw
 * payload chunks. DownloadStringAsync starts a callback chain: RequestReady writes the body, then
 * ResponseReady reads the whole response and decodes it. When any binary chunk is present it is
 * sent in place of the form text. Any exception caught along the chain becomes an event carrying
 * only an Error, and if no handler is attached at that moment the failure goes unreported.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Threading;

namespace WindowsPhonePostClient
{
    public class PostClient
    {
        private StringBuilder _postData = new StringBuilder();
        /// <summary>
        /// Chunks are written back to back in list order, with no separators.
        /// </summary>
        private List<Byte[]> _BinData = new List<Byte[]>();

        public PostClient() { }

        public PostClient(string parameters)
        {
            _postData.Append(parameters);
        }
        /// <summary>
        /// Entries are appended as given, each followed by '&amp;' and not encoded, so
        /// ["a=1","b=2"] becomes "a=1&amp;b=2&amp;".
        /// </summary>
        public PostClient(IList<string> parameters)
        {
            foreach (string par in parameters)
            {
                this._postData.Append(String.Format("{0}&", par));
            }
        }
        public PostClient(IDictionary<string, object> parameters)
        {
            foreach (var par in parameters)
            {
                // Builds key=value& pairs, leaving a trailing '&'. Keys and values are URL-encoded.
                this._postData.Append(String.Format("{0}={1}&", HttpUtility.UrlEncode(par.Key), HttpUtility.UrlEncode(Convert.ToString(par.Value))));
            }
        }
        public Byte[] BinaryData
        {
            // Each assignment appends another chunk rather than replacing earlier ones.
            set { this._BinData.Add(value); }
        }
        public List<Byte[]> BinaryDataList
        {
            // Replaces the whole chunk list. A null or empty list makes the request fall back to
            // the form body.
            set { this._BinData = value; }
        }
        

        public void DownloadStringAsync(Uri address)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(address);
                request.Method = "POST";
                // Buffering the response lets ResponseReady read stream.Length to size its result
                // array.
                request.AllowReadStreamBuffering = true;
                if (this._BinData != null && this._BinData.Count > 0)
                {
                    request.ContentType = "application/octet-stream";//it's required for sending binary data
                }
                else
                {
                    request.ContentType = "application/x-www-form-urlencoded";
                }
                // RequestReady runs later on a background thread with the request passed through
                // AsyncState.
                request.BeginGetRequestStream(new AsyncCallback(RequestReady), request);
            }
            catch
            {
                if (this.DownloadStringCompleted != null)
                {
                    // Handlers are invoked through the dispatcher so they can touch UI objects.
                    Deployment.Current.Dispatcher.BeginInvoke(delegate
                    {
                        this.DownloadStringCompleted(this, new DownloadStringCompletedEventArgs(new Exception("无法创建 HTTP 网页请求.")));
                    });
                }
            }
        }
        void RequestReady(IAsyncResult asyncResult)
        {
            HttpWebRequest webRequest = asyncResult.AsyncState as HttpWebRequest;
            try
            {
                // The request stream is disposed before BeginGetResponse, which completes the body
                // before the response is requested.
                using (Stream stream = webRequest.EndGetRequestStream(asyncResult))
                {
                    if (this._BinData != null && this._BinData.Count > 0)//if we're sending any binary data
                    {
                        foreach (byte[] data in this._BinData)
                            stream.Write(data, 0, data.Length);

                        stream.Flush();
                    }
                    else
                    {
                        using (StreamWriter writer = new StreamWriter(stream))
                        {
                            writer.Write(this._postData.ToString());
                            writer.Flush();
                        }
                    }
                }
                webRequest.BeginGetResponse(new AsyncCallback(ResponseReady), webRequest);
            }
            catch
            {
                if (this.DownloadStringCompleted != null)
                {
                    Deployment.Current.Dispatcher.BeginInvoke(delegate
                    {
                        this.DownloadStringCompleted(this, new DownloadStringCompletedEventArgs(new Exception("无法创建 HTTP 网页请求.")));
                    });
                }
            }
        }
        void ResponseReady(IAsyncResult asyncResult)
        {
            HttpWebRequest webRequest = asyncResult.AsyncState as HttpWebRequest;
            HttpWebResponse webResponse = null;
            try
            {
                webResponse = (HttpWebResponse)webRequest.EndGetResponse(asyncResult);
                string result=string.Empty;
                byte[] l_BinResult=null;
                using (Stream stream = webResponse.GetResponseStream())
                {
                    // The whole response is read into one array sized from the buffered length.
                    l_BinResult = new byte[stream.Length];
                    stream.Read(l_BinResult, 0, l_BinResult.Length);
                }
                // The body is decoded as UTF-8 whatever charset the response declares, and the raw
                // bytes are passed along for non-text replies.
                result = Encoding.UTF8.GetString(l_BinResult);

                if (this.DownloadStringCompleted != null)
                {
                    Deployment.Current.Dispatcher.BeginInvoke(delegate
                    {
                        this.DownloadStringCompleted(this, new DownloadStringCompletedEventArgs(result, l_BinResult));
                    });
                }

            }
            catch
            {
                if (this.DownloadStringCompleted != null)
                {
                    Deployment.Current.Dispatcher.BeginInvoke(delegate
                    {
                        this.DownloadStringCompleted(this, new DownloadStringCompletedEventArgs(new Exception("无法获取 HTTP 网页请求.")));
                    });
                }
            }
        }
        public delegate void DownloadStringCompletedHandler(object sender, DownloadStringCompletedEventArgs e);
        /// <summary>
        /// Subscribe before calling DownloadStringAsync, since each callback checks for a handler
        /// only when it is about to raise the event.
        /// </summary>
        public event DownloadStringCompletedHandler DownloadStringCompleted;
    }
}
