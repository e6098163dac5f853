// What the markup compiler writes for MainPage.xaml.
using System;
using System.Windows;
using System.Windows.Controls;

namespace HeartBeatCheck
{
    public partial class MainPage
    {
        internal TextBlock lblLastScoreValue;
        internal TextBlock lblCurrentScoreValue;
        internal TextBlock stoper;
        internal TextBlock lblSTOP;
        internal TextBlock lblHowManyBeats;
        internal TextBox edtBeats;
        internal Button btnStart;
        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;
            _contentLoaded = true;
            Application.LoadComponent(this, new Uri("/HeartBeatCheck;component/MainPage.xaml", UriKind.Relative));
            lblLastScoreValue = (TextBlock)FindName("lblLastScoreValue");
            lblCurrentScoreValue = (TextBlock)FindName("lblCurrentScoreValue");
            stoper = (TextBlock)FindName("stoper");
            lblSTOP = (TextBlock)FindName("lblSTOP");
            lblHowManyBeats = (TextBlock)FindName("lblHowManyBeats");
            edtBeats = (TextBox)FindName("edtBeats");
            btnStart = (Button)FindName("btnStart");
        }
    }
}
