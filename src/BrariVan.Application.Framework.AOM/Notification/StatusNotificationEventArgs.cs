using System;
using System.Linq;
using BrariVan.Core.SystemNotification;

namespace BrariVan.Application.Framework.AOM
{
	/// <summary>
	/// Status Event args for network status notification.
	/// </summary>
	public class StatusNotificationEventArgs : EventArgs
	{
		/// <summary>
		/// No constructor sets this, so it stays null until the raiser assigns it.
		/// </summary>
		private SystemStatusNotification _systemStatusNotify;

		/// <summary>
		/// Alert strings from the SystemStatusNotification object as part of the build order
		/// </summary>
		public SystemStatusNotification SystemStatusNotify
		{
			get
			{
				return _systemStatusNotify;
			}

			set
			{
				_systemStatusNotify = value;
			}
		}
	}
}
