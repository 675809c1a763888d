using System.Collections.Generic;
using UnityEngine;

namespace Simple
{
    /// <summary>
    /// Static IMGUI helper for the console overlay; s_position is shared state reused by each
    /// section, so every section must set it before drawing.
    /// </summary>
    internal class ConsoleGUI
    {
        private static GUIContent textSize = new GUIContent();
        static Rect s_position = new Rect(0, 0, 0, 0);
        private static Vector2 scrollPosition = Vector2.zero;

        /// <summary>
        /// Generates the GUI to display the console on screen.
        /// </summary>
        public static string DisplayGUI(List<MessageObject> output)
        {
            string result = string.Empty;

            //display the debug output
            s_position.x = 0;
            s_position.y = 0;
            s_position.width = Screen.width;
            s_position.height = Screen.height * 0.5f;

            // The output pane fills the top half of the screen; the command line and suggestions
            // are laid out below it from the same s_position.
            DisplayOutput(output, false);

            //display the cmd line
            s_position.y = Screen.height * 0.5f;
            s_position.height = 20;
            result = textbox(SimpleConsole.cmdLineText, string.Empty);

            s_position.y = Screen.height * 0.5f + 20;
            // Suggestions take half of what remains under the command line: on a 1080-pixel
            // screen, (540 - 20) * 0.5 = 260 pixels.
            s_position.height = (Screen.height * 0.5f - 20) * 0.5f;
            DisplaySuggestions(false);

            return result;
        }

        /// <summary>
        /// Generates a textbox
        /// </summary>
        private static string textbox(string text, string controlName)
        {
            // Uses the shared s_position and the console's caret, so it must be called after
            // DisplayGUI has placed the command line.
            return textbox(text, controlName, s_position, SimpleConsole.caretPosition);
        }
        /// <summary>
        /// Generates a textbox
        /// </summary>
        public static string textbox(string text, string controlName, Rect position)
        {
            // A zero caret position moves the cursor to the start if a caret update is pending.
            return textbox(text, controlName, position, Vector2.zero);
        }
        /// <summary>
        /// Generates a textbox
        /// </summary>
        public static string textbox(string text, string controlName, Rect position, Vector2 caretPosition)
        {
            //set the controlName if we need to
            if (string.Empty.Equals(controlName) || controlName == null)
            {
                // Null or empty names fall back to "commandLine", so every unnamed textbox shares
                // that focus name.
                controlName = "commandLine";
            }
            GUI.SetNextControlName(controlName);

            text = GUI.TextField(position, text);

            /*
             * One would expect that GUI.FocusControl should be 
             * called on whatever events causes the console to be
             * shown, i.e. the show_console command. However, FocusControl 
             * doesn't seem to affect controls not yet created, so it had 
             * to be called after the text field is created, as a result of
             * which, FocusControl is called in this method every frame.
            */
            GUI.FocusControl(controlName);

            //Set the caret position for SetControlCaretPosition so the user can't just move it 
            //when they type something in
            if (SimpleConsole.updatedCaret && Event.current.type == EventType.Repaint)
            {
                // Looks up the editor state of whichever control has keyboard focus, which is this
                // field because it was just focused.
                TextEditor te = (TextEditor)GUIUtility.GetStateObject(typeof(TextEditor), GUIUtility.keyboardControl);
                if (te != null)
                {
                    te.MoveCursorToPosition(caretPosition);
                }

                SimpleConsole.updatedCaret = false;
            }

            return text;
        }

        /// <summary>
        /// Displays the suggestions
        /// </summary>
        private static void DisplaySuggestions(bool reverse)
        {
            const int NUM_SUGGESTIONS = 5;

            // Nothing is drawn, not even the box, when there are no suggestions.
            if (SimpleConsole.commandSuggestions.Count < 1)
            {
                return;
            }

            var suggestionObjects = SimpleConsole.commandSuggestions;
            if (reverse)
            {
                // Reverse works in place on the console's own list, so the order it keeps is
                // changed for later frames too.
                suggestionObjects.Reverse();
            }

            string cmd = SimpleConsole.command;

            GUI.Box(s_position, string.Empty);
            GUILayout.BeginArea(s_position);
            GUILayout.BeginVertical();

            // Width of the typed command; each suggestion's typed prefix gets this width so the
            // completions line up.
            Vector2 sizeTheSizeOfThisWord = GUI.skin.label.CalcSize(new GUIContent(cmd));
            int i = 0;
            Color startColor = GUI.color;
            int j = 0;
            foreach (var suggestion in suggestionObjects)
            {
                // Only the first NUM_SUGGESTIONS are drawn; the counter stops the loop at the
                // sixth item.
                if (i++ == NUM_SUGGESTIONS) { break; }

                string cmdName = suggestion.cmdName;
                string cmdDesc = suggestion.cmdDesc;

                GUILayout.BeginHorizontal();

                // j counts drawn rows, so the highlight matches m_currentSuggestionIndex as an
                // index into the list order shown.
                GUI.color = (SimpleConsole.m_currentSuggestionIndex == j) ? Color.yellow : Color.green;
                // Assumes each suggestion name is at least as long as the typed command; a shorter
                // name makes Substring throw.
                GUILayout.Label(suggestion.cmdName.Substring(0, cmd.Length), GUILayout.Width(sizeTheSizeOfThisWord.x));
                GUILayout.Space(-4); // Use this to try to get text between retyped text and the suggested completion

                GUI.color = (SimpleConsole.m_currentSuggestionIndex == j) ? Color.yellow : startColor;
                GUILayout.Label(suggestion.cmdName.Substring(cmd.Length, cmdName.Length - cmd.Length));

                GUILayout.EndHorizontal();
                // Negative spacing pulls the description up under its name to keep rows compact.
                GUILayout.Space(-sizeTheSizeOfThisWord.y * 0.5f);
                if (cmdDesc.Length > 0)
                {
                    GUILayout.Space(-10); //Stop this getting too large.
                    GUILayout.Label(cmdDesc);
                }

                j++;
            }

            GUI.color = startColor;

            GUILayout.EndVertical();

            GUILayout.EndArea();
        }

        /// <summary>
        /// Displays the debug output
        /// </summary>
        private static void DisplayOutput(List<MessageObject> output, bool reverse)
        {
            if (reverse)
            {
                // Reversal is in place, so the caller's list order changes.
                output.Reverse();
            }

            GUI.Box(s_position, string.Empty);
            GUILayout.BeginArea(s_position);
            // Begin the ScrollView
            Vector2 newScrollPos = GUILayout.BeginScrollView(new Vector2(0, float.MaxValue));
            scrollPosition.x = newScrollPos.x;
            scrollPosition.y = newScrollPos.y;

            //begin scroll with just a vertical
            GUILayout.BeginVertical();
            Color startColor = GUI.contentColor;

            int lineHeight = 0;
            foreach (var message in output)
            {
                lineHeight++;
                GUILayout.BeginHorizontal();
                foreach (TextObject text in message)
                {
                    GUI.contentColor = text.color;

                    // Each embedded newline closes the current row and starts a new one, with -10
                    // spacing to tighten the lines; the piece after the last newline stays on its row.
                    var toProcess = text.text.Split('\n');
                    if (toProcess.Length > 1)
                    {
                        for (int i = 0; i < toProcess.Length; i++)
                        {
                            textSize.text = toProcess[i];
                            Vector2 sizeTheSizeOfThisWord = GUI.skin.label.CalcSize(textSize);
                            GUILayout.Label(toProcess[i], GUILayout.Width(sizeTheSizeOfThisWord.x));
                            if (i == toProcess.Length - 1)
                                break;
                            GUILayout.EndHorizontal();
                            GUILayout.Space(-10);
                            GUILayout.BeginHorizontal();
                        }
                    }
                    else
                    {
                        textSize.text = text.text;
                        Vector2 sizeTheSizeOfThisWord = GUI.skin.label.CalcSize(textSize);
                        GUILayout.Label(text.text, GUILayout.Width(sizeTheSizeOfThisWord.x));
                    }
                }
                GUILayout.EndHorizontal();
            }
            // Put back the old color
            GUI.contentColor = startColor;
            GUILayout.EndVertical();
            // End the scroll view that we began above.
            GUILayout.EndScrollView();

            GUILayout.EndArea();
        }
    }
}
