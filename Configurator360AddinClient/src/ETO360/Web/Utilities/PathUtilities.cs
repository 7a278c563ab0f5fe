using System;
using System.IO;

namespace ETO360.Web.Utilities
{
    internal class PathUtilities
    {
        /// <summary>
        /// fromPath and toPath are strings that can be either URLs or filenames.
        /// Return whatever we can express as a relative path.
        /// For file paths, Path.AltDirectorySeparatorChar is replaced with Path.DirectorySeparatorChar.
        /// </summary>
        /// <param name="fromPath"></param>
        /// <param name="toPath"></param>
        /// <returns></returns>
        internal static string MakeRelativePath(string fromPath, string toPath)
        {
            // A null or empty argument returns toPath as it is, which may itself be null or empty.
            if ((String.IsNullOrEmpty(fromPath)) || (String.IsNullOrEmpty(toPath)))
            {
                return toPath;
            }
            var fromUri = new Uri(fromPath);
            var toUri = new Uri(toPath);

            // Paths with different schemes cannot be related, so the target is returned unchanged.
            if (fromUri.Scheme != toUri.Scheme)
            {
                return toPath;
            }

            // The result is relative to the folder holding fromPath. Unescaping turns sequences
            // such as %20 back into literal characters.
            String relativePath = Uri.UnescapeDataString(fromUri.MakeRelativeUri(toUri).ToString());

            // Only file URIs get backslashes back. For example, from C:\a\b\x.iam to C:\a\c\y.ipt
            // gives "../c/y.ipt", which becomes "..\c\y.ipt".
            if (String.Equals(toUri.Scheme, "file", StringComparison.OrdinalIgnoreCase))
            {
                relativePath = relativePath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
            }
 
            return relativePath;
        }
    }
}
