using System.Windows.Forms;

namespace BrariVan.Application.Framework.AOM
{
	/// <summary>
	/// Shows the full error report of the <see cref="ExceptionDialog"/>.
	/// </summary>
	public class ErrorDetailsDialog : Form
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance with the report to show.
		/// </summary>
		/// <param name="report">The error report.</param>
		public ErrorDetailsDialog(string report)
		{
			reportMemo = new TextBox();
			reportMemo.Multiline = true;
			reportMemo.ReadOnly = true;
			reportMemo.ScrollBars = ScrollBars.Vertical;
			reportMemo.Dock = DockStyle.Fill;
			reportMemo.Text = report;

			okButton = new Button();
			okButton.Text = "OK";
			okButton.DialogResult = DialogResult.OK;
			okButton.Dock = DockStyle.Bottom;

			Text = TDE.MessageDialogTextPrefix + "Error details";
			ClientSize = new System.Drawing.Size(600, 400);
			AcceptButton = okButton;
			CancelButton = okButton;
			Controls.Add(reportMemo);
			Controls.Add(okButton);
		}

		#endregion

		private TextBox reportMemo;
		private Button okButton;
	}
}
