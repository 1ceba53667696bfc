/*
 * Writes timestamped lines tagged with their kind to Trace, indented two spaces per open task
 * group. StartTaskGroup and EndTaskGroup push and pop group names on a shared stack. Every write
 * takes the same lock, so the indent read in WriteLine matches the stack at that moment.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

namespace QUADATO.Harness.Common
{
    public static class Log
    {
        public enum VerbosityLevel
        {
            Information,
            /// <summary>
            /// INFO is an alias with the same value as Information.
            /// </summary>
            INFO = Information
        }

        private static readonly object _sync = new object();
        private static readonly Stack<string> _taskGroups = new Stack<string>();

        public static void Write(string message, VerbosityLevel level = VerbosityLevel.Information)
        {
            WriteLine("INFO", message);
        }

        public static void Error(string message, VerbosityLevel level = VerbosityLevel.Information)
        {
            WriteLine("ERROR", message);
        }

        public static void WriteException(Exception exception, bool withDetails = false)
        {
            if (exception == null)
            {
                return;
            }

            // With withDetails the full ToString is written, including stack trace and inner
            // exceptions; otherwise only the type name and the message.
            WriteLine("EXCEPTION", withDetails ? exception.ToString() : exception.GetType().FullName + ": " + exception.Message);
        }

        public static void StartTaskGroup(string name)
        {
            lock (_sync)
            {
                // The start line is written before the push, and in EndTaskGroup the end line
                // after the pop, so both sit at the enclosing group's indent. The nested lock in
                // WriteLine is reentrant on the same thread.
                WriteLine("TASK", "Start: " + name);
                _taskGroups.Push(name);
            }
        }

        public static void EndTaskGroup()
        {
            lock (_sync)
            {
                // An end without an open group is ignored.
                if (_taskGroups.Count == 0)
                {
                    return;
                }

                string name = _taskGroups.Pop();
                WriteLine("TASK", "End: " + name);
            }
        }

        internal static void WriteLine(string kind, string message)
        {
            lock (_sync)
            {
                string indent = new string(' ', 2 * _taskGroups.Count);
                string timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                Trace.WriteLine(timestamp + " [" + kind + "] " + indent + message);
            }
        }
    }
}
