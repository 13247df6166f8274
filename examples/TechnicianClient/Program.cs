using System;
using System.Windows.Forms;
using BrariVan.Application.Framework.AOM;

namespace TechnicianClient
{
    /// <summary>
    /// The first steps of the Technician Client host: initialize TDE, load the add-ins and run them; an
    /// application error is shown in the framework's error dialog.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            try
            {
                TDE.Initialize("BrariVan! Technician Client");
                if (TDE.IsInitialized)
                {
                    TDE.LoadAddIns();
                    TDE.Run();
                }
            }
            catch (ApplicationErrorException exception)
            {
                TDE.ShowErrorDialog(exception);
            }
        }
    }
}
