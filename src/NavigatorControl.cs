/*
 * A templated control that shows one view at a time and swaps views by type. It creates each view
 * with Activator and places it, with the outgoing view when animated, into two template
 * ContentControls before playing a visual-state transition. NavigateToView records the target and
 * asks through a MessageWindow when the current view model reports IsDirty. Both the direct path
 * and the dialog's answer end in NavigateToView_Callback, which performs the swap. View-model
 * events wired in OnApplyTemplate call NavigateToView and NavigateAutoSwap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace ZalmeLor
{
    [TemplatePart(Name = "ContentControl1", Type = typeof(ContentControl))]
    [TemplatePart(Name = "ContentControl2", Type = typeof(ContentControl))]
    [TemplateVisualState(GroupName = "TransitionStates", Name = "Initial")]
    [TemplateVisualState(GroupName = "TransitionStates", Name = "EndAnimationBackward")]
    [TemplateVisualState(GroupName = "TransitionStates", Name = "EndAnimationForward")]
    public class NavigatorControl : Control
    {
        #region Dependency Properties

        /// <summary>
        /// Set the current View inside NavigatorControl
        /// </summary>
        public static readonly DependencyProperty DefaultViewProperty
            = DependencyProperty.Register(
                                          "DefaultView",
                                          typeof(string),
                                          typeof(NavigatorControl),
                                          new PropertyMetadata(null));
        /// <summary>
        /// Type name resolved with Type.GetType in OnApplyTemplate; null or empty loads nothing,
        /// and a name that does not resolve navigates to null, which clears the navigator.
        /// </summary>
        public string DefaultView
        {
            get { return (string)GetValue(DefaultViewProperty); }
            set { SetValue(DefaultViewProperty, value); }
        }

        /// <summary>
        /// Set the Animationmode while loading Default View inside NavigatorControl
        /// </summary>
        public static readonly DependencyProperty DefaultAnimationModeProperty
            = DependencyProperty.Register(
                                          "DefaultAnimationModeProperty",
                                          typeof(AnimationMode),
                                          typeof(NavigatorControl),
                                          new PropertyMetadata(AnimationMode.None));
        /// <summary>
        /// Used for the first view and by the NavigateToView overload without a mode; the default
        /// None swaps views without animation.
        /// </summary>
        public AnimationMode DefaultAnimationMode
        {
            get { return (AnimationMode)GetValue(DefaultAnimationModeProperty); }
            set { SetValue(DefaultAnimationModeProperty, value); }
        }

        /// <summary>
        /// The message if the other view in NavigatorControl has changed (IsDirty = true)
        /// This message insist to confirm if IsDirty view switching to other view
        /// </summary>
        public static readonly DependencyProperty IsDirtyQuestionProperty
            = DependencyProperty.Register(
                                          "IsDirtyQuestionProperty",
                                          typeof(string),
                                          typeof(NavigatorControl),
                                          new PropertyMetadata(null));
        /// <summary>
        /// Text of the unsaved-changes question; when null, NavigateToView uses an English default,
        /// as it does for the caption and both button captions below.
        /// </summary>
        public string IsDirtyQuestion
        {
            get { return (string)GetValue(IsDirtyQuestionProperty); }
            set { SetValue(IsDirtyQuestionProperty, value); }
        }

        public static readonly DependencyProperty IsDirtyQuestionCaptionProperty
            = DependencyProperty.Register(
                                          "IsDirtyQuestionCaptionProperty",
                                          typeof(string),
                                          typeof(NavigatorControl),
                                          new PropertyMetadata(null));
        public string IsDirtyQuestionCaption
        {
            get { return (string)GetValue(IsDirtyQuestionCaptionProperty); }
            set { SetValue(IsDirtyQuestionCaptionProperty, value); }
        }

        public static readonly DependencyProperty ContinueNavigationButtonCaptionProperty
            = DependencyProperty.Register(
                                          "ContinueNavigationButtonCaptionProperty",
                                          typeof(string),
                                          typeof(NavigatorControl),
                                          new PropertyMetadata(null));
        public string ContinueNavigationButtonCaption
        {
            get { return (string)GetValue(ContinueNavigationButtonCaptionProperty); }
            set { SetValue(ContinueNavigationButtonCaptionProperty, value); }
        }

        public static readonly DependencyProperty CancelNavigationButtonCaptionProperty
            = DependencyProperty.Register(
                                          "CancelNavigationButtonCaptionProperty",
                                          typeof(string),
                                          typeof(NavigatorControl),
                                          new PropertyMetadata(null));
        public string CancelNavigationButtonCaption
        {
            get { return (string)GetValue(CancelNavigationButtonCaptionProperty); }
            set { SetValue(CancelNavigationButtonCaptionProperty, value); }
        }

        /// <summary>
        /// Property to switch ChildWindow style to IsDirtyQuestionWindow
        /// </summary>
        public static readonly DependencyProperty IsDirtyQuestionWindowStyleProperty
            = DependencyProperty.Register(
                                          "IsDirtyQuestionWindowStyleProperty",
                                          typeof(Style),
                                          typeof(NavigatorControl),
                                          new PropertyMetadata(null));
        /// <summary>
        /// Passed to the MessageWindow for the unsaved-changes question; null leaves the window's
        /// own style in place.
        /// </summary>
        public Style IsDirtyQuestionWindowStyle
        {
            get { return (Style)GetValue(IsDirtyQuestionWindowStyleProperty); }
            set { SetValue(IsDirtyQuestionWindowStyleProperty, value); }
        }
        #endregion

        /// <summary>
        /// Template parts; both must be present before any navigation, because
        /// NavigateToView_Callback writes to both without checking.
        /// </summary>
        private ContentControl _contentControl1;
        private ContentControl _contentControl2;

        /// <summary>
        /// Set together with _currentView to the view last loaded; compared by type to skip
        /// navigating to the view already shown, and kept as the outgoing view during an animation.
        /// </summary>
        private FrameworkElement _previousView = null;
        /// <summary>
        /// Type of the view the last navigation replaced, the target of NavigateAutoSwap; null
        /// after the first navigation or after clearing.
        /// </summary>
        private Type _previousPreviousViewType = null;
        /// <summary>
        /// Read and toggled only by NavigateAutoSwap, starting at None.
        /// </summary>
        private AnimationMode _animationMode;

        private FrameworkElement _currentView = null;

        /// <summary>
        /// Pending target and mode, kept in fields because the unsaved-changes dialog answers later
        /// through NavigateToView_Callback.
        /// </summary>
        private Type _nextViewType;
        private AnimationMode _nextAnimationMode;

        public NavigatorControl()
        {
            DefaultStyleKey = typeof(NavigatorControl);

            // After loading, the data context's view model, if it is a ViewModelBase, gets
            // NavigatorLoad.
            Loaded += (sender, e) =>
                {
                    ViewModelBase vm = (DataContext as ViewModelBase);
                    if (vm != null)
                    {
                        vm.NavigatorLoad();
                    }
                };
        }

        public sealed override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _contentControl1 = GetTemplateChild("ContentControl1") as ContentControl;
            _contentControl2 = GetTemplateChild("ContentControl2") as ContentControl;

            // Without a data context there are no view-model events to wire and no default view is
            // loaded; the designer skips this too.
            if (DataContext == null || DesignerProperties.IsInDesignTool) 
                return;

            // Handle MessagingEvents
            ViewEventHandler.HandleNavigatorEvents(DataContext as ViewModelBase, this);

            if (string.IsNullOrEmpty(DefaultView))
                return;

            NavigateToView(System.Type.GetType(DefaultView), DefaultAnimationMode);
        }

        public void NavigateToView(Type nextViewType, AnimationMode animationMode)
        {
            _nextViewType = nextViewType;
            _nextAnimationMode = animationMode;

            if (_currentView != null && _currentView.DataContext != null)
            {
                // The shown view's DataContext must be a ViewModelBase here. When it is dirty, a
                // target of the same type as the shown view ends the call with neither a question
                // nor navigation; any other target, null included, asks first.
                if (((ViewModelBase)_currentView.DataContext).IsDirty)
                {
                    // Compare types of current view and new view
                    // If they are the same "do not navigate"
                    if (_previousView == null)
                    {
                        if (_nextViewType == null)
                            return;
                    }
                    else if (_previousView.GetType() == _nextViewType)
                        return;

                    string question = IsDirtyQuestion ?? "You changed your data. Do you want to save them before?";
                    string caption = IsDirtyQuestionCaption ?? "Save";
                    string continueNavigationButtonCaption = ContinueNavigationButtonCaption ?? "Do not save";
                    string cancelNavigationButtonCaption = CancelNavigationButtonCaption ?? "Go back to save";

                    // MessageWindow differ from MessageBox in having a Callback methode
                    List<MessageWindowButton> windowButton = new List<MessageWindowButton>();
                    // Order matters: MessageWindow returns the first button's tag when it is
                    // closed without a click, so dismissing the dialog counts as continuing the
                    // navigation.
                    windowButton.Add(new MessageWindowButton() { Caption = continueNavigationButtonCaption, Tag = "continueNavigation" });
                    windowButton.Add(new MessageWindowButton() { Caption = cancelNavigationButtonCaption, Tag = "cancelNavigation" });

                    // The window is shown and this call returns at once; NavigateToView_Callback
                    // later reads _nextViewType, so another NavigateToView before the answer
                    // replaces the target.
                    MessageWindow msgWindow = new MessageWindow(question, caption, windowButton, NavigateToView_Callback, IsDirtyQuestionWindowStyle);
                    msgWindow.Show();
                    return;
                }
                else
                    ((ViewModelBase)_currentView.DataContext).IsDirty = false;
            }

            // A clean or absent view skips the question and takes the same path as a confirmed
            // answer.
            NavigateToView_Callback("continueNavigation");
        }

        /// <summary>
        /// Performs the swap; any tag other than "continueNavigation", such as the cancel button's
        /// "cancelNavigation", returns without touching views or fields.
        /// </summary>
        private void NavigateToView_Callback(object tag)
        {
            // If callback is cancelNavigation we dont navigate
            if (tag.ToString() != "continueNavigation")
                return;

            // If there is no next view, the navigator is cleared
            if (_nextViewType == null)
            {
                // A null target empties both controls and forgets both views and the auto-swap
                // target.
                _contentControl1.Content = null;
                _contentControl2.Content = null;

                _previousView = null;
                _currentView = null;

                _previousPreviousViewType = null;
                return;
            }

            // Compare types of current view and new view
            // If they are the same "do not navigate"
            if (_previousView != null && _previousView.GetType() == _nextViewType)
                return;

            // Due to animation show view load into correct ContentControl
            var oldView = _nextAnimationMode == AnimationMode.Backward ? _contentControl2 : _contentControl1;
            // Backward puts the new view into ContentControl1 and the outgoing one into
            // ContentControl2; Forward and None use the reverse, so Forward shows old in 1 and new
            // in 2.
            var newView = _nextAnimationMode == AnimationMode.Backward ? _contentControl1 : _contentControl2;

            // Reset ContentControl
            oldView.Content = null;
            // Both are emptied first, since the outgoing view may sit in either control from the
            // last swap and an element can have only one parent; with None the outgoing view is
            // not put back.
            newView.Content = null;

            // Set previous or old view if animation is set
            if (_nextAnimationMode != AnimationMode.None )
                oldView.Content = _previousView;

            // Load new view
            var nextView = Activator.CreateInstance(_nextViewType) as FrameworkElement;
            // A type that isn't a FrameworkElement stops here after the controls were reset,
            // leaving the view fields as they were.
            if (nextView == null)
                return;
            newView.Content = nextView;
            
            // Let views exchange their data
            object exchangeData = null;
            if (_previousView != null)
            {
                // The outgoing view model's ExchangeData is handed to the new one; its DataContext
                // must be a ViewModelBase.
                exchangeData = ((ViewModelBase)_previousView.DataContext).ExchangeData;
                // Example: showing A then B sets this to A's type, so NavigateAutoSwap goes back
                // to A and then records B.
                _previousPreviousViewType = _previousView.GetType();
            }
            else
                _previousPreviousViewType = null;
            _previousView = nextView;
            // The new view's DataContext must already be a ViewModelBase here; it receives the
            // exchange data and the navigator's own view model.
            _currentView = nextView;
            ((ViewModelBase)nextView.DataContext).NavigationComplete(exchangeData, (ViewModelBase)this.DataContext);

            // Animation plays only after the new content is in place; None ends with no
            // visual-state change.
            if (_nextAnimationMode != AnimationMode.None )      
                ChangeVisualState(_nextAnimationMode, true);
        }

        public void NavigateToView(Type nextViewType)
        {
            NavigateToView(nextViewType, DefaultAnimationMode);
        }

        public void NavigateAutoSwap()
        {
            // Nothing to return to until a second view has been shown, or after clearing.
            if (_previousPreviousViewType == null)
                return;
            // Alternates direction starting from None: first call Backward, next Forward, then
            // Backward again, matching a back-and-forth between two views.
            _animationMode = _animationMode == AnimationMode.Backward ?
                              AnimationMode.Forward :
                              AnimationMode.Backward;
            NavigateToView(_previousPreviousViewType, _animationMode);
        }

        /// <summary>
        /// Called only with Forward or Backward; anything but Forward gets the backward state.
        /// </summary>
        private void ChangeVisualState(AnimationMode animationMode, bool useTransition)
        {
            if (animationMode == AnimationMode.Forward)
            {
                // Jumping to Initial without a transition first lets the end state's transition
                // play again even when the previous navigation reached the same end state.
                VisualStateManager.GoToState(this, "Initial", false);
                VisualStateManager.GoToState(this, "EndAnimationForward", useTransition);
            }
            else
            {
                VisualStateManager.GoToState(this, "Initial", false);
                VisualStateManager.GoToState(this, "EndAnimationBackward", useTransition);
            }
        }

    }
}
