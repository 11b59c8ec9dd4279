/*
 * Runs the navigation features once from the console and prints which page is shown after each
 * step. It builds a main page that carries the main view model, a navigator and a view event
 * handler control. It then makes page requests and answers the dirty-page question and a message
 * window by clicking their buttons. Each page reports itself through the static Shown field from
 * its Loaded handler, and that field is how Print knows the current page.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ZalmeLor.Example
{
    /// <summary>
    /// The main page's view model: its navigator and its ViewEventHandlerControl serve it.
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
    }

    /// <summary>
    /// A page's view model asks the main view model, handed in as ParentVM, to navigate.
    /// </summary>
    public class PageViewModel : ViewModelBase
    {
        /// <summary>
        /// Stays null until ExchangeDataAvailable brings the parent view model, so GoTo works only
        /// after that event has been raised.
        /// </summary>
        private ViewModelBase _navigator;

        public PageViewModel()
        {
            ExchangeDataAvailable += (sender, e) => _navigator = e.ParentVM;
        }

        public void GoTo(Type page, AnimationMode mode)
        {
            _navigator.RaiseNavigateToView(new NavigateToViewEventArgs(page, mode));
        }
    }

    public class PageA : Grid
    {
        public PageA()
        {
            DataContext = new PageViewModel();
            // PageB inherits this constructor, so a PageB also gets its own view model and also
            // sets Shown when it loads.
            Loaded += (sender, e) => Program.Shown = this;
        }
    }

    public class PageB : PageA
    {
    }

    public static class Program
    {
        public static FrameworkElement Shown;

        public static void Main()
        {
            // The host's part: the main page as the root visual.
            var main = new MainViewModel();
            var mainPage = new Grid { DataContext = main };
            mainPage.Children.Add(new NavigatorControl { DefaultView = typeof(PageA).AssemblyQualifiedName });
            mainPage.Children.Add(new ViewEventHandlerControl());
            // Setting RootVisual loads the tree, and Print reads Shown straight after, so a page
            // must have loaded by then; Print throws if none has.
            new Application().RootVisual = mainPage;
            Print("Start");

            ((PageViewModel)Shown.DataContext).GoTo(typeof(PageB), AnimationMode.Forward);
            Print("Page A asked for page B");

            var pageB = (PageViewModel)Shown.DataContext;
            // With the page dirty, the request waits on a question window, and the button clicked
            // there decides whether page A is shown.
            pageB.IsDirty = true;
            pageB.GoTo(typeof(PageA), AnimationMode.Backward);
            Answer("Go back to save");
            Print("Dirty page B asked for page A, answered \"Go back to save\"");
            pageB.GoTo(typeof(PageA), AnimationMode.Backward);
            Answer("Do not save");
            Print("Dirty page B asked for page A, answered \"Do not save\"");

            main.RaiseNavigateAutoSwap();
            Print("Auto-swap");

            var buttons = new List<MessageWindowButton>
            {
                new MessageWindowButton { Caption = "Yes", Tag = "yes" },
                new MessageWindowButton { Caption = "No", Tag = "no" }
            };
            main.RaiseShowMessageWindow(new ViewModelBase.ShowMessageWindowEventArgs("Keep the order?", "Order", buttons,
                tag => Console.WriteLine("The message window answered: " + tag)));
            Answer("No");
        }

        private static void Print(string step)
        {
            Console.WriteLine(step + ": " + Shown.GetType().Name + " is shown");
        }

        /// <summary>
        /// The person at the screen clicks a button of the open window, through the stand-in.
        /// </summary>
        private static void Answer(string caption)
        {
            // Only the first open window is read, and its content must be a Grid whose second
            // child is the panel of buttons.
            var buttonRow = (Panel)((Grid)ChildWindow.OpenWindows[0].Content).Children[1];
            foreach (Button button in buttonRow.Children)
            {
                // Every button whose caption matches is clicked, and a caption that is not a
                // string makes this cast throw.
                if ((string)button.Content == caption)
                    button.PersonClick();
            }
        }
    }
}
