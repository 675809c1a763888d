/*
 * Runs a console that can be shown and hidden. Update handles the keys that show it, move through
 * and accept suggestions, and run the typed line. On each GUI pass, OnGUI takes the current line
 * back from ConsoleGUI and recomputes the suggestions from its first word. Commands live in a
 * static table sorted by name and filled by AddCommand, so they can be registered from anywhere
 * and are shared by every console instance; the printed output belongs to each instance. Running a
 * line echoes it, parses it with SimpleContainer, calls the matching handler and prints the string
 * it returns.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Simple
{
    /// <summary>
    /// A handler receives the parsed line, with its arguments reached through size and getAtIndex,
    /// and the string it returns is printed as the result.
    /// </summary>
    public delegate string CommandHandler(SimpleContainer args);

    /// <summary>
    /// The in-game console: the back-quote key shows and hides it, ConsoleGUI draws it from the
    /// static state below, and Return runs the typed line through its command's handler.
    /// </summary>
    public class SimpleConsole : MonoBehaviour
    {
        public class Command
        {
            public string cmdName;
            public string cmdDesc;
            public CommandHandler handler;
        }

        public static string cmdLineText = string.Empty;
        public static Vector2 caretPosition = Vector2.zero;
        public static bool updatedCaret = false;
        public static string command = string.Empty;
        public static List<Command> commandSuggestions = new List<Command>();
        public static int m_currentSuggestionIndex = 0;

        private static SortedDictionary<string, Command> m_commands = new SortedDictionary<string, Command>();
        private List<MessageObject> m_output = new List<MessageObject>();
        private bool m_isShown = false;

        public static void AddCommand(string name, string description, CommandHandler handler)
        {
            Command cmd = new Command();
            cmd.cmdName = name;
            cmd.cmdDesc = description;
            cmd.handler = handler;
            // Assigning by index rather than calling Add means a name registered twice replaces
            // the earlier command instead of throwing.
            m_commands[name] = cmd;
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.BackQuote))
            {
                // While the console is hidden, both Update and OnGUI return early, but the static
                // line text and suggestions stay as they were until it is shown again.
                m_isShown = !m_isShown;
            }
            if (!m_isShown)
            {
                return;
            }

            if (Input.GetKeyDown(KeyCode.UpArrow) && m_currentSuggestionIndex > 0)
            {
                m_currentSuggestionIndex--;
            }
            // With no suggestions, Count - 1 is -1, so Down does nothing; the index stays between
            // 0 and Count - 1.
            if (Input.GetKeyDown(KeyCode.DownArrow) && m_currentSuggestionIndex < commandSuggestions.Count - 1)
            {
                m_currentSuggestionIndex++;
            }
            if (Input.GetKeyDown(KeyCode.Tab) && commandSuggestions.Count > 0)
            {
                // Completion replaces the whole line and drops any arguments already typed: with a
                // selected command named help, "he 3" becomes "help ".
                cmdLineText = commandSuggestions[m_currentSuggestionIndex].cmdName + " ";
                caretPosition = new Vector2(GUI.skin.label.CalcSize(new GUIContent(cmdLineText)).x, 0);
                updatedCaret = true;
                // Refreshing here makes the list hold only the commands whose names start with the
                // completed name.
                updateSuggestions();
            }
            if (Input.GetKeyDown(KeyCode.Return))
            {
                runLine(cmdLineText);
                cmdLineText = string.Empty;
                updateSuggestions();
            }
        }

        void OnGUI()
        {
            if (!m_isShown)
            {
                return;
            }
            cmdLineText = ConsoleGUI.DisplayGUI(m_output);
            updateSuggestions();
        }

        /// <summary>
        /// The command is the line's first word; the suggestions are the commands whose names
        /// start with it.
        /// </summary>
        private static void updateSuggestions()
        {
            string line = cmdLineText.TrimStart();
            int space = line.IndexOf(' ');
            // This picks the command the same way SimpleContainer does, so a suggestion matches
            // what runLine will look up: "  help me" yields "help".
            command = space < 0 ? line : line.Substring(0, space);

            commandSuggestions = new List<Command>();
            // An empty line gives no suggestions, rather than every command.
            if (command.Length > 0)
            {
                foreach (Command cmd in m_commands.Values)
                {
                    if (cmd.cmdName.StartsWith(command))
                    {
                        commandSuggestions.Add(cmd);
                    }
                }
            }
            // Resetting the index when the list shrinks keeps the Tab lookup in range.
            if (m_currentSuggestionIndex >= commandSuggestions.Count)
            {
                m_currentSuggestionIndex = 0;
            }
        }

        /// <summary>
        /// Echoes the line, then prints what its command's handler returns.
        /// </summary>
        private void runLine(string line)
        {
            // Blank or all-space lines are neither echoed nor run.
            if (line.Trim().Length < 1)
            {
                return;
            }
            m_output.Add(new MessageObject().AddText("> " + line));

            SimpleContainer args = new SimpleContainer(line);
            Command cmd;
            string result;
            // The lookup needs the exact, case-sensitive first word; a prefix that only matched a
            // suggestion is reported as unknown.
            if (m_commands.TryGetValue(args.command, out cmd))
            {
                result = cmd.handler(args);
            }
            else
            {
                result = "ERR: unknown command: " + args.command;
            }
            m_output.Add(new MessageObject().AddText(result));
        }
    }
}
