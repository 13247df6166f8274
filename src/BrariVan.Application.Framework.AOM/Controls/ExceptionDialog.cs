using System;
using System.Text;
using System.Windows.Forms;
using BrariVan.Framework.ErrorHandling;
using BrariVan.Deployment.Common;
using BrariVan.Utility.Threading;
using System.Runtime.InteropServices;
using System.Drawing;
using BrariVan.Utility.Common;
using BrariVan.Utility.Common.Logging;
using System.ComponentModel;
using BrariVan.Core.Localization;
using System.Net;
using System.IO;

namespace BrariVan.Application.Framework.AOM
{
	/// <summary>
	/// Shows the user an error dialog on an exception.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This dialog box displays basic information about the
	/// exception and also the entire exception stack. This
	/// information should be helpful in reporting issues to customer
	/// support, or fixing the error themselves.
	/// </para>
	/// </remarks>
	public class ExceptionDialog : Form
	{
		#region Class Constants

		/// <summary>
		/// This value proceeds the inner exception message.
		/// </summary>
		private const string InnerExceptionMessageIndent = "  -- ";

		/// <summary>
		/// The Localization Label ID 4721 that is listed in the Form Messages label table.
		/// </summary>
		private const int DialogTitle = 4721;

		/// <summary>
		/// The Localization Label ID 4722 that is listed in the Form Messages label table.
		/// </summary>
		private const int AdditionalInformationId = 4722;

		/// <summary>
		/// The Localization Label ID 4723 that is listed in the Form Messages label table.
		/// </summary>
		private const int CheckOurWebsiteHyperlinkId = 4723;

		/// <summary>
		/// The Localization Label ID 4724 that is listed in the Form Messages label table.
		/// </summary>
		private const int CopyErrorInformationHyperlinkId = 4724;

		/// <summary>
		/// The Localization Label ID 4725 that is listed in the Form Messages label table.
		/// </summary>
		private const int ViewErrorDetailsHyperlinkId = 4725;

		/// <summary>
		/// The Localization Label ID 4726 that is listed in the Form Messages label table.
		/// </summary>
		private const int OKButtonId = 4726;

		// Handle to the DrawText flags that are used in our calculation string functions.

		/// <summary>
		/// Used to calculate the bounding rectangle needed by the text.
		/// </summary>
		private const int DT_CALCRECT = 0x00000400;

		/// <summary>
		/// Uses the rectangle as the known length of each line and to ignore the no printable output.
		/// </summary>
		private const int DT_WORDBREAK = 0x00000010;

		#endregion

		#region Instance Variables

		/// <summary>
		/// Gets the application error information.
		/// </summary>
		/// <value>The application error information.</value>
		private ApplicationErrorInfo _errorInfo;

		#endregion

		#region Instance Properties

		/// <summary>
		/// Gets the error information.
		/// </summary>
		/// <value>The error information.</value>
		private ApplicationErrorInfo ErrorInfo
		{
			// Null when the ApplicationErrorInfo constructor threw, because every constructor
			// swallows that failure; OnLoad then throws on first use, its catch ends the load, and
			// the memos stay empty.
			get { return _errorInfo; }
		}

		/// <summary>
		/// Gets/Sets the text value of the error summary memo
		/// that contains the application's error summary.
		/// </summary>
		/// <value>The summary of the error.</value>
		private string ErrorSummary
		{
			set
			{
				// Setting Text raises TextChanged, which InitializeComponent wires to
				// ValidateScrollBarsNeed, so the scroll bars are rechecked for every new summary.
				errorSummaryMemo.Text = value;
			}
		}

		/// <summary>
		/// Gets/Sets the text value of the error id memo
		/// that contains the application's error id.
		/// </summary>
		/// <value>The id of the error.</value>
		private string ErrorId
		{
			set
			{
				// errorIdMemo has no TextChanged handler, so its scroll bars and border stay as
				// the designer set them.
				errorIdMemo.Text = value;
			}
		}

		/// <summary>
		/// Gets/Sets the text value of the error description memo
		/// that contains the application's error description.
		/// </summary>
		/// <value>The description of the error.</value>
		private string ErrorDescription
		{
			set
			{
				errorDescriptionMemo.Text = value;
			}
		}

		/// <summary>
		/// Sets the dialog title to TDE -foo for the text
		/// passed in.
		/// </summary>
		/// <value>The dialog title text.</value>
		private string DialogTitleText
		{
			set
			{
				// Only LocalizeTitleAndLabels calls this, so when localization is skipped the
				// title keeps its resource text with no prefix.
				this.Text = TDE.MessageDialogTextPrefix + value;
			}
		}

		#endregion

		#region Dll Imports

		/// <summary>
		/// Gets the text extent of the specified font.
		/// </summary>
		/// <param name="hDC">The handle to the DC.</param>
		/// <param name="lpszStr">The name of the font.</param>
		/// <param name="cchString">The size of the string.</param>
		/// <param name="lpSize">The size of the font.</param>
		/// <returns>True if it suceeded in returning the size.</returns>
		[DllImport("GDI32.dll")]
		public static extern bool GetTextExtentPoint32(IntPtr hDC, string lpszStr, int cchString, out Size lpSize);
		/// <summary>
		/// Returns the object that was selected before, which has to be selected back into the DC
		/// before the DC is released.
		/// </summary>
		[DllImport("GDI32.dll", EntryPoint = "SelectObject")]
		public static extern IntPtr SelectFont(IntPtr hDC, IntPtr hFont);
		/// <summary>
		/// A handle from Font.ToHfont is not freed by the Font or the garbage collector, so it has
		/// to be passed here.
		/// </summary>
		[DllImport("GDI32.dll")]
		public static extern bool DeleteObject(IntPtr objectHandle);

		/// <summary>
		/// With DT_CALCRECT nothing is drawn; only lpRect is widened or lengthened to fit the text,
		/// and the return value is the text height, zero on failure.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern int DrawText(IntPtr hDC, string lpString, int nCount, ref Rect lpRect, uint uFormat);

		/// <summary>
		/// Provides a Rectangle struct for DLL imports that need this 
		/// when calculating sizes.
		/// </summary>
		public struct Rect
		{
			/// <summary>
			/// Left bounds of the rectangle.
			/// </summary>
			public int Left;

			/// <summary>
			/// Top bounds of the rectangle.
			/// </summary>
			public int Top;

			/// <summary>
			/// Right bounds of the rectangle.
			/// </summary>
			public int Right;

			/// <summary>
			/// Bottom bounds of the rectangle.
			/// </summary>
			public int Bottom;
		
			/// <summary>
			/// The fields are declared in Left, Top, Right, Bottom order to match the Win32 RECT
			/// layout that DrawText fills, so that order must not change.
			/// </summary>
			public Rect(Rectangle rectangle)
			{
				Left = rectangle.Left;
				Top = rectangle.Top;
				Bottom = rectangle.Bottom;
				Right = rectangle.Right;
			}

			/// <summary>
			/// Takes a width and height, not right and bottom edges: (10, 20, 100, 50) gives Right
			/// 110 and Bottom 70.
			/// </summary>
			public Rect(int left, int top, int width, int height)
			{
				Left = left;
				Top = top;
				Right = left + width;
				Bottom = top + height;
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Required by designer.
		/// </summary>
		internal ExceptionDialog()
		{
			// Has to run first, because the picture boxes given images below are created here.
			InitializeComponent();

			//Load icon
			try
			{
				// Any failure loading an icon leaves the rest of the images unset, but the dialog
				// still opens.
				errorPicture.Image = SystemIcons.Error.ToBitmap();
				Icon helpIcon = Properties.Resource.help;
				helpPictureBox.Image = helpIcon.ToBitmap();
				Icon copyToClipboardIcon = Properties.Resource.copytoclipboard;
				copyToClipboardPictureBox.Image = copyToClipboardIcon.ToBitmap();
				Icon errorDetailsIcon = Properties.Resource.errordetails;
				viewErrorDetailsPictureBox.Image = errorDetailsIcon.ToBitmap();
			}
			catch (Exception)
			{
				//Continue as normal. If there's an exception it's not a big deal.
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:ExceptionDialog"/> class with the exception information.
		/// </summary>
		/// <param name="exception">The exception.</param>
		public ExceptionDialog(BaseException exception)
			: this()
		{
			try
			{
				// If this throws, _errorInfo stays null and the dialog opens with empty memos.
				_errorInfo = new ApplicationErrorInfo(exception);

				// Logged when the dialog is constructed, so the report is written even if the
				// dialog is never shown.
				Log.Error(_errorInfo.Report, null);
			}
			catch (Exception)
			{
				//Continue as normal. If there's an exception it's not a big deal.
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:ExceptionDialog"/> class with error code information.
		/// </summary>
		/// <param name="errorCode">The error code.</param>
		/// <param name="parameters">Error code parameters for formatting the error message.</param>
		public ExceptionDialog(ErrorCode errorCode, params object[] parameters)
			: this()
		{
			try
			{
				// Same failure handling as the exception constructor: a throw here leaves
				// _errorInfo null.
				_errorInfo = new ApplicationErrorInfo(errorCode, parameters);

				Log.Error(_errorInfo.Report, null);
			}
			catch (Exception)
			{
				//Continue as normal. If there's an exception it's not a big deal.
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:ExceptionDialog"/> class with exception and error code information.
		/// </summary>
		/// <param name="exception">The exception.</param>
		/// <param name="errorCode">The error code.</param>
		/// <param name="parameters">Error code parameters for formatting the error message.</param>
		public ExceptionDialog(BaseException exception, ErrorCode errorCode, params object[] parameters)
			: this()
		{
			try
			{
				// Same failure handling as the other constructors: a throw here leaves _errorInfo
				// null.
				_errorInfo = new ApplicationErrorInfo(exception, errorCode, parameters);

				Log.Error(_errorInfo.Report, null);
			}
			catch (Exception)
			{
				//Continue as normal. If there's an exception it's not a big deal.
			}
		}

		#endregion

		#region Static Methods

		/// <summary>
		/// Used to build support URL to be used by process automation to send errors
		/// to the website for investigation.
		/// </summary>
		/// <param name="errorCode">The error code.</param>
		/// <param name="parameters">The parameters.</param>
		/// <returns></returns>
		public static string BuildSupportURL(ErrorCode errorCode, params object[] parameters)
		{
			// Construct an Application ErrorInfo object for building the URL.
			ApplicationErrorInfo customMessage = new ApplicationErrorInfo(errorCode, parameters);

			// Build the URL using the Application Error Information object.
			return customMessage.BuildSupportURL();
		}

		#endregion

		#region Overridden Form Code

		/// <summary>
		/// This method overrides the standard load for the Exception Dialog.
		/// </summary>
		/// <param name="e">Standard EventArgs object. This object is not used.</param>
		protected override void OnLoad(EventArgs e)
		{
			try
			{
				// The whole load runs in one try, so the first step that throws skips every later
				// step, including attaching the Resize handlers.
				base.OnLoad(e);

				// Check to see if the localizer has valid information returned. If not, display
				// the titles in English.
				LocalizeTitleAndLabels();

				// Check for valid Session even in the failure handler.
				if (!IsClientSessionValid())
				{
					// Runs before _errorInfo is replaced, so the log gets the original error's id
					// and summary rather than the InvalidSession ones.
					LogInvalidSessionError();

					// Log an error to the user stating that the session is not valid.
					// Report the self inflicted error.
					_errorInfo = new ApplicationErrorInfo(ApplicationErrorCode.InvalidSession);
				}

				// Setup the error summary
				ErrorSummary = ErrorInfo.Summary;

				// Setup the error ID text box
				this.ErrorId = ErrorInfo.ErrorId;

				// Setup the error description
				ErrorDescription = InnerExceptionMessageIndent + ErrorInfo.InnerMostExceptionMessage;

				// Handle the resizing for the text box to remove scroll bars if set.
				errorDescriptionMemo.Resize += new EventHandler(ValidateScrollBarsNeed);
				// Attached only after the texts are set; TextChanged was already wired in
				// InitializeComponent, so both resizing and new text trigger a recheck.
				errorSummaryMemo.Resize += new EventHandler(ValidateScrollBarsNeed);

			}
			catch (Exception)
			{
				//if we're here we're already dealing with a failure. So instead of introducing
				//yet more failure handling logic to this code, we'll just throw up our hands
				//and leave it alone. It's a very low-probability case anyway. To the robust
				//developer: feel free to add that code but please thoroughly test it.
			}
		}

		#endregion

		#region Instance Methods

		private void LocalizeTitleAndLabels()
		{
			try
			{
				ILocalizer localizer = Localization.GetDefaultLocalizer();

				// The OK button label is the only one checked; if it starts with a digit or reads
				// "Undefined", all six labels keep their resource text. An empty or null label
				// throws here and is caught with the same result.
				string buttonText = localizer.GetLabelLocalized(OKButtonId);

				// Verify you have a valid interface. This check is needed if on 
				// the off chance the localizer cannot connect to the BOM server.
				if (!Char.IsNumber(buttonText, 0) && buttonText != "Undefined")
				{
					// The other five labels are taken without their own check once the OK label
					// passes.
					okButton.Text = buttonText;
					DialogTitleText = localizer.GetLabelLocalized(DialogTitle);
					additionalInformationMemo.Text = localizer.GetLabelLocalized(AdditionalInformationId);
					supportWebsiteLinkLabel.Text = localizer.GetLabelLocalized(CheckOurWebsiteHyperlinkId);
					copyToClipboardLinkLabel.Text = localizer.GetLabelLocalized(CopyErrorInformationHyperlinkId);
					viewErrorDetailsLinkLabel.Text = localizer.GetLabelLocalized(ViewErrorDetailsHyperlinkId);
				}
			}
			catch (Exception)
			{//nothing bad happens in the eventuality of an exception here
			}
		}

		/// <summary>
		/// This method is used to get the URL needed to open the TDE support web site.
		/// It will first, try to send the error information to the support web site and
		/// get the URL needed for the user to view the error. If it cannot do so, it will
		/// just call the fail safe BuildSupport method and query information to open the 
		/// web site for the user to view the error.
		/// </summary>
		/// <returns>String value representing the URL to open with the newly encoded error information.</returns>
		private string GetSupportWebSiteURL()
		{
			// Set the immediate return URL string to null. This will allow us not to show the
			// user anything if a catch is thrown.
			string supportURL = null;

			// Any failure in the post is logged and swallowed, leaving supportURL null for the
			// fallback below.
			try
			{
				// Make the post call to the support web site and get the returned URI to view
				supportURL = PostErrorInformationToSupportWebsite();
			}
			catch (WebException webException)
			{
				// Check first to see if we have the Protocol Error. This is the type of exception that
				// is thrown when any failure occur from an HTTP response.
				if (webException.Status == WebExceptionStatus.ProtocolError)
				{
					// Cast the response to work with the wider range of status code information.
					HttpWebResponse resp = (HttpWebResponse)webException.Response;

					// A ProtocolError carries the HTTP response, so its numeric and named status
					// code and its description are logged.
					Log.Error(webException, "Unable to post error information to support website. " +
						"The server returned a protocol error {0} - {1}, {2}", (int) resp.StatusCode, resp.StatusCode.ToString(), resp.StatusDescription);
				}
				else
				{
					// Other statuses, such as timeouts or name resolution failures, carry no HTTP
					// response, so only the WebExceptionStatus is logged.
					Log.Error(webException, "Unable to post error information to support website. " +
						"The server returned a WebException with Status of {0} - {1}", (int)webException.Status, webException.Status.ToString());
				}
			}
			catch (Exception generalException)
			{
				// The exception could be related to the creation of the query string if null data is sent in or
				// the net reference is trying to post back to the server an unknown error.
				Log.Error(generalException, "Unable to post error information to support website. " +
					"\nError Message: {0}", generalException.Message);
			}
			
			// supportURL is still null only when the post threw; a successful post always returns
			// a string that parsed as a URI.
			if (supportURL == null)
			{
				// Initialize the URL to be opened with build support URL
				// This is the fall back to be called if the HTTP post operation to the support website fails
				// to open the page in process. This can happen if the client using the BOM Server Proxy call is
				// not connected to the server or the Support URL is not accessible.
				supportURL = ErrorInfo.BuildSupportURL();
			}

			// A throw from BuildSupportURL above is not caught here and reaches the link click
			// handler.
			return supportURL;
		}

		/// <summary>
		/// This method creates the HTTP Web Request and posts the error information needed to
		/// the URL returned to view.
		/// </summary>
		/// <returns>String value representing the URL to go to for the user to view the error on the bug tracking website.</returns>
		private string PostErrorInformationToSupportWebsite()
		{
			// Initialize the return URI string
			string supportURL = "";

			// Create the request object that will connect to the client support web site.
			WebRequest request = WebRequest.Create(ErrorInfo.SupportURL);

			// Setup the request to post data to the server.
			request.Method = "POST";

			// Get the Query string for the information that will needed would like to send to the server
			// which contains full report information.
			string queryStringData = ErrorInfo.BuildSupportURLQueryString(true);

			// Create the byte array buffer for writting our information.
			byte[] buffer = UTF8Encoding.UTF8.GetBytes(queryStringData);

			// Setup the request to post the http form data.
			request.ContentType = "application/x-www-form-urlencoded";
			
			// Set the total number of form elements that will be sent in the POST request.
			request.ContentLength = buffer.Length;
			
			// Get the request stream object for writing to the server.
			using (Stream stream = request.GetRequestStream())
			{
				// Write the request information.
				stream.Write(buffer, 0, buffer.Length);	
			}


				// Get the HTTP response to send the request and get the return data.
				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
				{
					// Verify the status of the request. Application Error or 
					// Status OK illicits a different response to the user.
					if (response.StatusCode == HttpStatusCode.OK)
					{
						// Open the Response Stream to get load the support URL result string.
						using (Stream stream = response.GetResponseStream())
						{
							// Setup the Stream reader
							using (StreamReader reader = new StreamReader(stream))
							{
								// Read the returned URL from the web server support site.
								supportURL = reader.ReadToEnd();
							}
						}

						// Verify that the URL returned by the web server is valid URL. 
						// If not valid it throws a UriFormatException.
						new Uri(supportURL);
					}
					else
					{
						// Create the error message string to be thrown as an exception and logged
						// for investigation by the support team later for further information.
						string message = string.Format("POST to '{0}' failed. Received HTTP Status Code {1} - {2}, {3}", ErrorInfo.SupportURL, 
							(int) response.StatusCode, response.StatusCode.ToString(), response.StatusDescription );

						// The status of the call back from the server did not return HTTP Status Code OK.
						// Something failed and is reported by throwing an ApplicationException.
						// This kind of error information is usually related to a third party server
						// or network error and not one of TDE's exceptions.
						throw new ApplicationException(message);
					}
				}
			

			// Only an OK response whose body parses as a URI gets here; GetResponse throws
			// WebException for 4xx and 5xx, so the ApplicationException branch covers other
			// success codes such as 201 or 204.
			return supportURL;
		}

		// Calculates maximum size that a string would take given a certain Windows Forms control.
		private static Size CalcStringLength(TextBox textBox)
		{
			// Get the graphics object for the Windows form.
			Graphics graphics = textBox.CreateGraphics();
			// From GetHdc until ReleaseHdc the Graphics is locked and cannot be drawn with.
			IntPtr hdcFontTest = graphics.GetHdc();
			// Each call creates a new GDI font handle, which DeleteObject below frees.
			IntPtr hFontTest = textBox.Font.ToHfont();

			// select font into HDC
			IntPtr hFontTestPrev = SelectFont(hdcFontTest, hFontTest);
			
			Rect rect;
			int rvalue;

			// Ref: http://www.vbforums.com/showthread.php?t=95932
			Point point = textBox.Location;
			// Starting from the box's own bounds lets DT_WORDBREAK wrap at the box width. With the
			// box at (12, 40) and 300x60, the rect is (12, 40, 312, 100); if the text needs five
			// 13-pixel lines, DT_CALCRECT moves Bottom to 105, a height of 65.
			rect = new Rect(point.X, textBox.Location.Y, textBox.Size.Width, textBox.Size.Height);
			rvalue = DrawText (hdcFontTest, textBox.Text, textBox.Text.Length, ref rect, DT_CALCRECT | DT_WORDBREAK);

			// If an error occurred, Let them know.
			if (rvalue == 0)
			{ 
				// Only logged; the rect as it stands is still returned.
				Log.Error("DrawText() failed for ExceptionDialog.CalcStringLength()!");
			} 

			// cleaning up after success
			DeleteObject(hFontTest);
			SelectFont(hdcFontTest, hFontTestPrev);
			// Releases the lock taken by GetHdc.
			graphics.ReleaseHdc(hdcFontTest);
			// Subtracting the edges cancels the box location, so only the size is returned: the
			// 65-pixel example above exceeds the 60-pixel box.
			return new Size(rect.Right - rect.Left, rect.Bottom - rect.Top);
		}

		// Checks to see if all of the text will fit on the descripton memo
		// window. If so, we are ok with not having scroll bars, but if not
		// -- Why make someone read text and mouse? Put in scroll-bars. 
		private bool DoesTextFullyDisplayOnTextBox(TextBox textBox)
		{
			// handle the case where there is no text.
			if (String.IsNullOrEmpty(textBox.Text))
			{
				// Null or empty text counts as fitting, so the box loses its scroll bars and
				// border.
				return true;
			}

			// Measured with GDI again on every TextChanged and Resize.
			Size stringSize = CalcStringLength(textBox);
			// Both dimensions must fit, and a size equal to the box counts as fitting.
			return (stringSize.Width <= textBox.Width
				&& stringSize.Height <= textBox.Height); // box can handle the text
		}

		/// <summary>
		/// If the incoming text box needs scroll bars we will put them in.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ValidateScrollBarsNeed(object sender, EventArgs e)
		{
			// A sender that is not a TextBox is ignored.
			TextBox textBox = sender as TextBox;

			// Set the resizing to remove scroll bars if needed.
			if (textBox != null)
			{
				SetScrollbarsIfNeeded(textBox);
			}
		}

		/// <summary>
		/// This method checks to see if the text for the error description memo control needs
		/// scroll bars. If not they are to be eliminated. If needed add the vertical scroll bars
		/// so text can be read.
		/// </summary>
		/// <param name="textBox">Source <see cref="T:TextBox"/> control.</param>
		private void SetScrollbarsIfNeeded(TextBox textBox)
		{
			// A failure while measuring leaves the scroll bars and border as they were.
			try
			{
				// Set the resizing to remove scroll bars if needed.
				if (DoesTextFullyDisplayOnTextBox(textBox))
				{
					// The border is never set back when scroll bars return; the designer already
					// gives both memos BorderStyle.None.
					textBox.ScrollBars = ScrollBars.None;
					textBox.BorderStyle = BorderStyle.None;
				}
				else
				{
					// Only a vertical bar is added, since DT_WORDBREAK wraps the text to the box
					// width.
					textBox.ScrollBars = ScrollBars.Vertical;
				}
			}
			catch (Exception)
			{
				//if we're here we're already dealing with a failure. So instead of introducing
				//yet more failure handling logic to this code, we'll just throw up our hands
				//and leave it alone. It's a very low-probability case anyway. To the robust
				//developer: feel free to add that code but please thoroughly test it.
			}

		}

		/// <summary>
		/// Null or empty summary and id become empty strings in the log; any failure, including a
		/// null ErrorInfo, is swallowed.
		/// </summary>
		private void LogInvalidSessionError()
		{
			// Set the default summary value
			try
			{

				string summary = "";
				if (ValueUtility.IsNotEmptyOrNullString(ErrorInfo.Summary))
				{
					summary = ErrorInfo.Summary;
				}

				string errorId = "";
				if (ValueUtility.IsNotEmptyOrNullString(ErrorInfo.ErrorId))
				{
					errorId = ErrorInfo.ErrorId;
				}

				Log.Error("User was notified that session was invalid. ErrorCode: {0} Summary: {1} Reason: {2}",
					errorId, summary, ErrorInfo.InnerMostExceptionMessage);
			}
			// If we are here we are already dealing with a failure. We will leave this alone.
			catch { }
		}

		/// <summary>
		/// This method checks to see if the session is valid both at remote and local contexts.
		/// </summary>
		/// <returns>Boolean value representing if the client has a valid and prepared session for operation or not.</returns>
		private bool IsClientSessionValid()
		{
			// Starts true so that a failure to reach the session service keeps the original error
			// on screen instead of the invalid-session one.
			bool validity = true;

			try
			{
				// The service is disposed as soon as the single check returns.
				using (BrariVan.Core.SessionManagement.SessionManagement service =
					BrariVan.Core.SessionManagement.SessionManagementFactory.GetInstance())
				{
					BrariVan.Core.ClientSession.ClientSessionIdentifier sessionIdentifier
						= TDE.Session.Identifier;

					// Check to see if the session is valid first on the client-side. If
					// the client requesting has a valid local session, the server side session
					// has not already been failure removed.
					validity = service.IsValidSession(sessionIdentifier); 
				}
			}
			catch (Exception)
			{ 
				//Continue as normal. If there's an exception it's not a big deal. 
				//This shouldn't happen anyway since TDE logs in automatically.
			}


			return validity;
		}

		/// <summary>
		/// View details event handling method. This method shows the error details to the user.
		/// This is especially useful in the event the user would like to see where the error 
		/// occurred and where the exception was thrown and caught. This information could be used
		/// by a user to see where in the process the error occurs.
		/// </summary>
		/// <param name="sender">The sender is the actual dialog control.</param>
		/// <param name="e">The Link Label Event argument object.</param>
		private void viewErrorDetailsLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			using (ErrorDetailsDialog detailsDialog = new ErrorDetailsDialog(ErrorInfo.Report))
			{
				// Modal over this dialog; the using disposes it once it closes.
				detailsDialog.ShowDialog();
			}
		}

		/// <summary>
		/// Event handling method. This method performs the function of taking the Error Information 
		/// and copying it to the clipboard for the user to paste in an email or into another program
		/// to fill out information regarding the error.
		/// </summary>
		/// <param name="sender">The sender is the actual dialog control.</param>
		/// <param name="e">The Link Label Event argument object.</param>
		private void copyToClipboardLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Log the text to the clipboard
			Clipboard.SetText(ErrorInfo.Report);
		}

		/// <summary>
		/// Event handling method. This method opens the associated URL with HTTP URI. This is done
		/// either by sending all of the session,application,customer id and error information to the 
		/// support website, so that the user does not have to set this information later. If that fails
		/// it will still attempt to open the site by filling query string with needed information 
		/// and sending the user to the support web site.
		/// </summary>
		/// <param name="sender">The sender is the actual dialog control.</param>
		/// <param name="e">The Link Label Event argument object.</param>
		private void supportWebsiteLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Get the URL string value or null for the URL to be opened for the user.
			// The application will also log all operations pertaining to the operation of 
			// getting the URL information.
			string supportURL = GetSupportWebSiteURL();

			// Open the URL window in another process on the machine the client is running from.
			System.Diagnostics.Process.Start(supportURL);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// InitializeComponent never assigns components, so the null check keeps Dispose from
			// throwing.
			if (disposing && components != null) { components.Dispose(); }
			
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources =
				new System.ComponentModel.ComponentResourceManager(typeof(ExceptionDialog));

			this.panel2 = new System.Windows.Forms.Panel();
			this.errorPicture = new System.Windows.Forms.PictureBox();
			this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this.errorDescriptionMemo = new System.Windows.Forms.TextBox();
			this.additionalInformationMemo = new System.Windows.Forms.TextBox();
			this.errorIdMemo = new System.Windows.Forms.TextBox();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.errorSummaryMemo = new System.Windows.Forms.TextBox();
			this.okButton = new System.Windows.Forms.Button();
			this.supportWebsiteLinkLabel = new System.Windows.Forms.LinkLabel();
			this.copyToClipboardLinkLabel = new System.Windows.Forms.LinkLabel();
			this.helpPictureBox = new System.Windows.Forms.PictureBox();
			this.copyToClipboardPictureBox = new System.Windows.Forms.PictureBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.viewErrorDetailsPictureBox = new System.Windows.Forms.PictureBox();
			this.viewErrorDetailsLinkLabel = new System.Windows.Forms.LinkLabel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorPicture)).BeginInit();
			this.tableLayoutPanel3.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.helpPictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.copyToClipboardPictureBox)).BeginInit();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.viewErrorDetailsPictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.errorPicture);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// errorPicture
			// 
			resources.ApplyResources(this.errorPicture, "errorPicture");
			this.errorPicture.Name = "errorPicture";
			this.errorPicture.TabStop = false;
			// 
			// tableLayoutPanel3
			// 
			resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
			this.tableLayoutPanel3.Controls.Add(this.errorDescriptionMemo, 1, 2);
			this.tableLayoutPanel3.Controls.Add(this.additionalInformationMemo, 0, 0);
			this.tableLayoutPanel3.Controls.Add(this.errorIdMemo, 1, 1);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			// 
			// errorDescriptionMemo
			// 
			this.errorDescriptionMemo.AcceptsReturn = true;
			this.errorDescriptionMemo.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.errorDescriptionMemo, "errorDescriptionMemo");
			this.errorDescriptionMemo.Name = "errorDescriptionMemo";
			this.errorDescriptionMemo.ReadOnly = true;
			this.errorDescriptionMemo.TextChanged += new System.EventHandler(this.ValidateScrollBarsNeed);
			// 
			// additionalInformationMemo
			// 
			this.additionalInformationMemo.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tableLayoutPanel3.SetColumnSpan(this.additionalInformationMemo, 2);
			resources.ApplyResources(this.additionalInformationMemo, "additionalInformationMemo");
			this.additionalInformationMemo.Name = "additionalInformationMemo";
			this.additionalInformationMemo.ReadOnly = true;
			// 
			// errorIdMemo
			// 
			this.errorIdMemo.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.errorIdMemo, "errorIdMemo");
			this.errorIdMemo.Name = "errorIdMemo";
			this.errorIdMemo.ReadOnly = true;
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.errorSummaryMemo, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// errorSummaryMemo
			// 
			this.errorSummaryMemo.AcceptsReturn = true;
			this.errorSummaryMemo.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.errorSummaryMemo, "errorSummaryMemo");
			this.errorSummaryMemo.Name = "errorSummaryMemo";
			this.errorSummaryMemo.ReadOnly = true;
			this.errorSummaryMemo.TextChanged += new System.EventHandler(this.ValidateScrollBarsNeed);
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Name = "okButton";
			this.okButton.UseVisualStyleBackColor = true;
			// 
			// supportWebsiteLinkLabel
			// 
			resources.ApplyResources(this.supportWebsiteLinkLabel, "supportWebsiteLinkLabel");
			this.supportWebsiteLinkLabel.Name = "supportWebsiteLinkLabel";
			this.supportWebsiteLinkLabel.TabStop = true;
			this.supportWebsiteLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.supportWebsiteLinkLabel_LinkClicked);
			// 
			// copyToClipboardLinkLabel
			// 
			resources.ApplyResources(this.copyToClipboardLinkLabel, "copyToClipboardLinkLabel");
			this.copyToClipboardLinkLabel.Name = "copyToClipboardLinkLabel";
			this.copyToClipboardLinkLabel.TabStop = true;
			this.copyToClipboardLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.copyToClipboardLinkLabel_LinkClicked);
			// 
			// helpPictureBox
			// 
			resources.ApplyResources(this.helpPictureBox, "helpPictureBox");
			this.helpPictureBox.Name = "helpPictureBox";
			this.helpPictureBox.TabStop = false;
			// 
			// copyToClipboardPictureBox
			// 
			resources.ApplyResources(this.copyToClipboardPictureBox, "copyToClipboardPictureBox");
			this.copyToClipboardPictureBox.Name = "copyToClipboardPictureBox";
			this.copyToClipboardPictureBox.TabStop = false;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.viewErrorDetailsPictureBox);
			this.panel1.Controls.Add(this.viewErrorDetailsLinkLabel);
			this.panel1.Controls.Add(this.groupBox1);
			this.panel1.Controls.Add(this.copyToClipboardPictureBox);
			this.panel1.Controls.Add(this.helpPictureBox);
			this.panel1.Controls.Add(this.copyToClipboardLinkLabel);
			this.panel1.Controls.Add(this.supportWebsiteLinkLabel);
			this.panel1.Controls.Add(this.okButton);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// viewErrorDetailsPictureBox
			// 
			resources.ApplyResources(this.viewErrorDetailsPictureBox, "viewErrorDetailsPictureBox");
			this.viewErrorDetailsPictureBox.Name = "viewErrorDetailsPictureBox";
			this.viewErrorDetailsPictureBox.TabStop = false;
			// 
			// viewErrorDetailsLinkLabel
			// 
			resources.ApplyResources(this.viewErrorDetailsLinkLabel, "viewErrorDetailsLinkLabel");
			this.viewErrorDetailsLinkLabel.Name = "viewErrorDetailsLinkLabel";
			this.viewErrorDetailsLinkLabel.TabStop = true;
			this.viewErrorDetailsLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.viewErrorDetailsLinkLabel_LinkClicked);
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// ExceptionDialog
			// 
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.okButton;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExceptionDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.errorPicture)).EndInit();
			this.tableLayoutPanel3.ResumeLayout(false);
			this.tableLayoutPanel3.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.helpPictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.copyToClipboardPictureBox)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.viewErrorDetailsPictureBox)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.PictureBox errorPicture;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
		private System.Windows.Forms.TextBox errorDescriptionMemo;
		private System.Windows.Forms.TextBox additionalInformationMemo;
		private System.Windows.Forms.TextBox errorIdMemo;
		private System.Windows.Forms.TextBox errorSummaryMemo;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.LinkLabel supportWebsiteLinkLabel;
		private System.Windows.Forms.LinkLabel copyToClipboardLinkLabel;
		private System.Windows.Forms.PictureBox helpPictureBox;
		private System.Windows.Forms.PictureBox copyToClipboardPictureBox;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.PictureBox viewErrorDetailsPictureBox;
		private System.Windows.Forms.LinkLabel viewErrorDetailsLinkLabel;
		private System.Windows.Forms.GroupBox groupBox1;

		#endregion

	}
}
