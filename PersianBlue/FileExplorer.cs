namespace PersianBlue {
	using System;
	using System.Collections;
	using System.IO;
	using System.Windows.Forms;

	/// <summary>
	/// Walks the folders, from CurrentPath on, and chooses a file or a folder; the Compact
	/// Framework has no folder dialog. The folder it was in when the user chose is stored as
	/// "lastvisitedfolder", so that the next one opens there.
	/// </summary>
	public class FileExplorer : System.Windows.Forms.Form {
		private System.Windows.Forms.Label PathLabel = new Label();
		private System.Windows.Forms.ListBox EntriesList = new ListBox();
		private System.Windows.Forms.Button OpenButton = new Button();
		private System.Windows.Forms.Button ChooseButton = new Button();
		private System.Windows.Forms.Button CancelChoiceButton = new Button();
		// Full paths of the listed entries, in the order of EntriesList; the first is the parent.
		private ArrayList EntryPaths = new ArrayList();
		private string MyCurrentPath = string.Empty;

		public bool ShowFolderOnly = false;
		public string SelectedFilePath = string.Empty;
		public bool SelectedIsFolder = false;

		public FileExplorer() {
			this.PathLabel.Dock = DockStyle.Top;
			this.EntriesList.Dock = DockStyle.Fill;
			this.EntriesList.DoubleClick += new EventHandler(this.OpenButton_Click);
			this.OpenButton.Text = "Open";
			this.OpenButton.Dock = DockStyle.Bottom;
			this.OpenButton.Click += new EventHandler(this.OpenButton_Click);
			this.ChooseButton.Text = "OK";
			this.ChooseButton.Dock = DockStyle.Bottom;
			this.ChooseButton.Click += new EventHandler(this.ChooseButton_Click);
			this.CancelChoiceButton.Text = "Cancel";
			this.CancelChoiceButton.Dock = DockStyle.Bottom;
			this.CancelChoiceButton.DialogResult = DialogResult.Cancel;
			this.Controls.Add(this.EntriesList);
			this.Controls.Add(this.PathLabel);
			this.Controls.Add(this.OpenButton);
			this.Controls.Add(this.ChooseButton);
			this.Controls.Add(this.CancelChoiceButton);
			this.CancelButton = this.CancelChoiceButton;
			this.Load += new EventHandler(this.FileExplorer_Load);
		}

		public string CurrentPath {
			get { return MyCurrentPath; }
			set { MyCurrentPath = value.Replace('\\', Path.DirectorySeparatorChar); }
		}

		private void FileExplorer_Load(object sender, EventArgs e) {
			FillEntries();
		}

		private void FillEntries() {
			EntriesList.Items.Clear();
			EntryPaths.Clear();
			PathLabel.Text = MyCurrentPath;
			DirectoryInfo Parent = Directory.GetParent(Path.GetFullPath(MyCurrentPath));
			EntriesList.Items.Add("..");
			EntryPaths.Add(Parent == null ? MyCurrentPath : Parent.FullName);
			foreach (string Folder in Directory.GetDirectories(MyCurrentPath)) {
				EntriesList.Items.Add("[" + Path.GetFileName(Folder) + "]");
				EntryPaths.Add(Folder);
			}
			if (!ShowFolderOnly) {
				foreach (string OneFile in Directory.GetFiles(MyCurrentPath)) {
					EntriesList.Items.Add(Path.GetFileName(OneFile));
					EntryPaths.Add(OneFile);
				}
			}
		}

		private void OpenButton_Click(object sender, EventArgs e) {
			if (EntriesList.SelectedIndex < 0) return;
			string Selected = (string)EntryPaths[EntriesList.SelectedIndex];
			if (Directory.Exists(Selected)) {
				MyCurrentPath = Selected;
				FillEntries();
			}
		}

		/// <summary>
		/// The parent entry is not a choice; with nothing chosen the path stays empty.
		/// </summary>
		private void ChooseButton_Click(object sender, EventArgs e) {
			if (EntriesList.SelectedIndex > 0) {
				SelectedFilePath = (string)EntryPaths[EntriesList.SelectedIndex];
				SelectedIsFolder = Directory.Exists(SelectedFilePath);
			}
			RegistryEngine.SaveSetting("lastvisitedfolder", MyCurrentPath);
			this.DialogResult = DialogResult.OK;
		}
	}
}
