// Stand-in for the phone's shell and navigation (Microsoft.Phone.Controls, Microsoft.Phone.Shell,
// System.Windows.Navigation). The phone raises the lifetime events on its UI thread: here the
// starting program calls RaiseLaunching, RaiseDeactivated, RaiseActivated and RaiseClosing, which
// raise them through the dispatcher.
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Navigation;

namespace System.Windows.Navigation
{
    public delegate void NavigatedEventHandler(object sender, NavigationEventArgs e);
    public delegate void NavigationFailedEventHandler(object sender, NavigationFailedEventArgs e);

    public class NavigationEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Carries no Exception, Uri or Handled, unlike the phone's NavigationFailedEventArgs.
    /// </summary>
    public class NavigationFailedEventArgs : EventArgs
    {
    }
}

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : FrameworkElement
    {
    }

    public class PhoneApplicationFrame : FrameworkElement
    {
        public object Content { get; private set; }
        public event NavigatedEventHandler Navigated;
        public event NavigationFailedEventHandler NavigationFailed;
        // ---
        // Creates the page class that the URI names ("/MainPage.xaml" names MainPage) from the
        // application's assembly.
        public bool Navigate(Uri a_Source)
        {
            string l_Name = Path.GetFileNameWithoutExtension(a_Source.OriginalString);
            Type l_PageType = Application.Current.GetType().Assembly.GetTypes()
                .FirstOrDefault(a_Type => a_Type.Name == l_Name && typeof(PhoneApplicationPage).IsAssignableFrom(a_Type));
            if (l_PageType == null)
            {
                if (NavigationFailed != null) NavigationFailed(this, new NavigationFailedEventArgs());
                return false;
            }
            // The page is created and Navigated raised before Navigate returns, where the phone's
            // frame finishes navigating later, asynchronously.
            Content = Activator.CreateInstance(l_PageType);
            if (Navigated != null) Navigated(this, new NavigationEventArgs());
            return true;
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    public class PhoneApplicationService
    {
        public static PhoneApplicationService Current { get; private set; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }
        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;
        // ---
        public PhoneApplicationService()
        {
            Current = this;
        }
        // ---
        public void RaiseLaunching()
        {
            Raise(Launching, new LaunchingEventArgs());
        }
        // ---
        public void RaiseActivated()
        {
            Raise(Activated, new ActivatedEventArgs());
        }
        // ---
        public void RaiseDeactivated()
        {
            Raise(Deactivated, new DeactivatedEventArgs());
        }
        // ---
        public void RaiseClosing()
        {
            Raise(Closing, new ClosingEventArgs());
        }
        // ---
        private void Raise<T>(EventHandler<T> a_Handler, T a_Args)
        {
            // The handler is read when Raise is called, so a handler added after that call is not
            // invoked for this raise.
            Deployment.Current.Dispatcher.BeginInvoke(() => a_Handler?.Invoke(this, a_Args));
        }
    }
}
