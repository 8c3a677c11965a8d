using System.Collections.Generic;
using System.IO;

namespace C1.Win.OblaRex
{
    /// <summary>
    /// The log of one import: information, warnings and errors in the order they were added. Save writes it to the
    /// messages file named by the caller, one message a line ("Warning: ...").
    /// </summary>
    internal class ImportMessages
    {
        private readonly List<KeyValuePair<ImportMessageType, string>> _messages = new List<KeyValuePair<ImportMessageType, string>>();

        public int Count
        {
            get { return _messages.Count; }
        }

        public void Add(ImportMessageType type, string message)
        {
            _messages.Add(new KeyValuePair<ImportMessageType, string>(type, message));
        }

        /// <summary>Writes the log; no file name means no log is wanted.</summary>
        public void Save(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return;
            var lines = new List<string>();
            foreach (var message in _messages)
                lines.Add(message.Key + ": " + message.Value);
            File.WriteAllLines(fileName, lines);
        }
    }
}
