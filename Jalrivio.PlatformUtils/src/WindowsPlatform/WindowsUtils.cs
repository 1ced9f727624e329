/*
 * Implements the platform utilities for Windows through Win32 calls, WMI and the registry.
 * WindowsUtils owns one HotkeyHandlerWindow. RegisterHotkey attaches a handler to that window and
 * registers Win plus a key under an ID taken from the window type's hash code. The window then
 * raises the handler when a WM_HOTKEY with that same ID arrives. Most settings sit under one
 * per-user registry key, which SetDataDirectory creates when missing. The install-date and
 * registration-code methods only open that key. Uninstaller writes a product entry under the
 * local-machine hive.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Management; // for WMI enumeration of drives

using Microsoft.Win32;
using System.Collections.Specialized;
using System.IO;

namespace Jalrivio.PlatformUtils.WindowsPlatform
{
	/// <summary>
	/// HotkeyHandlerWindow handles the WM_HOTKEY message and provides an event for response.
	/// </summary>
	public class HotkeyHandlerWindow : NativeWindow, IDisposable
	{
		/// <summary>
		/// Each RegisterHotkey call adds to this delegate, so every added handler runs on each
		/// press; it stays null until the first registration, which WndProc checks before invoking.
		/// </summary>
		public EventHandler hotkeyHandler = null; // event is triggered when this window receives WM_HOTKEY with our customized ID

		public HotkeyHandlerWindow()
		{
			CreateParams cp = new CreateParams();
			// An empty caption, since Mono's window system cannot create a window with none.
			cp.Caption = "";
			// The handle is created at construction so RegisterHotkey can pass it right away;
			// hotkey messages reach this window only while the handle exists.
			this.CreateHandle(cp);
			
			
		}

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
			
		
			// The ID compared here must equal the one RegisterHotkey and UnregisterHotkey pass,
			// both derived from this type's hash code; any other message, including hotkeys with
			// other IDs, falls through to default processing.
			if( m.Msg == 0x0312 && m.WParam == new IntPtr(this.GetType().GetHashCode()) ) // 0x0312 is the win32 constant for WM_HOTKEY
            {
				if( hotkeyHandler != null )
					hotkeyHandler(this, EventArgs.Empty);	// if the event has been attached to its handler, trigger it
            }
            else
            {
                base.WndProc(ref m);                
            }
        }

		public void Dispose()
		{
			// Skips destroying a handle that was never created or is already gone.
			if( this.Handle != IntPtr.Zero )
			{
				this.DestroyHandle();
			}		
		}
	}
	
	/// <summary>
	/// Helper class to add an entry in Add/Remove programs control panel
	/// </summary>
	public class Uninstaller
	{
		static string AppID = "FB9A6591CA644de29065EB6C0466976E";
		static string InstallHive = @"Software\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18\Products\";

        /// <summary>
        /// Save an entry in the app install list
        /// </summary>
        /// <param name="ver"></param>
        /// <param name="installLoc"></param>
        public void Save(Version ver, string installLoc)
		{
			NameValueCollection keys = new NameValueCollection();

			keys["Comments"] ="";
			keys["Contact"] = "info@vendor.example";
			keys["DisplayName"] = "Jalrivio Desktop Search";
			keys["DisplayVersion"] = ver.ToString();
			keys["InstallDate"] = "20090426";
			keys["InstallLocation"] = installLoc;
			keys["Publisher"] = "Jalrivio";
			keys["UninstallString"] = installLoc + @"\blah.exe";

			RegistryKey r = Registry.LocalMachine;
			// CreateSubKey opens the product key if it already exists, so repeated saves overwrite
			// the same entry; writing here needs write access to the local-machine hive.
			RegistryKey appKey = r.CreateSubKey(InstallHive + AppID);
			appKey.CreateSubKey("Features").Close();
			appKey.CreateSubKey("Patches").Close();
			appKey.CreateSubKey("Usage").Close();
			// r is reused for InstallProperties, opened from appKey before appKey is closed; the
			// values below go there, not into the product key itself.
			r = appKey.CreateSubKey("InstallProperties");
			appKey.Close();
			foreach (string k in keys.Keys)
				r.SetValue(k, keys[k]);
			r.Close();
		}
	}

	/// <summary>
	///This class contains the interop declarations of frequently used Win32 user api functions
	/// </summary>
	public class User32
	{
		[DllImport("user32.dll")]
		public static extern bool RegisterHotKey(IntPtr hWnd, int id, int fsModifiers, int vlc );

		[DllImport("user32.dll")]
		public static extern bool UnregisterHotKey(IntPtr hWnd, int id);

		[DllImport("User32.dll")]
		public static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);
	}
	/// <summary>
    ///This class contains the interop declarations of frequently used Win32 kernel api functions
	/// </summary>
	public class Kernel32
	{
		[DllImport("kernel32.dll")]
		public static extern int GlobalAddAtom(string Name);
	
		[DllImport("kernel32.dll")]
		public static extern int GlobalDeleteAtom(int atom);

		[DllImport("kernel32.dll")]
		public static extern IntPtr GlobalLock(IntPtr hMem);

		[DllImport("kernel32.dll")]
		public static extern bool GlobalUnlock(IntPtr hMem);
	}



	/// <summary>
	/// Win32 hotkey modifier flags; each is a distinct bit, so they can be combined with bitwise
	/// OR.
	/// </summary>
	public enum Modifiers
	{
		MOD_ALT = 0x0001,
		MOD_CONTROL = 0x0002,
		MOD_SHIFT = 0x0004,
		MOD_WIN = 0x0008
	}

	/// <summary>
	/// Mirrors the Win32 LASTINPUTINFO layout: cbSize must hold the struct size before the call,
	/// and dwTime receives the millisecond tick count of the last input.
	/// </summary>
	public struct LASTINPUTINFO
	{
		public uint cbSize;

		public uint dwTime;
	}

	public class WindowsUtils : IUtils
	{
		//--------------------------------------------------------------------------
		#region IUtils_implementation

		private HotkeyHandlerWindow hotkeyWindow = new HotkeyHandlerWindow();

		/// <summary>
		///  This method enumerates all local disk drives for files indexing
		/// </summary>
		/// <returns> stringarray (collection of discovered disk drives)</returns>
		public string[] GetLocalDiskDrives()
		{
			if(Environment.OSVersion.Platform != PlatformID.Win32NT)
			{
				throw new PlatformNotSupportedException("This platform is currently not supported");
			}
            List<string> dirs = new List<string>();
			ManagementScope managementScope = new ManagementScope();
			// DriveType 3 selects local fixed disks, so removable, network and optical drives are
			// left out.
			ObjectQuery disksQuery = new ObjectQuery("SELECT DeviceID, VolumeName FROM Win32_LogicalDisk WHERE DriveType= 3");
			ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher(managementScope, disksQuery);
			ManagementObjectCollection managementObjectCollection = managementObjectSearcher.Get();

			foreach( ManagementObject disk in managementObjectCollection)
            {               
               // DeviceID is the drive letter with a colon, e.g. "C:", so each entry becomes a
               // root path such as "C:\".
               dirs.Add(disk["DeviceID"].ToString() + @"\");
            }
			return dirs.ToArray();
		}

		/// <summary>
		///  This method registers a hotkey 
		/// </summary>
		/// <param name="shortcut"></param>
		/// <param name="handler"></param>
		/// <returns> boolean true/false </returns>
		public bool RegisterHotkey(Keys shortcut, EventHandler handler)
        {

			// The Keys value is passed unchanged as the virtual-key code, so it should carry no
			// modifier bits, and the modifier is always Win: Keys.F passes 0x46 and registers
			// Win+F.
			int virtualkeycode = (int)shortcut;
			hotkeyWindow.hotkeyHandler += handler;
            // Returns the Win32 result, false when the combination is taken or the call fails,
            // while the handler stays attached either way.
            return User32.RegisterHotKey(hotkeyWindow.Handle, hotkeyWindow.GetType().GetHashCode(), (int)Modifiers.MOD_WIN, virtualkeycode);			
			
        }

		public bool UnregisterHotkey()
        {
			// Uses the same window handle and type-derived ID as RegisterHotkey; handlers added
			// there stay attached.
			return User32.UnregisterHotKey(hotkeyWindow.Handle, hotkeyWindow.GetType().GetHashCode());		
		}

		public TimeSpan GetIdleTime()
		{
			 LASTINPUTINFO lastInput = new LASTINPUTINFO();
			 // Two uints make the struct 8 bytes, the size the API expects in cbSize.
			 lastInput.cbSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(lastInput);
             // The subtraction below is done in unsigned 32-bit arithmetic, so it stays correct
             // after the tick counter wraps: with TickCount 5000 and dwTime 2000 the result is
             // 3000 ms, a three-second TimeSpan.
             User32.GetLastInputInfo(ref lastInput);

			// Difference in milliseconds
			uint IdleTime = ((uint)Environment.TickCount - lastInput.dwTime);
			// convert from milliseconds to TimeSpan
			TimeSpan idle = TimeSpan.FromMilliseconds(IdleTime);
			return idle;
		}

		public bool IsAutoStarting()
        {
			RegistryKey key = Microsoft.Win32.Registry.CurrentUser;
			// Only the presence of the value counts as auto-start, whatever executable path it
			// holds.
			key = key.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", true);
			string jalrivio = key.GetValue("Jalrivio Desktop Search") as string;
			key.Close();
			return (jalrivio != null);
		}

		public void SetAutoStart(string appExecutable, bool autoStart)
        {
			RegistryKey key = Microsoft.Win32.Registry.CurrentUser;
			key = key.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", true);
			if( autoStart )
				key.SetValue("Jalrivio Desktop Search", appExecutable + " /autorun" );
			else
				key.DeleteValue("Jalrivio Desktop Search", false );
			key.Close();
		}

		public string GetDataDirectory()
        {
            string strAppData = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Jalrivio"); 
			RegistryKey key = Microsoft.Win32.Registry.CurrentUser;
			key = key.OpenSubKey(@"Software\Jalrivio\DesktopSearch", false);
            // When the settings key or its DataDir value is missing, the default is written back,
            // so later calls return the same path and the other settings methods find the key in
            // place.
            if (key == null)
            {
                SetDataDirectory(strAppData); 
                return strAppData;
            }

			string preferredDir = (string)key.GetValue("DataDir");
			key.Close();

            if (preferredDir == null)
            {
                SetDataDirectory(strAppData);
                return strAppData;
            }

			// A stored value is returned as is, without checking that the folder exists.
			return preferredDir;

 
		}

		public bool SetDataDirectory(string dir)
		{
			RegistryKey key = Microsoft.Win32.Registry.CurrentUser;
			key = key.OpenSubKey(@"Software\Jalrivio\DesktopSearch", true);
			if (key == null)
			{
				// Creates the settings key when absent; the install-date and registration-code
				// methods open it without creating it, so this must run first.
				key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Jalrivio\DesktopSearch");
			}
			key.SetValue("DataDir", dir);
			key.Close();
			return true;
		}

		public bool Uninstaller_Write(Version ver, string localdir)
        {
			Uninstaller uInst = new Uninstaller();
			uInst.Save(ver,localdir);

			return true;
        }

		public string GetRegCode()
        {
			RegistryKey key = Microsoft.Win32.Registry.CurrentUser;
			key = key.OpenSubKey(@"Software\Jalrivio\DesktopSearch", false);
			// Returns null when no registration code is stored.
			string regcode = key.GetValue("regcode", null) as string;
			return regcode;
        }

		public void SetRegCode(string regcode)
        {
			RegistryKey key = Microsoft.Win32.Registry.CurrentUser;
			key = key.OpenSubKey(@"Software\Jalrivio\DesktopSearch", true);
			key.SetValue("regcode", regcode);
        }

		public DateTime GetInstallDate()
        {
			RegistryKey key = Microsoft.Win32.Registry.CurrentUser;
			key = key.OpenSubKey(@"Software\Jalrivio\DesktopSearch", false);
			// SetInstallDate writes a QWord, which reads back as a boxed long; a value of any
			// other kind makes the cast yield null.
			long? ticks = key.GetValue("installdate", null) as long?;
			if (!ticks.HasValue)
				ticks = 0;
			DateTime installDate = new DateTime(ticks.Value);
			return installDate;
        }

		public bool SetInstallDate()
        {
			RegistryKey key = Microsoft.Win32.Registry.CurrentUser;
			key = key.OpenSubKey(@"Software\Jalrivio\DesktopSearch", true);
			// Stores the current local time as a 64-bit tick count, the form GetInstallDate reads
			// back; a second call overwrites the earlier date.
			key.SetValue("installdate", DateTime.Now.Ticks, RegistryValueKind.QWord);
			return true;
        }


		#endregion IUtils_implementation

	}
}
