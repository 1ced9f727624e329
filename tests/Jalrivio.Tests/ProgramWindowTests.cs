/*
 * Each test builds a fresh data root with conf, AppData and ext folders, copies in the shipped
 * client configuration and music filter, makes sure the registry Run key exists, and points the
 * platform utilities at that root before any MainControl is built. The constructor keeps the
 * install tree's server configuration text, and Dispose writes it back, shuts down any MainControl
 * still held in main and restores the working directory. Private controls are reached through Get
 * and their handlers fired through Click. OnDialogs answers modal dialogs from the Idle event, and
 * Pump waits for status lines that arrive asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Jalrivio.BackBone;
using Jalrivio.BackBone.Managers;
using Jalrivio.PlatformUtils;
using Jalrivio.Stubs;
using Jalrivio.VisualizerFrame;
using Jalrivio.VisualizerFrame.Managers;
using Jalrivio.VisualizerFrame.Registration;
using Jalrivio.VisualizerFrame.ViewResults;
using Microsoft.Win32;
using Xunit;

namespace Jalrivio.Tests
{
    /// <summary>
    /// The Jalrivio program as MainControl joins it, in this process: a data root made like the
    /// installer makes it, and the install tree's server configuration (kept and put back).
    /// </summary>
    public class ProgramWindowTests : IDisposable
    {
        string dataRoot = TestSupport.NewTempDir();
        /// <summary>
        /// Made absolute once, at construction, so that later changes of the working directory do
        /// not move it.
        /// </summary>
        string serverConfig = Path.GetFullPath(Path.Combine(TestSupport.BinDir, "../conf/Jalrivio.config.xml"));
        string shippedServerConfig;
        string workDir = Environment.CurrentDirectory;
        /// <summary>
        /// Stays null in tests that never build the program; a test that shuts the program down
        /// itself sets it back to null.
        /// </summary>
        MainControl main = null;

        public ProgramWindowTests()
        {
            // Read before any test can rewrite the file; Dispose writes this text back.
            shippedServerConfig = File.ReadAllText(serverConfig);
            Directory.CreateDirectory(dataRoot + "conf");
            Directory.CreateDirectory(dataRoot + "AppData");
            Directory.CreateDirectory(dataRoot + "ext");
            File.Copy(Path.Combine(TestSupport.BinDir, "../conf/Jalrivio.client.xml"), dataRoot + "conf/Jalrivio.client.xml");
            File.Copy("ext/musicfilter.py", dataRoot + "ext/musicfilter.py");
            // CreateSubKey also opens a key that already exists, so this only makes sure the Run
            // key is there.
            Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run");
            // Set before any MainControl is constructed; the tests then read the files the program
            // writes under this root.
            PlatformDispatcher.GetUtils().SetDataDirectory(dataRoot);
        }

        public void Dispose()
        {
            // Skipped when no program was built, or when the test has already shut it down and
            // cleared main.
            if (main != null)
                main.ShutDown(false);
            File.WriteAllText(serverConfig, shippedServerConfig);
            Environment.CurrentDirectory = workDir;
        }

        /// <summary>
        /// Walks from the runtime type up through each base type, because GetField does not return
        /// private fields declared on a base class. The first match wins, and a name found on no
        /// type throws MissingFieldException. The cast to T throws if the field holds another type.
        /// </summary>
        static T Get<T>(object owner, string field)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                    return (T)f.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, field);
        }

        /// <summary>
        /// Runs an event handler of a form as a click on its control would.
        /// </summary>
        static void Click(object owner, string handler)
        {
            // The handler must be a non-public instance method; it gets a null sender and
            // EventArgs.Empty, so it must not depend on the sender. A name that matches no method
            // leaves GetMethod returning null, and the Invoke call then throws.
            owner.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// Lets the window messages (and what other threads invoke) run until the condition holds.
        /// </summary>
        static void Pump(Func<bool> condition)
        {
            // At most 400 rounds of 25 ms, about ten seconds; each round processes pending window
            // messages, so work invoked onto this thread can run.
            for (int i = 0; i < 400 && !condition(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(25);
            }
            // Checked again after the loop, so a timeout fails the test instead of passing
            // silently.
            Assert.True(condition());
        }

        /// <summary>
        /// Acts on the dialogs that the modal call opens, as the user would, each dialog once.
        /// </summary>
        static void OnDialogs(Dictionary<Type, Action<Form>> actions, Action modalCall)
        {
            // Holds every form already acted on, so a dialog that stays open across several idle
            // events gets its action only once.
            HashSet<Form> seen = new HashSet<Form>();
            EventHandler idle = null;
            // Idle fires when the modal loop's queue runs empty, which lets this handler act on
            // forms that modalCall shows while modalCall is still blocked.
            idle = delegate
            {
                // OpenForms is copied to an array first, because an action may close a form or
                // open another and so change the collection during the loop. Forms are matched by
                // exact runtime type, not by base type.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                    if (actions.ContainsKey(form.GetType()) && seen.Add(form))
                        actions[form.GetType()](form);
            };
            Application.Idle += idle;
            try
            {
                modalCall();
            }
            finally
            {
                // Removed in finally so that a throwing modal call does not leave the handler on
                // the Idle event.
                Application.Idle -= idle;
            }
        }

        List<string> StatusLines()
        {
            // Reads the items of the status form's list box as text; Pump polls this list to wait
            // for indexing messages.
            return Get<ListBox>(Get<StatusForm>(main, "statusForm"), "lbStatus").Items.Cast<object>().Select(o => o.ToString()).ToList();
        }

        [Fact]
        public void MainWindowHasATabPerVisualizerWithListsFromTheIndex()
        {
            // The store is built with the image and music filters and filled with six music files
            // by one artist and seven images in one directory, then copied to where MainControl
            // opens it.
            Setup store = new Setup("", Setup.ImageFilter + Setup.MusicFilter);
            List<NameValueCollection> objects = new List<NameValueCollection>();
            for (int i = 0; i < 6; i++) objects.Add(Setup.Obj("objecttype", "file", "artist", "Ella", "mediatype", "music"));
            for (int i = 0; i < 7; i++) objects.Add(Setup.Obj("objecttype", "file", "directory", "\\pics", "mediatype", "image"));
            store.Store(objects.ToArray());
            File.Copy(store.Dir + "backbone.sqlite", dataRoot + "AppData/backbone.sqlite");

            main = new MainControl();

            TabStrip tabs = Get<TabStrip>(main.mainForm, "mainStrip");
            // Tabs follow the visualizer order, and the first one, Albums, is selected.
            Assert.Equal(new[] { "Albums", "Music" }, tabs.Items.OfType<TabStripButton>().Select(t => t.Text));
            Assert.Equal("Albums", tabs.SelectedTab.Text);
            // The count in parentheses is the number of stored objects: 7 images in \pics here and
            // 6 tracks for Ella below.
            Assert.Equal(new[] { "\\pics (7)" }, Get<ExtListBox>(main.clientConf.visualizers[0], "lbAlbums").Items.Cast<object>().Select(o => o.ToString()));
            Assert.Equal(new[] { "All artists", "Ella (6)" }, Get<ExtListBox>(main.clientConf.visualizers[1], "lbArtists").Items.Cast<object>().Select(o => o.ToString()));
        }

        [Fact]
        public void OptionsAreSavedOnOkAndTheServerTakesTheNewSources()
        {
            main = new MainControl();
            string added = dataRoot + "added", changed = dataRoot + "changed";
            Directory.CreateDirectory(added);
            Directory.CreateDirectory(changed);
            // Each FileSystemDataSourceUI that opens dequeues the next folder: the Modify dialog
            // gets changed and the Add dialog gets added.
            Queue<string> folders = new Queue<string>(new[] { changed, added });
            // The data source dialogs open as nested modal calls from inside the options action;
            // the same Idle handler is still attached and answers them.
            OnDialogs(new Dictionary<Type, Action<Form>> {
                { typeof(BackBone.DataSourceControls.FileSystemDataSourceUI), ui => {
                    Get<TextBox>(ui, "tbDirectory").Text = folders.Dequeue();
                    Click(ui, "btnOk_Click"); } },
                { typeof(VisualizerFrame.Options.OptionsForm), options => {
                    Control general = Get<Control>(options, "ctrlGeneral");
                    Get<ComboBox>(general, "cbShortcutKey").SelectedItem = Keys.K;
                    Get<TimeSpanComboBox>(general, "cbIndexInterval").TimeSpanValue = new TimeSpan(0, 25, 0);
                    Get<CheckBox>(general, "cbIndex").Checked = false;
                    Get<CheckBox>(general, "cbSearchType").Checked = false;
                    Control sources = Get<Control>(options, "ctrlDataSources");
                    ExtListBox list = Get<ExtListBox>(sources, "lbDataSources");
                    // Entry 0 is modified to the changed folder, a source of the first kind is
                    // added, and entry 0 is then removed; the assertions below expect only the
                    // added folder to be saved.
                    list.SelectedIndex = 0;
                    Click(sources, "btnModify_Click");
                    ConfigurationManager config = Get<ConfigurationManager>(sources, "config");
                    // Adding goes through the nested handler type instead of a click; see
                    // DataSourcesControlAdd.
                    DataSourcesControlAdd(sources, config.allDataSourceKind[0]);
                    list.SelectedIndex = 0;
                    Click(sources, "btnRemove_Click");
                    Click(options, "btnOk_Click"); } } },
                main.ShowOptions);

            string client = File.ReadAllText(dataRoot + "conf/Jalrivio.client.xml");
            Assert.Contains("<Option name=\"shortcutkey\" value=\"K\" />", client);
            // 25 minutes stored as TimeSpan ticks: 25 × 60 s × 10,000,000 ticks per second =
            // 15,000,000,000.
            Assert.Contains("<Option name=\"bgindexinterval\" value=\"15000000000\" />", client);
            Assert.Contains("<Option name=\"bgindexing\" value=\"off\" />", client);
            // Background indexing switched off leaves the server manager's bgIndexStart at
            // TimeSpan.Zero.
            Assert.Equal(TimeSpan.Zero, Get<EmbedServerManager>(main, "serverMan").bgIndexStart);
            Assert.Contains("<Option name=\"searchastyped\" value=\"off\" />", client);
            // The saved source uses backslashes and ends with one, so the expected value is the
            // added path rewritten that way.
            string addedSource = added.Replace("/", "\\") + "\\";
            // Loads the server configuration again from disk, so this checks what OK wrote to the
            // file, not the in-memory settings.
            ConfigurationManager saved = new ConfigurationManager(serverConfig);
            Assert.Equal(new[] { addedSource }, saved.datasources.Select(d => d.InnerValue));

            Get<EmbedServerManager>(main, "serverMan").Start();
            // Starting the server after the change must index the new folder; Pump waits for that
            // status line.
            Pump(() => StatusLines().Contains("Indexing directory " + addedSource));
        }

        /// <summary>
        /// Creates the control's non-public nested DataSourceAddEventHandler by reflection, sets
        /// its dataSource and dsControl fields and calls AddDataSource as a click would, which
        /// opens the dialog that OnDialogs answers. The nested type needs a parameterless
        /// constructor and public members with these names.
        /// </summary>
        static void DataSourcesControlAdd(Control sources, BackBone.Input.DataSource kind)
        {
            Type handlerType = sources.GetType().GetNestedType("DataSourceAddEventHandler", BindingFlags.NonPublic);
            object handler = Activator.CreateInstance(handlerType);
            handlerType.GetField("dataSource").SetValue(handler, kind);
            handlerType.GetField("dsControl").SetValue(handler, sources);
            handlerType.GetMethod("AddDataSource").Invoke(handler, new object[] { null, EventArgs.Empty });
        }

        [Fact]
        public void CancelledOptionsLeaveBothFilesAsTheyWere()
        {
            main = new MainControl();
            string client = File.ReadAllText(dataRoot + "conf/Jalrivio.client.xml");
            OnDialogs(new Dictionary<Type, Action<Form>> {
                { typeof(VisualizerFrame.Options.OptionsForm), options => {
                    // The shortcut is unchecked and a source removed only inside the dialog;
                    // Cancel must drop both changes.
                    Get<CheckBox>(Get<Control>(options, "ctrlGeneral"), "cbShortcut").Checked = false;
                    Control sources = Get<Control>(options, "ctrlDataSources");
                    Get<ExtListBox>(sources, "lbDataSources").SelectedIndex = 0;
                    Click(sources, "btnRemove_Click");
                    Click(options, "btnCancel_Click"); } } },
                main.ShowOptions);

            // Both configuration files must match their text from before, and the in-memory
            // shortcut option must still read on.
            Assert.Equal(client, File.ReadAllText(dataRoot + "conf/Jalrivio.client.xml"));
            Assert.Equal(shippedServerConfig, File.ReadAllText(serverConfig));
            Assert.Equal("on", main.clientConf.clientOptions["shortcut"]);
        }

        [Fact]
        public void OptionsKeepTheSettingsInMemoryAndSaveWithNoHotkeyChosen()
        {
            main = new MainControl();
            // An option that the options dialog does not show; pressing OK must keep its in-memory
            // value as it was.
            main.clientConf.clientOptions["ClientSession"] = "renewed & <kept>";
            // With shortcutkey removed, saving must still write the option, with an empty value.
            main.clientConf.clientOptions.Remove("shortcutkey");
            OnDialogs(new Dictionary<Type, Action<Form>> {
                { typeof(VisualizerFrame.Options.OptionsForm), options => Click(options, "btnOk_Click") } },
                main.ShowOptions);

            Assert.Equal("renewed & <kept>", main.clientConf.clientOptions["ClientSession"]);
            Assert.Contains("<Option name=\"shortcutkey\" value=\"\" />", File.ReadAllText(dataRoot + "conf/Jalrivio.client.xml"));
        }

        [Fact]
        public void EmptyThumbnailViewIgnoresEnterAndAClearedViewFreesItsThumbnails()
        {
            ViewThumb view = new ViewThumb();
            view.SetEventHandler(new ViewEvents());
            Message msg = new Message();
            // ProcessCmdKey takes the Message by reference, so the arguments go in an array that
            // Invoke can write back into.
            object[] args = { msg, Keys.Return };
            // Enter on a view with no data must not throw; an exception would reach the test
            // through Invoke.
            typeof(ViewThumb).GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, args);

            ResultThumbImage thumb = new ResultThumbImage(new System.Drawing.Bitmap(4, 4));
            view.SetData(new object[] { thumb }, "one");
            view.Clear();
            // Clear must dispose each thumbnail it held, not just drop it.
            Assert.True(thumb.IsDisposed);
        }

        [Fact]
        public void StatusWindowShowsMessagesAndItsButtonStartsAndPausesIndexing()
        {
            // Replaces the server configuration with eight file system sources, the file system
            // input and the two filters; Dispose puts the shipped text back.
            File.WriteAllText(serverConfig, "<Config><AppData directory=\"./AppData/\" />" +
                string.Concat(Enumerable.Range(0, 8).Select(i => Setup.Source("/no/" + i))) +
                "<Input type=\"Jalrivio.BackBone.Input.FileSystemInput\" />" + Setup.ImageFilter + Setup.MusicFilter + "</Config>");
            main = new MainControl();
            StatusForm status = Get<StatusForm>(main, "statusForm");

            // The same button toggles: the first click starts indexing and the second pauses it,
            // and each state is awaited through the status lines because they arrive
            // asynchronously.
            Click(status, "btnIndex_Click");
            Pump(() => StatusLines().Any(l => l.StartsWith("Starting index process")));
            Click(status, "btnIndex_Click");
            Pump(() => StatusLines().Any(l => l.StartsWith("Index process paused")));
            Assert.Equal("Indexing paused.", Get<Label>(status, "lblState").Text);
            Assert.Equal("Start indexing", Get<Button>(status, "btnIndex").Text);
        }

        [Fact]
        public void UpdateCheckShowsTheUpdateAndTheServersUnregisteredAnswer()
        {
            string config = File.ReadAllText(dataRoot + "conf/Jalrivio.client.xml");
            // Writes a registration e-mail and code into the client configuration before start-up;
            // the server's answer must clear both.
            File.WriteAllText(dataRoot + "conf/Jalrivio.client.xml", config.Replace("</Options>",
                "<Option name=\"RegEmail\" value=\"me@example.com\" /><Option name=\"RegCode\" value=\"ANY\" /></Options>"));
            File.WriteAllBytes(dataRoot + "setup.exe", new byte[] { 7 });
            ProductServerStandIn server = new ProductServerStandIn(TestSupport.ProductServerPort, "9.0", dataRoot + "setup.exe", dataRoot + "reports.txt");
            // Started before MainControl, so the update check run at start-up reaches it.
            server.Start();
            try
            {
                main = new MainControl();
                // The update toolbar item becomes available once the check has answered.
                Pump(() => Get<ToolStripItem>(main.mainForm, "tsUpdate").Available);
                Assert.Null(main.clientConf.clientOptions["RegEmail"]);
                Assert.Null(main.clientConf.clientOptions["RegCode"]);
                Assert.True(Get<ToolStripItem>(main.mainForm, "tsUnregistered").Available);
                Assert.Equal(32, main.clientConf.clientOptions["ClientSession"].Length);
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void RegistrationIsRefusedUnlessTheServerSaysRegisteredAndAboutTellsWhoHasIt()
        {
            ClientConfigurationManager clientConf = new ClientConfigurationManager("conf/Jalrivio.client.xml");
            // MessageBox shows a non-public nested form type, and that runtime type is the key
            // OnDialogs matches on.
            Type messageBox = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic);
            // Each call builds a new nagging form, fills in the e-mail and code, clicks Register,
            // closes the message box that appears and returns its text; every call must leave the
            // form not OK and both registration options unset.
            Func<string> register = delegate
            {
                NaggingForm nag = new NaggingForm(clientConf);
                Get<TextBox>(nag, "tbEmail").Text = "me@example.com";
                Get<TextBox>(nag, "tbCode").Text = "1234";
                string told = null;
                OnDialogs(new Dictionary<Type, Action<Form>> {
                    { messageBox, box => { told = Get<string>(box, "msgbox_text"); box.Close(); } } },
                    () => Click(nag, "btnRegister_Click"));
                Assert.NotEqual(DialogResult.OK, nag.DialogResult);
                Assert.Null(clientConf.clientOptions["RegEmail"]);
                Assert.Null(clientConf.clientOptions["RegCode"]);
                return told;
            };
            // The first attempt runs with nothing listening on the port.
            Assert.StartsWith("The product server could not be reached.", register());
            ProductServerStandIn server = new ProductServerStandIn(TestSupport.ProductServerPort, "1.0", dataRoot + "setup.exe", dataRoot + "reports.txt");
            server.Start();
            try
            {
                // With the server running, registration is still refused, with another message.
                Assert.StartsWith("The product server did not accept this e-mail and code.", register());
            }
            finally
            {
                server.Stop();
            }

            // AboutForm names the registered e-mail when given one and says unregistered when
            // given null.
            Assert.Contains("me@example.com", Get<Label>(new AboutForm("me@example.com"), "lblRegistration").Text);
            Assert.Contains("unregistered", Get<Label>(new AboutForm(null), "lblRegistration").Text);
        }

        [Fact]
        public void ExitSavesTheSettingsAndStopsTheServer()
        {
            main = new MainControl();
            main.clientConf.clientOptions["ClientSession"] = "kept-session";
            MainControl closing = main;
            // Cleared so that Dispose does not shut the program down a second time.
            main = null;

            closing.ShutDown(false);

            Assert.Contains("<Option name=\"ClientSession\" value=\"kept-session\" />", File.ReadAllText(dataRoot + "conf/Jalrivio.client.xml"));
            InternalStateManager local = new InternalStateManager(dataRoot + "AppData/localsettings.sqlite");
            // After shutdown the local settings store holds exactly one global state entry.
            Assert.Single(local.GetInternalState("global"));
            // The last log line is written by the shutdown itself.
            Assert.EndsWith("Backbone shutdown.", File.ReadAllLines(dataRoot + "AppData/app.log").Last());
        }
    }
}
