using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using log4net;

namespace Solnetro.WPF{
	
	public sealed partial class Desktop : Disposable{
		
		/// <summary>
		/// Platform-invoke declarations for user32 desktop functions; SetLastError lets
		/// Marshal.GetLastWin32Error read the failure code right after a call.
		/// </summary>
		private class NativeMethods{
			[DllImport("user32.dll", SetLastError=true)]
			public static extern bool CloseDesktop(IntPtr hDesktop);
			[DllImport("user32.dll", CharSet=CharSet.Auto, SetLastError=true)]
			public static extern IntPtr OpenDesktop(string lpszDesktop, int dwFlags, bool fInherit, Permisions dwDesiredAccess);
			[DllImport("user32.dll", SetLastError=true)]
			public static extern IntPtr OpenInputDesktop(int dwFlags, bool fInherit, Permisions dwDesiredAccess);
			public const int DF_ALLOWOTHERACCOUNTHOOK = 0x0001;
		} 
		
		private static readonly ILog _log = LogManager.GetLogger(typeof(Desktop));
		
		/// <summary>
		/// Values combine with bitwise OR, for example GenericRead is 0x00020000 | 0x0001 | 0x0040
		/// = 0x00020041; several standard rights share 0x00020000.
		/// </summary>
		[Flags]
		public enum Permisions{
			Delete = 0x00010000,
			ReadControl = 0x00020000,
			WriteDAC = 0x00040000,
			WriteOwner = 0x00080000,
			Synchronize = 0x00100000,
			StandardRightsAll = 0x001F0000,
			StandardRightsExecute = 0x00020000,
			StandardRightsRead = 0x00020000,
			StandardRightsRequired = 0x000F0000,
			StandardRightsWrite = 0x00020000,
			ReadObjects = 0x0001,
			CreateWindow = 0x0002,
			CreateMenu = 0x0004,
			HookControl = 0x0008,
			JournalRecord = 0x0010,
			JournalPlayback = 0x0020,
			Enumerate = 0x0040,
			WriteObjects = 0x0080,
			SwitchDesktop = 0x0100,
			GenericRead = StandardRightsRead | ReadObjects | Enumerate,
			GenericWrite = StandardRightsWrite | CreateWindow | CreateMenu | HookControl | JournalRecord | JournalPlayback | WriteObjects,
			GenericExecute = StandardRightsExecute | SwitchDesktop,
			GenericAll = StandardRightsRequired | GenericRead | GenericWrite | GenericExecute
		}
		
		/// <summary>
		/// Stays IntPtr.Zero until an OpenDesktop call succeeds.
		/// </summary>
		private IntPtr _hDesk;
		private readonly string _name;
		
		public IntPtr Handle{
			get{
				return _hDesk;
			}
		}
		
		public string Name{
			get{
				return _name;
			}
		}

		public Desktop(string name){
			_name = name;
		}
		
		/// <summary>
		/// Opens only while no handle is held, so a later call returns the existing handle even if
		/// it asks for other permissions.
		/// </summary>
		public IntPtr Open(Permisions permissions){
			if(_hDesk == IntPtr.Zero){
				_log.Debug("try to open desktop '"+_name+"'");
				// Flags 0 and no inheritance are passed; on failure the handle stays zero, so the
				// next Open call retries.
				_hDesk = NativeMethods.OpenDesktop(_name, 0, false, permissions);
				if(_hDesk == IntPtr.Zero){
					_log.Warn(new Win32Exception(Marshal.GetLastWin32Error()).Message);
				}
			}
			return _hDesk;
		}

		
		protected override void Dispose(bool disposing){
			// Close runs only on the disposing path; with disposing false nothing is released
			// here.
			if(disposing){
				Close();
			}
		}
	}
}
