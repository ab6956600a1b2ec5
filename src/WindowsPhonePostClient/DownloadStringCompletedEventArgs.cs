/*
 * Carries the outcome of a PostClient request. It holds either the decoded text with its raw bytes
 * or an Error, and the constructor used decides which is set while the others stay null.
 */
using System;

namespace WindowsPhonePostClient
{
    public class DownloadStringCompletedEventArgs : EventArgs
    {
        public string Result { get; private set; }
        public byte[] BinaryResult { get; private set; }
        public Exception Error { get; private set; }
        public DownloadStringCompletedEventArgs(string result, byte[] binaryResult)
        {
            this.Result = result;
            this.BinaryResult = binaryResult;
        }
        public DownloadStringCompletedEventArgs(Exception ex)
        {
            this.Error = ex;
        }
    }
}
