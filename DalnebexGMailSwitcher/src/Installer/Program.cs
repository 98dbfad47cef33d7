/*
 * Entry point: enables visual styles and runs the installer form on an STA thread until it closes.
 */
using System;
using System.Windows.Forms;

namespace Dalnebex.GMailSwitcher.Installer
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormMain());
        }
    }
}
