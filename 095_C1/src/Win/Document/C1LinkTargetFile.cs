using System;
using Serialization = C1.Win.Document.Serialization;
using C1.Win.Document.Serialization;
using C1.Win.Document.UI;
using C1.Util.Win;

namespace C1.Win.Document
{
    /// <summary>
    /// Represents a target that launches a program to open the specified file.
    /// </summary>
    public class C1LinkTargetFile : C1LinkTargetBase
    {
        #region Fields

        private const int SW_SHOWDEFAULT = 10;

        private string _fileName;
        private string _command;
        private string _parameters;
        private string _directory;

        #endregion

        #region Ctors

        internal C1LinkTargetFile()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1LinkTargetFile"/> class.
        /// </summary>
        /// <param name="fileName">The name of the file to target.</param>
        public C1LinkTargetFile(string fileName)
        {
            _fileName = fileName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1LinkTargetFile"/> class.
        /// </summary>
        /// <param name="fileName">The name of the file to target.</param>
        /// <param name="command">The command to call with this file.</param>
        public C1LinkTargetFile(string fileName, string command)
        {
            _fileName = fileName;
            _command = command;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1LinkTargetFile"/> class.
        /// </summary>
        /// <param name="fileName">The name of the file to target.</param>
        /// <param name="command">The command to call with this file.</param>
        /// <param name="parameters">The command parameters.</param>
        /// <param name="directory">The initial directory for the command.</param>
        public C1LinkTargetFile(string fileName, string command, string parameters, string directory)
        {
            _fileName = fileName;
            _command = command;
            _parameters = parameters;
            _directory = directory;
        }

        #endregion

        #region equalities

        /// <summary>
        /// Determines whether the specified <see cref="object"/> instance is equal to the current instance.
        /// </summary>
        /// <param name="obj">The other object to be compared with the current instance.</param>
        /// <returns>True if the specified object is equal to the current instance.
        /// Otherwise false.</returns>
        public override bool Equals(object obj)
        {
            C1LinkTargetFile other = obj as C1LinkTargetFile;
            return other != null && base.Equals(other) && _fileName == other._fileName
                && _command == other._command && _parameters == other._parameters && _directory == other._directory;
        }

        /// <summary>
        /// Return the hash code value of the current instance.
        /// </summary>
        /// <returns>The hash code as an Int32.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode() ^ (_fileName == null ? 0 : _fileName.GetHashCode());
        }

        #endregion

        #region Serialization

        /// @exclude
        internal override Serialization.IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #endregion

        /// <summary>
        /// Opens the file represented by this target.
        /// </summary>
        public void Open()
        {
            Win32.ShellExecute(IntPtr.Zero, Command, FileName, Parameters, Directory, SW_SHOWDEFAULT);
        }

        /// <summary>
        /// Gets the name of the file to target.
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
        }

        /// <summary>
        /// Gets the command to call with this file.
        /// </summary>
        public string Command
        {
            get
            {
                if (_command != null)
                    return _command;

                return "open";
            }
        }

        /// <summary>
        /// Gets the command parameters.
        /// </summary>
        public string Parameters
        {
            get { return _parameters; }
        }

        /// <summary>
        /// Gets the initial directory for the command.
        /// </summary>
        public string Directory
        {
            get { return _directory; }
        }

        #region PropsTable

        private static readonly PropsTable s_PropsTable = new PropsTable();

        private class PropsTable : PropsTable<C1LinkTargetFile>
        {
            public PropsTable()
            {
                const string c_FileName = "F";
                this.RegisterProp
                (
                   c_FileName,
                    (w, o) => w.WriteIfNotNullOrEmpty(c_FileName, o._fileName),
                    (r, o) => o._fileName = r.ReadString()
                );

                const string c_Command = "C";
                this.RegisterProp
                (
                   c_Command,
                    (w, o) => w.WriteIfNotNullOrEmpty(c_Command, o._command),
                    (r, o) => o._command = r.ReadString()
                );

                const string c_Parameters = "P";
                this.RegisterProp
                (
                   c_Parameters,
                   (w, o) => w.WriteIfNotNullOrEmpty(c_Parameters, o._parameters),
                   (r, o) => o._parameters = r.ReadString()
                );

                const string c_Directory = "D";
                this.RegisterProp
                (
                   c_Directory,
                    (w, o) => w.WriteIfNotNullOrEmpty(c_Directory, o._directory),
                    (r, o) => o._directory = r.ReadString()
                );
            }
        }

        #endregion
    }
}
