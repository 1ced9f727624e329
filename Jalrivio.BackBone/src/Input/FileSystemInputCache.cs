/*
 * Keeps each indexed directory's last recorded modification time, keyed by "drive:path\" with a
 * trailing backslash. The constructor fills the table by paging through all stored directory
 * objects. Callers then read and update entries per directory, drop whole subtrees by prefix and
 * fetch the stored files and directories beneath a path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections.Specialized;
using Jalrivio.BackBone.Utils;

namespace Jalrivio.BackBone.Input {
	public class FileSystemInputCache {
		public Dictionary<string, DateTime> lastModification = new Dictionary<string, DateTime>();
		
		public DateTime? GetLastModification(string directory) {
			if(!lastModification.ContainsKey(directory))
				return null;
			return lastModification[directory];
		}

		public void SetLastModification(string directory, DateTime modification) {
			lastModification[directory] = modification;
		}

		public void RemoveDirectoriesRecursive(string removedDirectory) {
			// Keys are copied first because a Dictionary cannot be modified while it is being
			// enumerated.
			List<string> keysToRemove = new List<string>(lastModification.Keys);
			foreach(string key in keysToRemove) {
				// Plain prefix match, so removing "c:\a\" also drops "c:\a\b\"; "c:\ab\" is spared
				// only when removedDirectory ends with a backslash.
				if(key.StartsWith(removedDirectory))
					lastModification.Remove(key);
			}
		}

		public FileSystemInputCache(ObjectQueryLanguageInterpreter queryEngine) {
			int limit = 8192;

			int start = 0;
			int bite = limit;
			lastModification.Clear();
			// Reads in pages of 8192, where a full page means more may follow and a shorter one
			// ends the loop; 10000 directories arrive as 8192 then 1808.
			while(bite == limit) {
				NameValueCollection[] directories = queryEngine.Query(@"objecttype=directory", start, limit);
				bite = directories.Length;
				start += bite;
				foreach(NameValueCollection directory in directories) {
					string dirname = directory["drivelabel"] + ":" + Path.Combine(directory["directory"], directory["filename"]) + "\\";
					long dateInFileAsTicks = 0;
					// A directory whose filedate is not a tick count gets no entry.
					if(long.TryParse(directory["filedate"], out dateInFileAsTicks)) {
						DateTime time = new DateTime(dateInFileAsTicks);
						lastModification[dirname] = time;
					}
				}
			}
		}

		public NameValueCollection[] QueryStoredObjects(string dirname, ObjectQueryLanguageInterpreter queryEngine, bool subdirs) {
			// Expects a one-character drive label and a colon, so "c:\docs\" yields label "c" and
			// directory "\docs\"; with subdirs, "%" is appended and the directory test uses "%"
			// instead of "=".
			if(subdirs)
				dirname += "%";
			string driveLabel = TextProcessor.EscapeString(dirname[0].ToString());
			string directory = TextProcessor.EscapeString(dirname.Substring(2));
			string subdirTest = subdirs ? "%" : "=";
			NameValueCollection[] objects = queryEngine.Query("objecttype=file|directory;drivelabel=" + driveLabel + ";directory" + subdirTest + directory , 0);
			return objects;
		}
	}
}
