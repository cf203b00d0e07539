namespace PersianBlue
{
	using System.IO;
	using Brecham.Obex;
	using Brecham.Obex.Net;

	/// <summary>
	/// What one file's send needs, handed from DoNextFile to PutComplete.
	/// </summary>
	public class ObexRequestState
	{
		public FileStream m_FileStream;
		public ReadProgressStream m_ProgressStream;
		public GuiObexSessionConnection m_Connection;
		public PutFromNtiCaller m_PutCaller;

		/// <summary>
		/// Any field may still be null, since a failed connect disposes a half-filled state.
		/// </summary>
		public void Dispose()
		{
			if (m_Connection != null) m_Connection.Close();
			if (m_ProgressStream != null) m_ProgressStream.Close();
			if (m_FileStream != null) m_FileStream.Close();
		}
	}
}
