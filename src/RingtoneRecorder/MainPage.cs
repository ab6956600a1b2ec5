using System.Windows;
using Microsoft.Phone.Controls;

namespace RingtoneRecorder
{
    /// <summary>
    /// The app's start page, with what App asks of it: a message shown to the user, after which
    /// the app ends where QuitAfterMessage is set.
    /// </summary>
    public class MainPage : PhoneApplicationPage
    {
        public bool QuitAfterMessage { get; set; }
        // ---
        public void ShowMessage(string a_Message)
        {
            MessageBox.Show(a_Message);
            if (QuitAfterMessage) Application.Current.Terminate();
        }
    }
}
