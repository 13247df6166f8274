/*
 * Drives the error dialog shown by TDE.ShowErrorDialog without a user. ModalDialog.Handle runs an
 * action and, when a matching form opens, runs a handler that reads controls by name or clicks
 * link labels. The dialog shows a summary built from the error code's message and parameters, the
 * code's identifier, and the innermost exception message. Its links open a details dialog, copy
 * the report to the clipboard and post the error to a support site. One test serves that site from
 * a local HttpListener to see what is posted, and the last test marks the application as exiting
 * to check that the dialog then only logs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace BrariVan.Application.Framework.AOM.Tests
{
    /// <summary>
    /// The error dialog, its details, clipboard and support-site links.
    /// </summary>
    public class ErrorDialogTests
    {
        /// <summary>
        /// Returns the text of the named TextBox found in the dialog.
        /// </summary>
        private static string Memo(Form dialog, string name)
        {
            return ModalDialog.Find<TextBox>(dialog, name).Text;
        }

        /// <summary>
        /// The link's click handler is reached by invoking the protected OnLinkClicked through
        /// reflection with the label's first link, as a user click would.
        /// </summary>
        private static void ClickLink(Form dialog, string name)
        {
            LinkLabel link = ModalDialog.Find<LinkLabel>(dialog, name);
            try
            {
                typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
            }
            catch (TargetInvocationException)
            {
                // Opening the support address needs a browser, which this machine has not.
            }
        }

        /// <summary>
        /// Builds a three-level failure: the application error wraps an IOException, which wraps an
        /// InvalidOperationException whose message is the innermost one.
        /// </summary>
        private static ApplicationErrorException NestedFailure()
        {
            return new ApplicationErrorException(new IOException("disk full", new InvalidOperationException("quota exceeded")),
                ApplicationErrorCode.CouldNotCreateInstance, "AssetEditor");
        }

        [Fact]
        public void ShowErrorDialog_ShowsSummaryIdAndInnermostMessage()
        {
            using (new TestEnvironment())
            {
                Dictionary<string, string> shown = new Dictionary<string, string>();
                // CaptureLog returns what was logged while the dialog was shown and read.
                string logged = TestEnvironment.CaptureLog(() => ModalDialog.Handle(f => f is ExceptionDialog, f =>
                {
                    shown["title"] = f.Text;
                    shown["summary"] = Memo(f, "errorSummaryMemo");
                    shown["id"] = Memo(f, "errorIdMemo");
                    shown["description"] = Memo(f, "errorDescriptionMemo");
                    shown["ok"] = ModalDialog.Find<Button>(f, "okButton").Text;
                }, () => TDE.ShowErrorDialog(NestedFailure())));
                // Measuring the memos ran to its end, where it releases its device context: under Mono, DrawText
                // measures nothing and the dialog logs that. Had it stopped halfway, this collection would end a host
                // that does not swallow finalizer failures as the test host does.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                Assert.Contains("DrawText() failed", logged);

                Assert.Equal("Application Error", shown["title"]);
                // The code's message has its placeholder filled with the parameter "AssetEditor".
                Assert.Equal("Could not create instance of type: AssetEditor", shown["summary"]);
                Assert.Equal("AOM.002", shown["id"]);
                // Only the innermost exception message appears in the description, prefixed with
                // two spaces and "--".
                Assert.Equal("  -- quota exceeded", shown["description"]);
                Assert.Equal("OK", shown["ok"]);
            }
        }

        [Fact]
        public void ShowErrorDialog_ForAnErrorCodeOrAPlainExceptionShowsItsMessage()
        {
            using (new TestEnvironment())
            {
                string summary = null, id = null;
                ModalDialog.Handle(f => f is ExceptionDialog, f => { summary = Memo(f, "errorSummaryMemo"); id = Memo(f, "errorIdMemo"); },
                    () => TDE.ShowErrorDialog(CommandErrorCode.CommandDisabled, "NewAsset"));
                // The parameter is appended to the code's own message, and the identifier comes
                // from the code itself.
                Assert.Equal("Command not executed because it is disabled.  Command name: NewAsset", summary);
                Assert.Equal("AOM.Command.005", id);

                ModalDialog.Handle(f => f is ExceptionDialog, f => summary = Memo(f, "errorSummaryMemo"),
                    () => TDE.ShowErrorDialog(CommandErrorCode.ExecutionFailed));
                // With no parameter given, the placeholder stays in the summary exactly as
                // written.
                Assert.Equal("Command execution failed: {Command name}", summary);

                ModalDialog.Handle(f => f is ExceptionDialog, f => { summary = Memo(f, "errorSummaryMemo"); id = Memo(f, "errorDescriptionMemo"); },
                    () => TDE.ShowErrorDialog(new InvalidOperationException("plain failure"), AddInErrorCode.ModuleLoadError, "Inventory"));
                // For a plain exception passed with a code, the summary comes from the code and
                // its parameter, and the description from the exception's message.
                Assert.Contains("Inventory", summary);
                Assert.Equal("  -- plain failure", id);
            }
        }

        [Fact]
        public void DetailsAndClipboardLinks_ShowTheReport()
        {
            using (new TestEnvironment())
            {
                string details = null, clipboard = null;
                ModalDialog.Handle(f => f is ExceptionDialog, f =>
                {
                    // Clicking the details link opens a second modal dialog from inside the first
                    // handler, so a nested Handle reads it before control returns.
                    ModalDialog.Handle(d => d is ErrorDetailsDialog, d => details = ModalDialog.AllText(d), () => ClickLink(f, "viewErrorDetailsLinkLabel"));
                    // The copy link places the report on the clipboard, which is then read back on
                    // the same thread.
                    ClickLink(f, "copyToClipboardLinkLabel");
                    clipboard = Clipboard.GetText();
                }, () => TDE.ShowErrorDialog(NestedFailure()));

                Assert.Contains("AOM.002", details);
                Assert.Contains("System.IO.IOException", details);
                Assert.Contains("quota exceeded", details);
                // The report carries product information alongside the error id, the exception
                // types and their messages.
                Assert.Contains("Product: BrariVan!", details);
                Assert.Contains("System.InvalidOperationException", clipboard);
            }
        }

        [Fact]
        public void SupportLink_PostsTheErrorToTheSupportSiteAndFallsBackToTheBuiltURL()
        {
            int port;
            // Binding to port 0 lets the system pick a free port. The port is released at once and
            // reused for the support address.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string supportUrl = "http://localhost:" + port + "/support/";

            using (new TestEnvironment(supportUrl: supportUrl))
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add(supportUrl);
                listener.Start();
                List<string> posted = new List<string>();
                Thread server = new Thread(() =>
                {
                    // The server answers exactly two requests: the loop runs with status 200, then
                    // 500, and stops at 800. The first post therefore succeeds and the second
                    // fails.
                    for (int status = 200; status <= 500; status += 300)
                    {
                        // GetContext blocks until a request arrives, so the thread waits for each
                        // link click.
                        HttpListenerContext context = listener.GetContext();
                        using (StreamReader reader = new StreamReader(context.Request.InputStream))
                        {
                            posted.Add(context.Request.HttpMethod + " " + reader.ReadToEnd());
                        }
                        context.Response.StatusCode = status;
                        using (StreamWriter writer = new StreamWriter(context.Response.OutputStream))
                        {
                            writer.Write("http://localhost/ticket/42");
                        }
                    }
                });
                server.Start();

                ModalDialog.Handle(f => f is ExceptionDialog, f =>
                {
                    ClickLink(f, "supportWebsiteLinkLabel");
                    // The second click produces the post that is answered with status 500.
                    ClickLink(f, "supportWebsiteLinkLabel");
                }, () => TDE.ShowErrorDialog(NestedFailure()));
                // Waits at most five seconds for both requests to be served before the post count
                // is checked.
                server.Join(5000);

                Assert.Equal(2, posted.Count);
                // The error is sent as a form-encoded POST body that starts with the id and the
                // escaped summary and includes the report.
                Assert.StartsWith("POST errorId=AOM.002&summary=Could%20not%20create%20instance", posted[0]);
                Assert.Contains("&report=", posted[0]);
                // BuildSupportURL puts the id, the summary, the product and the escaped product
                // version in the query of the support address. For InvalidSession the summary text
                // is percent-encoded.
                Assert.Equal(supportUrl + "?errorId=AOM.006&summary=Your%20BrariVan%21%20session%20has%20expired.%20%20Please%20log%20on%20again.&product=BrariVan%21&version=" +
                    Uri.EscapeDataString(TDE.ProductVersion.ToString()), ExceptionDialog.BuildSupportURL(ApplicationErrorCode.InvalidSession));
            }
        }

        [Fact]
        public void ShowErrorDialog_WhileExitingOnlyLogs()
        {
            using (new TestEnvironment())
            using (System.Windows.Forms.Timer guard = new System.Windows.Forms.Timer { Interval = 50 })
            {
                // Sets the private exiting flag directly, so the dialog sees the application as
                // exiting without an exit being run.
                TestEnvironment.SetStatic(typeof(TDE), "_isExiting", true);
                bool opened = false;
                // The timer closes any error dialog that does open and records it, so an opened
                // dialog fails the assertion instead of blocking the test.
                guard.Tick += delegate
                {
                    foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToArray())
                    {
                        if (form is ExceptionDialog)
                        {
                            opened = true;
                            form.Close();
                        }
                    }
                };
                guard.Start();
                string written = TestEnvironment.CaptureLog(() =>
                {
                    // Each overload writes to the log instead of showing the dialog: either the
                    // exception's message, or "Error during application exit:" followed by the
                    // code's identifier.
                    TDE.ShowErrorDialog(new InvalidOperationException("late failure"));
                    TDE.ShowErrorDialog(ApplicationErrorCode.InvalidSession, "p");
                    TDE.ShowErrorDialog(new InvalidOperationException("last failure"), ApplicationErrorCode.InvalidSession);
                });

                Assert.False(opened);
                Assert.Contains("late failure", written);
                Assert.Contains("Error during application exit: AOM.006", written);
                Assert.Contains("last failure", written);
            }
        }
    }
}
