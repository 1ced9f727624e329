using System;
using System.Windows.Forms;

namespace Jalrivio.PlatformUtils
{
    public interface IUtils
    {
		/// <summary>
		/// Returns root paths such as "C:\" for local fixed disks.
		/// </summary>
		string[] GetLocalDiskDrives();
		/// <summary>
		/// Registers the shortcut together with the Windows key and attaches the handler. The
		/// result reports whether registration succeeded.
		/// </summary>
		bool RegisterHotkey(Keys shortcut, EventHandler handler);
		bool UnregisterHotkey();

		/// <summary>
		/// return how much time expired since last user input (keyboard and mouse)
		/// </summary>
		/// <returns></returns>
		TimeSpan GetIdleTime();

		bool IsAutoStarting();
		void SetAutoStart(string appExecutable, bool autoStart);

		string GetDataDirectory();
		/// <summary>
		/// Creates the settings key when it is missing.
		/// </summary>
		bool SetDataDirectory(string dir);

		bool SetInstallDate();
		DateTime GetInstallDate();

    }
}
