// Stand-in for XNA 4.0's Microsoft.Xna.Framework.GamerServices.Guide (MonoGame has no GamerServices namespace).
// No marketplace or licence service exists here: the game is always a trial. Message boxes go to the standard output;
// the on-screen keyboard is the game window itself (GamerServicesComponent passes it the window's text input).
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        private static StandInAsyncResult result_Keyboard;
        private static string s_KeyboardTitle;
        private static string s_KeyboardText;
        private static string s_WindowTitle;
        private static bool b_EnterDown;

        /// <summary>
        ///   The window the keyboard input is typed into (set by GamerServicesComponent)
        /// </summary>
        internal static GameWindow Window { get; set; }

        /// <summary>
        ///   The purchase check: always trial, since nothing here can tell a bought copy. Only a test sets it otherwise.
        /// </summary>
        public static bool IsTrialMode { get; set; } = true;

        /// <summary>
        ///   True while the keyboard input is waiting for the player
        /// </summary>
        public static bool IsVisible { get; private set; }

        #region Marketplace and message box

        /// <summary>
        ///   There is no marketplace to reach: always fails
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
            throw new InvalidOperationException("No marketplace can be reached");
        }

        /// <summary>
        ///   Writes the title and the text to the standard output and completes at once
        /// </summary>
        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons, int focusButton,
            MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Console.WriteLine(title);
            Console.WriteLine(text);

            StandInAsyncResult result = new StandInAsyncResult(callback, state);
            result.Complete(null, true);
            return result;
        }

        #endregion

        #region Keyboard input

        /// <summary>
        ///   Starts taking text typed into the game window, starting from defaultText; the window title shows the prompt
        ///   and the text so far. Enter completes it (calling the callback) once let go.
        /// </summary>
        public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description, string defaultText,
            AsyncCallback callback, object state)
        {
            result_Keyboard = new StandInAsyncResult(callback, state);
            s_KeyboardTitle = title;
            s_KeyboardText = defaultText;
            s_WindowTitle = Window.Title;
            IsVisible = true;
            ShowKeyboardText();
            return result_Keyboard;
        }

        /// <summary>
        ///   The text the player typed
        /// </summary>
        public static string EndShowKeyboardInput(IAsyncResult result)
        {
            return (string)((StandInAsyncResult)result).Value;
        }

        /// <summary>
        ///   The window's text input while the keyboard input is visible: Backspace deletes, Enter completes (see Update)
        /// </summary>
        internal static void TextInput(object sender, TextInputEventArgs e)
        {
            if (!IsVisible)
                return;

            if (e.Key == Keys.Enter)
            {
                b_EnterDown = true;
                return;
            }

            if (e.Key == Keys.Back)
            {
                if (s_KeyboardText.Length > 0)
                    s_KeyboardText = s_KeyboardText.Substring(0, s_KeyboardText.Length - 1);
            }
            else if (!char.IsControl(e.Character))
            {
                s_KeyboardText += e.Character;
            }
            ShowKeyboardText();
        }

        /// <summary>
        ///   Completes the keyboard input once the Enter that ended it is let go, so the game does not take that Enter
        ///   as its own tap (the Guide's keyboard held the keys while it was shown)
        /// </summary>
        internal static void Update()
        {
            if (b_EnterDown && Keyboard.GetState().IsKeyUp(Keys.Enter))
            {
                b_EnterDown = false;
                Window.Title = s_WindowTitle;
                IsVisible = false;
                result_Keyboard.Complete(s_KeyboardText, false);
            }
        }

        private static void ShowKeyboardText()
        {
            Window.Title = s_KeyboardTitle + ": " + s_KeyboardText;
        }

        #endregion
    }
}
