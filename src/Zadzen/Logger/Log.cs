/*
 * The three public methods differ only in the one-letter tag they pass to Write. Write turns the
 * message into text, formats it when arguments are given, and prints one tagged line to the
 * console.
 */
using System;

namespace Zadzen.Logger
{
    // The game's log: info, warning and error lines, formatted as string.Format when arguments are given.
    public static class Log
    {
        public static void i(object message, params object[] args)
        {
            Write("I", message, args);
        }

        public static void w(object message, params object[] args)
        {
            Write("W", message, args);
        }

        public static void e(object message, params object[] args)
        {
            Write("E", message, args);
        }

        private static void Write(string level, object message, object[] args)
        {
            // A null message prints as the word "null" rather than failing.
            string text = message == null ? "null" : message.ToString();
            if (args != null && args.Length > 0)
            {
                try { text = string.Format(text, args); }
                catch (FormatException) { text = text + " " + string.Join(", ", args); }
            }
            Console.WriteLine("[" + level + "] " + text);
        }
    }
}
