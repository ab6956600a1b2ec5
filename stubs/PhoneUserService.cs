// Small working replacement for the phone user service, the server that receives the app's
// anonymous reports. It listens in-process (HttpListener) on the loopback address and port that
// its caller gives. Each POST body is a zip whose first entry is the JSON action log: every action
// received is written to the console and kept for the run, and the reply (200) is how many were
// taken. A body that is no zipped JSON log gets 400.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace PhoneUserService
{
    public class StandInService : IDisposable
    {
        private readonly HttpListener m_Listener = new HttpListener();
        public Uri Uri { get; private set; }
        // Name and text of each action received, in order.
        public ConcurrentQueue<KeyValuePair<string, string>> Actions { get; } = new ConcurrentQueue<KeyValuePair<string, string>>();
        // ---
        public StandInService(string a_Address, int a_Port)
        {
            Uri = new Uri("http://" + a_Address + ":" + a_Port + "/");
            m_Listener.Prefixes.Add(Uri.ToString());
            m_Listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }
        // ---
        // A port on the loopback address that nothing listens on now.
        public static int FreePort()
        {
            TcpListener l_TcpListener = new TcpListener(IPAddress.Loopback, 0);
            l_TcpListener.Start();
            int l_Port = ((IPEndPoint)l_TcpListener.LocalEndpoint).Port;
            l_TcpListener.Stop();
            return l_Port;
        }
        // ---
        private void Serve()
        {
            while (true)
            {
                HttpListenerContext l_Context;
                try
                {
                    l_Context = m_Listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string l_Reply;
                try
                {
                    List<KeyValuePair<string, string>> l_Actions = ReadActionLog(l_Context.Request.InputStream);
                    foreach (KeyValuePair<string, string> l_Action in l_Actions)
                    {
                        Console.WriteLine("[phone user service] " + l_Action.Key + ": " + l_Action.Value);
                        Actions.Enqueue(l_Action);
                    }
                    l_Reply = l_Actions.Count.ToString();
                }
                catch (Exception l_Exception)
                {
                    l_Context.Response.StatusCode = 400;
                    l_Reply = l_Exception.Message;
                }
                byte[] l_Bytes = Encoding.UTF8.GetBytes(l_Reply);
                l_Context.Response.OutputStream.Write(l_Bytes, 0, l_Bytes.Length);
                l_Context.Response.Close();
            }
        }
        // ---
        private static List<KeyValuePair<string, string>> ReadActionLog(Stream a_Body)
        {
            List<KeyValuePair<string, string>> l_Actions = new List<KeyValuePair<string, string>>();
            using (ZipArchive l_Zip = new ZipArchive(a_Body, ZipArchiveMode.Read))
            using (Stream l_Entry = l_Zip.Entries[0].Open())
            using (JsonDocument l_Log = JsonDocument.Parse(l_Entry))
            {
                foreach (JsonElement l_Action in l_Log.RootElement.EnumerateArray())
                    l_Actions.Add(new KeyValuePair<string, string>(l_Action.GetProperty("Name").GetString(), l_Action.GetProperty("Text").GetString()));
            }
            return l_Actions;
        }
        // ---
        public void Dispose()
        {
            m_Listener.Close();
        }
    }
}
