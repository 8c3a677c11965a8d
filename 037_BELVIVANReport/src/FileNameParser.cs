/*
 * Resolves a report resource location to a file on disk and, by default, opens it for reading.
 * Open is the only way to get an instance. It expands special-folder tags through
 * ReplaceSpecialFolderTags and GetSpecialFolderPath, or makes a plain relative path absolute. It
 * then returns null unless the file exists and, when a stream is requested, that stream opens. The
 * instance keeps the location as given, the resolved path and the stream, and Dispose releases the
 * stream after the base class.
 */
using System;
using System.IO;
using System.Windows;
using BELVIVAN.Document;
using System.ComponentModel;

namespace BELVIVAN.Report
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class FileNameParser : ResourceNameParser
    {
        /// <summary>
        /// Start marker of a tag such as ?(specialfolder.Desktop), matched ignoring case; the
        /// folder name runs from after the marker to the next ')'.
        /// </summary>
        const string specFolderStr = @"?(specialfolder.";
        /// <summary>
        /// These two names are checked, ignoring case, before any Environment.SpecialFolder name is
        /// tried.
        /// </summary>
        const string c_SpecFolderBasePath = "BasePath";
        const string c_SpecFolderSystemDefault = "SystemDefault";
        private string _fileName;
        private string _fullFileName;
        private Stream _stream;

        /// <summary>
        /// Private so that instances come only from Open, which fills the fields through an object
        /// initializer.
        /// </summary>
        private FileNameParser()
        {
        }

        public override void Dispose()
        {
            base.Dispose();
            // The field is nulled after disposing, so a second Dispose does nothing more and
            // Stream then returns null.
            if (_stream != null)
            {
                _stream.Dispose();
                _stream = null;
            }
        }

        public override Stream Stream
        {
            get { return _stream; }
        }

        public string FileName
        {
            get { return _fileName; }
        }

        public string FullFileName
        {
            get { return _fullFileName; }
        }

        /// <summary>
        /// Maps a tag's folder name to a path. BasePath gives basePath as passed, and SystemDefault
        /// gives the My Documents folder. Any other name is parsed as an Environment.SpecialFolder
        /// ignoring case, so desktop gives the Desktop folder. An empty or unknown name gives an
        /// empty string.
        /// </summary>
        private static string GetSpecialFolderPath(string specialFolderName, string basePath)
        {
            if (string.IsNullOrEmpty(specialFolderName))
                return string.Empty;

            if (String.Compare(specialFolderName, c_SpecFolderBasePath, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return basePath;
            }
            else if (String.Compare(specialFolderName, c_SpecFolderSystemDefault, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            }
            else
            {
                Environment.SpecialFolder folder;
                if (Enum.TryParse<Environment.SpecialFolder>(specialFolderName, true, out folder))
                {
                    return Environment.GetFolderPath(folder);
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Replaces one tag at a time, rescanning from the start each time, until no marker
        /// followed by a ')' remains. On Windows, ?(specialfolder.BasePath)\img.png with basePath
        /// C:\Reports gives the name BasePath, empty text before the tag and \img.png after it. The
        /// folder gains one separator and the rest loses its leading one, giving
        /// C:\Reports\img.png. Any exception returns the input unchanged.
        /// </summary>
        public static string ReplaceSpecialFolderTags(string input, string basePath)
        {
            if (string.IsNullOrEmpty(input))
                return input;

            string origInput = input;
            try
            {
                while (true)
                {
                    var startIndex = input.IndexOf(specFolderStr, StringComparison.OrdinalIgnoreCase);
                    if (startIndex < 0)
                        break;
                    var endIndex = input.IndexOf(')', startIndex + specFolderStr.Length);
                    if (endIndex < 0)
                        break;

                    var specialFolderStart = startIndex + specFolderStr.Length;
                    var specialFolderEnd = endIndex;
                    var specialFolderLength = specialFolderEnd - specialFolderStart;

                    var specialFolderPath = GetSpecialFolderPath(
                        input.Substring(specialFolderStart, specialFolderLength), basePath);

                    var folderPath = input.Substring(0, startIndex);
                    var fileName = input.Substring(endIndex + 1);

                    // If either the folder path or the text after the tag is empty, only the text
                    // before the tag plus the folder path is kept. So an unknown folder name also
                    // drops everything after the tag.
                    if (!string.IsNullOrEmpty(fileName) && !string.IsNullOrEmpty(specialFolderPath))
                    {
                        if (specialFolderPath[specialFolderPath.Length - 1] != Path.DirectorySeparatorChar &&
                            specialFolderPath[specialFolderPath.Length - 1] != Path.AltDirectorySeparatorChar)
                        {
                            specialFolderPath += Path.DirectorySeparatorChar.ToString();
                        }
                        if (fileName[0] == Path.DirectorySeparatorChar || fileName[0] == Path.AltDirectorySeparatorChar)
                            fileName = fileName.Substring(1);
                        input = folderPath + specialFolderPath + fileName;
                    }
                    else
                        input = folderPath + specialFolderPath;
                }

                return input;
            }
            catch
            {
                return origInput;
            }
        }

        /// <summary>
        /// Null or empty location gives null. Tagged locations go through ReplaceSpecialFolderTags.
        /// Otherwise text with invalid path characters gives null, and a rooted path is used as is.
        /// A relative path is combined with basePath, else FlexReport.DefaultBasePath, else the
        /// current directory.
        /// </summary>
        public static FileNameParser Open(string location, string basePath, bool openStream = true)
        {
            if (string.IsNullOrEmpty(location))
                return null;
            string fullFileName;
            // check for possible SpecialFolder tags
            if (location.IndexOf(specFolderStr, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                fullFileName = ReplaceSpecialFolderTags(location, basePath);
            }
            else
            {
                if (location.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                    return null;
                if (Path.IsPathRooted(location))
                {
                    fullFileName = location;
                }
                else
                {
                    if (!string.IsNullOrEmpty(basePath))
                        fullFileName = Path.Combine(basePath, location);
                    else if (!string.IsNullOrEmpty(FlexReport.DefaultBasePath))
                        fullFileName = Path.Combine(FlexReport.DefaultBasePath, location);
                    else
                        fullFileName = Path.Combine(Environment.CurrentDirectory, location);
                }
            }
            // Existence is checked on both branches, so a tagged location that resolves to a
            // missing file also gives null.
            if (!File.Exists(fullFileName))
                return null;

            try
            {
                Stream stream;
                // With openStream false the result only carries the names and Stream is null.
                // Otherwise the file is opened read-only while still letting others read it, and
                // the caller releases it through Dispose.
                if (openStream)
                    stream = new FileStream(fullFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                else
                    stream = null;
                return new FileNameParser
                {
                    _fileName = location,
                    _fullFileName = fullFileName,
                    _stream = stream
                };
            }
            catch
            {
                // Any exception while opening the file, such as access denied or a lock held by
                // another writer, gives null.
                return null;
            }
        }
    }
}
