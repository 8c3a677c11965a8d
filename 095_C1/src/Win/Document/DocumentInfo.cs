using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace C1.Win.Document
{
    public class DocumentInfo
    {
        /// <summary>
        /// {0} is replaced with the engine version string when the default Creator is built.
        /// </summary>
        const string c_DefaultCreator = "C1Document Engine version {0}";

        private string _title = string.Empty;
        private string _author = string.Empty;
        private string _operator = string.Empty;
        private string _manager = string.Empty;
        private string _company = string.Empty;
        private string _subject = string.Empty;
        private string _comment = string.Empty;
        private DateTime _creationTime = DateTime.MinValue;
        private DateTime _revisionTime = DateTime.MinValue;
        private string _creator = string.Format(c_DefaultCreator, "6.0.20223.584");
        private string _producer = string.Empty;

        /// <summary>
        /// Starts as an empty array, so GetKeywordsAsText returns an empty string until keywords
        /// are set.
        /// </summary>
        private string[] _keywords = new string[] { };

        private Dictionary<string, string> _userData = new Dictionary<string, string>();

        public DocumentInfo()
        {
        }

        /// <summary>
        /// Copies all the fields of the specified object to the current object.
        /// </summary>
        /// <param name="source">The object whose fields data will be copied.</param>
        public void AssignFrom(DocumentInfo source)
        {
            // Strings are copied by reference, which is enough because strings are immutable.
            _title = source.Title;
            _author = source.Author;
            _operator = source.Operator;
            _creationTime = source.CreationTime;
            _revisionTime = source.RevisionTime;
            _subject = source.Subject;
            _creator = source.Creator;
            _producer = source.Producer;
            _company = source.Company;
            _manager = source.Manager;
            _comment = source.Comment;
            // A null source keyword array leaves the current keywords unchanged instead of copying
            // null.
            if (source.Keywords != null)
                _keywords = (string[])source.Keywords.Clone();
            // UserData has no setter, so the source dictionary is normally non-null; entries are
            // copied into the existing dictionary.
            if (source.UserData == null)
                _userData = null;
            else
            {
                // Add is safe after Clear because the source cannot hold duplicate keys.
                _userData.Clear();
                foreach (KeyValuePair<string, string> pair in source._userData)
                    _userData.Add(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Creates a copy of the current object.
        /// </summary>
        /// <returns>A copy of the current object.</returns>
        public DocumentInfo Clone()
        {
            // AssignFrom copies the keyword array and user data entries, so the clone does not
            // share them with this object.
            DocumentInfo result = new DocumentInfo();
            result.AssignFrom(this);
            return result;
        }

        /// <summary>
        /// Gets a string containing the document keywords. Each word in the string is divided by a space.
        /// </summary>
        /// <returns>A string of words that describe the content or subject of the document.</returns>
        public string GetKeywordsAsText()
        {
            if (_keywords != null)
            {
                StringBuilder result = new StringBuilder();
                // Words are joined with single spaces and the trailing space is dropped, e.g.
                // {"a","b"} gives "a b"; an empty array gives "".
                foreach (string str in _keywords)
                    result.Append(str + " ");
                if (result.Length > 0)
                    result.Remove(result.Length - 1, 1);
                return result.ToString();
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Sets document keywords by spliting the specified string into <see cref="Keywords">Keywords</see> array.
        /// </summary>
        /// <param name="value">A string that contains the document keywords. Each word in the string is divided by a space.</param>
        public void SetKeywordsAsText(string value)
        {
            // Null or empty input clears the keywords to an empty array rather than null.
            if (value == null || value.Length <= 0)
                _keywords = new string[] { };
            else
            {
                // Consecutive spaces produce empty entries, e.g. "a  b" gives {"a","","b"}; they
                // are kept, not removed.
                _keywords = value.Split(' ');
                for (int i = 0; i < _keywords.Length; i++)
                    _keywords[i] = _keywords[i].Trim();
            }
        }

        /// <summary>
        /// The document title.
        /// </summary>
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        /// <summary>
        /// The document author.
        /// </summary>
        public string Author
        {
            get { return _author; }
            set { _author = value; }
        }

        /// <summary>
        /// The document operator.
        /// </summary>
        /// <remarks>
        /// Office Open XML documents only.
        /// </remarks>
        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        public DateTime CreationTime
        {
            get { return _creationTime; }
            set { _creationTime = value; }
        }

        public DateTime RevisionTime
        {
            get { return _revisionTime; }
            set { _revisionTime = value; }
        }

        /// <summary>
        /// The subject matter of the document.
        /// </summary>
        public string Subject
        {
            get { return _subject; }
            set { _subject = value; }
        }

        /// <summary>
        /// The document producer - an application that created the PDF document.
        /// </summary>
        /// <remarks>The value isn't used when document is generated in other formats.</remarks>
        public string Producer
        {
            get { return _producer; }
            set { _producer = value; }
        }


        /// <summary>
        /// The document creator - an application that created the original document from which the current PDF doc was converted.
        /// </summary>
        public string Creator
        {
            get { return _creator; }
            set { _creator = value; }
        }

        /// <summary>
        /// The document company.
        /// </summary>
        /// <remarks>
        /// Office Open XML documents only.
        /// </remarks>
        public string Company
        {
            get { return _company; }
            set { _company = value; }
        }

        /// <summary>
        /// Keywords that describe the content or subject of the document.
        /// </summary>
        public string[] Keywords
        {
            get { return _keywords; }
            // Stores the caller's array without copying, so later changes to that array are
            // visible here; null is allowed.
            set { _keywords = value; }
        }

        /// <summary>
        /// The document manager.
        /// </summary>
        /// <remarks>
        /// Office Open XML documents only.
        /// </remarks>
        public string Manager
        {
            get { return _manager; }
            set { _manager = value; }
        }

        /// <summary>
        /// The document user comment.
        /// </summary>
        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }


        /// <summary>
        /// User defined information associated with document. 
        /// Use repeating of '{' and '}' symbols to mark following parameters for this information.
        /// Standard parameters: 
        /// {D} - document title;
        /// {P} - page number;
        /// {PC} - page count;
        /// {PD} - printing date;
        /// {PT} - printing time;
        /// {PDT} - printing date and time;
        /// {F} - footnote number;
        /// {U} - the time when the document to be exported is rendered;
        /// {T} - user comment;
        /// {A} - document author;
        /// {O} - document operator.
        /// </summary>
        public Dictionary<string, string> UserData
        {
            get { return _userData; }
        }
    }
}
