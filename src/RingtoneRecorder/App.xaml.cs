/*
 * Wires the phone application lifecycle to action logging. It builds one PhoneApplicationFrame and
 * makes it the root visual after its first navigation. On launch and activation, the action log is
 * loaded before ActionClient reports a start, and a GameTimer pumps the XNA FrameworkDispatcher
 * about 30 times a second. On deactivation and closing, the stop is reported and then the log is
 * saved. Unhandled exceptions are logged and marked handled, and a message is then queued for a
 * MainPage to show before the app quits.
 */
using System;
using System.Diagnostics;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using PhoneUserServiceClient;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework;


namespace RingtoneRecorder
{
    public partial class App : Application
    {
        /// <summary>
        /// Replaced on each launch or activation. Its Update handler is what keeps XNA serviced.
        /// </summary>
        private GameTimer _xnaTimer;

        public PhoneApplicationFrame RootFrame { get; private set; }
        
        public App()
        {
            UnhandledException += Application_UnhandledException;

            InitializeComponent();

            InitializePhoneApplication();

            if (Debugger.IsAttached)
            {
                Application.Current.Host.Settings.EnableFrameRateCounter = true;
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
        }

        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            ActionLogPersister.LoadActionLog();
            
            // FirstStart has no value only until the first launch stores it, so device info is
            // sent once and later launches report a start instead.
            if (!AppSettings.FirstStart.HasValue)
            {
                AppSettings.FirstStart = DateTime.Now;
                ActionClient.DeviceInfo();
            }
            else
            {
                ActionClient.StartApp();
            }

            ActivateGameTimer();
        }


        private void ActivateGameTimer()
        {
            // A timer left from before (the app was dormant, not tombstoned) is stopped first.
            if (_xnaTimer != null) _xnaTimer.Stop();
            _xnaTimer = new GameTimer();
            // 33 ms gives roughly 30 updates a second. FrameworkDispatcher.Update must be called
            // regularly for XNA classes to work outside a game loop.
            _xnaTimer.UpdateInterval = TimeSpan.FromMilliseconds(33);
            _xnaTimer.Update += new System.EventHandler<GameTimerEventArgs>(XnaTimerUpdate);
            _xnaTimer.Start();
        }

        void XnaTimerUpdate(object sender, GameTimerEventArgs e)
        {
            FrameworkDispatcher.Update();
        }


        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            ActionLogPersister.LoadActionLog();
            // Activation is not a first start, so only a start is reported, never device info.
            ActionClient.StartApp();
            ActivateGameTimer();
        }

        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
            ActionClient.StopApp();
            ActionLogPersister.SaveActionLog();
        }

        private void Application_Closing(object sender, ClosingEventArgs e)
        {
            ActionClient.StopApp();
            ActionLogPersister.SaveActionLog();
        }

        // Code to execute if a navigation fails
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }

        // Code to execute on Unhandled Exceptions
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            ActionClient.LogException(e.ExceptionObject);
           
            // Marking the exception handled keeps the runtime from ending the app at once, so the
            // message can still be shown. Quitting is left to MainPage through QuitAfterMessage.
            e.Handled = true;

            // Queued on the UI dispatcher, so the page work runs after this handler has returned.
            Deployment.Current.Dispatcher.BeginInvoke(ShowExceptionMessage);

            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }

        private void ShowExceptionMessage()
        {
            // Where another page, or none yet, is shown, a MainPage that is not shown carries the
            // message.
            MainPage mainPage = RootFrame.Content as MainPage ?? new MainPage();
            mainPage.QuitAfterMessage = true;
            mainPage.ShowMessage("出现一个严重的错误并且应用程序即将退出." +
                "对此造成的不便之处我们深表抱歉. 如果你已在软件设置里启用允许匿名报告,我们将为你生成一个错误报告.");
        }


        #region Main Application Building

        private bool phoneApplicationInitialized = false;

        private void InitializePhoneApplication()
        {
            // Without this guard, a second call would build another frame and attach the handlers
            // again.
            if (phoneApplicationInitialized)
            {
                return;
            }

            RootFrame = new PhoneApplicationFrame();
            RootFrame.Navigated += CompleteInitializePhoneApplication;
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;
           
            phoneApplicationInitialized = true;
        }

        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // RootVisual is set only after the first navigation, so the splash screen stays until
            // a page exists. The handler then detaches itself so this runs only once.
            if (RootVisual != RootFrame)
            {
                RootVisual = RootFrame;
            }
            
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        #endregion
    }
}
