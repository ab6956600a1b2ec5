// Stand-in for the XNA framework's timer and dispatcher on the phone (Microsoft.Xna.Framework).
// GameTimer hands on to the stand-in DispatcherTimer. FrameworkDispatcher.Update has no XNA audio
// to pump here: it counts its calls, the one thing a pump changes.
using System;
using System.Threading;
using System.Windows.Threading;

namespace Microsoft.Xna.Framework
{
    public class GameTimerEventArgs : EventArgs
    {
    }

    public class GameTimer
    {
        private readonly DispatcherTimer m_Timer = new DispatcherTimer();
        public event EventHandler<GameTimerEventArgs> Update;
        public TimeSpan UpdateInterval
        {
            get { return m_Timer.Interval; }
            set { m_Timer.Interval = value; }
        }
        // ---
        public GameTimer()
        {
            m_Timer.Tick += (a_Sender, a_Args) => Update?.Invoke(this, new GameTimerEventArgs());
        }
        // ---
        public void Start()
        {
            m_Timer.Start();
        }
        // ---
        public void Stop()
        {
            m_Timer.Stop();
        }
    }

    public static class FrameworkDispatcher
    {
        private static long s_UpdateCount;
        public static long UpdateCount
        {
            get { return Interlocked.Read(ref s_UpdateCount); }
        }
        // ---
        public static void Update()
        {
            Interlocked.Increment(ref s_UpdateCount);
        }
    }
}
