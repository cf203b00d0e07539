namespace PersianBlue {
	using System.IO;
	using System.Text;

	/// <summary>
	/// Texts of the interface. A .lng file in the install folder holds one language, one text a
	/// line, line i holding key i.
	/// </summary>
	class LanguageEngine {
		static string[] Keys = new string[0];

		/// <summary>
		/// Loads the stored language, or the first language file when the stored one has none, as
		/// MainForm.LanguageFiles selects it.
		/// </summary>
		public static void LoadCurrentLanguage() {
			string FilePath = RegistryEngine.GetLanguageFilePath();
			string FileName = FilePath + "\\" + RegistryEngine.GetSetting("language") + ".lng";
			if (!File.Exists(FileName)) FileName = Directory.GetFiles(FilePath, "*.lng")[0];
			Keys = File.ReadAllLines(FileName, Encoding.UTF8);
		}

		public static string GetLanguageKeyByIndex(int Index) {
			return Keys[Index];
		}
	}
}
