// A plain stand-in for the Silverlight runtime, which no machine here has. It holds only the types
// and members that the library, its tests and its example call, under Silverlight's own names and
// namespaces. There is no layout, rendering or animation: ActualWidth and ActualHeight stay 0.
// Members that Silverlight lacks stand for the person at the screen, each marked "The person".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Xml.Linq;

namespace System.Windows
{
    public class PropertyMetadata
    {
        public PropertyMetadata(object defaultValue)
        {
            DefaultValue = defaultValue;
        }

        public object DefaultValue { get; private set; }
    }

    public class DependencyProperty
    {
        private PropertyMetadata _metadata;

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            return new DependencyProperty { _metadata = typeMetadata };
        }

        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata)
        {
            return Register(name, propertyType, ownerType, defaultMetadata);
        }

        internal object DefaultValue
        {
            get { return _metadata == null ? null : _metadata.DefaultValue; }
        }
    }

    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> _values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty dp)
        {
            object value;
            return _values.TryGetValue(dp, out value) ? value : dp.DefaultValue;
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            _values[dp] = value;
        }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class Style
    {
    }

    public enum HorizontalAlignment { Left, Center, Right, Stretch }

    public enum TextWrapping { NoWrap, Wrap }

    public enum GridUnitType { Auto, Pixel, Star }

    public struct GridLength
    {
        /// <summary>
        /// The value and the unit type are dropped here, so every GridLength is the same empty
        /// value, whereas Silverlight's GridLength keeps both and returns them from Value and
        /// GridUnitType.
        /// </summary>
        public GridLength(double value, GridUnitType type)
        {
        }
    }

    public class FrameworkElement : DependencyObject
    {
        internal FrameworkElement _parent;
        internal readonly List<VisualStateGroup> _visualStateGroups = new List<VisualStateGroup>();
        /// <summary>
        /// Never reset, not even by Release, so each element raises Loaded at most once here,
        /// whereas Silverlight raises Loaded again each time an element re-enters the live tree.
        /// </summary>
        private bool _isLive;
        private bool _hasDataContext;
        private object _dataContext;

        public event RoutedEventHandler Loaded;

        public string Name { get; set; }

        public object Tag { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public double ActualWidth { get { return 0; } }

        public double ActualHeight { get { return 0; } }

        public HorizontalAlignment HorizontalAlignment { get; set; }

        public Style Style { get; set; }

        /// <summary>
        /// Unless set on this element, the DataContext is the parent's.
        /// </summary>
        public object DataContext
        {
            get
            {
                if (_hasDataContext)
                    return _dataContext;
                return _parent == null ? null : _parent.DataContext;
            }
            set
            {
                _dataContext = value;
                _hasDataContext = true;
            }
        }

        internal virtual IEnumerable<FrameworkElement> VisualChildren
        {
            get { return Enumerable.Empty<FrameworkElement>(); }
        }

        internal void Adopt(object child)
        {
            var element = child as FrameworkElement;
            if (element == null)
                return;
            element._parent = this;
            if (_isLive)
                element.Enter();
        }

        internal static void Release(object child)
        {
            var element = child as FrameworkElement;
            if (element != null)
                element._parent = null;
        }

        /// <summary>
        /// Makes this element and all below it live: templates are applied, then Loaded is raised.
        /// </summary>
        internal void Enter()
        {
            if (_isLive)
                return;
            _isLive = true;
            var control = this as Control;
            if (control != null)
                control.ApplyTemplate();
            foreach (var child in VisualChildren.ToList())
                child.Enter();
            if (Loaded != null)
                Loaded(this, new RoutedEventArgs());
        }
    }

    public class Application
    {
        private FrameworkElement _rootVisual;

        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        /// <summary>
        /// Setting the root visual makes its tree live.
        /// </summary>
        public FrameworkElement RootVisual
        {
            get { return _rootVisual; }
            set
            {
                _rootVisual = value;
                value.Enter();
            }
        }
    }

    public enum MessageBoxButton { OK, OKCancel }

    public enum MessageBoxResult { None, OK, Cancel }

    public static class MessageBox
    {
        /// <summary>
        /// The person: sees the next message box (text, caption, buttons) and answers it; OK when
        /// unset. Used once.
        /// </summary>
        public static Func<string, string, MessageBoxButton, MessageBoxResult> NextAnswer;

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            var answer = NextAnswer;
            NextAnswer = null;
            return answer == null ? MessageBoxResult.OK : answer(messageBoxText, caption, button);
        }
    }

    public class VisualState
    {
        public string Name { get; internal set; }
    }

    public class VisualStateGroup
    {
        private readonly List<VisualState> _states = new List<VisualState>();

        public IList States { get { return _states; } }

        public VisualState CurrentState { get; internal set; }
    }

    public static class VisualStateManager
    {
        public static IList GetVisualStateGroups(FrameworkElement obj)
        {
            return obj._visualStateGroups;
        }

        public static bool GoToState(Control control, string stateName, bool useTransitions)
        {
            if (control._templateRoot == null)
                return false;
            foreach (var group in control._templateRoot._visualStateGroups)
            {
                foreach (VisualState state in group.States)
                {
                    if (state.Name == stateName)
                    {
                        group.CurrentState = state;
                        return true;
                    }
                }
            }
            return false;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class TemplatePartAttribute : Attribute
    {
        public string Name { get; set; }

        public Type Type { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class TemplateVisualStateAttribute : Attribute
    {
        public string Name { get; set; }

        public string GroupName { get; set; }
    }
}

namespace System.Windows.Media
{
    public static class VisualTreeHelper
    {
        public static DependencyObject GetParent(DependencyObject reference)
        {
            var element = reference as FrameworkElement;
            return element == null ? null : element._parent;
        }
    }
}

namespace System.ComponentModel
{
    public static class DesignerProperties
    {
        /// <summary>
        /// Always false here, whereas in Silverlight it is true while the code runs inside a design
        /// tool.
        /// </summary>
        public static bool IsInDesignTool
        {
            get { return false; }
        }
    }
}

namespace System.Windows.Controls
{
    public enum Orientation { Vertical, Horizontal }

    public class Control : FrameworkElement
    {
        internal FrameworkElement _templateRoot;
        private readonly Dictionary<string, FrameworkElement> _templateChildren = new Dictionary<string, FrameworkElement>();
        private bool _isTemplateApplied;

        protected object DefaultStyleKey { get; set; }

        internal override IEnumerable<FrameworkElement> VisualChildren
        {
            get { return _templateRoot == null ? base.VisualChildren : new[] { _templateRoot }; }
        }

        /// <summary>
        /// Builds, once, the template that themes/generic.xaml in the assembly of DefaultStyleKey
        /// gives for this control's type, then calls OnApplyTemplate. False when there is none.
        /// </summary>
        public bool ApplyTemplate()
        {
            var type = DefaultStyleKey as Type;
            if (_isTemplateApplied || type == null)
                return false;
            XElement template;
            using (Stream stream = type.Assembly.GetManifestResourceStream("themes/generic.xaml"))
            {
                if (stream == null)
                    return false;
                template = XDocument.Load(stream).Root.Elements()
                    .Where(style => style.Name.LocalName == "Style" && ((string)style.Attribute("TargetType")).Split(':').Last() == type.Name)
                    .SelectMany(style => style.Descendants())
                    .FirstOrDefault(element => element.Name.LocalName == "ControlTemplate");
            }
            if (template == null)
                return false;
            _isTemplateApplied = true;
            if (template.HasElements)
            {
                _templateRoot = Build(template.Elements().First());
                Adopt(_templateRoot);
            }
            OnApplyTemplate();
            return true;
        }

        private FrameworkElement Build(XElement element)
        {
            // Element types are looked up by short name, and only Name attributes and visual state
            // names are read, while Silverlight's XAML parser also applies the element's other
            // attributes, bindings and property setters.
            Type type = typeof(Control).Assembly.GetTypes()
                .FirstOrDefault(t => t.Name == element.Name.LocalName && t.IsSubclassOf(typeof(FrameworkElement)));
            if (type == null)
                throw new InvalidOperationException("The template of " + GetType().Name + " names the unknown element " + element.Name.LocalName);
            var built = (FrameworkElement)Activator.CreateInstance(type);
            built.Name = XamlName(element);
            if (built.Name != null)
                _templateChildren[built.Name] = built;
            foreach (XElement child in element.Elements())
            {
                if (child.Name.LocalName == "VisualStateManager.VisualStateGroups")
                {
                    foreach (XElement group in child.Elements())
                    {
                        var stateGroup = new VisualStateGroup();
                        foreach (XElement state in group.Elements())
                            stateGroup.States.Add(new VisualState { Name = XamlName(state) });
                        built._visualStateGroups.Add(stateGroup);
                    }
                }
                else if (built is Panel)
                    ((Panel)built).Children.Add(Build(child));
                else
                    ((ContentControl)built).Content = Build(child);
            }
            return built;
        }

        private static string XamlName(XElement element)
        {
            return (string)element.Attributes().FirstOrDefault(attribute => attribute.Name.LocalName == "Name");
        }

        public virtual void OnApplyTemplate()
        {
        }

        protected DependencyObject GetTemplateChild(string childName)
        {
            FrameworkElement child;
            return _templateChildren.TryGetValue(childName, out child) ? child : null;
        }
    }

    public class ContentControl : Control
    {
        private object _content;

        public object Content
        {
            get { return _content; }
            set
            {
                Release(_content);
                _content = value;
                Adopt(value);
            }
        }

        internal override IEnumerable<FrameworkElement> VisualChildren
        {
            get { return base.VisualChildren.Concat(new[] { _content }.OfType<FrameworkElement>()); }
        }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        /// <summary>
        /// The person: clicks this button.
        /// </summary>
        public void PersonClick()
        {
            if (Click != null)
                Click(this, new RoutedEventArgs());
        }
    }

    public class ChildWindow : ContentControl
    {
        /// <summary>
        /// The person: the child windows open on the screen, in the order they were shown.
        /// </summary>
        public static readonly List<ChildWindow> OpenWindows = new List<ChildWindow>();

        private bool? _dialogResult;

        public event EventHandler Closed;

        public object Title { get; set; }

        /// <summary>
        /// Setting it closes the window.
        /// </summary>
        public bool? DialogResult
        {
            get { return _dialogResult; }
            set
            {
                _dialogResult = value;
                Close();
            }
        }

        public void Show()
        {
            OpenWindows.Add(this);
            Enter();
        }

        public void Close()
        {
            if (OpenWindows.Remove(this) && Closed != null)
                Closed(this, EventArgs.Empty);
        }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }

        public TextWrapping TextWrapping { get; set; }
    }

    public class UIElementCollection : Collection<FrameworkElement>
    {
        private readonly FrameworkElement _owner;

        internal UIElementCollection(FrameworkElement owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Only insertion adopts the item, so removing, replacing or clearing leaves the old
        /// child's parent set, and a child that already has a parent is not refused. Silverlight
        /// detaches removed children and throws when an element that already has a parent is added.
        /// </summary>
        protected override void InsertItem(int index, FrameworkElement item)
        {
            base.InsertItem(index, item);
            _owner.Adopt(item);
        }
    }

    public class Panel : FrameworkElement
    {
        public Panel()
        {
            Children = new UIElementCollection(this);
        }

        public UIElementCollection Children { get; private set; }

        internal override IEnumerable<FrameworkElement> VisualChildren
        {
            get { return Children; }
        }
    }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }

    public class RowDefinition
    {
        public GridLength Height { get; set; }
    }

    public class Grid : Panel
    {
        public static readonly DependencyProperty RowProperty
            = DependencyProperty.RegisterAttached("Row", typeof(int), typeof(Grid), new PropertyMetadata(0));

        public Grid()
        {
            RowDefinitions = new List<RowDefinition>();
        }

        public List<RowDefinition> RowDefinitions { get; private set; }
    }

    public class OpenFileDialog
    {
        /// <summary>
        /// The person: sees the next open-file dialog and picks its files; none (cancel) when
        /// unset or empty. Used once.
        /// </summary>
        public static Func<OpenFileDialog, IEnumerable<FileInfo>> NextPick;

        public string Filter { get; set; }

        public int FilterIndex { get; set; }

        public bool Multiselect { get; set; }

        public FileInfo File { get; private set; }

        public IEnumerable<FileInfo> Files { get; private set; }

        public bool? ShowDialog()
        {
            var pick = NextPick;
            NextPick = null;
            var files = pick == null ? null : pick(this);
            if (files == null || !files.Any())
                return false;
            Files = files.Take(Multiselect ? int.MaxValue : 1).ToList();
            File = Files.First();
            return true;
        }
    }
}
