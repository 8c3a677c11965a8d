// Stand-in for the hex-dump library LowLevelDesign.Hexify (not served): PrettyPrint writes 16 bytes a line as
// "offset: hex bytes  characters", the offset counted from the first byte shown.
using System;
using System.Text;

namespace LowLevelDesign.Hexify
{
    public static class Hex
    {
        public static string PrettyPrint(byte[] bytes, int start, int length)
        {
            length = Math.Max(0, Math.Min(length, bytes.Length - start));
            var sb = new StringBuilder();
            for (int line = 0; line < length; line += 16)
            {
                if (line > 0)
                    sb.AppendLine();
                int n = Math.Min(16, length - line);
                sb.AppendFormat("{0:x8}: ", line);
                for (int i = 0; i < 16; i++)
                    sb.Append(i < n ? bytes[start + line + i].ToString("x2") + " " : "   ");
                sb.Append(' ');
                for (int i = 0; i < n; i++)
                {
                    char c = (char)bytes[start + line + i];
                    sb.Append(c >= 32 && c < 127 ? c : '.');
                }
            }
            return sb.ToString();
        }
    }
}
