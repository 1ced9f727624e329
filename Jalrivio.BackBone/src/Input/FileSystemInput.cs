/*
 * Indexes a directory tree as flat property records, one directory per call. Scan reads a
 * directory's entries and queues a task for each subdirectory through the TaskManager. It then
 * compares the directory's newest write time with the one remembered in FileSystemInputCache. An
 * unchanged directory yields nothing; a changed one yields new or changed records, id-only records
 * for deleted files and for removed subdirectories with their stored contents, and a record for
 * the directory itself. UpdateTasks turns enabled data sources into root tasks, tracked in
 * runningTasks until the finished callback or disabling removes them. Initalize must run before
 * Scan or UpdateTasks, since it sets updateStatus and taskManager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections.Specialized;

using Jalrivio.BackBone.Utils;
using Jalrivio.BackBone.Managers;

namespace Jalrivio.BackBone.Input
{
    public class FileSystemInput : IInput
    {
        /// <summary>
        /// Root paths of data-source scans that are queued and not yet reported finished; saved
        /// through GetInternalState and restored in Initalize.
        /// </summary>
        private List<String>        runningTasks = new List<string>();
        /// <summary>
        /// Paths skipped by ScanDirectory and AddDirectoryTasks: directories that failed with
        /// access denied, plus roots of disabled data sources; matched by exact string comparison.
        /// </summary>
        private List<string>        excludedDirectories = new List<string>();

        private UpdateStatus        updateStatus = null;
        private TaskManager         taskManager = null;

        
        /// <summary>
        /// Created on the first Scan, using that call's query interpreter, and reused afterwards.
        /// </summary>
        private FileSystemInputCache fsCache = null;

        /// <summary>
        /// Converts a file or directory to
        /// a NameValueCollection record
        /// </summary>
        private NameValueCollection FileToObject(string filename, bool isdir) {
            // Splits a full path into drive letter, directory and name; for "C:\Docs\a.txt" the
            // last backslash is at index 7, so directory is Substring(2, 6) = "\Docs\", filename
            // "a.txt" and extension "txt".
            NameValueCollection rec = new NameValueCollection();

            // Scan passes directories with a trailing backslash; stripping it makes the last
            // segment the directory's own name instead of an empty string.
            if (filename.EndsWith("\\"))
                filename = filename.Substring(0, filename.Length - 1);

            FileSystemInfo fileinfo;
            if(!isdir)
                fileinfo = new FileInfo(filename);
            else
                fileinfo = new DirectoryInfo(filename);

            rec["objecttype"]   = (isdir ? "directory" : "file");
            // The first character is taken as the drive letter, so the path is expected to start
            // with a form like "C:".
            rec["drivelabel"]   = filename[0].ToString();

            // A drive root such as "C:\" becomes "C:" after stripping, has no backslash, and gets
            // directory "\" and filename "C:"; "C:\Docs" has its last backslash at index 2, giving
            // directory "\" and filename "Docs".
            if (!filename.Contains("\\"))
                rec["directory"] = "\\";
            else
                rec["directory"]    = filename.Substring(2, filename.LastIndexOf('\\') - 1);
            var fname = filename.Substring(filename.LastIndexOf('\\') + 1);
            rec["filename"]     = fname;

            // Stored as a Ticks string, so Scan parses it back to a long and MergeFiles compares
            // it as text.
            rec["filedate"] = fileinfo.LastWriteTime.Ticks.ToString(); 
            
            if (!isdir)
            {
                rec["filesize"] = ((FileInfo)fileinfo).Length.ToString();
                // Text after the last dot: "archive.tar.gz" gives "gz", and a name without a dot
                // gives "".
                rec["extension"] = (fname.Contains(".") ? fname.Substring(fname.LastIndexOf(".") + 1) : "");
            }

            return rec;
        }


        /// <summary>
        /// Scans a directory for files, and
        /// subdirectories
        /// </summary>
        /// <returns>False if an exception was handled</returns>
        private bool ScanDirectory(string dirname, out NameValueCollection[] fileobjs, out NameValueCollection[] dirobjs)
        {
            // Both outputs start as empty arrays, so a false return still leaves non-null results.
            fileobjs = dirobjs = new NameValueCollection[0];

            // An excluded directory is rejected before any status message is sent.
            if (this.excludedDirectories.Contains(dirname))
                return false;

            this.updateStatus("Indexing directory " + dirname, StatusMessageLevel.Message, IndexStatus.Running);           

            string[] files, dirs;

            files = new string[0];
            dirs = new String[0];

            try
            {
                files = Directory.GetFiles(dirname);
                dirs = Directory.GetDirectories(dirname);
            }
            catch (UnauthorizedAccessException)
            {                
                // Recording the directory as excluded stops AddDirectoryTasks from queuing it
                // again; a missing directory, by contrast, is not excluded.
                this.updateStatus("Can't access directory, excluding " + dirname, StatusMessageLevel.Warning, IndexStatus.Running);
                this.excludedDirectories.Add(dirname);

                return false;
            }
            catch (DirectoryNotFoundException)
            {
                this.updateStatus("Can't find directory " + dirname, StatusMessageLevel.Warning, IndexStatus.Running);
                return false;
            }

            List<NameValueCollection> p_fileobjs = new List<NameValueCollection>();
            foreach (string s in files)
                p_fileobjs.Add(this.FileToObject(s, false));

            List<NameValueCollection> p_dirobjs = new List<NameValueCollection>();
            foreach (string s in dirs)
                p_dirobjs.Add(this.FileToObject(s, true));

            fileobjs = p_fileobjs.ToArray();
            dirobjs = p_dirobjs.ToArray();

            return true;
        }

        /// <summary>
        /// For every directory in dirobjs, adds a scanning
        /// task in the queue
        /// </summary>
        private void AddDirectoryTasks(NameValueCollection[] objList, string sourceID) {
            
            // Rebuilds each subdirectory's full path from its record, e.g. "C" + ":" +
            // Path.Combine("\Docs\", "Sub") = "C:\Docs\Sub", and queues it under the same sourceID
            // as the scan that found it; files in the list are ignored.
            foreach (NameValueCollection nvc in objList) {

                if (nvc["objecttype"] != "directory")
                    continue;

                string path = nvc["drivelabel"] + ":" + Path.Combine(nvc["directory"], nvc["filename"]);

                if(!excludedDirectories.Contains(path))
                    taskManager.AddTask(path, sourceID, this);
            }
        }

        /// <summary>
        /// Merges two sets of files, returns
        /// a set which has to be updated
        /// </summary>
        private NameValueCollection[] MergeFiles(NameValueCollection[] current, NameValueCollection[] stored) {

            // Matches current entries to stored ones by filename alone, since both lists describe
            // one directory; matched entries inherit the stored id.
            List<NameValueCollection> missing = new List<NameValueCollection>();
            List<NameValueCollection> storedl = new List<NameValueCollection>(stored);

            foreach (NameValueCollection cobj in current) {

                NameValueCollection stobj = storedl.Find( n => (n["filename"] == cobj["filename"]) );

                if (stobj == null) {
                    missing.Add(cobj);
                    continue;
                }
                
                cobj["id"] = stobj["id"];
                // Removing each match leaves storedl holding only entries that are no longer on
                // disk.
                storedl.Remove(stobj);

                if (cobj["objecttype"] == "directory")
                    continue;

                // A file is returned only when its size or date string differs, e.g. stored size
                // "10" against current "12" returns the current record with the stored id;
                // unchanged files are dropped.
                if (stobj["filesize"] != cobj["filesize"] || stobj["filedate"] != cobj["filedate"])
                    missing.Add(cobj);
                
            }

            /*
             * Any file left in stored collection
             * was deleted since last scan
             */
            NameValueCollection telem = null;
            foreach(NameValueCollection nvc in storedl) {

                // Avoid removing directories, since
                // there could exist files in them
                if (nvc["objecttype"] == "directory")
                    continue;

                // A record carrying only an id marks the stored object as deleted.
                telem = new NameValueCollection();
                telem["id"] = nvc["id"];

                missing.Add(telem);
            }

            return missing.ToArray();
        }

        /// <summary>
        /// Returns a list (with objId)objects to be
        /// deleted from database
        /// </summary>
        private NameValueCollection[] RemovedSubdirectories(NameValueCollection[] current, NameValueCollection[] stored, ObjectQueryLanguageInterpreter queryEngine) {

            // Keeps only stored directories whose name is absent from the current subdirectory
            // list; stored files and still-present directories are filtered out.
            List<NameValueCollection> curList = new List<NameValueCollection>(stored);

            curList.RemoveAll(delegate(NameValueCollection nvc) {

                // if this is a file just dismiss it
                if (nvc["objecttype"] == "file")
                    return true;
                
                foreach (NameValueCollection n in current)
                    if (n["filename"] == nvc["filename"]) 
                        return true;                    

                return false;
            });

            // search all subdirectories that
            // also needs to be deleted
            List<NameValueCollection> delobjs = new List<NameValueCollection>();

            NameValueCollection quotobj = null;

            foreach (NameValueCollection nvc in curList) {
                
                // The trailing backslash makes the lookup cover the directory's contents; the
                // third argument is true here, while Scan's direct listing passes false.
                string path = nvc["drivelabel"] + ":" + Path.Combine(nvc["directory"], nvc["filename"]) + "\\";

                // Every object returned under the removed directory is turned into an id-only
                // deletion record.
                NameValueCollection[] objs = this.fsCache.QueryStoredObjects(path, queryEngine, true);

                foreach (NameValueCollection obj in objs) {
                    quotobj = new NameValueCollection();
                    quotobj["id"] = obj["id"];
                    delobjs.Add(quotobj);
                }                

                // Drops the cache's entries for the removed path as well, so they no longer count
                // as previously scanned.
                this.fsCache.RemoveDirectoriesRecursive(path);

                // The removed directory's own record follows the records of its contents.
                quotobj = new NameValueCollection();
                quotobj["id"] = nvc["id"];
                delobjs.Add(quotobj);

            }

            return delobjs.ToArray();
        }

        #region IInput Members

        /// <summary>
        /// TaskString is the path to the directory
        /// </summary>
        public NameValueCollection[] Scan(string taskString, string sourceID, ObjectQueryLanguageInterpreter query) {

			// Append a backslash at end if needed
			taskString = taskString.Replace("/", "\\");
			// Slashes become backslashes and a trailing backslash is added, so "C:/Docs" becomes
			// "C:\Docs\", the form used for the cache key and by FileToObject.
			if (!taskString.EndsWith("\\"))
				taskString += "\\";

            if (fsCache == null) {
                // Status is reported only when the cache is first built.
                this.updateStatus("Initalizing directory cache...", StatusMessageLevel.Message, IndexStatus.Running);
                fsCache = new FileSystemInputCache(query);
            }      

            // Don't use failure directories
            NameValueCollection[] fileobjs = null;
            NameValueCollection[] dirobjs = null;            

            // A failed or excluded directory returns nothing and queues none of its
            // subdirectories.
            if (!this.ScanDirectory(taskString, out fileobjs, out dirobjs))
                return new NameValueCollection[0];

            // Subdirectories are queued before the change check, so the whole tree is walked even
            // when this directory turns out unchanged.
            this.AddDirectoryTasks(dirobjs, sourceID);
            
            DirectoryInfo di = new DirectoryInfo(taskString);

            // Null when the cache has no date for this directory, i.e. it was never scanned.
            DateTime? dirModDate = fsCache.GetLastModification(taskString);

            // A file edited in place leaves the directory's own date as it was, so the newest of
            // the directory's and its files' dates tells whether anything changed.
            DateTime lastWrite = di.LastWriteTime;
            // filedate values are Ticks strings, parsed back to compare with the directory's own
            // write time.
            foreach (NameValueCollection fileobj in fileobjs)
                if (long.Parse(fileobj["filedate"]) > lastWrite.Ticks) lastWrite = new DateTime(long.Parse(fileobj["filedate"]));

            // Check if this is an unmodified directory
            if (dirModDate == lastWrite)
                return new NameValueCollection[0];

            // Recorded before the records are built, so a later scan of the same unchanged
            // directory returns an empty array; a null cached date never equals lastWrite and
            // always falls through to here.
            this.fsCache.SetLastModification(taskString, lastWrite);         

            // Search data which needs to be updated in the index
            List<NameValueCollection> updData = new List<NameValueCollection>();

            // Gathers info about dir itself
            NameValueCollection dirObject = this.FileToObject(taskString, true);         

            // A directory seen before is diffed against its stored children; a new one returns all
            // its files as new records, and its subdirectories get their own records when their
            // queued tasks run.
            if (dirModDate != null) {

                NameValueCollection[] pfiles = this.fsCache.QueryStoredObjects(taskString, query, false);

                updData.AddRange(this.MergeFiles(fileobjs, pfiles));
                updData.AddRange(this.RemovedSubdirectories(dirobjs, pfiles, query));


                // Looks up the stored record of this directory by its three escaped location
                // properties; only an exact single match passes its id on, otherwise the directory
                // record carries no id.
                NameValueCollection[] dirobj = query.Query("objecttype=directory;drivelabel=" + dirObject["drivelabel"].EscapeString() +
                                                         ";directory=" + dirObject["directory"].EscapeString() +
                                                         ";filename=" + dirObject["filename"].EscapeString() + ";");

                if (dirobj.Length == 1) {
                    dirObject["id"] = dirobj[0]["id"];                   
                }

            }
            else {

                updData.AddRange(fileobjs);
            }

            // The directory's own record is appended in both branches, last.
            updData.Add(dirObject);

            return updData.ToArray();
                       
        }


        /// <summary>
        /// Stores the status and task callbacks, registers for source-finished notices, and
        /// restores runningTasks from saved entries that have a runningTask key.
        /// </summary>
        public void Initalize(NameValueCollection[] internalState, TaskManager taskManager, UpdateStatus updateStatus) {

            this.updateStatus = updateStatus;
            this.taskManager = taskManager;

            taskManager.SetSourceFinishedCallback(this.DataSourceFinishedCallback, this);

            foreach (NameValueCollection nvc in internalState)  {

                if(nvc["runningTask"] != null)
                    this.runningTasks.Add(nvc["runningTask"]);

            }

        }


        /// <summary>
        /// Updates tasks from datasources, if not already
        /// running and they need an update, call a 
        /// new task
        /// </summary>
        public void UpdateTasks(DataSource[] dataSources) {
                        
            // Collects roots of enabled sources; any running root not collected here is cancelled
            // after the loop.
            List<string> enabledDataSources = new List<string>();

            FileSystemDataSource fsds = null;

            foreach (DataSource ds in dataSources) {

                if (!(ds is FileSystemDataSource))
                    continue;

                fsds = ds as FileSystemDataSource;

                if (!fsds.Enabled) {
                    // A disabled source is excluded as a directory, once, and its running tasks are
                    // cancelled below; enabled again, it is no longer excluded.
                    if (!this.excludedDirectories.Contains(fsds.InnerValue))
                        this.excludedDirectories.Add(fsds.InnerValue);
                    continue;
                }
                // Re-enabling a source removes its root from the exclusions so its directories are
                // scanned again.
                this.excludedDirectories.Remove(fsds.InnerValue);
                
                enabledDataSources.Add(fsds.InnerValue);

                // A root already queued is not queued twice, even when ScanNeeded is true.
                if (runningTasks.Contains(fsds.InnerValue))
                    continue; //already running

                if (!fsds.ScanNeeded)
                    continue; //no scan needed

                runningTasks.Add(fsds.InnerValue);
                // The root path serves as both the task string and the source ID, which is what
                // RemoveTasksBySource and the finished callback receive.
                taskManager.AddTask(fsds.InnerValue, fsds.InnerValue, this);
            }

            // With runningTasks "C:\" and "D:\" and D disabled, only "D:\" is collected here,
            // removed from the list and its tasks removed.
            List<String> removeTasks = runningTasks.FindAll(s => !enabledDataSources.Contains(s));
            
            foreach (string srt in removeTasks)
            {
                runningTasks.Remove(srt);
                taskManager.RemoveTasksBySource(srt);
            }
        }


        /// <summary>
        /// Returns list of all available datasources on
        /// system
        /// </summary>
        public DataSource[] AutoConfiguration() {

            // Returns one source per local disk drive with true as second argument, plus the
            // Program Files and system root folders with false.
            string[] drives = Jalrivio.PlatformUtils.PlatformDispatcher.GetUtils().GetLocalDiskDrives();

            List<FileSystemDataSource> dsources = new List<FileSystemDataSource>();

            foreach (string drive in drives) {

                dsources.Add( new FileSystemDataSource(drive, true) );

            }

            dsources.Add( new FileSystemDataSource(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), false) );
            dsources.Add(new FileSystemDataSource(Environment.GetEnvironmentVariable("SystemRoot"), false));

            return dsources.ToArray();
        }

        public void DataSourceFinishedCallback(string sourceID) {

            // Freeing the root here lets a later UpdateTasks queue it again when ScanNeeded is
            // true.
            this.runningTasks.Remove(sourceID);

        }

        public NameValueCollection[] GetInternalState() {            

            // One record per running root under the key runningTask, the same form Initalize reads
            // back.
            List<NameValueCollection> toret = new List<NameValueCollection>();

            NameValueCollection telem;

            foreach (String s in this.runningTasks) {

                telem = new NameValueCollection();
                telem["runningTask"] = s;

                toret.Add(telem);

            }           

            return toret.ToArray();
        }

        public void ShutDown() {
            
            
        }

        public NameValueCollection GetSchema() {

            // Each value is "type;description", which SchemaManager.AddProperty splits at the
            // semicolons.
            NameValueCollection sch = new NameValueCollection();

            sch["objecttype"]   = "string;Type of this object";
            sch["drivelabel"]   = "string;Label of the drive of this file";
            sch["directory"]    = "string;Subdirectory of the file";
            sch["filename"]     = "string;Name of the file, or directory";            
            sch["filesize"]     = "int;Size of the file in bytes";
            sch["filedate"]     = "datetime;Last modification date of the file";
            sch["extension"]    = "string;Extension of the file";           

            return sch;
        }

        #endregion
    }
}
