/*
 * Drives the XNA FrameworkDispatcher from a Silverlight DispatcherTimer, calling
 * FrameworkDispatcher.Update on every tick. ResetTimer must run before StartService or
 * StopService. Those two only start or stop the timer field, which stays null until ResetTimer
 * creates, wires and starts it.
 */
using System;
using System.Windows;
using System.Windows.Threading;

using Microsoft.Phone.Controls;
using Microsoft.Xna.Framework;

namespace RingtoneRecorder
{
    public class XNAFrameworkDispatcherService : IApplicationService
    {
        DispatcherTimer frameworkDispatcherTimer;

        public XNAFrameworkDispatcherService()
        {
        }

        public void ResetTimer()
        {
            // An interval of 33 ticks is 3.3 microseconds, so ticks come as often as the UI
            // dispatcher can deliver them.
            frameworkDispatcherTimer = new DispatcherTimer { Interval = TimeSpan.FromTicks(33) };
            GC.Collect(); 
            frameworkDispatcherTimer.Tick += new EventHandler(frameworkDispatcherTimer_Tick);
            frameworkDispatcherTimer.Start();
        }

        void frameworkDispatcherTimer_Tick(object sender, EventArgs e)
        {
            FrameworkDispatcher.Update();
        }

        void IApplicationService.StartService(ApplicationServiceContext context)
        {
            frameworkDispatcherTimer.Start();
        }

        void IApplicationService.StopService()
        {
            frameworkDispatcherTimer.Stop();
        }
    }
}
