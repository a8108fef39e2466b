// Stand-in for the Silverlight 2 runtime's elements (System.Windows, .Controls): values are held, events fire,
// children know their parent; nothing is drawn.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Portable.Xaml.Markup;

namespace System.Windows
{
    public class DependencyProperty
    {
        internal DependencyProperty(object defaultValue)
        {
            DefaultValue = defaultValue;
        }

        internal object DefaultValue { get; }
    }

    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty dp)
        {
            return values.TryGetValue(dp, out object value) ? value : dp.DefaultValue;
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            values[dp] = value;
        }
    }

    public class UIElement : DependencyObject
    {
        public double Opacity { get; set; } = 1;
        public Visibility Visibility { get; set; }
        public Transform RenderTransform { get; set; }

        public event MouseEventHandler MouseMove;
        public event MouseButtonEventHandler MouseLeftButtonDown;
        public event MouseButtonEventHandler MouseLeftButtonUp;
        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;

        internal UIElement VisualParent { get; set; }
        internal virtual IEnumerable<UIElement> VisualChildren => Enumerable.Empty<UIElement>();

        /// <summary>
        /// Canvas.Left and Top are added up for the element and every ancestor, whatever holds it.
        /// Silverlight applies them only to children of a Canvas.
        /// </summary>
        internal Point PagePosition()
        {
            Point origin = VisualParent == null ? new Point() : VisualParent.PagePosition();
            return new Point(origin.X + Canvas.GetLeft(this), origin.Y + Canvas.GetTop(this));
        }

        internal void RaiseMouseMove(MouseEventArgs e)
        {
            MouseMove?.Invoke(this, e);
        }

        internal void RaiseMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            MouseLeftButtonDown?.Invoke(this, e);
        }

        internal void RaiseMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            MouseLeftButtonUp?.Invoke(this, e);
        }

        internal void RaiseKeyDown(KeyEventArgs e)
        {
            KeyDown?.Invoke(this, e);
        }

        internal void RaiseKeyUp(KeyEventArgs e)
        {
            KeyUp?.Invoke(this, e);
        }
    }

    public class FrameworkElement : UIElement, INameScope
    {
        private readonly Dictionary<string, object> names = new Dictionary<string, object>();

        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;

        public object FindName(string name)
        {
            names.TryGetValue(name, out object element);
            return element;
        }

        void INameScope.RegisterName(string name, object scopedElement)
        {
            names[name] = scopedElement;
        }

        void INameScope.UnregisterName(string name)
        {
            names.Remove(name);
        }
    }
}

namespace System.Windows.Controls
{
    [ContentProperty("Content")]
    public class UserControl : FrameworkElement
    {
        private UIElement content;

        public UIElement Content
        {
            get { return content; }
            set
            {
                content = value;
                // Silverlight accepts null content, but this setter throws on null. A replaced
                // content also keeps this control as its VisualParent.
                content.VisualParent = this;
            }
        }

        internal override IEnumerable<UIElement> VisualChildren => content == null ? base.VisualChildren : new[] { content };
    }

    [ContentProperty("Children")]
    public class Canvas : FrameworkElement
    {
        public static readonly DependencyProperty LeftProperty = new DependencyProperty(0.0);
        public static readonly DependencyProperty TopProperty = new DependencyProperty(0.0);

        public Canvas()
        {
            Children = new UIElementCollection(this);
        }

        public UIElementCollection Children { get; }
        internal override IEnumerable<UIElement> VisualChildren => Children;

        public static double GetLeft(UIElement element)
        {
            return (double)element.GetValue(LeftProperty);
        }

        public static void SetLeft(UIElement element, double length)
        {
            element.SetValue(LeftProperty, length);
        }

        public static double GetTop(UIElement element)
        {
            return (double)element.GetValue(TopProperty);
        }

        public static void SetTop(UIElement element, double length)
        {
            element.SetValue(TopProperty, length);
        }
    }

    public class UIElementCollection : Collection<UIElement>
    {
        private readonly UIElement owner;

        internal UIElementCollection(UIElement owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, UIElement item)
        {
            base.InsertItem(index, item);
            // Silverlight refuses an element that already has a parent. This stub takes it and
            // points its VisualParent at the new owner, so two collections can hold the same
            // element.
            item.VisualParent = owner;
        }

        protected override void RemoveItem(int index)
        {
            this[index].VisualParent = null;
            base.RemoveItem(index);
        }
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
    }

    public class TextBox : FrameworkElement
    {
        public string Text { get; set; } = "";
    }
}
