using System.IO;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace BrariVan.Application.Framework.AOM
{
	/// <summary>
	/// Dialog for helping print text documents.
	/// </summary>
	public class PrintingDialog
	{

		#region Instance Varibles

		/// <summary>
		/// Private instance variable for PrintFont.
		/// </summary>
		private Font _printFont;

		/// <summary>
		/// Private instance variable for the Text reader pointing
		/// to the text for the document selected.
		/// </summary>
		private TextReader _printStreamReader;

		#endregion

		#region Instance Properties

		/// <summary>
		/// Gets the print stream reader used by the print page event method
		/// to read from the text cursor to the end of the file or text
		/// reader contents.
		/// </summary>
		public TextReader PrintStreamReader
		{
			// Each page consumes lines from this reader, so a second Print on the same reader
			// resumes where the last one stopped.
			get { return _printStreamReader; }
			set { _printStreamReader = value; }
		}

		/// <summary>
		/// Gets the font of the text to be printed on the printer.
		/// This font defaults to null and defaults to Arial 10pt bodytype.
		/// If sub-classing and required a new font, update the _printFont
		/// private instance variable reference to the new font and return.
		/// </summary>
		private Font PrintFont
		{
			get
			{
				// Created on first read, so a null set through the setter brings back Arial 10 on
				// the next read.
				if (_printFont == null)
				{
					_printFont = new Font("Arial", 10, FontStyle.Regular);
				}

				return _printFont;
			}
			set { _printFont = value; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="T:PrintingDialog"/> class.
		/// Default Font is Arial 10 pt bodytype.
		/// </summary>
		internal PrintingDialog()
		{
			
		}

		/// <summary>
		/// Prints the contents of a <see cref="T:TextReader"/> handed in and
		/// a <see cref="T:Document"/> destination to print to on the user client.
		/// </summary>
		/// <param name="documentToPrint">The print document where we want to print to.</param>
		/// <param name="documentReader">The document we would like to print to the print document.</param>
		internal void Print(PrintDocument documentToPrint, TextReader documentReader)
		{
			// Passes the current PrintFont, which is the font from an earlier Print call if there
			// was one, not necessarily Arial 10.
			Print(documentToPrint, documentReader, PrintFont);
		}

		/// <summary>
		/// Prints the contents of a <see cref="T:TextReader"/> handed in and
		/// a <see cref="T:Document"/> destination to print to on the user client.
		/// </summary>
		/// <param name="documentToPrint">The print document where we want to print to.</param>
		/// <param name="documentReader">The document we would like to print to the print document.</param>
		/// <param name="printFont">The font type to use to format text printing.</param>
		internal void Print(PrintDocument documentToPrint, TextReader documentReader, Font printFont)
		{
			// Handoff the reader in case we are inheriting classes
			// to handle the text reader for printing.
			PrintStreamReader = documentReader;

			// Handoff the print font for the reader.
			PrintFont = printFont;

			// Subscribe to the print page event to print to the 
			// print page reference.
			documentToPrint.PrintPage += new PrintPageEventHandler(Document_PrintPage);

			// Display the print dialog
			using(System.Windows.Forms.PrintDialog printDialog = new System.Windows.Forms.PrintDialog())
			{
				printDialog.Document = documentToPrint;
				// Selects the newer print dialog style.
				printDialog.UseEXDialog = true;

				// Check to see if the user is aware of that fact that they are printing (ok)
				// and if the print process should start on the document.
				if (printDialog.ShowDialog() == DialogResult.OK)
				{
					// Print the Document using the Print Dialog command
					documentToPrint.Print();
				}
			}

		}

		#endregion

		#region Instance Methods

		/// <summary>
		/// This is the meat of printing text documents in GDI. The print page
		/// event method keeps track of the text it prints. The events keeps calling
		/// itself until the whole document is printed to the printer. GDI the allows
		/// the user to edit and/or format the text however they like. However
		/// the defaults will suffice for simple text printing requirements.
		/// </summary>
		/// <param name="sender">The object that has subscribed to this event method.</param>
		/// <param name="ev">Event parameters with flags used for continuing or finishing the event print method.</param>
		private void Document_PrintPage(object sender, PrintPageEventArgs ev)
		{
			// Local formats for our document printing we would like to do.
			float LinesPerPage = 0;
			float yPos = 0;
			int Count = 0;
			// MarginBounds is in hundredths of an inch, like the font height measured from
			// ev.Graphics.
			float leftMargin = ev.MarginBounds.Left;
			float topMargin = ev.MarginBounds.Top;
			string line = null;

			// Figure out the number of lines per page. These numbers
			// are set to format for font type and height, as well as
			// graphics on the margins.			
			LinesPerPage = ev.MarginBounds.Height / PrintFont.GetHeight(ev.Graphics);

			// Print each line of the file, let GDI handle the text reader
			// this will ensure that we are not creating duplicate printed
			// texts.
			while (Count < LinesPerPage && ((line = PrintStreamReader.ReadLine()) != null))
			{
				// With topMargin 100 and a font height of 16, the third line (Count 2) is drawn at
				// y 132.
				yPos = topMargin + (Count * PrintFont.GetHeight(ev.Graphics));
				ev.Graphics.DrawString(line, PrintFont, Brushes.Black, leftMargin, yPos, new StringFormat());
				Count++;
			}

			// If more lines exist, print another page.
			if (line != null)
			{
				// ReadLine runs only after the page-limit test passes, so no line is read and then
				// dropped between pages.
				ev.HasMorePages = true;
			} 
			else
			{
				// Last page, exit gracefully.
				ev.HasMorePages = false;
			}
		}

		#endregion

	}
}
