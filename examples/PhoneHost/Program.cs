// The start of RingtoneRecorder: does the phone's part and no more. It sets the stand-in device's
// properties, starts the stand-in phone user service on 127.0.0.1 and points the app's setting
// "PhoneUserServiceUri" at it, creates App, navigates to /MainPage.xaml, raises the app's lifetime
// events, and last lets an exception thrown in a dispatcher call reach the app.
using System;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Threading;
using System.Windows;
using Microsoft.Phone.Info;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework;
using PhoneUserService;
using RingtoneRecorder;

namespace PhoneHost
{
    public static class Program
    {
        public static void Main()
        {
            DeviceExtendedProperties.Properties["DeviceUniqueId"] = new byte[] { 0x3A, 0x91, 0x5C, 0x07, 0xE2 };
            DeviceExtendedProperties.Properties["DeviceManufacturer"] = "Stand-in";
            DeviceExtendedProperties.Properties["DeviceName"] = "PhoneHost";
            DeviceExtendedProperties.Properties["DeviceFirmwareVersion"] = "7.10.8773";
            DeviceExtendedProperties.Properties["DeviceHardwareVersion"] = "1.0";
            DeviceExtendedProperties.Properties["DeviceTotalMemory"] = 536870912L;
            UserExtendedProperties.Properties["ANID"] = "A=8C21F4D0&E=1";
            using (StandInService l_Service = new StandInService("127.0.0.1", StandInService.FreePort()))
            {
                IsolatedStorageSettings.ApplicationSettings["PhoneUserServiceUri"] = l_Service.Uri.ToString();
                App l_App = new App();
                l_App.Exit += (a_Sender, a_Args) => Console.WriteLine("[phone] the app ended");
                l_App.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
                PhoneApplicationService l_Shell = PhoneApplicationService.Current;

                Step("Launching (first launch)", l_Shell.RaiseLaunching, l_Service, "DeviceInfo");
                Step("Deactivated", l_Shell.RaiseDeactivated, l_Service, null);
                Step("Activated", l_Shell.RaiseActivated, l_Service, "StartApp");
                Step("Closing", l_Shell.RaiseClosing, l_Service, null);
                Step("Launching (a later launch)", l_Shell.RaiseLaunching, l_Service, "StartApp");
                Console.WriteLine("[phone] FrameworkDispatcher.Update calls so far: " + FrameworkDispatcher.UpdateCount);
                Step("an exception thrown in a dispatcher call", () => Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    throw new InvalidOperationException("The recorder lost its microphone.");
                }), l_Service, "Exception");
            }
        }
        // ---
        // Does one step, then waits (up to 5 s) for the service to receive a_Report, and a moment
        // more for the app to take the service's reply, as a user takes before the next step.
        private static void Step(string a_Name, Action a_Step, StandInService a_Service, string a_Report)
        {
            Console.WriteLine("[phone] " + a_Name);
            int l_Received = a_Service.Actions.Count;
            a_Step();
            for (int i = 0; a_Report != null && i < 100; i++)
            {
                if (a_Service.Actions.ToArray().Skip(l_Received).Any(a_Action => a_Action.Key == a_Report)) break;
                Thread.Sleep(50);
            }
            Thread.Sleep(200);
        }
    }
}
