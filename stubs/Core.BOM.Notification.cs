// Stands in for BrariVan.Core.BOM.Notification: the notification messages.
using System;

namespace BrariVan.Core.BOM.Notification
{
    /// <summary>An e-mail notification message.</summary>
    public class Message
    {
        /// <summary>Sender address.</summary>
        public string From { get; set; }
        /// <summary>Recipient address.</summary>
        public string To { get; set; }
        /// <summary>Subject.</summary>
        public string Subject { get; set; }
        /// <summary>Body.</summary>
        public string Body { get; set; }
    }

    /// <summary>A scheduled message with its id and date.</summary>
    public class QueuedMessage : Message
    {
        /// <summary>Notification id.</summary>
        public int Id { get; internal set; }
        /// <summary>Scheduled date.</summary>
        public DateTime ScheduledDate { get; internal set; }
    }
}
