/*
 * Releases the native desktop handle once. A failing CloseDesktop only logs a warning, and the
 * handle is zeroed either way, so repeated calls do nothing.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Solnetro.WPF{
	
	public sealed partial class Desktop{
		
		public void Close(){
			if(_hDesk != IntPtr.Zero){
				_log.Debug("close desktop '"+_name+"'");
				if(!NativeMethods.CloseDesktop(_hDesk)){
					_log.Warn(new Win32Exception(Marshal.GetLastWin32Error()).Message);
				}
				_hDesk = IntPtr.Zero;
			}
		}
	}
}
