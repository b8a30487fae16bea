using System;
using System.Windows.Forms;

namespace RalneLio.Tools.OutlookComponent
{
    /// <summary>
    /// Class name : Program.
    /// purpose : starts the program with its main window.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            log4net.Config.XmlConfigurator.Configure();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new OutlookStyleUIView());
        }
    }
}
