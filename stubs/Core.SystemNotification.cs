// Stands in for BrariVan.Core.SystemNotification, the e-mail engine: System.Net.Mail delivering into the
// pickup folder named by the BrariVan.MailPickupDirectory setting.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;
using BrariVan.Core.BOM.Notification;
using BrariVan.Core.Credential;
using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Core.SystemNotification
{
    /// <summary>Delivery engine.</summary>
    public enum NotificationEngineType
    {
        /// <summary>E-mail.</summary>
        Email
    }

    /// <summary>System status alert (only used as a type).</summary>
    public class SystemStatusNotification
    {
    }

    /// <summary>Notification error codes.</summary>
    public sealed class NotificationErrorCode : ErrorCode
    {
        private NotificationErrorCode(string code) : base(code)
        {
        }

        /// <summary>Invalid message.</summary>
        [DefaultErrorMessage("Invalid notification message: {0}")]
        public static readonly NotificationErrorCode InvalidMessage = new NotificationErrorCode("Notification.001");
    }

    /// <summary>Builds the notification client.</summary>
    public static class SystemNotificationFactory
    {
        /// <summary>The notification client.</summary>
        public static SystemNotification GetInstance(SecurityCredentials credentials)
        {
            return new SystemNotification();
        }
    }

    /// <summary>
    /// Notification engine client: sends, schedules and keeps messages by id.
    /// </summary>
    public class SystemNotification : IDisposable
    {
        private static readonly Dictionary<int, Message> _messages = new Dictionary<int, Message>();
        private static int _lastId;

        /// <summary>Validates and sends the message; returns its new id.</summary>
        public int SendNotification(NotificationEngineType engineType, Message message)
        {
            ValidateMessage(engineType, message);
            Deliver(message);
            return Keep(message);
        }

        /// <summary>Validates the message and keeps it as a queued message; returns its id.</summary>
        public int ScheduleNotification(NotificationEngineType engineType, Message message, DateTime scheduledDate)
        {
            ValidateMessage(engineType, message);
            QueuedMessage queued = new QueuedMessage { From = message.From, To = message.To, Subject = message.Subject, Body = message.Body, ScheduledDate = scheduledDate };
            queued.Id = Keep(queued);
            return queued.Id;
        }

        /// <summary>Sends the queued message now.</summary>
        public void SendQueuedNotification(NotificationEngineType engineType, QueuedMessage queuedMessage)
        {
            ValidateMessage(engineType, queuedMessage);
            Deliver(queuedMessage);
        }

        /// <summary>Throws for a missing sender or recipient or a malformed address.</summary>
        public void ValidateMessage(NotificationEngineType engineType, Message message)
        {
            try
            {
                new MailAddress(message.From);
                new MailAddress(message.To);
            }
            catch (Exception exception)
            {
                throw new BaseException(exception, NotificationErrorCode.InvalidMessage, exception.Message);
            }
        }

        /// <summary>Whether the message is valid.</summary>
        public bool IsValidMessage(NotificationEngineType engineType, Message message)
        {
            try
            {
                ValidateMessage(engineType, message);
                return true;
            }
            catch (BaseException)
            {
                return false;
            }
        }

        /// <summary>The message sent or scheduled under that id, or null.</summary>
        public Message GetNotificationMessage(int messageId)
        {
            lock (_messages)
            {
                Message message;
                return _messages.TryGetValue(messageId, out message) ? message : null;
            }
        }

        /// <summary>Nothing to release.</summary>
        public void Dispose()
        {
        }

        private static int Keep(Message message)
        {
            lock (_messages)
            {
                _messages[++_lastId] = message;
                return _lastId;
            }
        }

        private static void Deliver(Message message)
        {
            string pickupDirectory = Settings.GetPath("BrariVan.MailPickupDirectory");
            Directory.CreateDirectory(pickupDirectory);
            using (SmtpClient client = new SmtpClient())
            using (MailMessage mail = new MailMessage(message.From, message.To, message.Subject, message.Body))
            {
                client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                client.PickupDirectoryLocation = pickupDirectory;
                client.Send(mail);
            }
        }
    }
}
