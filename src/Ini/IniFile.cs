/*
 * Wraps the Windows kernel32 private-profile functions so that one INI file, whose path is fixed
 * at construction, can be read and written by section and key.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Ini
{
    public class IniFile
    {
        public string path;
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath); /* Constructor */
        public IniFile(string INIPath)
        {
            path = INIPath;
        }
        /* Write value */
        public void IniWriteValue(string Section, string Key, string Value)
        {
            WritePrivateProfileString(Section, Key, Value, this.path);
        }
        /* Read value */
        public string IniReadValue(string Section, string Key)
        {
            // Values longer than the 255-character buffer come back cut short, a missing key gives
            // the empty default, and whitespace around the value is trimmed before it is returned.
            StringBuilder temp = new StringBuilder(255);
            GetPrivateProfileString(Section, Key, String.Empty, temp, 255, this.path);
            return temp.ToString().Trim();
        }
    }
}
