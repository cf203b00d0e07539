/*
 * Stores per-user settings as string values under one key in the current user's hive, and reads
 * the install folder from the machine hive.
 */
using Microsoft.Win32;

namespace PersianBlue
{
    class RegistryEngine
    {
        static string Root = "HKEY_CURRENT_USER";
        static string MachineRoot = "HKEY_LOCAL_MACHINE";

        static string SubKey = "BelbeRelPersianBlue";
        /// <summary>
        /// Registry.SetValue creates this key on first write, so no separate creation step is
        /// needed.
        /// </summary>
        static string KeyName = Root + "\\" + SubKey;
        public static void SetDefaultSetting()
        {
            Registry.SetValue(KeyName, "HasSetting", "yes");
            Registry.SetValue(KeyName, "language", "English");
        }

        public static string GetLanguageFilePath()
        {
            string pkey = MachineRoot + @"\Software\Apps\Belberel PersianBlue";
            // Without the installer's key or value, the program's own folder is the install folder.
            object InstallDir = Microsoft.Win32.Registry.GetValue(pkey, "InstallDir", null);
            // The result is a folder, not a file path.
            return InstallDir != null ? InstallDir.ToString() : System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
        }

        public static string GetSetting(string Title)
        {
            string Value = string.Empty;
            try
            {
                // A missing value yields the default, so GetSetting("language") returns "-10"; a
                // missing key makes GetValue return null, ToString throws, and the empty string is
                // returned.
                Value = Registry.GetValue(KeyName, Title, -10).ToString();
            }
            catch
            {
            }

            return Value;
        }

        public static void SaveSetting(string Title, string Value)
        {
            Registry.SetValue(KeyName, Title, Value);
        }
    }
}
