/*
 * Drives ActionClient against a StandInService on a free local port, whose address the constructor
 * stores in the PhoneUserServiceUri setting. Sending happens off the test thread, so tests poll
 * with TestState.WaitFor or sleep before checking the in-memory log and the actions the service
 * received.
 */
using System;
using System.Linq;
using System.Threading;
using Framework.Wp7;
using PhoneUserService;
using PhoneUserServiceClient;
using Xunit;

namespace Tests
{
    public class PhoneUserServiceClientTests : IDisposable
    {
        private readonly StandInService m_Service = new StandInService("127.0.0.1", StandInService.FreePort());
        // ---
        public PhoneUserServiceClientTests()
        {
            TestState.Reset();
            // Loading after Reset means every test starts from an empty stored log.
            ActionLogPersister.LoadActionLog();
            AppSetting.Set("PhoneUserServiceUri", m_Service.Uri.ToString());
        }
        // ---
        public void Dispose()
        {
            m_Service.Dispose();
        }
        // ---
        [Fact]
        public void StartReport_SendsTheWholeLogAndEmptiesIt()
        {
            // StopApp only records an entry. StartApp then sends the whole log, in order, and
            // empties it.
            ActionClient.StopApp();
            Assert.Single(ActionLogPersister.ActionLog);
            ActionClient.StartApp();
            TestState.WaitFor(() => ActionLogPersister.ActionLog.Count == 0);
            Assert.Equal(new[] { "StopApp", "StartApp" }, m_Service.Actions.Select(a_Action => a_Action.Key));
        }
        // ---
        [Fact]
        public void UnreachableService_KeepsTheActionsAcrossSaveAndLoad()
        {
            // A free port where nothing listens makes the send fail.
            AppSetting.Set("PhoneUserServiceUri", "http://127.0.0.1:" + StandInService.FreePort() + "/");
            ActionClient.LogException(new InvalidOperationException("no microphone"));
            Thread.Sleep(300);
            ActionLogPersister.SaveActionLog();
            ActionLogPersister.LoadActionLog();
            ActionLogEntry l_Entry = Assert.Single(ActionLogPersister.ActionLog);
            Assert.Equal("Exception", l_Entry.Name);
            // After the failed send, the entry survives SaveActionLog and LoadActionLog, and its
            // text is the exception's deep log string with the stack trace.
            Assert.StartsWith(">>> no microphone ||| StackTrace: |||", l_Entry.Text);
        }
        // ---
        [Fact]
        public void NoAddress_KeepsTheActions()
        {
            // A second Reset drops the address the constructor set.
            TestState.Reset();
            ActionClient.StartApp();
            Thread.Sleep(100);
            Assert.Equal("StartApp", Assert.Single(ActionLogPersister.ActionLog).Name);
        }
        // ---
        [Fact]
        public void ReportsNotAllowed_RecordsAndSendsNothing()
        {
            // With AllowReports false, neither calls nor exceptions are recorded or sent.
            AppSetting.Set("AllowReports", false);
            ActionClient.DeviceInfo();
            ActionClient.StartApp();
            ActionClient.LogException(new Exception("x"));
            Thread.Sleep(300);
            Assert.Empty(ActionLogPersister.ActionLog);
            Assert.Empty(m_Service.Actions);
        }
    }
}
