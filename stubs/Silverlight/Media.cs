// Stand-in for the Silverlight 2 runtime's System.Windows.Media, .Media.Imaging, .Input and .Browser:
// only the members that WhichFlag and its views use.
using System.ComponentModel;
using System.Globalization;
using System.Windows.Media.Imaging;

namespace System.Windows.Media
{
    public static class CompositionTarget
    {
        public static event EventHandler Rendering;

        internal static void OnRendering()
        {
            Rendering?.Invoke(null, EventArgs.Empty);
        }

        internal static void Reset()
        {
            Rendering = null;
        }
    }

    [TypeConverter(typeof(ImageSourceConverter))]
    public abstract class ImageSource : DependencyObject
    {
    }

    // Turns a view's Source="content/..." into a BitmapImage, as Silverlight's XAML parser does.
    internal class ImageSourceConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return new BitmapImage(new Uri((string)value, UriKind.Relative));
        }
    }

    public abstract class Transform : DependencyObject
    {
    }

    public class RotateTransform : Transform
    {
        public double Angle { get; set; }
        public double CenterX { get; set; }
        public double CenterY { get; set; }
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
        }

        public Uri UriSource { get; set; }
    }
}

namespace System.Windows.Input
{
    public delegate void MouseEventHandler(object sender, MouseEventArgs e);
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    /// <summary>
    /// Only four keys exist in this stub, while Silverlight's Key names the whole keyboard, so
    /// parsing any other name fails.
    /// </summary>
    public enum Key
    {
        None,
        Enter,
        Escape,
        Space
    }

    public class MouseEventArgs : EventArgs
    {
        private readonly Point position;

        internal MouseEventArgs(Point position)
        {
            this.position = position;
        }

        public Point GetPosition(UIElement relativeTo)
        {
            Point origin = relativeTo == null ? new Point() : relativeTo.PagePosition();
            return new Point(position.X - origin.X, position.Y - origin.Y);
        }
    }

    public class MouseButtonEventArgs : MouseEventArgs
    {
        internal MouseButtonEventArgs(Point position) : base(position)
        {
        }
    }

    public class KeyEventArgs : EventArgs
    {
        internal KeyEventArgs(Key key)
        {
            Key = key;
        }

        public Key Key { get; }
    }
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    // The browser's script console: a script that is run is written on standard error.
    public class HtmlWindow
    {
        /// <summary>
        /// Nothing is run here, unlike in a browser: the script text is written to standard error
        /// and null is returned.
        /// </summary>
        public object Eval(string code)
        {
            Console.Error.WriteLine(code);
            return null;
        }
    }
}
