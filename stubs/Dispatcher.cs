// Stand-in for the phone's UI thread dispatcher and its timer (System.Windows.Threading). One
// Dispatcher serves the whole program: BeginInvoke runs the action at once on the calling thread,
// under one lock that every call shares, so the code behind it runs one call at a time as on the
// phone's UI thread. An exception that the action throws goes to Application.Current's
// UnhandledException, and is thrown on when no handler marks it handled.
using System.Threading;

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        private readonly object m_Lock = new object();
        // ---
        public void BeginInvoke(Action a_Action)
        {
            lock (m_Lock)
            {
                try
                {
                    a_Action();
                }
                catch (Exception l_Exception)
                {
                    Application l_Application = Application.Current;
                    if (l_Application == null || !l_Application.RaiseUnhandledException(l_Exception)) throw;
                }
            }
        }
    }

    /// <summary>
    /// A real timer that raises Tick through the dispatcher at its interval (an interval under a
    /// millisecond counts as one millisecond). It ticks only while the application that was
    /// current when it started stays current, as a phone app's timers end with the app.
    /// </summary>
    public class DispatcherTimer
    {
        private Timer m_Timer;
        private Application m_Application;
        public TimeSpan Interval { get; set; }
        public event EventHandler Tick;
        // ---
        public void Start()
        {
            Stop();
            m_Application = Application.Current;
            long l_Milliseconds = Math.Max(1, (long)Interval.TotalMilliseconds);
            m_Timer = new Timer(OnTimer, null, l_Milliseconds, l_Milliseconds);
        }
        // ---
        public void Stop()
        {
            Timer l_Timer = m_Timer;
            m_Timer = null;
            if (l_Timer != null) l_Timer.Dispose();
        }
        // ---
        private void OnTimer(object a_State)
        {
            if (Application.Current != m_Application)
            {
                Stop();
                return;
            }
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                if (m_Timer != null && Tick != null) Tick(this, EventArgs.Empty);
            });
        }
    }
}

namespace System.Windows
{
    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();
        public Threading.Dispatcher Dispatcher { get; } = new Threading.Dispatcher();
    }
}
