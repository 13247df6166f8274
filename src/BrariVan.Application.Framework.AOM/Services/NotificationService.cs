using System;

using BrariVan.Core.BOM.Notification;
using BrariVan.Core.SystemNotification;

namespace BrariVan.Application.Framework.AOM
{
  /// <summary>
  /// Exposes notification services (ref/ General.SerivceExposer.NotificationService)
  /// </summary>
  public sealed class NotificationService
  {
    #region Singleton

    /// <summary>
    /// Singleton instance holder
    /// </summary>
    private static NotificationService _instance;

    /// <summary>
    /// Returns the service instance
    /// </summary>
    /// <returns></returns>
    public static NotificationService GetInstance()
    {
      // The first call creates the instance and every later call returns that same one. The
      // service keeps no state of its own.
      if (_instance == null)
      {
        _instance = new NotificationService();
      }
      return _instance;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Sends an email notification.
    /// </summary>
    /// <param name="message">Email message.</param>
    /// <returns>Notification transaction id.</returns>
    public int SendEmailNotification(Message message)
    {
      // Each call gets a fresh SystemNotification built from TDE.Credentials as they are at call
      // time, and disposes it before returning. The transaction id is read before disposal runs.
      using (SystemNotification notification = SystemNotificationFactory.GetInstance(TDE.Credentials))
      {
        return notification.SendNotification(NotificationEngineType.Email, message);
      }
    }

    /// <summary>
    /// Schedules an email notification to be sent at the specified time.
    /// </summary>
    /// <param name="message">Email message.</param>
    /// <param name="scheduledDate">Date the message is scheduled to be sent.</param>
    /// <returns>Notification transaction id.</returns>
    public int ScheduleEmailNotification(Message message, DateTime scheduledDate)
    {
      // The scheduled date is passed through unchanged. Any check on its value or its time zone
      // belongs to the engine.
      using (SystemNotification notification = SystemNotificationFactory.GetInstance(TDE.Credentials))
      {
        return notification.ScheduleNotification(NotificationEngineType.Email, message, scheduledDate);
      }
    }

    /// <summary>
    /// Sends an email queued notification.
    /// </summary>
    /// <param name="queuedMessage">Queud email message.</param>
    public void SendEmailQueuedNotification(QueuedMessage queuedMessage)
    {
      // Unlike SendEmailNotification, this returns no transaction id.
      using (SystemNotification notification = SystemNotificationFactory.GetInstance(TDE.Credentials))
      {
        notification.SendQueuedNotification(NotificationEngineType.Email, queuedMessage);
      }
    }

    /// <summary>
    /// Validates an email message instance.
    /// </summary>
    /// <param name="message">Email message to validate.</param>
    public void ValidateEmailMessage(Message message)
    {
      using (SystemNotification notification = SystemNotificationFactory.GetInstance(TDE.Credentials))
      {
        // This returns nothing, so any rejection has to come from the engine call. Use
        // IsValidEmailMessage when a bool is wanted instead.
        notification.ValidateMessage(NotificationEngineType.Email, message);
      }
    }

    /// <summary>
    /// Checks for a valid email message instance.
    /// </summary>
    /// <param name="message">Email message to validate.</param>
    public bool IsValidEmailMessage(Message message)
    {
      using (SystemNotification notification = SystemNotificationFactory.GetInstance(TDE.Credentials))
      {
        return notification.IsValidMessage(NotificationEngineType.Email, message);
      }
    }

    /// <summary>
    /// No engine type is passed, so the lookup is by message id alone and is not limited to email.
    /// </summary>
    public Message GetNotificationMessage(int messageId)
    {
        using (SystemNotification notification = SystemNotificationFactory.GetInstance(TDE.Credentials))
        {
            return notification.GetNotificationMessage(messageId);
        }    
    }
    #endregion
  }
}
