// Stand-in for the phone's Silverlight Application and what hangs on it (System.Windows):
// the current application, its unhandled exceptions, root visual, host settings, lifetime
// objects and termination, and MessageBox, whose screen here is the console.
using System.Collections;
using System.Collections.Generic;

namespace System.Windows
{
    public class Application
    {
        public static Application Current { get; private set; }
        public UIElement RootVisual { get; set; }
        public Interop.SilverlightHost Host { get; } = new Interop.SilverlightHost();
        public IList ApplicationLifetimeObjects { get; } = new List<object>();
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;
        public event EventHandler Exit;
        // ---
        public Application()
        {
            Current = this;
        }
        // ---
        public void Terminate()
        {
            // Only raises Exit and returns, so the caller carries on, where the phone's Terminate
            // ends the app.
            if (Exit != null) Exit(this, EventArgs.Empty);
        }
        // ---
        internal bool RaiseUnhandledException(Exception a_Exception)
        {
            ApplicationUnhandledExceptionEventArgs l_Args = new ApplicationUnhandledExceptionEventArgs(a_Exception);
            if (UnhandledException != null) UnhandledException(this, l_Args);
            return l_Args.Handled;
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public Exception ExceptionObject { get; private set; }
        public bool Handled { get; set; }
        // ---
        public ApplicationUnhandledExceptionEventArgs(Exception a_Exception)
        {
            ExceptionObject = a_Exception;
        }
    }

    public interface IApplicationService
    {
        void StartService(ApplicationServiceContext context);
        void StopService();
    }

    public class ApplicationServiceContext
    {
    }

    public static class MessageBox
    {
        public static void Show(string a_MessageBoxText)
        {
            // Writes the text and returns at once with no result, where the phone's
            // MessageBox.Show waits for the user and returns a MessageBoxResult.
            Console.WriteLine("[MessageBox] " + a_MessageBoxText);
        }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }
}
