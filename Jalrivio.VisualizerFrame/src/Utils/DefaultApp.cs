/*
 * Looks up, on Windows NT platforms only, the executable registered to open a file extension, and
 * that executable's icon. The public methods first make sure the extension starts with a dot. They
 * then go through a private wrapper around the Shell AssocQueryString call, which asks once for
 * the buffer length and again to fill the buffer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using System.Drawing;

namespace Jalrivio.VisualizerFrame.Utils
{
	public static class DefaultApp
	{
		private static string GetDefaultAppWin32(string ext){
			uint pcchOut=0;
			if(ext.StartsWith(".")==false)ext="."+ext;
			// With a null buffer the call only writes the needed length in characters, terminating
			// null included, into pcchOut. A zero length means no association was found, which is
			// reported as null.
			AssocQueryString(AssocF.Verify,AssocStr.Executable,ext,null,null,ref pcchOut);
			if(pcchOut==0)return null;
			StringBuilder pszOutBuilder=new StringBuilder((int)pcchOut);
			AssocQueryString(AssocF.Verify,AssocStr.Executable,ext,null,pszOutBuilder,ref pcchOut);
			string pszOut=pszOutBuilder.ToString();
			return pszOut;
		}
		[DllImport("Shlwapi.dll", CharSet = CharSet.Auto, SetLastError=true)]
		static extern uint AssocQueryString(
			AssocF flags,
			AssocStr str,
			string pszAssoc,
			string pszExtra,
			[Out] System.Text.StringBuilder pszOut,
			[In, Out] ref uint pcchOut
			);
		[Flags]
		enum AssocF
		{
			Init_NoRemapCLSID = 0x1,
			Init_ByExeName = 0x2,
			Open_ByExeName = 0x2,
			Init_DefaultToStar = 0x4,
			Init_DefaultToFolder = 0x8,
			NoUserSettings = 0x10,
			NoTruncate = 0x20,
			Verify = 0x40,
			RemapRunDll = 0x80,
			NoFixUps = 0x100,
			IgnoreBaseClass = 0x200
		}
		enum AssocStr{
			Command = 1,
			Executable,
			FriendlyDocName,
			FriendlyAppName,
			NoOpen,
			ShellNewValue,
			DDECommand,
			DDEIfExec,
			DDEApplication,
			DDETopic
		}
		public static string GetDefaultAppExecutable(string ext){
			// Any other platform throws rather than returning null, so callers must handle
			// PlatformNotSupportedException.
			if(System.Environment.OSVersion.Platform!=PlatformID.Win32NT){
				throw new PlatformNotSupportedException("This platform is currently not supported");
			}
			return GetDefaultAppWin32(ext);
		}
		public static Icon GetDefaultAppIcon(string ext){
			if(ext.StartsWith(".")==false)ext="."+ext;
			string path=GetDefaultAppExecutable(ext);
			// Null is returned both when no executable is registered and when the registered path
			// is not an existing file.
			if(path == null)return null;
			if(File.Exists(path)==false)return null;
			Icon ico=Icon.ExtractAssociatedIcon(path);
			return ico;
		}
		static List<AppIconCache> appIconCache=new List<AppIconCache>();
		class AppIconCache{
			string Extension;
			Size Size;
			Image Image=null;
		}
	}
}
