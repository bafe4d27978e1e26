// Stand-in for the host's API (logger), written from the add-in's callers.
using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio
{
    /// <summary>
    /// Severity of a log message.
    /// </summary>
    public enum LogMessageSeverity
    {
        Information,
        Warning,
        Error
    }

    /// <summary>
    /// One line of the host's output window.
    /// </summary>
    public class LogMessage
    {
        /// <summary>
        /// Creates an information message in a category.
        /// </summary>
        public LogMessage(string text, string category)
        {
            Text = text;
            Category = category;
            Severity = LogMessageSeverity.Information;
        }

        /// <summary>
        /// Creates a message of a severity.
        /// </summary>
        public LogMessage(string text, LogMessageSeverity severity)
        {
            Text = text;
            Severity = severity;
        }

        /// <summary>
        /// The text.
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// The category, or null.
        /// </summary>
        public string Category { get; private set; }

        /// <summary>
        /// The severity.
        /// </summary>
        public LogMessageSeverity Severity { get; private set; }

        public override string ToString()
        {
            return Severity + ": " + Text;
        }
    }

    /// <summary>
    /// The host's output window: keeps the messages and tells the host window of each.
    /// </summary>
    public static class Logger
    {
        private static readonly List<LogMessage> _messages = new List<LogMessage>();

        /// <summary>
        /// Raised for each message added.
        /// </summary>
        public static event Action<LogMessage> MessageAdded;

        /// <summary>
        /// The messages so far.
        /// </summary>
        public static List<LogMessage> Messages
        {
            get { return _messages; }
        }

        /// <summary>
        /// Adds a message.
        /// </summary>
        public static void AddMessage(LogMessage message)
        {
            lock (_messages)
            {
                _messages.Add(message);
            }
            if (MessageAdded != null)
            {
                MessageAdded(message);
            }
        }

        /// <summary>
        /// Adds an information message.
        /// </summary>
        public static void AddMessage(string text)
        {
            AddMessage(new LogMessage(text, LogMessageSeverity.Information));
        }
    }
}
