namespace PersianBlue {
	using System;
	using System.Windows.Forms;

	public class Program {
		[STAThread]
		static void Main(string[] args) {
			// SetDefaultSetting stores HasSetting, so the defaults are written on the first start only.
			if (RegistryEngine.GetSetting("HasSetting") != "yes")
				RegistryEngine.SetDefaultSetting();
			Application.Run(new MainForm(args.Length > 0 ? args[0] : string.Empty));
		}
	}
}
