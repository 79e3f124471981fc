using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Solnetro
{
  /// <summary>Represents path operations</summary>
  public static class PathHelper
  {
    #region Methods

    /// <summary>Combines the specified directory with a list of path components.
    /// No validity checks whatsoever are performed</summary>
    /// <param name="dir">The first directory.</param>
    /// <param name="components">list of path components to append to the directory</param>
    /// <returns>the combined path</returns>
    public static string BuildPath(string dir, params string[] components)
    {
      // Example: BuildPath(@"C:\a", "b", "c.txt") gives @"C:\a\b\c.txt". With no components, dir
      // is returned apart from the collapse below.
      var builder = new StringBuilder();
      if (components.Length > 0)
      {
        builder.Append(EnsureTrailingBackslash(dir));
        for (var i = 0; i < components.Length - 1; i++)
          builder.Append(EnsureTrailingBackslash(components[i]));
        builder.Append(components.Last());
      }
      else
        builder.Append(dir);

      // Every doubled backslash is collapsed to one wherever it occurs, including a leading pair.
      return builder.ToString().Replace("\\\\", "\\");
    }

    /// <summary>Builds a shortened version of a path by retaining only the
    /// components specified in the list. The last path component is always kept.</summary>
    /// <param name="parts">The path components.</param>
    /// <param name="components">The components to keep.</param>
    /// <returns>A shortened representation of the path</returns>
    private static string BuildShortenedPath(string[] parts, List<int> components)
    {
      // components holds ascending indices of parts to keep, and the ellipsis before the last part
      // is always written. Example: parts C:, a, b, c, d, f.txt with components [1] give
      // @"C:\a\...\f.txt".
      var builder = new StringBuilder();
      builder.Append(EnsureTrailingBackslash(parts[0]));
      if (components.Count > 0)
      {
        // A gap right after the first part gets its own ellipsis.
        if (components[0] > 1)
          builder.Append("...\\");
        foreach (var i in components)
          builder.Append(EnsureTrailingBackslash(parts[i]));
      }
      builder.Append("...\\");
      builder.Append(parts[parts.Length - 1]);

      return builder.ToString().Replace("\\\\", "\\");
    }

    /// <summary>Changes the base folder for a string that represents a relative path.</summary>
    /// <param name="relativePath">The relative path.</param>
    /// <param name="oldBaseFolder">The old base folder.</param>
    /// <param name="newBaseFolder">The new base folder.</param>
    /// <returns>The new relative path</returns>
    public static string ChangeBaseFolderForRelativePath(this string relativePath, string oldBaseFolder,
                                                         string newBaseFolder)
    {
      return ResolveRelativePath(relativePath, oldBaseFolder).MakeRelativePath(newBaseFolder);
    }

    /// <summary>Determines the common ancestor path of 2 paths.</summary>
    /// <param name="a">The first path.</param>
    /// <param name="b">The second path.</param>
    /// <returns>The common ancestor path</returns>
    public static string CommonPart(string a, string b)
    {
      if (string.IsNullOrEmpty(a) || string.IsNullOrEmpty(b))
        return null;

      // Components are compared case-insensitively, and the result is built from the matching
      // leading components of a. Example: @"C:\Data\x" and @"c:\data\y" give @"C:\Data".
      var pathA = a.Split(new[] { '\\' });
      var pathB = b.Split(new[] { '\\' });

      var i = 0;
      var c = Math.Min(pathA.Length, pathB.Length);
      for (; i < c; i++)
      {
        if (pathA[i].ToLowerInvariant() != pathB[i].ToLowerInvariant())
          break;
      }

      // Explode with zero elements would throw, so no match returns an empty string directly.
      return i == 0 ? string.Empty : pathA.Explode("\\", i);
    }

    /// <summary>Optionally prepends a backslash to a string, if not already existing</summary>
    /// <param name="s">The string</param>
    /// <returns>s, with the leading backslash</returns>
    public static string EnsureLeadingBackslash(this string s)
    {
      // Null or empty strings are returned unchanged.
      if (!string.IsNullOrEmpty(s))
      {
        if (s.First() != '\\')
          return '\\' + s;
      }
      return s;
    }

    /// <summary>Optionally appends a backslash to a string, if not already existing</summary>
    /// <param name="s">The string</param>
    /// <returns>s, with the trailing backslash</returns>
    public static string EnsureTrailingBackslash(this string s)
    {
      // Null or empty strings are returned unchanged.
      if (!string.IsNullOrEmpty(s))
      {
        if (s.Last() != '\\')
          return s + '\\';
      }
      return s;
    }

    /// <summary>Similar to string.Join for arrays. Can be used to simplify the syntax of a function call, which has a list as argument.
    /// <example>1,2,3 => "1+2+3"</example></summary>
    /// <param name="arr">The arr.</param>
    /// <param name="delimiter">The delimiter.</param>
    /// <param name="numElements">The number elements.</param>
    /// <returns></returns>
    public static string Explode(this string[] arr, string delimiter, int numElements = -1)
    {
      if (arr == null || arr.Length == 0)
        return null;

      string[] partsToExplode;
      // A negative or too large numElements means all elements are joined.
      if (numElements >= 0 && numElements <= arr.Length)
      {
        partsToExplode = new string[numElements];
        Array.Copy(arr, partsToExplode, numElements);
      }
      else
        partsToExplode = arr;

      // Aggregate has no seed, so a single element comes back unchanged and zero elements throw
      // InvalidOperationException.
      return partsToExplode.Aggregate((s1, s2) =>
        {
          var sb = new StringBuilder(s1);
          sb.Append(delimiter);
          sb.Append(s2);
          return sb.ToString();
        });
    }

    /// <summary>Determines whether the specified path is fully qualified.</summary>
    /// <param name="path">The path.</param>
    /// <returns>True if path is fully qualified</returns>
    public static bool IsPathFullyQualified(string path)
    {
      // Only the first two characters are inspected: a drive letter plus colon, or two leading
      // backslashes.
      return path != null && path.Length >= 2 && ((char.IsLetter(path[0]) && path[1] == ':') || (path[0] == '\\' && path[1] == '\\'));
    }

    /// <summary>Determine whether the specified path is relative.</summary>
    /// <param name="path">The path.</param>
    /// <returns></returns>
    public static bool IsPathRelative(string path)
    {
      // Null and one-character strings are reported as not relative.
      return path != null && path.Length >= 2 && (path[0] != '\\' || path[1] != '\\') && path[1] != ':';
    }

    /// <summary>Makes a relative path from an absolute path and a base folder</summary>
    /// <param name="absoluteFilePath">The absolute file path.</param>
    /// <param name="baseFolder">The base folder.</param>
    /// <returns>the relative path</returns>
    public static string MakeRelativePath(this string absoluteFilePath, string baseFolder)
    {
      // Example: MakeRelativePath(@"C:\a\b\f.txt", @"C:\a\c") gives @"..\b\f.txt".
      var common = CommonPart(baseFolder, absoluteFilePath);
      // With no shared leading component, such as different drives, the path stays absolute. This
      // return comes before baseFolder is used, so a null baseFolder is also handled.
      if (string.IsNullOrEmpty(common))
        return absoluteFilePath;

      var relativePath = new StringBuilder();
      var baseDirRemainder = StripPrefixPath(baseFolder.StripTrailingBackslash(), common);
      if (!string.IsNullOrEmpty(baseDirRemainder))
      {
        // Writes one "..\" per base folder component below the common part.
        var path = baseDirRemainder.Split('\\');
        for (var i = 0; i < path.Length; i++)
          relativePath.Append(@"..\");
      }
      var fileNameRemainder = StripPrefixPath(absoluteFilePath, common);
      relativePath.Append(fileNameRemainder);

      return relativePath.ToString();
    }

    /// <summary>Resolves a relative path within some base folder.
    /// Each leading "..\" in relativePath moves up one folder in baseFolder;
    /// the remainder of relativePath is appended to the resulting folder.</summary>
    /// <param name="relativePath">The relative path.</param>
    /// <param name="baseFolder">The base folder.</param>
    /// <returns>The resolved path</returns>
    public static string ResolveRelativePath(this string relativePath, string baseFolder)
    {
      // Example: ResolveRelativePath(@"..\x\f.txt", @"C:\a\b") gives @"C:\a\x\f.txt".
      var retFolder = baseFolder.StripTrailingBackslash();
      var path = relativePath;
      while (true)
      {
        var strippedPath = path.StripPrefixPath(@"..\");
        // If the path did not shrink, no "..\" prefix was left to remove.
        if (strippedPath.Length >= path.Length)
          break;
        var i = retFolder.LastIndexOf('\\');
        // A last backslash before index 3 means climbing would reach the drive root, as from
        // "C:\a", and that returns null.
        if (i < 3)
          return null;
        retFolder = retFolder.Substring(0, i);
        path = strippedPath;
      }

      return BuildPath(retFolder, path);
    }

    /// <summary>Shortens a path to a given maximum length. If the path is longer than this maximum,
    /// it will be shortened to the first part, the file name, and some of the remaining
    /// path parts, inserting "..." wherever needed. The shortened path may still be longer
    /// than maxLength, if no additional path component can be cut off.</summary>
    /// <param name="s">The path string.</param>
    /// <param name="maxLength">The maximum length.</param>
    /// <returns>The shortened path</returns>
    public static string ShortenPath(this string s, int maxLength)
    {
      if (s.Length <= maxLength)
        return s;

      var path = s.Split(new[] { '\\' });
      // A path of one or two parts has nothing between the first and last part to drop.
      if (path.Length <= 2)
        return s;

      // Indices 1 to Length - 3 are kept at first, so the part before the file name is always
      // replaced by the ellipsis.
      var toKeep = new List<int>();
      for (var i = 1; i < path.Length - 2; i++)
        toKeep.Add(i);

      // Drops kept parts from the end until the result fits. Example: @"C:\a\b\c\d\f.txt" with
      // maxLength 14 tries lengths 18 and 16, then returns @"C:\a\...\f.txt" (14).
      while (toKeep.Count > 0)
      {
        var shortened = BuildShortenedPath(path, toKeep);
        if (shortened.Length <= maxLength)
          return shortened;

        toKeep.RemoveAt(toKeep.Count - 1);
      }

      // With nothing left to drop, the result is the first part, an ellipsis and the last part,
      // even if that is still too long.
      return BuildShortenedPath(path, toKeep);
    }

    /// <summary>Strips the prefix off a path. If filePath starts with prefix, this prefix is stripped.
    /// Otherwise, the return value is filePath.</summary>
    /// <param name="filePath">The file path.</param>
    /// <param name="prefix">The prefix.</param>
    /// <returns>The file path, with the prefix stripped, or the unchanged file path</returns>
    public static string StripPrefixPath(this string filePath, string prefix)
    {
      // Matching ignores case and trailing backslashes on prefix. Example:
      // StripPrefixPath(@"C:\A\b.txt", @"c:\a\") gives "b.txt".
      var trimmed = prefix.StripTrailingBackslash().ToLowerInvariant();
      if (filePath.ToLowerInvariant().StartsWith(trimmed))
      {
        var result = filePath[trimmed.Length..];
        // remove extra trailing backslashes, that happen if prefix was not backslash terminated
        while (result.Length > 0 && result[0] == '\\')
          result = result[1..];
        return result;
      }

      return filePath;
    }

    /// <summary>Strips the trailing backslash off a string.</summary>
    /// <param name="s">The string.</param>
    /// <returns>The string, with a trailing backslash removed</returns>
    public static string StripTrailingBackslash(this string s)
    {
      // Removes all trailing backslashes, so @"C:\" becomes "C:".
      while (s.EndsWith("\\"))
        s = s[0..(s.Length - 1)];
      return s;
    }

    #endregion
  }
}
