/*
 * Checks PostClient's form and binary posts against an HttpListener on a free local port that
 * serves exactly one request per test. The listener records the request's content type and body
 * and replies with the body length. The Post helper starts the asynchronous download and blocks
 * until DownloadStringCompleted fires. Each test then compares what was sent with the Result and
 * BinaryResult it got back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using HttpListener = System.Net.HttpListener;
using HttpListenerContext = System.Net.HttpListenerContext;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PhoneUserService;
using WindowsPhonePostClient;
using Xunit;

namespace Tests
{
    public class PostClientTests : IDisposable
    {
        private readonly HttpListener m_Listener = new HttpListener();
        private readonly Uri m_Uri = new Uri("http://127.0.0.1:" + StandInService.FreePort() + "/");
        /// <summary>
        /// Set by the listener task before it replies, so both are filled by the time the
        /// completion event fires.
        /// </summary>
        private string m_ContentType;
        private byte[] m_Body;
        // ---
        // A listener that takes one request and answers "got N bytes".
        public PostClientTests()
        {
            m_Listener.Prefixes.Add(m_Uri.ToString());
            m_Listener.Start();
            // Runs on a pool thread so the constructor can return, while GetContext blocks until
            // the test's one request arrives.
            Task.Run(() =>
            {
                HttpListenerContext l_Context = m_Listener.GetContext();
                m_ContentType = l_Context.Request.ContentType;
                MemoryStream l_Body = new MemoryStream();
                l_Context.Request.InputStream.CopyTo(l_Body);
                m_Body = l_Body.ToArray();
                byte[] l_Reply = Encoding.UTF8.GetBytes("got " + m_Body.Length + " bytes");
                l_Context.Response.OutputStream.Write(l_Reply, 0, l_Reply.Length);
                l_Context.Response.Close();
            });
        }
        // ---
        public void Dispose()
        {
            m_Listener.Close();
        }
        // ---
        private static DownloadStringCompletedEventArgs Post(PostClient a_PostClient, Uri a_Uri)
        {
            DownloadStringCompletedEventArgs l_Completed = null;
            ManualResetEventSlim l_Done = new ManualResetEventSlim();
            // The handler is attached before the download starts, so a fast completion is not
            // missed. The Wait fails the test after 5 s.
            a_PostClient.DownloadStringCompleted += (a_Sender, a_Args) =>
            {
                l_Completed = a_Args;
                l_Done.Set();
            };
            a_PostClient.DownloadStringAsync(a_Uri);
            Assert.True(l_Done.Wait(5000));
            return l_Completed;
        }
        // ---
        [Fact]
        public void FormPost_SendsTheParametersAndReportsTheReply()
        {
            PostClient l_PostClient = new PostClient(new Dictionary<string, object> { { "name", "intro" }, { "length", 30 }, { "by", "A&B=C D" } });
            DownloadStringCompletedEventArgs l_Completed = Post(l_PostClient, m_Uri);
            Assert.Null(l_Completed.Error);
            Assert.Equal("application/x-www-form-urlencoded", m_ContentType);
            // Each pair is written as key=value& with the value URL-encoded and the trailing &
            // kept. That gives 11 + 10 + 15 bytes, the 36 the reply reports.
            Assert.Equal("name=intro&length=30&by=A%26B%3DC+D&", Encoding.UTF8.GetString(m_Body));
            Assert.Equal("got 36 bytes", l_Completed.Result);
            Assert.Equal("got 36 bytes", Encoding.UTF8.GetString(l_Completed.BinaryResult));
        }
        // ---
        [Fact]
        public void BinaryPost_SendsTheBlocksInOrderAndNotTheForm()
        {
            PostClient l_PostClient = new PostClient("name=intro");
            l_PostClient.BinaryData = new byte[] { 1, 2 };
            // A second BinaryData assignment adds a block rather than replacing the first, and the
            // form string passed to the constructor is not sent.
            l_PostClient.BinaryData = new byte[] { 3 };
            DownloadStringCompletedEventArgs l_Completed = Post(l_PostClient, m_Uri);
            Assert.Equal("application/octet-stream", m_ContentType);
            Assert.Equal(new byte[] { 1, 2, 3 }, m_Body);
            Assert.Equal("got 3 bytes", l_Completed.Result);
        }
        // ---
        [Fact]
        public void PostWhereNothingListens_ReportsError()
        {
            Uri l_Nowhere = new Uri("http://127.0.0.1:" + StandInService.FreePort() + "/");
            DownloadStringCompletedEventArgs l_Completed = Post(new PostClient(new List<string> { "a=b" }), l_Nowhere);
            // When the connection fails, Error is set and both results are null.
            Assert.NotNull(l_Completed.Error);
            Assert.Null(l_Completed.Result);
            Assert.Null(l_Completed.BinaryResult);
        }
    }
}
