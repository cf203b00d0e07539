using System;
using System.Text ;
using System.Runtime.InteropServices ;
using System.ComponentModel;

namespace InTheHand.ServiceProcess
{
	public class ServiceController : System.ComponentModel.Component, IDisposable
	{
		private string m_name = null;
		private System.IntPtr handle ;
		private ServiceType m_type ;

		public ServiceController()
		{
		}

		/// <summary>
		/// Lists the installed services, or returns null when there are none or the second
		/// enumeration fails.
		/// </summary>
		public static ServiceController[] GetServices()
		{
			int dwServiceEntries = 0 ;
			int dwBufferLen = 0 ;
			byte[] buffer = null ;
			// A null buffer asks only for the entry count and the byte length needed to hold them.
			bool bResult = NativeMethods.EnumServices( null, ref dwServiceEntries, ref dwBufferLen ) ;
			if (dwServiceEntries > 0)
			{
				buffer = new byte[dwBufferLen] ;
				bResult = NativeMethods.EnumServices( buffer, ref dwServiceEntries, ref dwBufferLen ) ;
				if (bResult)
				{
					ServiceController[] controllers = new ServiceController[dwServiceEntries] ;
					for(int i=0; i<dwServiceEntries; i++)
					{
						// Each entry is 24 bytes. The name is read from its first 12 bytes (6
						// UTF-16 characters) and cut at the first NUL.
						string name = Encoding.Unicode.GetString(buffer, 24*i, 12);
						if (name.IndexOf("\0") > -1)
						{
							name = name.Substring(0, name.IndexOf("\0"));
						}
						controllers[i] = new ServiceController(name, ServiceType.Win32ShareProcess) ;
						// The handle sits 16 bytes into each entry, so entry 2 starts at byte 48
						// and has its handle at byte 64. It takes the place of the one the
						// constructor opened.
						NativeMethods.CloseHandle(controllers[i].handle) ;
						controllers[i].handle = (IntPtr)BitConverter.ToInt32(buffer, 24*i+16) ;
					}
					return controllers ;
				}
			}
			return null ;
		}

		private ServiceController(string name, ServiceType type)
		{
			m_name = name ;
			m_type = type ;
			GetHandle () ;
		}

		public ServiceController(string name)
		{
			m_name = name;
			GetHandle () ;
		}

		private void GetHandle ()
		{
			if (GetServiceHandle ())
			{
				m_type = ServiceType.Win32ShareProcess ;
			}
			else
			{
				throw new Win32Exception (Marshal.GetLastWin32Error(), "Error opening handle") ;
			}
		}

		private bool GetServiceHandle()
		{
			handle = NativeMethods.GetServiceHandle(m_name, null, System.IntPtr.Zero);

			// A returned handle of -1 signals failure.
			if(((int)handle) == -1)
			{
				return false ;
			}
			else
			{
				return true ;
			}
		}

		public string ServiceName
		{
			get {return m_name; }
			set
			{
				if (m_name != value)
				{
					// Close clears m_name, so the new value must be assigned after it.
					Close() ;
					m_name = value ;
					GetHandle () ;
				}
			}
		}

		public ServiceType ServiceType
		{
			get { return m_type ; }
		}

		public void Close()
		{
			m_name = "";
			if(handle != System.IntPtr.Zero)
			{
				NativeMethods.CloseHandle(handle) ;
				handle = System.IntPtr.Zero;
			}
		}

		public void Start()
		{
			// Does nothing when no handle is held.
			if(handle != System.IntPtr.Zero)
			{
				int len = 0 ;
				NativeMethods.ServiceIoControl(handle, 
					NativeMethods.IOCTL_SERVICE_START, 
					null,
					0,
					null,
					0,
					ref len,
					IntPtr.Zero) ;
			}
		}

		public void Stop()
		{
			if(handle != System.IntPtr.Zero)
			{
				int len = 0 ;
				NativeMethods.ServiceIoControl(handle, 
					NativeMethods.IOCTL_SERVICE_STOP, 
					null,
					0,
					null,
					0,
					ref len,
					IntPtr.Zero) ;
			}
		}

		public ServiceControllerStatus Status
		{
			get
			{
				byte[] status = new byte[4] ;
				int bytesReturned = 0 ;
				bool bResult = NativeMethods.ServiceIoControl(handle,
					NativeMethods.IOCTL_SERVICE_STATUS, 
					null,
					0,
					status,
					4,
					ref bytesReturned,
					IntPtr.Zero) ;
				if (bResult)
				{
					// The 4 returned bytes are cast directly, so the ServiceControllerStatus
					// values must match the native codes. A failed call yields Unknown.
					int nStatus = BitConverter.ToInt32(status,0) ;
					return (ServiceControllerStatus)nStatus ;
				}
				return ServiceControllerStatus.Unknown ;
			}
		}

		/// <summary>
		/// Close also clears the name, and it runs only while a handle is held.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(handle != System.IntPtr.Zero)
			{
				Close();
			}
			base.Dispose(disposing);
		}

		public new void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~ServiceController()
		{
			Dispose(false);
		}
	}

	public enum ServiceControllerStatus
	{
		/// <devdoc>
		///    <para>
		///       The entry is registered and the host process has requested a start, but the process has not
		///       yet started.
		///    </para>
		/// </devdoc>
		StartPending = 0x0000002,
		/// <devdoc>
		///    <para>
		///       The entry is running.
		///    </para>
		/// </devdoc>
		Running = 0x00000001,
		/// <devdoc>
		///    <para> 
		///       The entry is stopped.
		///    </para>
		/// </devdoc>
		Stopped = 0x00000000,
		/// <devdoc>
		///    <para>
		///       The entry is registered and
		///       the host process has stopped it, but the process has not yet exited.
		///    </para>
		/// </devdoc>
		StopPending = 0x00000003,
		/// <devdoc>
		///    <para>
		///       The entry is registered and
		///       the process has stopped.
		///    </para>
		/// </devdoc>
		Unloading = 0x00000004,
		/// <devdoc>
		///    <para>
		///       The status of the
		///       service is unknown.
		///    </para>
		/// </devdoc>
		Unknown = -0x00000001,
		Uninitialized = 5
	}

	public enum ServiceType
	{
		/// <devdoc>
		///    <para> Indicates that the service is a Win32 service that can share a
		///       process with other services.</para>
		/// </devdoc>
		Win32ShareProcess = 0x00000002
	}
}
