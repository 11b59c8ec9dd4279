using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Reflection;
using System.Collections.Generic;

namespace ZalmeLor
{
    /// <summary>
    /// Helper class to handle ViewModelBase Events in views
    /// </summary>
    public static class ViewEventHandler
    {

        /// <summary>
        /// Wires a view model's dialog and child-window requests to real UI for the given view;
        /// call it once per view model, since every call adds another set of handlers.
        /// </summary>
        public static void HandleViewModelBaseEvents(FrameworkElement view, ViewModelBase viewModel)
        {

                /// Handler to show MessageBox
                viewModel.ShowMsgBox += (sender, e) =>
                {
                    // MessageBox.Show blocks until the user answers, so the callback runs
                    // synchronously with the result.
                    MessageBoxResult button = MessageBox.Show(e.Content,
                                                              e.Caption,
                                                              e.Button);

                    if (e.Callback != null)
                        e.Callback(button);
                };

                // Handler to show a MessageWindow

                viewModel.ShowMessageWindow += (sender, e) =>
                                               {
                                                   // Without buttons the window gets its single "OK" button.
                                                   var msgWindow = e.Buttons == null
                                                                       ? new MessageWindow(e.Message, e.Caption, e.Callback, e.MessageWindowStyle)
                                                                       : new MessageWindow(e.Message, e.Caption, e.Buttons, e.Callback, e.MessageWindowStyle);
                                                   // Show does not block; the result reaches e.Callback
                                                   // later through the window's Closed handler.
                                                   msgWindow.Show();
                                               };

                #region Dialog OpenFileDialog

                viewModel.OpenFileDialog += (sender, e) =>
                {
                    // Silverlight OpenFileDialog
                    // http://silverlight.net/learn/videos/all/openfiledialog/
                    var fileDialog = new OpenFileDialog()
                    {
                        Filter = e.Filter,
                        FilterIndex = e.FilterIndex,
                        Multiselect = e.Multiselect
                    };

                    var result = fileDialog.ShowDialog();

                    if (result == true && e.Callback != null)
                    {
                        // With single selection the one chosen file is wrapped in a list, so the
                        // callback always gets a file list.
                        e.Callback(e.Multiselect ? fileDialog.Files : new List<FileInfo> { fileDialog.File });
                    }
                };
                #endregion

                /// Handler to load a ChildWindow
                viewModel.LoadChildWindow += (sender, e) =>
                    {
                        // The child window type needs a public parameterless constructor; a type
                        // that is not a ChildWindow is ignored.
                        var childWindow = Activator.CreateInstance(e.ViewType) as ChildWindow;
                        if (childWindow != null)
                        {
                            // The child window's DataContext must already be a ViewModelBase once
                            // it is constructed; it is cast and used without a check.
                            var vmb = (childWindow.DataContext as ViewModelBase);
                            vmb.PassExchangeData(e.Data, e.Callback, (ViewModelBase)view.DataContext);
                            childWindow.GetType().InvokeMember("Show", BindingFlags.InvokeMethod, null, childWindow, null);
                        }
                    };

                // Register functions to close Childwindows only, not for other views!
                if (view.GetType().IsSubclassOf(typeof(ChildWindow)))
                {
                    // If inside a ChildWindow the OK button was clicked, we set the DialogResult to true!
                    Action okButtonAction = () => { ((ChildWindow)view).DialogResult = true; };
                    // Requesting a close from the view model sets DialogResult to true, which
                    // closes the window as accepted.
                    viewModel.CloseChildWindowView += (sender, e) => { okButtonAction(); };

                    // If Close button was clicked, the ChildWindow is closed
                    // Let the ViewModel know that a ChildWindow was closed and pass DialogResult
                    ((ChildWindow)view).Closed += delegate { ((ViewModelBase)view.DataContext).SendChildWindowClosed(((ChildWindow)view).DialogResult ?? false); };
                }
            }

        /// <summary>
        /// Null arguments are ignored, so a navigator without a view model simply does not navigate
        /// on request.
        /// </summary>
        internal static void HandleNavigatorEvents(ViewModelBase vm, NavigatorControl navigatorControl)
        {
            if (vm == null)
                return;
            if (navigatorControl == null)
                return;

            // Handle changing to previous view
            vm.NavigateAutoSwap += (sender, e) => { navigatorControl.NavigateAutoSwap(); };

            // Handle navigator
            vm.NavigateToView += (sender, e) => { navigatorControl.NavigateToView(e.NavigateToViewType, e.Mode); };

        }
    }
}
