/*
 * Checks the string-based path helpers on Windows-style paths. The cases cover building, joining
 * and stripping path text, common prefixes, and relative paths computed, resolved and rebased.
 * They also cover which paths count as qualified and how ShortenPath drops middle folders to fit a
 * length.
 */
using Xunit;

namespace Solnetro.Tests;

public class PathHelperTests
{
    [Fact]
    public void PathTextIsBuiltJoinedAndStripped()
    {
        Assert.Equal(@"C:\a\b\c.txt", PathHelper.BuildPath(@"C:\a", @"b\", "c.txt"));
        // A doubled backslash collapses into one.
        Assert.Equal(@"C:\a", PathHelper.BuildPath(@"C:\\a"));
        Assert.Equal("1+2+3", new[] { "1", "2", "3" }.Explode("+"));
        // The count limits the join to the first two items.
        Assert.Equal("1+2", new[] { "1", "2", "3" }.Explode("+", 2));
        // The prefix matches regardless of case, and the trailing backslash goes with it.
        Assert.Equal("b.txt", @"C:\A\b.txt".StripPrefixPath(@"c:\a\"));
        Assert.Equal(@"D:\b.txt", @"D:\b.txt".StripPrefixPath(@"c:\a"));
        // All trailing backslashes are removed, not just one.
        Assert.Equal("C:", @"C:\\".StripTrailingBackslash());
        Assert.Equal(@"\a\", "a".EnsureLeadingBackslash().EnsureTrailingBackslash());
    }

    [Fact]
    public void CommonPartRelativeAndResolvedPaths()
    {
        Assert.Equal(@"C:\Data", PathHelper.CommonPart(@"C:\Data\x", @"c:\data\y"));
        // Paths on different drives share no part and give an empty string.
        Assert.Equal("", PathHelper.CommonPart(@"C:\x", @"D:\x"));
        Assert.Null(PathHelper.CommonPart(null, @"D:\x"));

        // The common part is C:\a, so one step up from c reaches it, then b\f.txt follows.
        Assert.Equal(@"..\b\f.txt", @"C:\a\b\f.txt".MakeRelativePath(@"C:\a\c"));
        // Across drives no relative form exists, so the absolute path comes back unchanged.
        Assert.Equal(@"D:\f.txt", @"D:\f.txt".MakeRelativePath(@"C:\a"));
        Assert.Equal(@"C:\a\x\f.txt", @"..\x\f.txt".ResolveRelativePath(@"C:\a\b"));
        // Resolved against C:\a\b the path is C:\a\x\f.txt, which from C:\a\c\d is two levels up.
        Assert.Equal(@"..\..\x\f.txt", @"..\x\f.txt".ChangeBaseFolderForRelativePath(@"C:\a\b", @"C:\a\c\d"));
        // climbing above the drive root gives null
        Assert.Null(@"..\..\x".ResolveRelativePath(@"C:\a"));

        Assert.True(PathHelper.IsPathFullyQualified(@"\\server\share"));
        Assert.False(PathHelper.IsPathFullyQualified(@"a\b"));
        Assert.True(PathHelper.IsPathRelative(@"a\b"));
        Assert.False(PathHelper.IsPathRelative(@"C:\b"));
    }

    [Fact]
    public void ShortenPathDropsMiddlePartsUntilItFits()
    {
        // The 16-character path loses b, c and d, giving 14 characters, which fits.
        Assert.Equal(@"C:\a\...\f.txt", @"C:\a\b\c\d\f.txt".ShortenPath(14));
        Assert.Equal(@"C:\a\b\f.txt", @"C:\a\b\f.txt".ShortenPath(12));
        // nothing left to drop: first part, ellipsis and file name, even if still too long
        Assert.Equal(@"C:\...\f.txt", @"C:\a\b\c\d\f.txt".ShortenPath(3));
        // With only the drive and the file name there is no folder to drop.
        Assert.Equal(@"C:\long.txt", @"C:\long.txt".ShortenPath(3));
    }
}
