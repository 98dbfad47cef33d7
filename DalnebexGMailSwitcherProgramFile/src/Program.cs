/*
 * Logs in to Google Mail through Internet Explorer, driven by SHDocVw automation. The user ID,
 * password and optional Google domain come from the command line and are built into a form-encoded
 * POST to the Google sign-in page. It first looks through the open shell windows for one already
 * showing Mail and reuses the first match; otherwise it starts a new IE instance. Any exception is
 * reported as "Error" on the console.
 */
using System;

namespace Dalnebex.GMailSwitcher_ProgramFiles
{
    class Program
    {
        /// <summary>
        /// コマンドラインからIEを操作し、Googleのログイン画面に引数のid,passwordを送信して
        /// ログインする。
        /// </summary>
        /// <param name="args">0:ユーザーID 1:パスワード 2:Googleドメイン</param>
        [STAThread]
        static void Main(string[] args)
        {
            // 引数が2つに満たない場合
            if (args.Length < 2)
            {
                // エラーメッセージを出力して、終了
                System.Console.WriteLine("Error");
                // With fewer than two arguments no window is searched or opened.
                return;
            }

            // 例外が発生した場合Catchでの処理
            try
            {
                // プロパティ設定
                string PROP_ID = args[0];
                string PROP_PASS = args[1];
                // An empty domain selects a plain account; a third argument selects the
                // hosted-domain URLs and POST body below.
                string GOOGLE_DOMAIN = (3 <= args.Length) ? args[2] : string.Empty;
                string START_URL4HTTP = @"http://mail.google.com/";
                string START_URL4HTTPS = @"https://mail.google.com/";
                if (GOOGLE_DOMAIN.Length > 0)
                {
                    START_URL4HTTP += "a/" + GOOGLE_DOMAIN + @"/";
                    START_URL4HTTPS += "a/" + GOOGLE_DOMAIN + @"/";
                }

                // ログインページを開く
                object URL;
                string POST_DATA;
                // Escaping keeps characters such as & or = in the ID or password from splitting
                // the form fields.
                string ENCODED_ID = Uri.EscapeDataString(PROP_ID);
                string ENCODED_PASS = Uri.EscapeDataString(PROP_PASS);
                if (GOOGLE_DOMAIN.Length > 0)
                {
                    // URL is an object because Navigate2 takes its arguments as ref object.
                    URL = @"https://www.google.com/a/" + GOOGLE_DOMAIN + @"/LoginAction2?service=mail";
                    POST_DATA = string.Format("Email={0}&Passwd={1}&PersistentCookie=yes&continue=https://mail.google.com/hosted/{2}/", ENCODED_ID, ENCODED_PASS, GOOGLE_DOMAIN);
                }
                else
                {
                    URL = @"https://www.google.com/accounts/ServiceLoginAuth?service=mail";
                    POST_DATA = string.Format("Email={0}&Passwd={1}&PersistentCookie=yes&continue=https://mail.google.com/mail", ENCODED_ID, ENCODED_PASS);
                }

                //開いているIEのウィンドウ取得
                SHDocVw.ShellWindows shellWindows = new SHDocVw.ShellWindows();
                SHDocVw.InternetExplorer browser = null;

                // The loop stops at the first matching window, so later matches are ignored.
                foreach (SHDocVw.InternetExplorer ie in shellWindows)
                {
                    if (ie.LocationURL.StartsWith(START_URL4HTTP) || ie.LocationURL.StartsWith(START_URL4HTTPS))
                    {
                        browser = ie;
                        break;
                    }
                    // The title check applies only without a domain; hosted windows are matched by
                    // URL alone.
                    if ((string.Empty == GOOGLE_DOMAIN) && ie.LocationName.StartsWith("Gmail: "))
                    {
                        browser = ie;
                        break;
                    }
                }

                // Gmailを開いているIEのウィンドウがなかったら新規ウィンドウを作成
                bool isNewWindow = (null == browser);
                if (null == browser)
                {
                    browser = new SHDocVw.InternetExplorer();
                }

                // 初期化
                object flags = null;
                object targetFrameName = null;
                // The header line ends in CRLF, as the header format requires.
                object POST_HEADER = "Content-Type: application/x-www-form-urlencoded\r\n";
                // The escaped ID and password contain only ASCII characters.
                object postBytes = System.Text.Encoding.ASCII.GetBytes(POST_DATA);

                // Googleのログインページを開く
                browser.Navigate2(ref URL, ref flags, ref targetFrameName, ref postBytes, ref POST_HEADER);

                // 読み込みが完了している場合
                // Only a window opened here is quit: a reused window still reports its earlier
                // page as complete until the asynchronous navigation begins.
                if (isNewWindow && SHDocVw.tagREADYSTATE.READYSTATE_COMPLETE == browser.ReadyState)
                {
                    // IEを終了する
                    browser.Quit();
                    return;
                }

                // A new InternetExplorer instance starts hidden, so it is shown here.
                browser.Visible = true;
            }
            catch
            {
                // エラーメッセージを出力
                System.Console.WriteLine("Error");
            }
        }
    }
}
