using System;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows;

namespace ZalmeLor
{
    /// <summary>
    /// Child window built entirely in code, with the message text on top and up to four buttons
    /// below, reporting the chosen button's tag to a callback once it closes.
    /// </summary>
    internal class MessageWindow : ChildWindow
    {
        private Action<object> _callback;

        /// <summary>
        /// Single-button form: one "OK" button whose Tag is null, so the callback receives null.
        /// </summary>
        public MessageWindow(string message, string caption, Action<object> callback, Style style)
        {

                List<MessageWindowButton> windowButtons = new List<MessageWindowButton>();
                windowButtons.Add(new MessageWindowButton() { Caption = "OK" });
                Init(message, caption, windowButtons, callback, style);
        }

        public MessageWindow(string message, string caption, IList<MessageWindowButton> buttons, Action<object> callback, Style style)
        {

                Init(message, caption, buttons, callback, style);
        }

        private void Init(string message, string caption, IList<MessageWindowButton> buttons, Action<object> callback, Style style)
        {
            // More than four buttons throws before any state is set or any control is built.
            if (buttons.Count > 4)
                throw new ArgumentOutOfRangeException("buttons", "Maximum 4 Buttons allowed");

            _callback = callback;

                // Creation of Grid and StackPanel for messagetext and buttons
                double maxWidth = 180D;

                Grid gridPanel = new Grid();
                gridPanel.RowDefinitions.Add(new RowDefinition());
                gridPanel.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(0D, GridUnitType.Auto) });

                // StackPanel for message text is the top row of the grid
                StackPanel messagePanel = new StackPanel();

                TextBlock ctrlMessage = new TextBlock();

                // We dont wanna have a 0 width message window
                ctrlMessage.Text = "a";

                // MessageBox caption
                // The caption is the title of the child window
                ctrlMessage.Text = caption;
                // ActualWidth is read before any layout pass has run, so these width terms may
                // contribute nothing and the 180 floor then decides the width.
                maxWidth = Math.Max(maxWidth, ctrlMessage.ActualWidth + 40D);
                this.Title = caption;

                // MessageBox message
                ctrlMessage.Text = message.Replace(@"\n", "\n");
                ctrlMessage.TextWrapping = TextWrapping.Wrap;
                maxWidth = Math.Max(maxWidth, ctrlMessage.ActualWidth);

                messagePanel.Children.Add(ctrlMessage);
                gridPanel.Children.Add(messagePanel);

                // StackPanel with buttons is the bottom row of the grid
                StackPanel buttonPanel = new StackPanel();
                // Row index 2 is past the two defined rows; the grid places it in its last row.
                buttonPanel.SetValue(Grid.RowProperty, 2);
                buttonPanel.Orientation = Orientation.Horizontal;
                buttonPanel.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;

                double buttonsWidth = 0;
                bool isFirstButton = true;
                Button button;

                foreach (var buttonExt in buttons)
                {
                    // Set tag of first button as closing tag
                    if (isFirstButton)
                    {
                        // Closing the window without clicking a button reports the first button's
                        // tag, so the first button doubles as the default or cancel answer.
                        _closingTag = buttonExt.Tag;
                    }
                    isFirstButton = false;

                    // Create Caption for button
                    button = new Button();
                    button.Content = buttonExt.Caption;
  
                    // Tag is the value the callback function will deliver back
                    button.Tag = buttonExt.Tag;
                    // Sums button widths because the buttons form one row in the width estimate.
                    buttonsWidth += button.ActualWidth;
                    maxWidth = Math.Max(maxWidth, buttonsWidth);
                    button.Click += button_Click;

                    buttonPanel.Children.Add(button);
                }

                gridPanel.Children.Add(buttonPanel);

                // Set width of Dialogbox = messagebox width +40

                // Maximale Größe wird eingehalten!
                if (maxWidth > 700D)
                    this.Width = 700D;
                else
                    this.Width = maxWidth + 40;

                // Height follows the message's measured height plus 140 for the title bar and
                // button row.
                this.Height = ctrlMessage.ActualHeight + 140;

                // Add Grid to ChildWindow
                this.Content = gridPanel;

                // Apply style from standard dialog control
                if (style != null)
                    this.Style = style;

                // Connect the Close event to message callback
                this.Closed += new EventHandler(MBox_Closed);
        }

        /// <summary>
        /// Runs on every close, whether through a button or the window's own close control, so the
        /// callback fires exactly once per window.
        /// </summary>
        private void MBox_Closed(object sender, EventArgs e)
        {
            // Pass clicked callback button to callback function
            if (_callback != null)
                _callback(_closingTag);
        }

        private object _closingTag;
        /// <summary>
        /// Records the clicked button's tag before closing, so the Closed handler reports this tag
        /// rather than the default.
        /// </summary>
        private void button_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;

            // Get clicked button value from tag of the button
            if (button != null)
                _closingTag = button.Tag;

            // Close message window
            this.Close();
        }
    }
}
