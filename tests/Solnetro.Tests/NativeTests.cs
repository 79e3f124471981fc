/*
 * Exercises the platform-backed helpers. An INI file is written, overwritten, read and pruned of
 * keys and sections. A file is encrypted and decrypted with a Secret, whose key bytes must be zero
 * after disposal. A desktop handle is opened, reused, and cleared on Dispose.
 */
using System;
using System.IO;
using System.Text;
using Solnetro.WPF;
using Xunit;

namespace Solnetro.Tests;

public class NativeTests
{
    [Fact]
    public void IniFileWritesReadsAndDeletes()
    {
        // A GUID in the name keeps parallel runs from sharing one file.
        var path = Path.Combine(Path.GetTempPath(), $"solnetro-{Guid.NewGuid()}.ini");
        try
        {
            var ini = new IniFile(path);
            Assert.True(ini.Write("Name", "Main", "Alpha"));
            ini.Write("Size", "Main", "3");
            ini.Write("Color", "View", "blue");
            Assert.Equal("Alpha", ini.Read("Name", "Main"));
            Assert.Equal("blue", ini.Read("Color", "View"));

            // Overwriting one key leaves the other keys of the section untouched.
            ini.Write("Name", "Main", "Beta");
            Assert.Equal("Beta", ini.Read("Name", "Main"));
            Assert.Equal("3", ini.Read("Size", "Main"));

            Assert.True(ini.KeyExists("Size", "Main"));
            ini.DeleteKey("Size", "Main");
            Assert.False(ini.KeyExists("Size", "Main"));
            Assert.Equal("Beta", ini.Read("Name", "Main"));

            ini.DeleteSection("Main");
            // A key that is gone reads as an empty string, not as null.
            Assert.Equal("", ini.Read("Name", "Main"));
            Assert.Equal("blue", ini.Read("Color", "View"));
            Assert.Equal("", ini.Read("Missing", "View"));
            Assert.False(ini.KeyExists("Missing", "View"));
        }
        finally
        {
            // Runs even when an assertion fails, so no temporary file stays behind.
            File.Delete(path);
        }
    }

    [Fact]
    public void CipherFileRoundTripAndSecretIsWiped()
    {
        var dir = Directory.CreateTempSubdirectory("solnetro-cipher").FullName;
        var plain = Path.Combine(dir, "plain.bin");
        var cipher = Path.Combine(dir, "cipher.bin");
        var back = Path.Combine(dir, "back.bin");
        var data = new byte[5000];
        // A fixed seed makes the 5000 bytes the same on every run.
        new Random(7).NextBytes(data);
        File.WriteAllBytes(plain, data);
        var key = Encoding.UTF8.GetBytes("geheim");

        using (var secret = new Secret(key))
        {
            CipherFile.EncryptFile(plain, cipher, secret);
            CipherFile.DecryptFile(cipher, back, secret);
        }

        Assert.NotEqual(data, File.ReadAllBytes(cipher));
        Assert.Equal(data, File.ReadAllBytes(back));
        // Disposing the Secret is expected to zero the caller's key array itself.
        Assert.All(key, b => Assert.Equal(0, b));
        Directory.Delete(dir, true);
    }

    [Fact]
    public void DesktopOpensOnceAndClosesOnDispose()
    {
        var desktop = new Desktop("Default");
        var handle = desktop.Open(Desktop.Permisions.ReadObjects);
        Assert.NotEqual(IntPtr.Zero, handle);
        // A second Open returns the already open handle, whatever permissions it asks for.
        Assert.Equal(handle, desktop.Open(Desktop.Permisions.GenericAll));

        desktop.Dispose();
        Assert.Equal(IntPtr.Zero, desktop.Handle);

        var unknown = new Desktop("NoSuchDesktop");
        // An unknown desktop gives a zero handle instead of an exception.
        Assert.Equal(IntPtr.Zero, unknown.Open(Desktop.Permisions.ReadObjects));
        Assert.Equal(IntPtr.Zero, unknown.Handle);
    }
}
