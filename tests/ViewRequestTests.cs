/*
 * Tests how a view model's requests for message boxes, message windows, file pickers and child
 * windows reach the screen and how the answers come back. Each test raises a request on a view
 * model whose view holds a ViewEventHandlerControl. It then checks what opened on
 * ChildWindow.OpenWindows or what reached MessageBox.NextAnswer or OpenFileDialog.NextPick, and
 * what the callback received. These statics are shared across tests, so the constructor clears
 * them before every test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Xunit;

namespace ZalmeLor.Tests
{
    public class OrderViewModel : ViewModelBase
    {
    }

    /// <summary>
    /// A child view model that records what the loading view model hands it and how its window
    /// closed, so the tests can read both.
    /// </summary>
    public class EditViewModel : ViewModelBase
    {
        public ViewModelBase Parent;
        public bool? Result;

        public EditViewModel()
        {
            // ExchangeDataAvailable supplies the parent view model that raised the load request;
            // test AChildWindowIsShownWithTheDataAndTheCallback expects it to be the same object
            // as _viewModel.
            ExchangeDataAvailable += (sender, e) => Parent = e.ParentVM;
            // Result stays null until the window closes; it then holds the window's DialogResult,
            // which is true or false depending on how it closed.
            ChildWindowClosed += (sender, e) => Result = e.DialogResult;
        }
    }

    /// <summary>
    /// Its content is a ViewEventHandlerControl, so the child view model's own close request is
    /// handled inside its window.
    /// </summary>
    public class EditWindow : ChildWindow
    {
        public EditWindow()
        {
            DataContext = new EditViewModel();
            Content = new ViewEventHandlerControl();
        }
    }

    public class ViewRequestTests
    {
        private readonly OrderViewModel _viewModel = new OrderViewModel();

        public ViewRequestTests()
        {
            // xUnit builds a new instance for each test, but these lists and hooks are static, so
            // they are reset here to keep one test's windows and queued answers out of the next.
            ChildWindow.OpenWindows.Clear();
            MessageBox.NextAnswer = null;
            OpenFileDialog.NextPick = null;
            // Making the view the root visual is what lets its ViewEventHandlerControl wire
            // _viewModel's requests.
            new Application().RootVisual = View(_viewModel);
        }

        private static Grid View(ViewModelBase viewModel)
        {
            var view = new Grid { DataContext = viewModel };
            var toolbar = new StackPanel();
            toolbar.Children.Add(new ViewEventHandlerControl());
            view.Children.Add(toolbar);
            return view;
        }

        /// <summary>
        /// Returns null when nothing handled the request, because the callback is then never
        /// called.
        /// </summary>
        private static MessageBoxResult? AskOk(ViewModelBase viewModel)
        {
            MessageBoxResult? answer = null;
            viewModel.RaiseShowMsgBox(new ViewModelBase.ShowMsgBoxEventArgs("Saved", "Orders", MessageBoxButton.OK, result => answer = result));
            return answer;
        }

        private EditWindow LoadEditWindow(object data, Action<ViewModelBase, object> callback)
        {
            _viewModel.RaiseLoadChildWindow(new ViewModelBase.LoadChildWindowEventArgs(typeof(EditWindow), data, callback));
            // The window just opened is the last entry in OpenWindows.
            return Assert.IsType<EditWindow>(ChildWindow.OpenWindows.Last());
        }

        [Fact]
        public void AMessageBoxShowsTheRequestAndHandsBackTheAnswer()
        {
            string seen = null;
            // The tuple text lets one string assertion check the text, the caption and the button
            // set together.
            MessageBox.NextAnswer = (text, caption, button) => { seen = text + "|" + caption + "|" + button; return MessageBoxResult.Cancel; };
            MessageBoxResult? answer = null;

            _viewModel.RaiseShowMsgBox(new ViewModelBase.ShowMsgBoxEventArgs("Delete it?", "Orders", MessageBoxButton.OKCancel, result => answer = result));

            Assert.Equal("Delete it?|Orders|OKCancel", seen);
            Assert.Equal(MessageBoxResult.Cancel, answer);
        }

        [Fact]
        public void AMessageWindowShowsItsButtonsInARowAndReportsTheClickedTagOnce()
        {
            var answers = new List<object>();
            var buttons = new[] { new MessageWindowButton { Caption = "Yes", Tag = 1 }, new MessageWindowButton { Caption = "No", Tag = 2 } };

            // The verbatim string holds a literal backslash followed by n, yet the assertion
            // expects a real line break, so the window must turn that sequence into a newline.
            _viewModel.RaiseShowMessageWindow(new ViewModelBase.ShowMessageWindowEventArgs(@"Line one\nLine two", "Question", buttons, answers.Add));
            ChildWindow window = Screen.OnlyOpenWindow();
            Assert.Equal("Question", window.Title);
            Assert.Equal("Line one\nLine two", Screen.Text(window));
            Assert.Equal(Orientation.Horizontal, Screen.ButtonRow(window).Orientation);
            Assert.Equal(HorizontalAlignment.Right, Screen.ButtonRow(window).HorizontalAlignment);

            Screen.Click(window, "No");
            // Closing after the click must not report a second answer; answers would then hold two
            // entries.
            window.Close();

            Assert.Equal(new object[] { 2 }, answers);
            Assert.Empty(ChildWindow.OpenWindows);
        }

        [Fact]
        public void AMessageWindowWithoutButtonsHasOneOkButtonAndFiveAreRefused()
        {
            var answers = new List<object>();
            // With no buttons given, one OK button appears, and its tag reaches the callback as
            // null.
            _viewModel.RaiseShowMessageWindow(new ViewModelBase.ShowMessageWindowEventArgs("Done", "Orders", callback: answers.Add));
            Screen.Click(Screen.OnlyOpenWindow(), "OK");
            Assert.Equal(new object[] { null }, answers);

            var five = Enumerable.Range(1, 5).Select(tag => new MessageWindowButton { Caption = "Button", Tag = tag }).ToList();
            // Five buttons are refused before any window opens, which the empty OpenWindows list
            // then confirms.
            Assert.Throws<ArgumentOutOfRangeException>(() => _viewModel.RaiseShowMessageWindow(new ViewModelBase.ShowMessageWindowEventArgs("Pick", "Orders", five)));
            Assert.Empty(ChildWindow.OpenWindows);
        }

        [Fact]
        public void AnOpenFileDialogHandsThePickedFilesToTheCallback()
        {
            string seen = null;
            var files = new[] { new FileInfo("a.txt"), new FileInfo("b.txt") };
            OpenFileDialog.NextPick = dialog => { seen = dialog.Filter + "|" + dialog.FilterIndex + "|" + dialog.Multiselect; return files; };
            IEnumerable<FileInfo> picked = null;

            _viewModel.RaiseOpenFileDialog(new ViewModelBase.OpenFileDialogEventArgs("Text (*.txt)|*.txt", 1, true, chosen => picked = chosen));

            Assert.Equal("Text (*.txt)|*.txt|1|True", seen);
            Assert.Equal(files, picked);
        }

        [Fact]
        public void ASingleFileComesAsAListOfOneAndACancelledDialogCallsNothing()
        {
            var file = new FileInfo("a.txt");
            OpenFileDialog.NextPick = dialog => new[] { file };
            var calls = new List<IEnumerable<FileInfo>>();

            _viewModel.RaiseOpenFileDialog(new ViewModelBase.OpenFileDialogEventArgs("*.txt|*.txt", 1, false, calls.Add));
            // Both requests are identical, yet only one callback is expected. Only the first
            // dialog yields a pick, and the second counts as cancelled and must not call back.
            _viewModel.RaiseOpenFileDialog(new ViewModelBase.OpenFileDialogEventArgs("*.txt|*.txt", 1, false, calls.Add));

            Assert.Equal(new[] { file }, Assert.Single(calls));
        }

        [Fact]
        public void AChildWindowIsShownWithTheDataAndTheCallback()
        {
            Action<ViewModelBase, object> callback = (viewModel, result) => { };
            EventHandler<ViewModelBase.LoadChildWindowEventArgs> other = (sender, e) => { };
            // Adding and then removing another handler must leave the view's own handler in place;
            // the window would not open otherwise.
            _viewModel.LoadChildWindow += other;
            _viewModel.LoadChildWindow -= other;

            EditWindow window = LoadEditWindow("order 7", callback);

            var edit = (EditViewModel)window.DataContext;
            Assert.Same(window, Screen.OnlyOpenWindow());
            Assert.Equal("order 7", edit.ExchangeData);
            Assert.Same(callback, edit.Callback);
            Assert.Same(_viewModel, edit.Parent);
        }

        [Fact]
        public void OnlyAChildWindowSubclassCanBeLoaded()
        {
            // A plain ChildWindow is refused as well as a non-window type, so only a subclass
            // passes.
            Assert.Throws<ArgumentException>(() => new ViewModelBase.LoadChildWindowEventArgs(typeof(ChildWindow), null, null));
            Assert.Throws<ArgumentException>(() => new ViewModelBase.LoadChildWindowEventArgs(typeof(Grid), null, null));
        }

        [Fact]
        public void TheViewModelClosesItsChildWindowAndLearnsTheResult()
        {
            EditWindow accepted = LoadEditWindow(null, null);
            var acceptedViewModel = (ViewModelBase)accepted.DataContext;
            EventHandler other = (sender, e) => { };
            acceptedViewModel.CloseChildWindowView += other;
            acceptedViewModel.CloseChildWindowView -= other;
            // A close requested by the view model counts as accepted: DialogResult becomes true.
            acceptedViewModel.RaiseCloseChildWindowView();
            Assert.True(accepted.DialogResult);
            Assert.True(((EditViewModel)accepted.DataContext).Result);

            EditWindow dismissed = LoadEditWindow(null, null);
            // Closing the window directly counts as dismissed, so Result becomes false.
            dismissed.Close();
            Assert.False(((EditViewModel)dismissed.DataContext).Result);
            Assert.Empty(ChildWindow.OpenWindows);
        }

        [Fact]
        public void TheControlWiresTheRootViewOnceItsTemplateIsApplied()
        {
            var viewModel = new OrderViewModel();
            Grid view = View(viewModel);
            // The view is not yet the root, so no control has wired the view model and the answer
            // stays null.
            Assert.Null(AskOk(viewModel));

            new Application().RootVisual = view;

            // NextAnswer was cleared in the constructor, and the request is still answered with OK
            // once the view becomes the root.
            Assert.Equal(MessageBoxResult.OK, AskOk(viewModel));
        }

        [Fact]
        public void WithoutADataContextTheControlWiresNothing()
        {
            var viewModel = new OrderViewModel();
            Grid view = View(null);
            new Application().RootVisual = view;

            // A DataContext set after the view is already the root is not picked up, so the
            // request below goes unanswered.
            view.DataContext = viewModel;

            Assert.Null(AskOk(viewModel));
        }
    }
}
