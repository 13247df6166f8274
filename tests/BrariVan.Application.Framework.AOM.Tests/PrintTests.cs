/*
 * Prints generated lines into a PreviewPrintController, so pages are rendered only as preview
 * images. The print dialog is confirmed by clicking its OK button through ModalDialog. The number
 * of preview pages is then compared with the lines per page measured inside the PrintPage event. A
 * StringReader subclass records every line read, so the tests can also check that all the text was
 * consumed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BrariVan.Application.Framework.AOM.Tests
{
    /// <summary>
    /// Printing a text document page by page, on the machine's default (cups-pdf) printer.
    /// </summary>
    public class PrintTests
    {
        /// <summary>
        /// Keeps each non-null line returned by ReadLine. The final null at end of text is not
        /// recorded, so Lines.Count equals the number of lines actually consumed.
        /// </summary>
        private sealed class RecordingReader : StringReader
        {
            public RecordingReader(string text) : base(text) { }

            public readonly List<string> Lines = new List<string>();

            public override string ReadLine()
            {
                string line = base.ReadLine();
                if (line != null)
                {
                    Lines.Add(line);
                }
                return line;
            }
        }

        private static int Print(int lineCount, Font font, out int linesPerPage, out RecordingReader reader)
        {
            PrintDocument document = new PrintDocument();
            PreviewPrintController preview = new PreviewPrintController();
            document.PrintController = preview;
            int perPage = 0;
            // Lines per page is the margin height divided by the font's line height, rounded up,
            // and a null font is measured as Arial 10 point. For example, a margin height of 900
            // and a line height of 16 give 56.25, rounded up to 57. The value is recomputed on
            // each page and the last one is kept.
            document.PrintPage += (s, e) => perPage = (int)Math.Ceiling(e.MarginBounds.Height / (font ?? new Font("Arial", 10)).GetHeight(e.Graphics));
            RecordingReader text = new RecordingReader(string.Join("\n", Enumerable.Range(1, lineCount).Select(i => "line " + i)));

            // The print call runs inside ModalDialog.Handle. Its matcher picks forms whose type
            // name starts with the CommonDialog prefix, and its handler clicks the button labelled
            // OK found by AllButtons.
            ModalDialog.Handle(f => f.GetType().FullName.StartsWith("System.Windows.Forms.CommonDialog"), f => AllButtons(f).First(b => b.Text == "OK").PerformClick(), () =>
            {
                if (font == null)
                {
                    TDE.Print(document, text);
                }
                else
                {
                    TDE.Print(document, text, font);
                }
            });

            linesPerPage = perPage;
            reader = text;
            // Each printed page leaves one entry in the preview page info, so the array length is
            // the page count.
            return preview.GetPreviewPageInfo().Length;
        }

        private static IEnumerable<Button> AllButtons(Control control)
        {
            // Collects the buttons of a control and, recursively, of all its child controls, so a
            // button inside nested containers is still found.
            return control.Controls.OfType<Button>().Concat(control.Controls.Cast<Control>().SelectMany(AllButtons));
        }

        [Fact]
        public void Print_PaginatesTheTextAfterThePrintDialogIsConfirmed()
        {
            int linesPerPage;
            RecordingReader reader;

            int pages = Print(150, null, out linesPerPage, out reader);

            Assert.True(linesPerPage > 10);
            // Integer form of the ceiling of 150 divided by lines per page. For example, with 57
            // lines per page, (150 + 56) / 57 = 3 pages.
            Assert.Equal((150 + linesPerPage - 1) / linesPerPage, pages);
            Assert.Equal("line 150", reader.Lines.Last());
            Assert.Equal(150, reader.Lines.Count);
        }

        [Fact]
        public void Print_WithAFontUsesItsHeightForTheLinesPerPage()
        {
            int defaultLines, bigLines;
            RecordingReader reader;
            Print(41, null, out defaultLines, out reader);

            int pages = Print(41, new Font("Arial", 30), out bigLines, out reader);

            // A 30-point font has a taller line, so fewer lines fit on a page than with the
            // default font.
            Assert.True(bigLines < defaultLines);
            Assert.Equal((41 + bigLines - 1) / bigLines, pages);
            Assert.Equal("line 41", reader.Lines.Last());
        }
    }
}
