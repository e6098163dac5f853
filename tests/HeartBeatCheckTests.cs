/*
 * Each test seeds the saved "Last" pulse, launches the app through Program.Launch and drives
 * MainPage with the same "tap" and "type" commands a user types at the console. It then checks
 * element text and visibility on the page, the settings store, and the captured console output,
 * where screen redraws and message boxes both land. The countdown tests wait in real time for
 * DispatcherTimer ticks, which arrive on thread-pool timers and run through Screen.Dispatch.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone;
using Microsoft.Phone.Shell;
using Xunit;

namespace HeartBeatCheck
{
    // The app, its settings and the console are shared, so these run one at a time, each from a "Last" of its own.
    public class HeartBeatCheckTests
    {
        readonly StringWriter console = new StringWriter();
        App app;

        public HeartBeatCheckTests()
        {
            // Screen's redrawn lines and MessageBox texts both go to Console.Out, so after this
            // they collect in console for the Assert.Contains checks.
            Console.SetOut(console);
        }

        void Launch(string last)
        {
            // Saving before Launch matters: constructing App changes Application.Current, so the
            // next ApplicationSettings read loads the file afresh and drops the old in-memory
            // values.
            IsolatedStorageSettings.ApplicationSettings["Last"] = last;
            IsolatedStorageSettings.ApplicationSettings.Save();
            app = Program.Launch();
        }

        object Element(string name)
        {
            // FindName walks the page's whole tree, hidden elements included, unlike
            // Screen.Command, which only finds visible ones.
            return ((MainPage)app.RootFrame.Content).FindName(name);
        }

        string Shown(string name)
        {
            // Any element that is neither TextBlock nor TextBox is cast to Button, and its Content
            // must be a string.
            return Element(name) switch
            {
                TextBlock block => block.Text,
                TextBox box => box.Text,
                var button => (string)((Button)button).Content
            };
        }

        bool Visible(string name)
        {
            return ((UIElement)Element(name)).Visibility == Visibility.Visible;
        }

        void CountDown()
        {
            // Taps Start, then polls for up to 15 s until the button reads "Calculate", which
            // marks the end of the countdown.
            Screen.Command("tap btnStart");
            Assert.True(SpinWait.SpinUntil(() => Shown("btnStart") == "Calculate", 15000));
        }

        void Enter(string beats)
        {
            Screen.Command("type edtBeats " + beats);
            // The second tap of btnStart submits the typed beats.
            Screen.Command("tap btnStart");
        }

        [Fact]
        public void Launch_OpensStartPageWithSavedLastPulse()
        {
            Launch("");
            Assert.IsType<MainPage>(app.RootFrame.Content);
            Assert.Same(app.RootFrame, app.RootVisual);
            Assert.Equal("n/a", Shown("lblLastScoreValue"));
            Launch("84");
            Assert.Equal("84", Shown("lblLastScoreValue"));
        }

        [Fact]
        public void Countdown_BeepsAtZeroAndAsks_ThenEntryChecks()
        {
            Launch("");
            var clock = Stopwatch.StartNew();
            CountDown();
            // Bounds the countdown's length, with slack for timer start-up and the polling loop.
            Assert.InRange(clock.Elapsed.TotalSeconds, 9.5, 12);
            for (int second = 10; second > 0; second--)
                Assert.Contains(" | " + second + " | [btnStart: Stop]", console.ToString());
            Assert.Contains("(beep: ", console.ToString());
            Assert.False(Visible("stoper"));
            Assert.True(Visible("lblSTOP") && Visible("lblHowManyBeats") && Visible("edtBeats"));

            Enter("");
            Assert.Contains("You have to type how many beats there were.", console.ToString());
            Enter("1.5");
            Assert.Contains("You can't use the '.' character.", console.ToString());
            Enter("-5");
            Enter("400000000");
            // Splitting on the message and subtracting one counts its occurrences: two occurrences
            // give three pieces, one each for "-5" and "400000000".
            Assert.Equal(2, console.ToString().Split("You can only type the number of beats.").Length - 1);
            Assert.Equal("Calculate", Shown("btnStart"));
            Assert.Equal("n/a", Shown("lblCurrentScoreValue"));
        }

        [Fact]
        public void Cancel_StopsCountdownWithNoLateTick_AndRestartsFromTen()
        {
            Launch("");
            Screen.Command("tap btnStart");
            // This waits for the first tick and then taps again to cancel. Sleeping past one more
            // interval proves that no tick queued behind Stop still ran, because DispatcherTimer
            // drops ticks from a replaced timer.
            Assert.True(SpinWait.SpinUntil(() => Shown("stoper") == "9", 5000));
            Screen.Command("tap btnStart");
            Thread.Sleep(1500);
            Assert.Equal("9", Shown("stoper"));
            Assert.False(Visible("stoper"));
            Assert.Equal("Start", Shown("btnStart"));

            Screen.Command("tap btnStart");
            // This is checked straight after the tap, before any tick can land, so a restart must
            // reset the count to 10.
            Assert.Equal("10", Shown("stoper"));
            Assert.True(SpinWait.SpinUntil(() => Shown("stoper") == "9", 5000));
            // Stops the timer so that it doesn't keep ticking into later tests.
            Screen.Command("tap btnStart");
        }

        [Fact]
        public void Calculate_ShowsBeatsTimesSix_LastPulseMovesOnlyToThisSessionsResult_ZeroIsNotTaken()
        {
            Launch("60");
            CountDown();
            Enter("12");
            // 12 beats give 12 × 6 = 72.
            Assert.Equal("72", Shown("lblCurrentScoreValue"));
            // The last-pulse label keeps the value shown at launch while the stored setting
            // already holds the new result.
            Assert.Equal("60", Shown("lblLastScoreValue"));
            Assert.Equal("72", IsolatedStorageSettings.ApplicationSettings["Last"]);
            Assert.False(Visible("edtBeats") || Visible("lblSTOP"));

            CountDown();
            // Zero is rejected: the message shows, and both the shown result and the stored "Last"
            // stay at 72.
            Enter("0");
            Assert.Contains("Oh come on. You would be dead!", console.ToString());
            Assert.Equal("72", Shown("lblCurrentScoreValue"));
            Assert.Equal("72", IsolatedStorageSettings.ApplicationSettings["Last"]);
            Assert.Equal("Calculate", Shown("btnStart"));
        }

        [Fact]
        public void Remember_NextLaunchShowsTheSavedPulse()
        {
            Launch("");
            CountDown();
            Enter("12");
            // This relaunches without seeding "Last", so the label can only show what the app
            // itself saved during the calculation.
            app = Program.Launch();
            Assert.Equal("72", Shown("lblLastScoreValue"));
        }

        [Fact]
        public void Lifecycle_EventsReachAppsHandlers_AndFailedNavigationIsRaised()
        {
            Launch("");
            var service = (PhoneApplicationService)app.ApplicationLifetimeObjects[0];
            foreach (string name in new[] { "Launching", "Activated", "Deactivated", "Closing" })
            {
                // A field-like event keeps its delegate in a private field of the same name, so
                // this reads that field to see which method was subscribed and on what target.
                var handler = (Delegate)service.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(service);
                Assert.Equal("Application_" + name, handler.Method.Name);
                Assert.Same(app, handler.Target);
            }

            bool failed = false;
            app.RootFrame.NavigationFailed += (sender, e) => failed = true;
            // No resource is embedded under Missing.xaml, so ReadXaml returns null and Navigate
            // raises NavigationFailed and returns false.
            Assert.False(app.RootFrame.Navigate(new Uri("/Missing.xaml", UriKind.Relative)));
            Assert.True(failed);
        }
    }
}
