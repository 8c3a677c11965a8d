using System.Xml.Serialization;
using System.Reflection;
using System.ComponentModel;
using C1.TalreNex.NativeSerialization;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
	/// <summary>
	/// Represents a link to an external file.
	/// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    [DoNotObfuscate]
    internal partial class C1LinkTargetFile : C1LinkTarget
	{
		/// <summary>
		/// Initializes a new instance of the C1LinkTargetFile class.
		/// </summary>
		public C1LinkTargetFile() { }
		
		/// <summary>
		/// Initializes a new instance of the C1LinkTargetFile class.
		/// </summary>
		public C1LinkTargetFile(string fileName)
		{
			_fileName = fileName;
		}

		/// <summary>
		/// Initializes a new instance of the C1LinkTargetFile class.
		/// </summary>
		public C1LinkTargetFile(string fileName, string command)
		{
			_fileName = fileName;
			_command = command;
		}

		/// <summary>
		/// Initializes a new instance of the C1LinkTargetFile class.
		/// </summary>
		public C1LinkTargetFile(
			string fileName,
			string command,
			string parameters,
			string directory)
		{
			_fileName = fileName;
			_command = command;
			_parameters = parameters;
			_directory = directory;
		}
		[XmlAttribute("FileName")]
		private string _fileName;

		[XmlAttribute("Command")]
		private string _command;

		[XmlAttribute("Parameters")]
		private string _parameters;

		[XmlAttribute("Directory")]
		private string _directory;

		#region NativeSerialization

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal new const int c_pidFirst = 1001;
        private const int c_pidFileName     = 1001;
		private const int c_pidCommand      = 1002;
		private const int c_pidParameters   = 1003;
		private const int c_pidDirectory    = 1004;

        internal override void NS_Serialize(C1WriterBase writer)
        {
            base.NS_Serialize(writer);
            writer.WriteStringPropIfNotEmpty(c_pidFileName, _fileName);
            writer.WriteStringPropIfNotEmpty(c_pidCommand, _command);
            writer.WriteStringPropIfNotEmpty(c_pidDirectory, _directory);
            // The write order differs from the id order; reading goes by id, not by position, so
            // the order here does not matter.
            writer.WriteStringPropIfNotEmpty(c_pidParameters, _parameters);
        }
        internal override void NS_DeserializeProp(C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
                case c_pidFileName:
                    _fileName = reader.ReadString();
                    break;
                case c_pidCommand:
                    _command = reader.ReadString();
                    break;
                case c_pidDirectory:
                    _directory = reader.ReadString();
                    break;
                case c_pidParameters:
                    _parameters = reader.ReadString();
                    break;
                default:
                    base.NS_DeserializeProp(reader);
                    break;
            }
        }
        #endregion

        //-----------------------------------------------------------------------------------------
        #region Properties

		/// <summary>
		/// Gets the external file name.
		/// </summary>
		public string FileName
		{
			get
			{
				return _fileName != null ? _fileName : string.Empty;
			}
		}

		/// <summary>
		/// Gets the command.
		/// </summary>
		public string Command
		{
			get
			{
				// When no command is given, "open" is used, and only a non-empty value is saved,
				// so saving and reloading keeps a null command and it still reads as "open".
				return _command != null ? _command : "open";
			}
		}

		/// <summary>
		/// Gets the parameters.
		/// </summary>
		public string Parameters
		{
			get
			{
				return _parameters != null ? _parameters : string.Empty;
			}
		}

		/// <summary>
		/// Gets the working directory.
		/// </summary>
		public string Directory
		{
			get
			{
				return _directory != null ? _directory : string.Empty;
			}
		}
		#endregion
	}
}
