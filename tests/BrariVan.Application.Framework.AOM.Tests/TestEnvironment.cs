/*
 * Support code for testing the static TDE. TestEnvironment writes configuration, security and
 * labels files into a new temp folder and points appSettings at them by reflecting into
 * ConfigurationManager's private configuration system. Its Dispose closes the session, resets
 * TDE's and AddInManager's private statics, events and collections, clears the settings and
 * deletes the folder. ModalDialog lets a test act on a modal form: a timer started before the
 * blocking show call finds the form, runs the test's action and closes it, and any failure is
 * rethrown after the dialog returns. Tests also call SetStatic and SetSetting directly to prepare
 * other cases.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace BrariVan.Application.Framework.AOM.Tests
{
    /// <summary>
    /// What a deployment supplies to the framework in these tests: appSettings and the data files they name,
    /// in a fresh folder per test; and the resets that leave the static TDE as each test found it.
    /// </summary>
    internal sealed class TestEnvironment : IDisposable
    {
        /// <summary>
        /// Name of the configuration section that receives the add-in XML given to the constructor.
        /// </summary>
        public const string AddInSection = "BrariVan.Application.TechnicianClient.AddIn";

        public const string Security = @"<security>
  <role name='Administrators' administrator='true' />
  <role name='Technicians'>
    <operation name='Inventory.NewAsset' permissions='Enabled, Execute' />
    <data field='Department' value='IT' permissions='Modify, Delete' />
    <data field='Location' value='HQ' permissions='Modify' />
  </role>
  <user login='alice' roles='Administrators' />
  <user login='bob' roles='Technicians' />
</security>";

        public const string Labels = @"<labels>
  <label id='100'>Inventory add-in</label>
  <label id='200'>Saved {0} assets</label>
  <label id='201'>Assets</label>
</labels>";

        /// <summary>
        /// addInsXml is inserted into that section as it stands, so it must be a well-formed
        /// fragment; supportUrl becomes the Deployment section's SupportURL parameter.
        /// </summary>
        public TestEnvironment(string addInsXml = "", string supportUrl = "http://localhost:1/support")
        {
            Folder = Path.Combine(Path.GetTempPath(), "brarivan-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            SetSetting("BrariVan.ConfigurationFile", Write("configuration.xml",
                "<configurationStore><section name='" + AddInSection + "'>" + addInsXml + "</section>" +
                "<section name='BrariVan.Deployment'><parameter name='ServerHostName' value='server.example' />" +
                "<parameter name='SupportURL' value='" + supportUrl + "' /></section></configurationStore>"));
            SetSetting("BrariVan.SecurityFile", Write("security.xml", Security));
            SetSetting("BrariVan.LabelsFile", Write("labels.xml", Labels));
            SetSetting("BrariVan.MailPickupDirectory", Path.Combine(Folder, "mail"));
            SetSetting("BrariVan.Database", "Host=localhost;Username=brarivan;Password=brarivan;Database=brarivan");
            // Removes any cache root an earlier test set, so ClientDataCacheRootPath starts at its
            // default.
            SetSetting("BrariVan.ClientDataCacheRoot", null);
        }

        public string Folder { get; private set; }

        /// <summary>
        /// Returns the full path so callers can hand it straight to SetSetting, as the constructor
        /// does.
        /// </summary>
        public string Write(string name, string content)
        {
            string path = Path.Combine(Folder, name);
            File.WriteAllText(path, content);
            return path;
        }

        /// <summary>
        /// Sets an appSettings value in the running program's configuration (Mono keeps it in its client
        /// configuration system and builds AppSettings from it on every read).
        /// </summary>
        public static void SetSetting(string key, string value)
        {
            // Reaches the private configSystem field and its non-public Configuration property; if
            // the runtime lacks either, GetField or GetProperty returns null and this line throws
            // NullReferenceException.
            object system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            Configuration configuration = (Configuration)system.GetType().GetProperty("Configuration", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(system, null);
            // Removing first makes the call a replacement rather than an addition to an existing
            // entry; a null value leaves the key absent.
            configuration.AppSettings.Settings.Remove(key);
            if (value != null)
            {
                configuration.AppSettings.Settings.Add(key, value);
            }
        }

        /// <summary>Sets a private static field of a framework type.</summary>
        public static void SetStatic(Type type, string field, object value)
        {
            // Throws NullReferenceException if the type has no non-public static field of that
            // name.
            type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
        }

        /// <summary>Runs an action and returns what it logged.</summary>
        public static string CaptureLog(Action action)
        {
            using (StringWriter log = new StringWriter())
            {
                // The listener joins the global Trace.Listeners, so it also records trace output
                // from other threads while the action runs.
                TextWriterTraceListener listener = new TextWriterTraceListener(log);
                Trace.Listeners.Add(listener);
                try
                {
                    action();
                }
                finally
                {
                    // Removed in finally so a failing action does not leave the listener writing
                    // to a writer that is about to be disposed.
                    Trace.Listeners.Remove(listener);
                }
                return log.ToString();
            }
        }

        /// <summary>Begins behind the licence check, as the licence server's stand-in always refuses.</summary>
        public static void BehindLicenseCheck()
        {
            // Sets the private flag directly, so TDE treats itself as initialized without running
            // its initialization.
            SetStatic(typeof(TDE), "_isInitialized", true);
        }

        /// <summary>Leaves TDE as a fresh process has it.</summary>
        public void Dispose()
        {
            if (TDE.Session != null)
            {
                // The old session is closed before a new ApplicationSession takes its place.
                TDE.Session.Close();
            }
            SetStatic(typeof(TDE), "_session", new ApplicationSession());
            SetStatic(typeof(TDE), "_isInitialized", false);
            SetStatic(typeof(TDE), "_isRunning", false);
            SetStatic(typeof(TDE), "_isExiting", false);
            SetStatic(typeof(TDE), "_activeWindow", null);
            SetStatic(typeof(TDE), "_activeExplorer", null);
            SetStatic(typeof(TDE), "_activeEditor", null);
            SetStatic(typeof(TDE), "_sharedDbSession", null);
            SetStatic(typeof(TDE), "_addIns", null);
            // Clearing this flag and the bootstrapper location makes IsClientRunningOnServerHost
            // and BootstrapperLocation recompute from the next test's configuration.
            SetStatic(typeof(TDE), "_isClientRunningOnServerHostInitialized", false);
            SetStatic(typeof(TDE), "_bootstrapperLocation", "");
            // Looked up by name in TDE's assembly; if no type has that name, GetType returns null
            // and SetStatic then throws.
            Type addInManager = typeof(TDE).Assembly.GetType("BrariVan.Application.Framework.AOM.AddInManager");
            SetStatic(addInManager, "_addInsLoaded", false);
            SetStatic(addInManager, "_errorLoadingAddInsConfiguration", false);
            TDE.Explorers.Clear();
            TDE.Editors.Clear();
            TDE.Modules.Clear();
            TDE.ClickOnceUpdateLocation = "";
            // Nulls the private delegate fields behind TDE's static events, dropping any handlers
            // a test added.
            foreach (string eventName in new[] { "ActiveExplorerChanging", "ActiveExplorerChanged", "BeforeActiveExplorerChanged",
                "ActiveEditorChanging", "ActiveEditorChanged", "ApplicationRunning", "ApplicationExiting", "ApplicationExited",
                "StatusMessageChanged", "OnTechPreferencesChanged" })
            {
                SetStatic(typeof(TDE), eventName, null);
            }
            // BrariVan.ClientDataCacheRoot is not in this list; the constructor clears it instead.
            foreach (string key in new[] { "BrariVan.ConfigurationFile", "BrariVan.SecurityFile", "BrariVan.LabelsFile",
                "BrariVan.MailPickupDirectory", "BrariVan.Database" })
            {
                SetSetting(key, null);
            }
            // Recursive delete removes the written files and any subfolder created under the
            // folder.
            Directory.Delete(Folder, true);
        }
    }

    /// <summary>
    /// Acts on the modal dialog a call opens: a WinForms timer finds the newly opened form, hands it to the
    /// action, then closes it.
    /// </summary>
    internal static class ModalDialog
    {
        /// <summary>
        /// The timer is a WinForms timer, so its Tick runs only on this thread's message loop;
        /// showDialog must block in a modal loop that pumps messages for the check to happen.
        /// </summary>
        public static void Handle(Func<Form, bool> isTarget, Action<Form> action, Action showDialog)
        {
            Exception failure = null;
            Timer timer = new Timer { Interval = 50 };
            int ticks = 0;
            timer.Tick += delegate
            {
                foreach (Form form in System.Windows.Forms.Application.OpenForms)
                {
                    // The first visible open form that isTarget accepts is the one handled.
                    if (form.Visible && isTarget(form))
                    {
                        timer.Stop();
                        try
                        {
                            action(form);
                        }
                        catch (Exception exception)
                        {
                            // The exception is stored instead of escaping from Tick, which would
                            // raise it inside the message loop; it is rethrown after showDialog
                            // returns.
                            failure = exception;
                        }
                        // Closes the form only if the action has not already closed or disposed
                        // it; closing is what ends showDialog's modal loop.
                        if (!form.IsDisposed && form.Visible)
                        {
                            form.Close();
                        }
                        return;
                    }
                }
                // Gives up after 200 ticks at 50 ms, about 10 seconds.
                if (++ticks > 200)
                {
                    timer.Stop();
                    failure = new TimeoutException("No dialog opened.");
                }
            };
            timer.Start();
            try
            {
                showDialog();
            }
            finally
            {
                timer.Dispose();
            }
            if (failure != null)
            {
                // Wraps the failure so the message names the dialog check, keeping the original as
                // the inner exception.
                throw new Exception("Dialog check failed: " + failure.Message, failure);
            }
        }

        /// <summary>The texts a form shows: its controls' and those it draws itself (Mono's message box).</summary>
        internal static string AllText(Control control)
        {
            // Recursive: the control's Text, then its non-public string instance fields, then the
            // same for each child control; null fields join as empty text.
            return control.Text + " " + string.Join(" ", control.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                .Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(control))) + " " +
                string.Join(" ", control.Controls.Cast<Control>().Select(AllText));
        }

        /// <summary>Finds a control by name in a form.</summary>
        public static T Find<T>(Form form, string name) where T : Control
        {
            // Searches all descendants; throws IndexOutOfRangeException if no control has the name
            // and InvalidCastException if the first match is not a T.
            return (T)form.Controls.Find(name, true)[0];
        }
    }
}
