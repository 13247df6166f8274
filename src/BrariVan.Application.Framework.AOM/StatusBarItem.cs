/*
 * Models a status-bar entry: an ApplicationItem carrying a caption and a message string, with no
 * resources of its own to release on disposal.
 */
namespace BrariVan.Application.Framework.AOM
{
	public class StatusBarItem : ApplicationItem
	{
		#region Private Fields

		private string _message;

		#endregion

		#region Properties

		public string Message
		{
			get
			{
				return _message;
			}
			set
			{
				_message = value;
			}
		}

		#endregion

		#region Constructors and Destructor

		/// <seealso cref="ApplicationItem"/>
		public StatusBarItem(string itemName, string itemCaption, string itemMessage, object elementTag, StatusBarItem parentItem) 
			: base(itemName, elementTag, parentItem)
		{
			// Set only after the base constructor has run, so base initialization never sees these
			// values; a null caption or message is stored unchecked.
			Caption = itemCaption;
			Message = itemMessage;
		}

		#endregion

		#region Protected Methods

		/// <remarks>
		/// Sub types should override DisposeCore not Dispose.
		/// </remarks>
		protected override void DisposeCore()
		{
		}

		#endregion
	}
}
