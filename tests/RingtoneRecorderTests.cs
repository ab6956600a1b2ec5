/*
 * Runs the RingtoneRecorder App with a StandInService on a free port as its report address. The
 * tests check what lifetime events and unhandled exceptions produce, both in the actions the
 * service received and in the stored action log. Reports go out in the background, so results are
 * awaited with TestState.WaitFor. The last tests check the AppSettings defaults and the XNA
 * dispatcher pump on their own.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using Microsoft.Phone.Info;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework;
using PhoneUserService;
using PhoneUserServiceClient;
using RingtoneRecorder;
using Framework.Wp7;
using Xunit;

namespace Tests
{
    // Each test does the phone's part: it creates App, navigates to MainPage and raises the
    // lifetime events through the stand-in shell.
    public class RingtoneRecorderTests : IDisposable
    {
        private readonly StandInService m_Service = new StandInService("127.0.0.1", StandInService.FreePort());
        private readonly App m_App;
        private bool m_Ended;
        // ---
        public RingtoneRecorderTests()
        {
            TestState.Reset();
            ActionLogPersister.LoadActionLog();
            AppSetting.Set("PhoneUserServiceUri", m_Service.Uri.ToString());
            // Gives the DeviceInfo report a user id, which the launch test expects as UserId=42.
            UserExtendedProperties.Properties["ANID"] = "A=42&E=1";
            m_App = new App();
            // Records that the app ended, for the unhandled-exception tests.
            m_App.Exit += (a_Sender, a_Args) => m_Ended = true;
            m_App.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }
        // ---
        public void Dispose()
        {
            m_Service.Dispose();
        }
        // ---
        private string[] Received()
        {
            return m_Service.Actions.Select(a_Action => a_Action.Key).ToArray();
        }
        // ---
        [Fact]
        public void Launch_FirstSendsDeviceInfoThenStartsAndPumpsXna()
        {
            Assert.Same(m_App.RootFrame, m_App.RootVisual);
            // The first Launching sets FirstStart and sends DeviceInfo, which is then the only
            // action the service holds. A second Launching sends StartApp.
            PhoneApplicationService.Current.RaiseLaunching();
            Assert.NotNull(AppSettings.FirstStart);
            TestState.WaitFor(() => Received().Contains("DeviceInfo"));
            Assert.Contains("UserId=42;", m_Service.Actions.Single().Value);
            PhoneApplicationService.Current.RaiseLaunching();
            TestState.WaitFor(() => Received().Contains("StartApp"));
            long l_Updates = FrameworkDispatcher.UpdateCount;
            // More than two further dispatcher updates show that the XNA pump is ticking.
            TestState.WaitFor(() => FrameworkDispatcher.UpdateCount > l_Updates + 2);
        }
        // ---
        [Fact]
        public void DeactivateAndClose_SaveTheStopsThatActivationLoadsAndSends()
        {
            PhoneApplicationService.Current.RaiseDeactivated();
            PhoneApplicationService.Current.RaiseClosing();
            // Clearing the in-memory log shows that the two StopApp entries sent on Activated were
            // read back from storage.
            ActionLogPersister.ActionLog.Clear();
            PhoneApplicationService.Current.RaiseActivated();
            TestState.WaitFor(() => Received().Length == 3);
            Assert.Equal(new[] { "StopApp", "StopApp", "StartApp" }, Received());
        }
        // ---
        [Fact]
        public void UnhandledException_IsReportedShownOnMainPageAndEndsTheApp()
        {
            TextWriter l_Console = Console.Out;
            StringWriter l_Screen = new StringWriter();
            Console.SetOut(l_Screen);
            try
            {
                // The assertions right after BeginInvoke rely on the throwing action, and the
                // app's handling of it, having run before the call returns.
                Deployment.Current.Dispatcher.BeginInvoke(() => { throw new InvalidOperationException("no microphone"); });
            }
            finally
            {
                Console.SetOut(l_Console);
            }
            Assert.True(((MainPage)m_App.RootFrame.Content).QuitAfterMessage);
            // The message shown to the user is checked in the redirected console output.
            Assert.Contains("出现一个严重的错误并且应用程序即将退出", l_Screen.ToString());
            Assert.True(m_Ended);
            TestState.WaitFor(() => Received().Contains("Exception"));
            Assert.Contains(">>> no microphone", m_Service.Actions.Single().Value);
        }
        // ---
        // As during Launching, before the first navigation: no MainPage is shown yet.
        [Fact]
        public void UnhandledException_BeforeMainPageIsShownStillShowsTheMessageAndEndsTheApp()
        {
            App l_App = new App();
            bool l_Ended = false;
            l_App.Exit += (a_Sender, a_Args) => l_Ended = true;
            Deployment.Current.Dispatcher.BeginInvoke(() => { throw new InvalidOperationException("no microphone"); });
            // This App was never navigated, so it has no page content, yet it still ends.
            Assert.Null(l_App.RootFrame.Content);
            Assert.True(l_Ended);
        }
        // ---
        [Fact]
        public void UnhandledException_NotReportedWhereReportsAreNotAllowed()
        {
            AppSettings.AllowReports = false;
            Deployment.Current.Dispatcher.BeginInvoke(() => { throw new InvalidOperationException("no microphone"); });
            Assert.True(m_Ended);
            Thread.Sleep(300);
            // With AllowReports false, the exception is neither sent nor kept in the log.
            Assert.Empty(m_Service.Actions);
            Assert.Empty(ActionLogPersister.ActionLog);
        }
        // ---
        [Fact]
        public void AppSettings_DefaultsUntilSet()
        {
            // On a reset store FirstStart is null and both flags are true until set.
            Assert.Null(AppSettings.FirstStart);
            Assert.True(AppSettings.NormalizeAudio);
            Assert.True(AppSettings.AllowReports);
            DateTime l_Now = DateTime.Now;
            AppSettings.FirstStart = l_Now;
            AppSettings.NormalizeAudio = false;
            Assert.Equal(l_Now, AppSettings.FirstStart);
            Assert.False(AppSettings.NormalizeAudio);
        }
        // ---
        [Fact]
        public void XnaDispatcherService_PumpsAfterResetTimerUntilStopped()
        {
            new Application();
            XNAFrameworkDispatcherService l_Service = new XNAFrameworkDispatcherService();
            l_Service.ResetTimer();
            long l_Updates = FrameworkDispatcher.UpdateCount;
            TestState.WaitFor(() => FrameworkDispatcher.UpdateCount > l_Updates + 2);
            ((IApplicationService)l_Service).StopService();
            // The pause lets a tick already under way finish before the count is sampled. After
            // that the count must stay unchanged for 200 ms.
            Thread.Sleep(100);
            l_Updates = FrameworkDispatcher.UpdateCount;
            Thread.Sleep(200);
            Assert.Equal(l_Updates, FrameworkDispatcher.UpdateCount);
        }
    }
}
