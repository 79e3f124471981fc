/*
 * Reads, writes and deletes keys in one INI file through the Win32 profile-string functions. The
 * file path is fixed at construction and passed on every call. Deleting is done by writing null in
 * place of the value or key.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Solnetro
{
  public class IniFile
  {
    private class NativeMethods
    {
      [DllImport("kernel32", CharSet = CharSet.Auto)]
      public static extern Int32 GetPrivateProfileString(string section, string key, string defaultValue,
                                                         StringBuilder value, Int32 size, string filePath);

      [DllImport("kernel32", CharSet = CharSet.Auto)]
      public static extern Boolean WritePrivateProfileString(string section, string key, string value, string filePath);
    }

    private readonly string _filename;

    public IniFile(string filename)
    {
      _filename = filename;
    }

    public void DeleteKey(string key, string section)
    {
      // A null value makes WritePrivateProfileString remove this key from the section.
      Write(key, section, null);
    }

    public void DeleteSection(string section)
    {
      // Passing a null key and a null value removes the whole section with all its keys.
      Write(null, section, null);
    }

    public Boolean KeyExists(string key, string section)
    {
      var temp = new StringBuilder(255);
      // The result is the number of characters copied, so a key that exists with an empty value is
      // reported as missing.
      return NativeMethods.GetPrivateProfileString(section, key, "", temp, 255, _filename) > 0;
    }

    public string Read(string key, string section)
    {
      // A missing key yields the empty default. Values longer than the 255-character buffer come
      // back cut short.
      var temp = new StringBuilder(255);
      NativeMethods.GetPrivateProfileString(section, key, "", temp, 255, _filename);
      return temp.ToString();
    }

    public Boolean Write(string key, string section, string value)
    {
      return NativeMethods.WritePrivateProfileString(section, key, value, _filename);
    }
  }
}
