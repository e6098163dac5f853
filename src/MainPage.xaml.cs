/*
 * Runs a ten-second pulse count: the Start button begins a one-second countdown, the timer tick
 * ends it with a beep and asks for the beat count, and the same button then turns that count into
 * beats per minute. The phase and StoperActive fields together decide what each button click does.
 * Each new result is saved in isolated storage under "Last" and read back at startup as the
 * previous score.
 */
using System;
using System.Globalization;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Phone.Controls;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;

namespace HeartBeatCheck
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// Zero means no result; CurrentPulse stays 0 until a count is accepted in this session,
        /// and a LastPulse of 0 is shown as "n/a".
        /// </summary>
        private int CurrentPulse = 0;
        private int LastPulse = 0;
        private int countdown = 10;
        /// <summary>
        /// In phase 0 the button starts or cancels the countdown; in phase 1 it reads the typed
        /// count. Only dt_Tick sets phase to 1.
        /// </summary>
        private int phase = 0;
        private bool StoperActive = false;
        private DispatcherTimer dt = new DispatcherTimer();

        /// <summary>
        /// One-element arrays hold the beep sound and its playable instance, both created once in
        /// the constructor.
        /// </summary>
        SoundEffect[] metro = new SoundEffect[1];
        SoundEffectInstance[] metroIns = new SoundEffectInstance[1];

        public MainPage()
        {
            InitializeComponent();
            dt.Tick += new EventHandler(dt_Tick);
            // This must run before the label is set, because it is what fills LastPulse from
            // storage.
            WczytajWartosci();
            if (LastPulse != 0)
            {
                lblLastScoreValue.Text = Convert.ToString(LastPulse);
            }
            else
            {
                lblLastScoreValue.Text = "n/a";
            }
            // The stream is only needed while SoundEffect.FromStream decodes it, so it is disposed
            // right after.
            using (var beep = TitleContainer.OpenStream("beep.wav"))
            {
                metro[0] = SoundEffect.FromStream(beep);
            }
            metroIns[0] = metro[0].CreateInstance();
        }

        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            // The phase 1 check below still runs after this block, but this block never sets phase
            // to 1, so one click takes only one branch.
            if (phase == 0)
            {
                if (StoperActive == false)
                {
                    countdown = 10;
                    stoper.Visibility = Visibility.Visible;
                    stoper.Text = Convert.ToString(countdown);
                    // With a one-second interval, each tick takes one from countdown, so the count
                    // lasts ten ticks.
                    dt.Interval = new TimeSpan(0, 0, 0, 1, 0);
                    dt.Start();
                    btnStart.Content = "Stop";
                    StoperActive = true;
                    lblSTOP.Visibility = Visibility.Collapsed;
                    edtBeats.Visibility = Visibility.Collapsed;
                    lblHowManyBeats.Visibility = Visibility.Collapsed;
                    edtBeats.Text = "";
                }
                else if (StoperActive == true)
                {
                    countdown = 10; //reset dla stopera
                    dt.Stop();  //stop metronomu
                    stoper.Visibility = Visibility.Collapsed; //ukyj stoper
                    lblSTOP.Visibility = Visibility.Collapsed; //taki sam efekt jak wyżej
                    lblHowManyBeats.Visibility = Visibility.Collapsed;  // jak wyżej
                    edtBeats.Visibility = Visibility.Collapsed;  //jak wyżej
                    btnStart.Content = "Start"; //zmien tekst na przycisku 
                    phase = 0; //ustaw wartość fazy na 0, żeby wrócić do głównego układu procedur
                    StoperActive = false; //uznajemy, że stoper nie działa
                }
            }

            // Reached only after the countdown has finished and dt_Tick has switched the page to
            // phase 1.
            if (phase == 1)
            {
                if (edtBeats.Text.Equals("") == false)
                {
                    if (edtBeats.Text.Contains(".") == true)
                        MessageBox.Show("You can't use the '.' character.");
                    // Only digits, and no more beats than a pulse in an int can hold.
                    else if (int.TryParse(edtBeats.Text, NumberStyles.None, CultureInfo.InvariantCulture, out int beats) == false || beats > int.MaxValue / 6)
                        MessageBox.Show("You can only type the number of beats.");
                    else
                    {
                        // 0 stands for no result, so it is not taken and the stored result stays.
                        if (beats == 0)
                        {
                            MessageBox.Show("Oh come on. You would be dead!");
                            return;
                        }
                        phase = 0;
                        btnStart.Content = "Start"; //zmien tekst na przycisku 
                        // The previous result moves to LastPulse only if there is one. Example: 70
                        // is loaded at startup and the first count is 12, so CurrentPulse is 72
                        // and LastPulse stays 70. A next count of 13 gives 78, and LastPulse
                        // becomes 72.
                        if (CurrentPulse != 0) //przepisywanie
                        {
                            LastPulse = CurrentPulse;
                        }
                        // Beats counted in ten seconds times six gives beats per minute, and the
                        // int.MaxValue / 6 limit above keeps this from overflowing.
                        CurrentPulse = beats * 6;
                        lblCurrentScoreValue.Text = Convert.ToString(CurrentPulse);
                        lblLastScoreValue.Text = Convert.ToString(LastPulse);
                        if (LastPulse == 0)
                        {
                            lblLastScoreValue.Text = "n/a";
                        }
                        // Stores CurrentPulse under "Last", so after a restart this result comes
                        // back as LastPulse.
                        ZapiszWartosci();
                        phase = 0;
                        lblHowManyBeats.Visibility = Visibility.Collapsed;
                        edtBeats.Visibility = Visibility.Collapsed;
                        lblSTOP.Visibility = Visibility.Collapsed;
                    }
                }
                else MessageBox.Show("You have to type how many beats there were.");
            }
        }

        private void ZapiszWartosci()
        {
                IsolatedStorageSettings ValuesToSave = IsolatedStorageSettings.ApplicationSettings;
                  // Add is used when the key is missing and the indexer when it exists, and Save
                  // then writes the change to storage.
                  if (ValuesToSave.Contains("Last") == false)
                  {
                      ValuesToSave.Add("Last", Convert.ToString(CurrentPulse));
                  }
                  else
                  {
                      ValuesToSave["Last"] = Convert.ToString(CurrentPulse);
                  }
            ValuesToSave.Save();
        }

        private void WczytajWartosci()
        {
            if (IsolatedStorageSettings.ApplicationSettings.Contains("Last") == true)
            {
                string Check = IsolatedStorageSettings.ApplicationSettings["Last"] as string;
                // An empty stored string leaves LastPulse at 0, which shows as "n/a".
                if (Check.Equals("") == false)LastPulse =Convert.ToInt32(Check);
            }
        }

        private void dt_Tick(object sender, EventArgs e)
        {
            // Ticks are ignored unless a countdown is running.
            if (StoperActive == true)
            {
                this.countdown--;
                // When countdown reaches 0, the timer stops, the beep plays and the page switches
                // to the beat-entry layout in phase 1.
                if (countdown < 1)
                {
                    StoperActive = false;
                    stoper.Visibility = Visibility.Collapsed;
                    phase = 1;
                    metroIns[0].Play();
                    lblHowManyBeats.Visibility = Visibility.Visible;
                    edtBeats.Visibility = Visibility.Visible;
                    btnStart.Content = "Calculate"; //zmien tekst na przycisku 
                    edtBeats.Text = "";
                    lblSTOP.Visibility = Visibility.Visible;
                    dt.Stop();
                }
                // This also runs when countdown reaches 0, but the countdown label is already
                // collapsed by then.
                stoper.Text = Convert.ToString(countdown);
            }
        }
    }
}
