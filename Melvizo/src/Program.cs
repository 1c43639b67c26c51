using System;
using System.Windows.Forms;
using Melvizo.Forms;

namespace Melvizo
{
    static class Program
    {
        /// <summary>
        /// MainFormInvisible builds MainApp and shows the login panel; the program ends when that
        /// window closes.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainFormInvisible());
        }
    }
}
