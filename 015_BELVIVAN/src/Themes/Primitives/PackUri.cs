using System.Text.RegularExpressions;

namespace BELVIVAN.Themes.Primitives
{
    /// <summary>
    /// Splits a WPF resource pack URI, "/Assembly;component/path" or
    /// "pack://application:,,,/Assembly;component/path", into its assembly name and path.
    /// </summary>
    public class PackUri
    {
        private static readonly Regex PackUriRegex = new Regex(
            @"^(pack://application:,,,)?/(?<asm>[^;/]+)(;[^;/]+)*?;component(?<path>/.*)$", RegexOptions.IgnoreCase);

        public PackUri(string uri)
        {
            var match = PackUriRegex.Match(uri ?? string.Empty);
            IsValid = match.Success;
            if (IsValid)
            {
                AssemblyName = match.Groups["asm"].Value;
                Path = match.Groups["path"].Value;
            }
        }

        public bool IsValid { get; private set; }

        public string AssemblyName { get; private set; }

        /// <summary>
        /// The path after ";component", starting with '/'.
        /// </summary>
        public string Path { get; private set; }
    }
}
