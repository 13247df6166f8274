/*
 * Drives editors and application exit through the static TDE facade on a Windows Forms message
 * loop. Entities open their editors asynchronously, so the tests pump messages with DoEvents
 * before checking the editor list and the active editor. Changes to the active editor raise
 * ActiveEditorChanging and ActiveEditorChanged. OnClosing closes editors first and then asks the
 * ApplicationExiting listeners; an editor that refuses to close, or a listener that cancels, keeps
 * the application running. The last test covers the shared cache of pre-created editors, which is
 * refilled in the background.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using BrariVan.Application.TechnicianClient.AddIn.Inventory;
using BrariVan.Core.SessionManagement;
using Xunit;

namespace BrariVan.Application.Framework.AOM.Tests
{
    /// <summary>
    /// Editors opened by entities, application exit, pre-created editors.
    /// </summary>
    public class EditorTests
    {
        /// <summary>
        /// Processes queued window messages for the given time. Work posted to the UI thread, such
        /// as opening or closing an editor, then completes before the assertions run.
        /// </summary>
        private static void Pump(int milliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                System.Windows.Forms.Application.DoEvents();
            }
        }

        [Fact]
        public void Entity_OpensRegistersActivatesAndUnregistersItsEditor()
        {
            using (new TestEnvironment())
            {
                AssetEntity entity = new AssetEntity("Asset-7");
                List<string> events = new List<string>();
                TDE.ActiveEditorChanging += (s, e) => events.Add("Changing");
                TDE.ActiveEditorChanged += (s, e) => events.Add("Changed:" + (e.Editor == null ? "none" : e.Editor.WindowIdentifier));

                // The first Activate opens the editor. The second, run after pumping, finds that
                // editor already open rather than creating another, so EditorsCreated stays at
                // one.
                entity.Activate();
                Pump(300);
                entity.Activate();

                IEditor editor = TDE.FindOpenedEditor("Asset-7");
                Assert.NotNull(editor);
                Assert.Equal(1, entity.EditorsCreated);
                Assert.Equal(new[] { editor }, TDE.Editors);
                Assert.Same(editor, TDE.ActiveEditor);
                // Only one change is recorded although Activate ran twice, because the editor was
                // already active the second time.
                Assert.Equal(new[] { "Changing", "Changed:Asset-7" }, events);
                // Lookup by an empty or an unknown identifier returns null.
                Assert.Null(TDE.FindOpenedEditor(""));
                Assert.Null(TDE.FindOpenedEditor("Asset-8"));

                // Closing the entity unregisters its editor, and no editor is active once the
                // messages are pumped.
                entity.Close();
                Pump(100);

                Assert.Empty(TDE.Editors);
                Assert.Null(TDE.ActiveEditor);
            }
        }

        [Fact]
        public void ActiveEditorChanging_CanKeepTheCurrentEditor()
        {
            using (new TestEnvironment())
            using (AssetEditor first = new AssetEditor { Identifier = "first" })
            using (AssetEditor second = new AssetEditor { Identifier = "second" })
            {
                TDE.ActiveEditor = first;
                // Cancelling the changing event keeps the first editor active, and the second is
                // never activated.
                TDE.ActiveEditorChanging += (s, e) => e.Cancel = true;

                TDE.ActiveEditor = second;

                Assert.Same(first, TDE.ActiveEditor);
                Assert.False(second.IsActivated);
            }
        }

        [Fact]
        public void OnClosing_ClosesEditorsAndCancelsWhileOneStaysOrAListenerCancels()
        {
            using (new TestEnvironment())
            {
                // Exit handling is exercised on a loaded, running application, which is set up
                // after the license check has been passed.
                TestEnvironment.BehindLicenseCheck();
                TDE.LoadAddIns();
                TDE.Run();
                AssetEntity refusing = new AssetEntity("refusing");
                refusing.Activate();
                ((AssetEditor)TDE.FindOpenedEditor("refusing")).RefuseClose = true;
                new AssetEntity("closing").Activate();
                Pump(100);

                CancelEventArgs closing = new CancelEventArgs();
                // The closable editor is closed and the refusing one stays open, which alone
                // cancels the close; the application does not start exiting.
                TDE.OnClosing(closing);
                Assert.True(closing.Cancel);
                Assert.False(TDE.IsExiting);
                Assert.Null(TDE.FindOpenedEditor("closing"));

                ((AssetEditor)TDE.FindOpenedEditor("refusing")).RefuseClose = false;
                bool cancel = true;
                // The handler reads the captured variable, so flipping cancel later changes its
                // answer without subscribing again.
                TDE.ApplicationExiting += (s, e) => e.Cancel = cancel;
                closing = new CancelEventArgs();
                TDE.OnClosing(closing);
                // All editors are closed before the listener is asked, so the close is cancelled
                // even though no editors remain.
                Assert.True(closing.Cancel);
                Assert.Empty(TDE.Editors);

                cancel = false;
                closing = new CancelEventArgs();
                // With no editor left and no listener cancelling, the close goes ahead and
                // IsExiting becomes true.
                TDE.OnClosing(closing);
                Assert.False(closing.Cancel);
                Assert.True(TDE.IsExiting);
            }
        }

        [Fact]
        public void Quit_RaisesApplicationExitedAndClosesTheSession()
        {
            using (new TestEnvironment())
            {
                TDE.Session.Open(new LoginInfo("bob", ""), false);
                int exited = 0;
                TDE.ApplicationExited += (s, e) => exited++;

                // Quit raises ApplicationExited once and clears the session credentials.
                TDE.Quit();

                Assert.Equal(1, exited);
                Assert.True(TDE.IsExiting);
                Assert.False(TDE.IsRunning);
                Assert.Null(TDE.Credentials);
            }
        }

        [Fact]
        public void PrecreatedEditors_AreTakenRefilledInTheBackgroundClearedAndDisposed()
        {
            // The cache is a shared static instance, so the finally block disposes it even when an
            // assertion fails.
            PrecreatedEditorsCache cache = TDE.PrecreatedEditorsCache;
            try
            {
                // Creating three editors of one type registers that type; reading an unregistered
                // type yields null.
                cache.Create(typeof(AssetEditor), 3);
                Assert.True(cache.Contains(typeof(AssetEditor)));
                Assert.Null(cache[typeof(Form)]);

                // Each read of the indexer takes an editor out of the cache.
                Assert.IsType<AssetEditor>(cache[typeof(AssetEditor)]);
                Assert.NotNull(cache[typeof(AssetEditor)]);
                // After two editors were taken, pumping lets the background refill restore the
                // count, so three more can be taken.
                Pump(500);
                for (int i = 0; i < 3; i++)
                {
                    Assert.NotNull(cache[typeof(AssetEditor)]);
                }

                cache.Clear();
                Assert.False(cache.Contains(typeof(AssetEditor)));

                cache.Create(typeof(AssetEditor), 1);
                // A second Create for a type that is already registered adds no further editor.
                // After one is taken, the next read is null until the refill runs.
                cache.Create(typeof(AssetEditor), 1);
                AssetEditor kept = (AssetEditor)cache[typeof(AssetEditor)];
                Assert.Null(cache[typeof(AssetEditor)]);
                Pump(500);
                // Dispose empties the cache, but an editor that was already taken out is not
                // disposed with it.
                cache.Dispose();
                Assert.False(kept.IsDisposed);
                Assert.False(cache.Contains(typeof(AssetEditor)));
            }
            finally
            {
                // Disposing a second time is tolerated here, since the try block has normally done
                // it already.
                cache.Dispose();
            }
        }
    }
}
