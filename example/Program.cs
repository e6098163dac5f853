// The start: does the phone's part at launch, then hands the console to the stand-in's screen.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Phone;
using Microsoft.Phone.Shell;

namespace HeartBeatCheck
{
    public static class Program
    {
        public static void Main()
        {
            App app = Launch();
            Screen.Run(Console.In);
            // The input has ended: the user leaves the app.
            Screen.Dispatch(((PhoneApplicationService)app.ApplicationLifetimeObjects[0]).RaiseClosing);
        }

        // Creates App, raises Launching and opens the start page that the manifest names.
        public static App Launch()
        {
            var app = new App();
            var manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Properties", "WMAppManifest.xml"));
            string start = (string)manifest.Descendants("DefaultTask").Single().Attribute("NavigationPage");
            Screen.Dispatch(() =>
            {
                ((PhoneApplicationService)app.ApplicationLifetimeObjects[0]).RaiseLaunching();
                app.RootFrame.Navigate(new Uri("/" + start, UriKind.Relative));
            });
            return app;
        }
    }
}
