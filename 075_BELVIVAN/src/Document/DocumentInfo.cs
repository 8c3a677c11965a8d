using System;
using System.Reflection;
using System.Collections.Generic;
using System.Text;

namespace BELVIVAN.Document
{
    /// <summary>
    /// Class contains information about document it's attached to.
    /// Used for output to different formats.
    /// Some document formats have an ability to store this information within
    /// their files.
    /// </summary>
    public class DocumentInfo
    {
        //-----------------------------------------------------------------------

        /// <summary>
        /// Defines the C1Document Engine version appended to <see cref="DocumentInfo.Creator"/> when serializing to certain formats (i.e. PDF).
        /// </summary>
        private const string c_DefaultCreator = "C1Document Engine version {0}";

        //-----------------------------------------------------------------------

        private string _title = string.Empty;
        private string _author = string.Empty;
        private string _operator = string.Empty;
        private string _manager = string.Empty;
        private string _company = string.Empty;
        private string _subject = string.Empty;
        private string _comment = string.Empty;
        private DateTime _creationTime = DateTime.MinValue;
        private DateTime _revisionTime = DateTime.MinValue;
        /// <summary>
        /// By default the creator carries this assembly's version.
        /// </summary>
        private string _creator = string.Format(c_DefaultCreator, Assembly.GetExecutingAssembly().GetName().Version);
        private string _producer = string.Empty;
        private string[] _keywords = new string[0];
        private Dictionary<string, string> _userData = new Dictionary<string, string>();

        //-----------------------------------------------------------------------
        #region constructor

        /// <summary>
        /// Initializes an instance of the <see cref="DocumentInfo"/> class.
        /// </summary>
        public DocumentInfo()
        {
        }

        #endregion
        //---------------------------------------------------------------------
        #region public

        /// <summary>
        /// Copies the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        public void AssignFrom(DocumentInfo source)
        {
            this._title = source.Title;
            this._author = source.Author;
            this._operator = source.Operator;
            this._creationTime = source.CreationTime;
            this._revisionTime = source.RevisionTime;
            this._subject = source.Subject;
            this._creator = source.Creator;
            this._producer = source.Producer;
            this._company = source.Company;
            this._manager = source.Manager;
            this._comment = source.Comment;

            // A null Keywords on the source keeps the current keywords. The array is cloned so the
            // two instances do not share it.
            if (source.Keywords != null)
            {
                this._keywords = (string[])source.Keywords.Clone();
            }

            // A null UserData on the source makes this one null. Otherwise entries are copied into
            // the existing dictionary, which throws if this instance's dictionary is already null.
            if (source.UserData == null)
            {
                this._userData = null;
            }
            else
            {
                this._userData.Clear();
                foreach (KeyValuePair<string, string> kvp in source._userData)
                {
                    this._userData.Add(kvp.Key, kvp.Value);
                }
            }
        }

        /// <summary>
        /// Gets the copy of this DocumentInfo.
        /// </summary>
        /// <returns>
        /// The new copy of this DocumentInfo.
        /// </returns>
        public DocumentInfo Clone()
        {
            DocumentInfo result = new DocumentInfo();
            result.AssignFrom(this);
            return result;
        }
        /// <summary>
        /// Returns the String representation of the Keywords collection.
        /// </summary>
        /// <returns></returns>
        public string GetKeywordsAsText()
        {
            // Joins keywords with single spaces and drops the trailing space. An empty array gives
            // an empty string.
            if (_keywords != null)
            {
                StringBuilder sb = new StringBuilder();
                foreach (string ndx in _keywords)
                {
                    sb.Append(ndx + " ");
                }
                if (sb.Length > 0)
                {
                    sb.Remove(sb.Length - 1, 1);
                }

                return sb.ToString();
            }
            else
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Initializes Keywords collection with the specified value.
        /// </summary>
        /// <param name="value"></param>
        public void SetKeywordsAsText(string value)
        {
            // Splits on single spaces, so consecutive spaces produce empty keywords. Null or empty
            // input gives an empty array.
            if (value != null && value.Length > 0)
            {
                _keywords = value.Split(' ');
                for (int i = 0; i < _keywords.Length; i++)
                {
                    _keywords[i] = _keywords[i].Trim();
                }
            }
            else
            {
                _keywords = new string[0];
            }
        }
        #endregion
        //---------------------------------------------------------------------
        #region public properties

        /// <summary>
        /// Gets or sets the Title of the current <see cref="DocumentInfo"/>.
        /// </summary>
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        /// <summary>
        /// Gets or sets the Author of the current <see cref="DocumentInfo"/>.
        /// </summary>
        public string Author
        {
            get { return _author; }
            set { _author = value; }
        }

        /// <summary>
        /// Gets or sets the Operator of the current <see cref="DocumentInfo"/>.
        /// </summary>
        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        /// <summary>
        /// Gets or sets the CreationTime of the current <see cref="DocumentInfo"/>.
        /// </summary>
        public DateTime CreationTime
        {
            get { return _creationTime; }
            set { _creationTime = value; }
        }

        /// <summary>
        /// Gets or sets the RevisionTime of the current <see cref="DocumentInfo"/>.
        /// </summary>
        public DateTime RevisionTime
        {
            get { return _revisionTime; }
            set { _revisionTime = value; }
        }

        /// <summary>
        /// Gets or sets the Subject of the current <see cref="DocumentInfo"/>.
        /// </summary>
        public string Subject
        {
            get { return _subject; }
            set { _subject = value; }
        }

        /// <summary>
        /// Gets or sets the Producer of the current <see cref="DocumentInfo"/>.
        /// </summary>
        public string Producer
        {
            get { return _producer; }
            set { _producer = value; }
        }

        /// <summary>
        /// Gets or sets the Creator of the current <see cref="DocumentInfo"/>.
        /// </summary>
        public string Creator
        {
            get { return _creator; }
            set { _creator = value; }
        }

        /// <summary>
        /// Gets or sets the Company of the current <see cref="DocumentInfo"/>.
        /// </summary>
        public string Company
        {
            get { return _company; }
            set { _company = value; }
        }

        /// <summary>
        /// Gets or sets the custom Keywords of the current <see cref="DocumentInfo"/>.
        /// </summary>
        public string[] Keywords
        {
            get { return _keywords; }
            set { _keywords = value; }
        }

        /// <summary>
        /// Gets or sets the Manager of the current <see cref="DocumentInfo"/>.
        /// </summary>
        public string Manager
        {
            get { return _manager; }
            set { _manager = value; }
        }

        /// <summary>
        /// Gets or sets the Comment of the current <see cref="DocumentInfo"/>.
        /// </summary>
        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        /// <summary>
        /// Defines the additional custom user data of the current <see cref="DocumentInfo"/>.
        /// </summary>
        public Dictionary<string, string> UserData
        {
            get { return _userData; }
        }

        #endregion
        //---------------------------------------------------------------------
    }
}
