// Stand-in for the Silverlight 2 browser plug-in: it hosts an Application, raises its Startup, runs 60 frames a
// second (the dispatcher's queue, then CompositionTarget.Rendering) and reads the user's input as lines of text:
// "click X Y", "key NAME", "type TEXT", "wait N" and "show", which prints what the screen shows. No renderer.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Silverlight
{
    public class Plugin
    {
        private static readonly TimeSpan frameTime = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);
        private readonly Application application;
        private readonly TextWriter output;
        private readonly Stopwatch clock = new Stopwatch();
        private TimeSpan nextFrame;
        private TextBox focus;

        public Plugin(Application application, TextWriter output)
        {
            this.application = application;
            this.output = output;
            CompositionTarget.Reset();
        }

        public void Start()
        {
            SynchronizationContext.SetSynchronizationContext(Deployment.Current.Dispatcher);
            Guard(application.OnStartup);
        }

        // Plays the page: one line of input between frames, paced at 60 frames a second, until the input ends.
        public void Run(TextReader input)
        {
            clock.Start();
            Start();
            Task<string> line = Task.Run(() => input.ReadLine());
            while (!line.IsCompleted || line.Result != null)
            {
                if (line.IsCompleted)
                {
                    Execute(line.Result);
                    line = Task.Run(() => input.ReadLine());
                }
                Frame();
            }
            application.OnExit();
        }

        public void Frame()
        {
            if (clock.IsRunning)
            {
                TimeSpan wait = nextFrame - clock.Elapsed;
                if (wait > TimeSpan.Zero)
                {
                    Thread.Sleep(wait);
                }
                nextFrame += frameTime;
            }
            while (Deployment.Current.Dispatcher.TryDequeue(out Action work))
            {
                Guard(work);
            }
            Guard(CompositionTarget.OnRendering);
        }

        public void Execute(string line)
        {
            string[] words = line.Trim().Split(' ', 2);
            string argument = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "click":
                    string[] xy = argument.Split(' ');
                    Point pointer = new Point(double.Parse(xy[0], CultureInfo.InvariantCulture), double.Parse(xy[1], CultureInfo.InvariantCulture));
                    UIElement target = HitTest(application.RootVisual, pointer) ?? application.RootVisual;
                    // Silverlight's button and key event arguments carry Handled, which stops
                    // bubbling. Here each event reaches the target and every ancestor up to the
                    // root.
                    Bubble(target, element => element.RaiseMouseMove(new MouseEventArgs(pointer)));
                    focus = target as TextBox ?? focus;
                    Bubble(target, element => element.RaiseMouseLeftButtonDown(new MouseButtonEventArgs(pointer)));
                    Frame();
                    Bubble(target, element => element.RaiseMouseLeftButtonUp(new MouseButtonEventArgs(pointer)));
                    break;
                case "key":
                    KeyEventArgs key = new KeyEventArgs(Enum.Parse<Key>(argument, true));
                    // Key events reach the root visual only, because it has no parent to bubble
                    // to. Silverlight sends them to the focused element and bubbles them up from
                    // there.
                    Bubble(application.RootVisual, element => element.RaiseKeyDown(key));
                    Frame();
                    Bubble(application.RootVisual, element => element.RaiseKeyUp(key));
                    break;
                case "type":
                    if (focus != null)
                    {
                        focus.Text = argument;
                    }
                    break;
                case "wait":
                    for (int n = int.Parse(argument); n > 0; n--)
                    {
                        Frame();
                    }
                    break;
                case "show":
                    Show(application.RootVisual, 1);
                    break;
            }
        }

        // An exception that escapes the game is the application's UnhandledException; left unhandled, it ends the run.
        private void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex) when (application.OnUnhandledException(ex))
            {
            }
        }

        private void Bubble(UIElement element, Action<UIElement> raise)
        {
            Guard(() =>
            {
                for (; element != null; element = element.VisualParent)
                {
                    raise(element);
                }
            });
        }

        // The topmost visible element with a size that holds the point.
        private static UIElement HitTest(UIElement element, Point point)
        {
            if (element.Visibility == Visibility.Collapsed)
            {
                return null;
            }
            foreach (UIElement child in element.VisualChildren.Reverse())
            {
                UIElement hit = HitTest(child, point);
                if (hit != null)
                {
                    return hit;
                }
            }
            FrameworkElement framework = element as FrameworkElement;
            Point at = element.PagePosition();
            // Hit testing uses the set Width and Height, not a laid-out size as Silverlight does.
            // An element left at the NaN default fails every comparison, so it is never hit
            // itself.
            bool holds = framework != null && point.X >= at.X && point.X <= at.X + framework.Width && point.Y >= at.Y && point.Y <= at.Y + framework.Height;
            return holds ? element : null;
        }

        private void Show(UIElement element, double opacity)
        {
            opacity *= element.Opacity;
            if (element.Visibility == Visibility.Collapsed || opacity <= 0)
            {
                return;
            }
            string shown = null;
            if (element is TextBlock block && !string.IsNullOrEmpty(block.Text))
            {
                shown = "TextBlock \"" + block.Text + "\"";
            }
            else if (element is TextBox box)
            {
                shown = "TextBox \"" + box.Text + "\"";
            }
            else if (element is Image image && image.Source is BitmapImage bitmap)
            {
                string path = bitmap.UriSource.OriginalString;
                shown = "Image " + path + (File.Exists(Path.Combine(AppContext.BaseDirectory, path)) ? "" : " (missing)");
            }
            if (shown != null)
            {
                Point at = element.PagePosition();
                output.Write(shown + " at " + Number(at.X) + "," + Number(at.Y));
                if (opacity < 1)
                {
                    output.Write(" opacity " + Number(opacity));
                }
                if (element.RenderTransform is RotateTransform rotate && rotate.Angle != 0)
                {
                    output.Write(" angle " + Number(rotate.Angle));
                }
                output.WriteLine();
            }
            foreach (UIElement child in element.VisualChildren)
            {
                Show(child, opacity);
            }
        }

        private static string Number(double value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }
    }
}
