/*
 * Declares platform-invoke bindings into coredll.dll for listing services, opening and closing
 * service handles, sending control codes and waiting on handles. Callers open a handle with
 * GetServiceHandle, pass it to ServiceIoControl with an IOCTL constant, then release it with
 * CloseHandle.
 */
using System;
using System.Runtime.InteropServices;

namespace InTheHand.ServiceProcess
{
	internal class NativeMethods
	{
		private const string dll = "coredll.dll";

		internal const int IOCTL_SERVICE_START				 = 0x1040004;
		internal const int IOCTL_SERVICE_STOP				 = 0x1040008;
		internal const int IOCTL_SERVICE_STATUS       = 0x1040020;

		/// <summary>
		/// SetLastError lets Marshal.GetLastWin32Error read the failure code after a call.
		/// </summary>
		[DllImport(NativeMethods.dll, SetLastError=true)]
		internal static extern bool  EnumServices(byte[] pBuffer, ref int pdwServiceEntries, ref int pdwBufferLen)  ;

		[DllImport(NativeMethods.dll, SetLastError=true)]
		internal static extern IntPtr GetServiceHandle(string szPrefix, byte[] szDllName, IntPtr pdwDllBuf)  ;

		[DllImport(NativeMethods.dll, SetLastError=true)]
		internal static extern bool CloseHandle(IntPtr handle)  ;

		[DllImport(NativeMethods.dll,SetLastError=true)]
		internal static extern bool ServiceIoControl(  
			IntPtr hService,  
			int dwIoControlCode,  
			byte[] lpInBuf,  
			int nInBufSize,  
			byte[] lpOutBuf,  
			int nOutBufSize,  
			ref int lpBytesReturned,  
			IntPtr lpOverlapped);

		[DllImport(NativeMethods.dll,SetLastError=true)]
		internal static extern int WaitForSingleObject(IntPtr hHandle, int dwMilliseconds);

		/// <summary>
		/// The private constructor stops instances being created, since every member is static.
		/// </summary>
		private NativeMethods()
		{
		}
	}
}
