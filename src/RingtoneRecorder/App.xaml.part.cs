using Microsoft.Phone.Shell;

namespace RingtoneRecorder
{
    // Stands for App.xaml: its lifetime object, the PhoneApplicationService, with the App's
    // handlers on its events.
    public partial class App
    {
        private void InitializeComponent()
        {
            PhoneApplicationService l_PhoneApplicationService = new PhoneApplicationService();
            l_PhoneApplicationService.Launching += Application_Launching;
            l_PhoneApplicationService.Closing += Application_Closing;
            l_PhoneApplicationService.Activated += Application_Activated;
            l_PhoneApplicationService.Deactivated += Application_Deactivated;
            ApplicationLifetimeObjects.Add(l_PhoneApplicationService);
        }
    }
}
