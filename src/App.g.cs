// What the markup compiler writes for App.xaml.
using System;
using System.Windows;

namespace HeartBeatCheck
{
    public partial class App
    {
        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;
            _contentLoaded = true;
            Application.LoadComponent(this, new Uri("/HeartBeatCheck;component/App.xaml", UriKind.Relative));
        }
    }
}
