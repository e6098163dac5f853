// Stand-in for the Windows Phone platform: Silverlight's Application, its XAML loading, and MessageBox.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;

namespace System.Windows
{
    public class Application
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public SilverlightHost Host { get; } = new SilverlightHost();

        public UIElement RootVisual { get; set; }

        public IList ApplicationLifetimeObjects { get; } = new List<object>();

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        internal void OnUnhandledException(ApplicationUnhandledExceptionEventArgs e)
        {
            UnhandledException?.Invoke(this, e);
        }

        // Reads the XAML embedded as "/Assembly;component/File.xaml" onto the component.
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            Fill(component, component, ReadXaml(resourceLocator.OriginalString));
        }

        internal static XElement ReadXaml(string uri)
        {
            string[] parts = uri.TrimStart('/').Split(";component/");
            using Stream stream = Assembly.Load(parts[0]).GetManifestResourceStream(parts[1]);
            return stream == null ? null : XElement.Load(stream);
        }

        // Attributes set the properties and events the stand-in has; those that only set looks are passed over.
        static void Fill(object target, object component, XElement xaml)
        {
            foreach (XAttribute attribute in xaml.Attributes())
            {
                string name = attribute.Name.LocalName;
                if (attribute.Name == X + "Name")
                    ((FrameworkElement)target).Name = attribute.Value;
                else if (attribute.IsNamespaceDeclaration || attribute.Name.Namespace != XNamespace.None)
                    continue;
                else if (target.GetType().GetEvent(name) is EventInfo handler)
                    handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, component, attribute.Value));
                else if (target.GetType().GetProperty(name) is PropertyInfo property && property.CanWrite)
                    property.SetValue(target, property.PropertyType.IsEnum ? Enum.Parse(property.PropertyType, attribute.Value) : attribute.Value);
            }
            foreach (XElement child in xaml.Elements())
            {
                string[] name = child.Name.LocalName.Split('.');
                if (name.Length == 2)
                {
                    if (target.GetType().GetProperty(name[1])?.GetValue(target) is IList list)
                        foreach (XElement item in child.Elements())
                            list.Add(Create(item, component));
                }
                else if (target is Grid grid)
                    grid.Children.Add((UIElement)Create(child, component));
                else
                    ((ContentControl)target).Content = Create(child, component);
            }
        }

        static object Create(XElement xaml, object component)
        {
            string space = xaml.Name.NamespaceName;
            Type type = space.StartsWith("clr-namespace:")
                ? Type.GetType(space.Substring(14).Replace(";assembly=", "." + xaml.Name.LocalName + ", "), true)
                : typeof(Grid).Assembly.GetType("System.Windows.Controls." + xaml.Name.LocalName, true);
            object element = Activator.CreateInstance(type);
            Fill(element, component, xaml);
            return element;
        }
    }

    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Settings
    {
        /// <summary>
        /// Setting this has no effect here, whereas on the phone it shows the frame-rate counters
        /// on screen.
        /// </summary>
        public bool EnableFrameRateCounter { get; set; }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception exception)
        {
            ExceptionObject = exception;
        }

        public Exception ExceptionObject { get; }

        public bool Handled { get; set; }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public enum Visibility
    {
        Visible,
        Collapsed
    }

    // The message box shows as a line of its own on the console.
    public static class MessageBox
    {
        /// <summary>
        /// Returns nothing and does not wait, unlike Silverlight's MessageBox.Show, which blocks
        /// until the box is dismissed and returns a MessageBoxResult.
        /// </summary>
        public static void Show(string messageBoxText)
        {
            Console.WriteLine(messageBoxText);
        }
    }
}
