/*
 * Reads a question window by position: its content is a Grid whose first child is a panel holding
 * the TextBlock with the question, and whose second child is the StackPanel of buttons.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Xunit;

namespace ZalmeLor.Tests
{
    /// <summary>
    /// What the person sees of a message window: its text and its buttons.
    /// </summary>
    internal static class Screen
    {
        public static ChildWindow OnlyOpenWindow()
        {
            // Fails the test unless exactly one window is open.
            return Assert.Single(ChildWindow.OpenWindows);
        }

        public static string Text(ChildWindow window)
        {
            return ((TextBlock)((Panel)((Grid)window.Content).Children[0]).Children[0]).Text;
        }

        public static StackPanel ButtonRow(ChildWindow window)
        {
            return (StackPanel)((Grid)window.Content).Children[1];
        }

        public static List<Button> Buttons(ChildWindow window)
        {
            return ButtonRow(window).Children.Cast<Button>().ToList();
        }

        public static void Click(ChildWindow window, string caption)
        {
            // Throws unless exactly one button has the caption.
            Buttons(window).Single(button => (string)button.Content == caption).PersonClick();
        }
    }
}
