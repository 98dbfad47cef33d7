/*
 * Drives Internet Explorer through COM. LoadGMail closes every shell window already showing Gmail,
 * opens a new visible Internet Explorer window, and posts the user name and password as a
 * URL-encoded form to the Google sign-in address. It then blocks the calling thread until loading
 * completes.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using SHDocVw;
using System.Threading;

namespace GMail
{
    public class IE_Operator
    {
        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();

        public IE_Operator() { }

        /// <summary>
        /// Polls every 250 ms, first until Busy clears and then until ReadyState is complete; there
        /// is no upper bound on the wait.
        /// </summary>
        public void WaitDuaringBusy(InternetExplorerClass ie)
        {
            while (ie.Busy)
            {
                Thread.Sleep(250);
            }
            while (ie.ReadyState != tagREADYSTATE.READYSTATE_COMPLETE)
            {
                Thread.Sleep(250);
            }
        }

        public void LoadGMail(string userName, string password)
        {
            ShellWindowsClass shellWnd = new ShellWindowsClass();
            foreach (IWebBrowser2 browser in shellWnd)
            {
                // Matches on the window title prefix or on the Gmail URL with either scheme.
                if (browser.LocationName.StartsWith("Gmail: ") || 
                    browser.LocationURL.StartsWith("https://mail.google.com/")|| browser.LocationURL.StartsWith("http://mail.google.com/")
                    )
                {
                    browser.Quit();
                }
            }
            Object obj = null;
            InternetExplorerClass ie = new InternetExplorerClass();
            ie.Visible = true;
            object openURL = "https://www.google.com/accounts/ServiceLoginAuth?service=mail";
            // Escaping keeps characters such as & or = inside a field: "a&b" becomes "a%26b". A
            // null value becomes an empty field.
            string POSTData = string.Format("Email={0}&Passwd={1}&PersistentCookie=yes&continue=https://mail.google.com/mail",
                Uri.EscapeDataString(userName ?? string.Empty), Uri.EscapeDataString(password ?? string.Empty));
            object Header = "Content-Type: application/x-www-form-urlencoded\r\n";
            // ASCII is enough because the escaped form contains only ASCII. Navigate2 takes the
            // POST body as a byte array.
            object PostData = Encoding.ASCII.GetBytes(POSTData);
            ie.Navigate2(ref openURL, ref obj, ref obj, ref PostData, ref Header);

            //ログイン後の処理
            this.WaitDuaringBusy(ie);
            // An extra pause after loading completes.
            Thread.Sleep(500);
        }

        /// <summary>
        /// Expects the {title, user name, password} array that the AccountData indexer returns.
        /// </summary>
        public void LoadGMail(string[] accountString)
        {
            this.LoadGMail(accountString[1], accountString[2]);
        }
    }
}
