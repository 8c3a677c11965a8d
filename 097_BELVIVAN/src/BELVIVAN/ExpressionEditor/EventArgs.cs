namespace BELVIVAN.ExpressionEditor
{
    using System;
    using System.Windows;

    /// <summary>
    /// Word Event event arguments.
    /// </summary>
    public class WordEventArgs : EventArgs
    {
        /// <summary>
        /// Both values are stored as given without checks.
        /// </summary>
        public WordEventArgs(string word, int start)
        {
            Word = word;
            Start = start;
        }

        /// <summary>
        /// A Word.
        /// </summary>
        public string Word { get; private set; }
        /// <summary>
        /// Where the word started.
        /// </summary>
        public int Start { get; private set; }
    }

    /// <summary>
    /// Encapsulates event handler for Word opening and mouse location event.
    /// </summary>
    public class WordLocationEventArgs : WordEventArgs
    {
        /// <summary>
        /// The location is whatever point the caller passes; this class does not convert it.
        /// </summary>
        public WordLocationEventArgs(System.Windows.Point loc, string word, int start)
            : base(word, start)
        {
            MouseLocation = loc;
        }

        /// <summary>
        /// Window relative mouse location.
        /// </summary>
        public Point MouseLocation { get; private set; }
    }
}
