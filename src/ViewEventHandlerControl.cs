using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;


namespace ZalmeLor
{
    /// <summary>
    /// Helper class to handle ViewModelBase Events in views
    /// </summary>
    public class ViewEventHandlerControl : Control
    {
        public ViewEventHandlerControl()
        {
            DefaultStyleKey = typeof(ViewEventHandlerControl);
        }

        /// <summary>
        /// Sealed so derived controls cannot change the order in which events are wired.
        /// </summary>
        public sealed override void OnApplyTemplate()
        {
            // This method exists to prevent a ViewEventHandlingcontrol to be used with xaml "TemplateBinding" inside a ControlTemplate
            // In this case the OnApplyTemplate method may be called before the data source is bound.
            // If the Control is created in code this is no problem, because the OnApplyTemplate method is called after the data source was set.
            // But then the same ControlTemplate cant be used in xaml!
            // The ControlTeplate problem (http://msdn.microsoft.com/de-de/library/system.windows.markup.templatebinding%28v=VS.95%29.aspx)

            // If this is overriden by default constructor, the ControlTemplate cant be changed!

            base.OnApplyTemplate();

            // Wires events only once a DataContext exists; otherwise nothing is connected for this
            // view.
            if (DataContext == null || DesignerProperties.IsInDesignTool) 
                return;

            FrameworkElement viewRoot = GetRoot(this) as FrameworkElement;

            ViewEventHandler.HandleViewModelBaseEvents(viewRoot, DataContext as ViewModelBase);
        }

        /// <summary>
        /// Walks visual parents up to the topmost element and returns the control itself when it
        /// has no parent.
        /// </summary>
        private static DependencyObject GetRoot(DependencyObject o)
        {
            // The Root Element is always inside the ControlTemplate not around this Control! 
            // So we search via GetRoot method
            DependencyObject result = VisualTreeHelper.GetParent(o);
            if (result == null)
                return o;
            else
                return GetRoot(result);
        }

    }
}
