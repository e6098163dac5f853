// Stand-in for the Windows Phone platform: Silverlight's elements, navigation arguments and DispatcherTimer.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using Microsoft.Phone;

namespace System.Windows
{
    public class UIElement
    {
        public Visibility Visibility { get; set; }
    }

    public class FrameworkElement : UIElement
    {
        public string Name { get; set; }

        internal virtual IEnumerable<FrameworkElement> Parts => Enumerable.Empty<FrameworkElement>();

        /// <summary>
        /// Searches this element's tree by Name, hidden or not, whereas Silverlight looks the name
        /// up in the XAML namescope.
        /// </summary>
        public object FindName(string name)
        {
            return Walk(false).FirstOrDefault(e => e.Name == name);
        }

        // This element and those inside it, in XAML order.
        internal IEnumerable<FrameworkElement> Walk(bool visibleOnly)
        {
            if (visibleOnly && Visibility != Visibility.Visible)
                return Enumerable.Empty<FrameworkElement>();
            return Parts.SelectMany(e => e.Walk(visibleOnly)).Prepend(this);
        }
    }
}

namespace System.Windows.Controls
{
    public class ContentControl : FrameworkElement
    {
        public object Content { get; set; }

        internal override IEnumerable<FrameworkElement> Parts => new[] { Content }.OfType<FrameworkElement>();
    }

    public class Grid : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();

        internal override IEnumerable<FrameworkElement> Parts => Children.OfType<FrameworkElement>();
    }

    public class TextBlock : FrameworkElement
    {
        /// <summary>
        /// Text starts as null in this stub, unlike Silverlight's TextBlock, where it starts as an
        /// empty string.
        /// </summary>
        public string Text { get; set; }
    }

    public class TextBox : FrameworkElement
    {
        public string Text { get; set; } = "";
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        internal void OnClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
    }

    public class NavigationFailedEventArgs : EventArgs
    {
    }
}

namespace System.Windows.Threading
{
    // Raises Tick on its Interval until stopped, on the screen's one UI thread.
    public class DispatcherTimer
    {
        Timer timer;

        public TimeSpan Interval { get; set; }

        public event EventHandler Tick;

        public void Start()
        {
            Stop();
            Timer started = null;
            started = timer = new Timer(_ => Screen.Dispatch(() =>
            {
                // A tick that waited while Stop ran is dropped.
                if (timer == started)
                    Tick?.Invoke(this, EventArgs.Empty);
            }), null, Interval, Interval);
        }

        public void Stop()
        {
            timer?.Dispose();
            timer = null;
        }
    }
}
