/*
 * Drives a NavigatorControl hosted in a live tree under a ShellViewModel and checks what each of
 * its two template ContentControls holds. It also checks the visual state the navigator ends in,
 * what the new page's view model receives, and the question window shown for a dirty page. Each
 * test gets a fresh shell, navigator and Application from the constructor, and the navigator
 * reaches the shell through the inherited DataContext. Requests go through the shell's
 * RaiseNavigateToView, and each page's view model records what its ExchangeDataAvailable event
 * brought.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Xunit;

namespace ZalmeLor.Tests
{
    public class ShellViewModel : ViewModelBase
    {
        /// <summary>
        /// Counts of NavigatorLoaded and NavigationCompleted raised on the shell, which the tests
        /// compare after loading and after requests.
        /// </summary>
        public int Loads;
        public int Completions;

        public ShellViewModel()
        {
            NavigatorLoaded += (sender, e) => Loads++;
            NavigationCompleted += (sender, e) => Completions++;
        }
    }

    public class PageViewModel : ViewModelBase
    {
        public object Received;
        public ViewModelBase Parent;

        public PageViewModel()
        {
            ExchangeDataAvailable += (sender, e) => { Received = e.ExchangeData; Parent = e.ParentVM; };
        }
    }

    public class PageA : Grid
    {
        public PageA()
        {
            DataContext = new PageViewModel();
        }
    }

    /// <summary>
    /// Inherits PageA's constructor, so each PageB also carries its own PageViewModel.
    /// </summary>
    public class PageB : PageA
    {
    }

    /// <summary>
    /// A NavigatorControl that lets the test look at its template parts and transition state.
    /// </summary>
    public class TestNavigator : NavigatorControl
    {
        /// <summary>
        /// Reads the Content of the template part "ContentControl1" or "ContentControl2". Which of
        /// the two receives the new page depends on the animation direction, as the tests below
        /// show.
        /// </summary>
        public object Shown(int contentControl)
        {
            return ((ContentControl)GetTemplateChild("ContentControl" + contentControl)).Content;
        }

        public string State
        {
            get
            {
                // The parent of ContentControl1 is taken as the element carrying the visual state
                // groups. Single requires exactly one group there, and CurrentState must have been
                // set by a transition before this is read.
                var root = (FrameworkElement)VisualTreeHelper.GetParent(GetTemplateChild("ContentControl1"));
                return VisualStateManager.GetVisualStateGroups(root).Cast<VisualStateGroup>().Single().CurrentState.Name;
            }
        }
    }

    public class NavigatorControlTests
    {
        private readonly ShellViewModel _shell = new ShellViewModel();
        private readonly TestNavigator _navigator = new TestNavigator { DefaultView = typeof(PageA).AssemblyQualifiedName };

        public NavigatorControlTests()
        {
            // OpenWindows is static, so emptying it keeps windows left by earlier tests from
            // failing Screen.OnlyOpenWindow.
            ChildWindow.OpenWindows.Clear();
            var root = new Grid { DataContext = _shell };
            root.Children.Add(_navigator);
            // The navigator loads and shows its default view only once the tree under RootVisual
            // goes live.
            new Application().RootVisual = root;
        }

        private void NavigateTo(Type view, AnimationMode mode = AnimationMode.None)
        {
            _shell.RaiseNavigateToView(new ViewModelBase.NavigateToViewEventArgs(view, mode));
        }

        private PageViewModel ShownViewModel()
        {
            return (PageViewModel)((FrameworkElement)_navigator.Shown(2)).DataContext;
        }

        private static ChildWindow AssertQuestion(string caption, string question, params string[] buttonCaptions)
        {
            ChildWindow window = Screen.OnlyOpenWindow();
            Assert.Equal(caption, window.Title);
            Assert.Equal(question, Screen.Text(window));
            Assert.Equal(buttonCaptions, Screen.Buttons(window).Select(button => button.Content));
            return window;
        }

        [Fact]
        public void TheDefaultViewIsShownOnceTheNavigatorIsLoaded()
        {
            Assert.IsType<PageA>(_navigator.Shown(2));
            Assert.Null(_navigator.Shown(1));
            Assert.Same(_shell, ShownViewModel().Parent);
            // Only one NavigatorLoaded is expected from building the tree.
            Assert.Equal(1, _shell.Loads);
        }

        [Fact]
        public void ARequestShowsTheNewViewAndHandsItTheExchangeData()
        {
            var pageA = (PageA)_navigator.Shown(2);
            ((ViewModelBase)pageA.DataContext).ExchangeData = "order 7";

            NavigateTo(typeof(PageB), AnimationMode.Forward);

            Assert.IsType<PageB>(_navigator.Shown(2));
            // Forward puts the new page in the second control and leaves the old PageA instance in
            // the first.
            Assert.Same(pageA, _navigator.Shown(1));
            Assert.Equal("EndAnimationForward", _navigator.State);
            // Data set on page A's view model is expected on page B's view model, both as its
            // ExchangeData and through its event.
            Assert.Equal("order 7", ShownViewModel().ExchangeData);
            Assert.Equal("order 7", ShownViewModel().Received);
            Assert.Same(_shell, ShownViewModel().Parent);
            // Two completions after a single request, so the default view shown on load counts as
            // one of them.
            Assert.Equal(2, _shell.Completions);
        }

        [Fact]
        public void BackwardFillsTheFirstControlTheShownTypeIsKeptAndNullClears()
        {
            NavigateTo(typeof(PageB));
            var pageB = _navigator.Shown(2);

            // Asking for the type already shown keeps the same instance and leaves the first
            // control empty.
            NavigateTo(typeof(PageB), AnimationMode.Forward);
            Assert.Same(pageB, _navigator.Shown(2));
            Assert.Null(_navigator.Shown(1));

            // Backward puts the new page in the first control while the second still holds page B.
            NavigateTo(typeof(PageA), AnimationMode.Backward);
            Assert.IsType<PageA>(_navigator.Shown(1));
            Assert.Same(pageB, _navigator.Shown(2));
            Assert.Equal("EndAnimationBackward", _navigator.State);

            NavigateTo(null);
            Assert.Null(_navigator.Shown(1));
            Assert.Null(_navigator.Shown(2));
        }

        [Fact]
        public void ADirtyViewAsksFirstAndCancelStaysWhateverTheTarget()
        {
            var style = new Style();
            _navigator.IsDirtyQuestionWindowStyle = style;
            var pageA = _navigator.Shown(2);
            ShownViewModel().IsDirty = true;

            NavigateTo(typeof(PageB));
            ChildWindow question = AssertQuestion("Save", "You changed your data. Do you want to save them before?", "Do not save", "Go back to save");
            Assert.Same(style, question.Style);
            Assert.Same(pageA, _navigator.Shown(2));

            // "Go back to save" cancels. The next step shows that it cancels even for a null
            // target, which otherwise clears both controls.
            Screen.Click(question, "Go back to save");
            NavigateTo(null);
            Screen.Click(Screen.OnlyOpenWindow(), "Go back to save");
            Assert.Same(pageA, _navigator.Shown(2));

            NavigateTo(typeof(PageB));
            // "Do not save" goes on with the request and leaves no window open.
            Screen.Click(Screen.OnlyOpenWindow(), "Do not save");
            Assert.IsType<PageB>(_navigator.Shown(2));
            Assert.Empty(ChildWindow.OpenWindows);
        }

        [Fact]
        public void TheQuestionTakesTheSetTextsAndClosingItNavigates()
        {
            _navigator.IsDirtyQuestion = "Drop the changes?";
            _navigator.IsDirtyQuestionCaption = "Unsaved";
            _navigator.ContinueNavigationButtonCaption = "Drop";
            _navigator.CancelNavigationButtonCaption = "Keep";
            ShownViewModel().IsDirty = true;

            NavigateTo(typeof(PageB));
            ChildWindow question = AssertQuestion("Unsaved", "Drop the changes?", "Drop", "Keep");

            // Closing the window without a button counts as going on with the navigation.
            question.Close();
            Assert.IsType<PageB>(_navigator.Shown(2));
        }

        [Fact]
        public void AutoSwapReturnsToThePreviousViewTypeBackwardThenForward()
        {
            var pageA = _navigator.Shown(2);
            // With no earlier view type, auto-swap keeps the same page instance.
            _shell.RaiseNavigateAutoSwap();
            Assert.Same(pageA, _navigator.Shown(2));

            NavigateTo(typeof(PageB));
            _shell.RaiseNavigateAutoSwap();
            // After A then B, auto-swap goes backward to a new PageA instance placed in the first
            // control.
            Assert.IsType<PageA>(_navigator.Shown(1));
            Assert.NotSame(pageA, _navigator.Shown(1));
            Assert.Equal("EndAnimationBackward", _navigator.State);

            _shell.RaiseNavigateAutoSwap();
            Assert.IsType<PageB>(_navigator.Shown(2));
            Assert.Equal("EndAnimationForward", _navigator.State);
        }
    }
}
