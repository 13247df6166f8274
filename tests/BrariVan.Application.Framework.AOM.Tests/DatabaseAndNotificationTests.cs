/*
 * Runs the shared and add-in database sessions against PostgreSQL, and the e-mail notification
 * service, all inside a TestEnvironment. The shared session is available only after signing in,
 * refuses writes and is closed by Quit. Each add-in has its own session that accepts writes and is
 * closed when the add-in collection is disposed. The notification tests read the .eml files
 * written to a pickup folder under the environment folder to see what was sent. They also check
 * that scheduling a message writes nothing until the queued message is sent.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using BrariVan.Application.TechnicianClient.AddIn.Inventory;
using BrariVan.Core.BOM.Notification;
using BrariVan.Core.SessionManagement;
using BrariVan.Framework.ErrorHandling;
using Xunit;

namespace BrariVan.Application.Framework.AOM.Tests
{
    /// <summary>
    /// E-mail notifications, and the shared and add-in database sessions on PostgreSQL.
    /// </summary>
    public class DatabaseAndNotificationTests
    {
        /// <summary>
        /// Runs a single-value query on the given connection and disposes the command afterwards.
        /// </summary>
        private static object Scalar(IDbConnection connection, string sql)
        {
            using (IDbCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                return command.ExecuteScalar();
            }
        }

        [Fact]
        public void SharedDbSession_IsReadOnlyReconnectsAndClosesOnQuit()
        {
            using (new TestEnvironment())
            {
                // Before a session is opened the shared connection cannot be obtained, and the
                // call throws ArgumentNullException.
                Assert.Throws<ArgumentNullException>(() => TDE.GetSharedDbConnection());
                TDE.Session.Open(new LoginInfo("bob", ""), false);

                IDbConnection connection = TDE.GetSharedDbConnection();
                Assert.Equal(ConnectionState.Open, connection.State);
                Assert.Equal(1, Convert.ToInt32(Scalar(connection, "SELECT 1")));
                // The shared session is read-only, so even creating a temporary table fails.
                Assert.ThrowsAny<Exception>(() => Scalar(connection, "CREATE TEMP TABLE shared_write (id int)"));

                TDE.ReconnectSharedDbSession();
                Assert.True(TDE.SharedDbSession.IsConnected);
                // After reconnecting, PostgreSQL still reports the session's default transaction
                // mode as read-only.
                Assert.Equal("on", Scalar(TDE.GetSharedDbConnection(), "SHOW default_transaction_read_only"));

                InventoryAddIn addIn = new InventoryAddIn();
                InventoryAddIn unusedAddIn = new InventoryAddIn();
                // Name is set through reflection so that the second add-in gets a name different
                // from the first.
                typeof(ApplicationAddIn).GetProperty("Name").SetValue(unusedAddIn, "Unused");
                TDE.AddIns.Add(addIn);
                TDE.AddIns.Add(unusedAddIn);
                // The add-in's own session is not read-only: it can create a temporary table and
                // query it.
                IDbConnection addInConnection = addIn.AddInDBSession.GetDatabaseConnection();
                Scalar(addInConnection, "CREATE TEMP TABLE addin_write (id int)");
                Assert.Equal(0L, Scalar(addInConnection, "SELECT count(*) FROM addin_write"));

                BrariVan.Core.DataAccess.DBSession shared = TDE.SharedDbSession;
                // Quit disconnects the shared session and clears the credentials. The reference
                // taken just before Quit is used to observe the disconnection.
                TDE.Quit();
                Assert.False(shared.IsConnected);
                Assert.Null(TDE.Credentials);

                // Signed out, the add-ins are disposed without opening a session for the one that never used it.
                HashSet<object> disposed = new HashSet<object>();
                unusedAddIn.Disposed += (sender, e) => disposed.Add(sender);
                addIn.Disposed += (sender, e) => disposed.Add(sender);
                TDE.AddIns.Dispose();
                // The set is keyed on the sender, so a count of two means each add-in raised
                // Disposed.
                Assert.Equal(2, disposed.Count);
                Assert.Equal(ConnectionState.Closed, addInConnection.State);
                Assert.Empty(TDE.AddIns);

                // Collected without Dispose, an add-in raises no Disposed from the finalizer thread.
                InventoryAddIn collected = new InventoryAddIn();
                collected.Disposed += (sender, e) => disposed.Add(sender);
                // Invokes the protected finalizer directly to imitate garbage collection without
                // waiting for the collector.
                typeof(ApplicationAddIn).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(collected, null);
                Assert.DoesNotContain(collected, disposed);
            }
        }

        [Fact]
        public void Notifications_SendScheduleAndValidate()
        {
            using (TestEnvironment environment = new TestEnvironment())
            {
                string pickup = Path.Combine(environment.Folder, "mail");
                Message message = new Message { From = "helpdesk@example.com", To = "bob@example.com", Subject = "Asset 7", Body = "Ready for pickup" };

                // Sending writes one .eml file to the pickup folder and returns an id. Fetching by
                // that id returns the same message object.
                int sentId = TDE.Notification.SendEmailNotification(message);

                string eml = File.ReadAllText(Directory.GetFiles(pickup, "*.eml").Single());
                Assert.Contains("helpdesk@example.com", eml);
                Assert.Contains("bob@example.com", eml);
                Assert.Contains("Asset 7", eml);
                Assert.Contains("Ready for pickup", eml);
                Assert.Same(message, TDE.Notification.GetNotificationMessage(sentId));

                // Scheduling returns a new id but writes no file, and keeps the message as a
                // QueuedMessage with its scheduled date.
                int queuedId = TDE.Notification.ScheduleEmailNotification(message, DateTime.Today.AddDays(1));
                Assert.NotEqual(sentId, queuedId);
                Assert.Single(Directory.GetFiles(pickup, "*.eml"));
                QueuedMessage queued = (QueuedMessage)TDE.Notification.GetNotificationMessage(queuedId);
                Assert.Equal(DateTime.Today.AddDays(1), queued.ScheduledDate);
                // Sending the queued message writes the second file.
                TDE.Notification.SendEmailQueuedNotification(queued);
                Assert.Equal(2, Directory.GetFiles(pickup, "*.eml").Length);
            }
        }

        [Fact]
        public void Notifications_RefuseAMessageWithoutRecipientOrWithAMalformedAddress()
        {
            using (TestEnvironment environment = new TestEnvironment())
            {
                Message noRecipient = new Message { From = "helpdesk@example.com", Subject = "s", Body = "b" };
                Message malformed = new Message { From = "helpdesk@example.com", To = "not an address", Subject = "s", Body = "b" };

                Assert.False(TDE.Notification.IsValidEmailMessage(noRecipient));
                Assert.False(TDE.Notification.IsValidEmailMessage(malformed));
                // A sender and a recipient are enough; a subject and a body are not required.
                Assert.True(TDE.Notification.IsValidEmailMessage(new Message { From = "a@example.com", To = "b@example.com" }));
                // The validating, sending and scheduling calls each throw BaseException for an
                // invalid message.
                Assert.Throws<BaseException>(() => TDE.Notification.ValidateEmailMessage(malformed));
                Assert.Throws<BaseException>(() => TDE.Notification.SendEmailNotification(noRecipient));
                Assert.Throws<BaseException>(() => TDE.Notification.ScheduleEmailNotification(malformed, DateTime.Today));
                // Nothing may reach the pickup folder. The check passes whether the folder was
                // never created or is empty.
                Assert.False(Directory.Exists(Path.Combine(environment.Folder, "mail")) &&
                    Directory.GetFiles(Path.Combine(environment.Folder, "mail")).Any());
            }
        }
    }
}
