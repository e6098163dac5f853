// Stand-in for the Windows Phone platform: its screen as a line of text and its touch as typed commands.
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Phone
{
    public static class Screen
    {
        static readonly object uiThread = new object();
        static string shown;

        // Runs the app's work one piece at a time, as the phone's one UI thread does, then redraws.
        // An exception that no UnhandledException handler marks as handled goes on up and ends the app.
        public static void Dispatch(Action work)
        {
            lock (uiThread)
            {
                try
                {
                    work();
                }
                catch (Exception exception)
                {
                    var args = new ApplicationUnhandledExceptionEventArgs(exception);
                    Application.Current.OnUnhandledException(args);
                    if (!args.Handled)
                        throw;
                }
                if (Application.Current.RootVisual is FrameworkElement root)
                {
                    string line = string.Join(" | ", root.Walk(true).Select(Show).Where(text => text != null));
                    if (line != shown)
                        Console.WriteLine(shown = line);
                }
            }
        }

        static string Show(FrameworkElement element)
        {
            return element switch
            {
                TextBlock block => block.Text,
                TextBox box => "[" + box.Name + ": " + box.Text + "]",
                Button button => "[" + button.Name + ": " + button.Content + "]",
                _ => null
            };
        }

        // Reads commands until the input ends.
        public static void Run(TextReader input)
        {
            for (string line; (line = input.ReadLine()) != null; )
                Command(line);
        }

        // "tap NAME" clicks the visible button of that x:Name; "type NAME TEXT" sets the visible text box's text.
        public static void Command(string line)
        {
            string[] words = line.Split(' ', 3);
            Dispatch(() =>
            {
                var root = (FrameworkElement)Application.Current.RootVisual;
                var element = words.Length > 1 ? root.Walk(true).FirstOrDefault(e => e.Name == words[1]) : null;
                if (words[0] == "tap" && element is Button button)
                    button.OnClick();
                else if (words[0] == "type" && element is TextBox box)
                    box.Text = words.Length > 2 ? words[2] : "";
                else
                    Console.WriteLine("Nothing visible to do that with. Commands: tap NAME, type NAME TEXT");
            });
        }
    }
}
