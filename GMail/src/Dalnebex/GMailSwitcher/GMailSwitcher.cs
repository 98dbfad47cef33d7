/*
 * Hosts a toolbar button through BandObjectsLib whose drop-down lists the saved accounts and
 * starts a helper program for the chosen one. The account field holds the accounts, and the first
 * account.Count drop-down entries mirror it in order, ahead of the fixed separators and commands;
 * every handler that adds, rebuilds or looks up entries relies on that layout. Adding and editing
 * go through the two dialogs and then call SaveEncryptedData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

using BandObjectsLib;

namespace Dalnebex.GMailSwitcher
{
    /// <summary>
    /// Registers the control with BandObjectsLib under this title as a horizontal Explorer toolbar
    /// band.
    /// </summary>
    [BandObject("GMail Switcher", BandObjectStyle.Horizontal | BandObjectStyle.ExplorerToolbar)]
    public class GMailSwitcher : BandObject
    {
        /// <summary>
        /// Win32 RECT layout for the uxtheme call; right and bottom are exclusive edges, so a
        /// rectangle at (2,3) of size 10x5 becomes Left 2, Top 3, Right 12, Bottom 8.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            public RECT(Rectangle rc)
            {
                this.Left = rc.Left;
                this.Top = rc.Top;
                this.Right = rc.Left + rc.Width;
                this.Bottom = rc.Top + rc.Height;
            }
        }

        [DllImport("uxtheme.dll", ExactSpelling = true)]
        private static extern uint DrawThemeParentBackground(IntPtr hwnd, IntPtr hdc, ref RECT prc);

        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GMailSwitcher));
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripDropDownGMail = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuAddAccount = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDeleteAccount = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuVersion = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.AutoSize = false;
            this.toolStrip.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownGMail});
            this.toolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStrip.Location = new System.Drawing.Point(0, 3);
            this.toolStrip.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.toolStrip.MaximumSize = new System.Drawing.Size(0, 21);
            this.toolStrip.MinimumSize = new System.Drawing.Size(34, 21);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Padding = new System.Windows.Forms.Padding(0);
            this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.toolStrip.Size = new System.Drawing.Size(34, 21);
            this.toolStrip.Stretch = true;
            this.toolStrip.TabIndex = 3;
            this.toolStrip.Text = "toolStrip1";
            // 
            // toolStripDropDownGMail
            // 
            this.toolStripDropDownGMail.BackColor = System.Drawing.Color.Transparent;
            this.toolStripDropDownGMail.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownGMail.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.menuAddAccount,
            this.menuDeleteAccount,
            this.toolStripMenuItem2,
            this.menuVersion});
            this.toolStripDropDownGMail.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownGMail.Image")));
            this.toolStripDropDownGMail.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownGMail.Name = "toolStripDropDownGMail";
            this.toolStripDropDownGMail.Size = new System.Drawing.Size(29, 20);
            this.toolStripDropDownGMail.Text = "toolStripDropDownButton1";
            this.toolStripDropDownGMail.ToolTipText = "Switching GMail Account";
            this.toolStripDropDownGMail.Click += new System.EventHandler(this.toolStripDropDownGMail_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(193, 6);
            // 
            // menuAddAccount
            // 
            this.menuAddAccount.Name = "menuAddAccount";
            this.menuAddAccount.Size = new System.Drawing.Size(196, 22);
            this.menuAddAccount.Text = "アカウントの追加(&A)";
            this.menuAddAccount.Click += new System.EventHandler(this.menuAddAccount_Click);
            // 
            // menuDeleteAccount
            // 
            this.menuDeleteAccount.Name = "menuDeleteAccount";
            this.menuDeleteAccount.Size = new System.Drawing.Size(196, 22);
            this.menuDeleteAccount.Text = "アカウントの編集，削除(&D)";
            this.menuDeleteAccount.Click += new System.EventHandler(this.menuDeleteAccount_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(193, 6);
            // 
            // menuVersion
            // 
            this.menuVersion.Name = "menuVersion";
            this.menuVersion.Size = new System.Drawing.Size(196, 22);
            this.menuVersion.Text = "バージョン情報(&V)";
            this.menuVersion.Click += new System.EventHandler(this.menuVersion_Click);
            // 
            // GMailSwitcher
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.toolStrip);
            this.MinimumSize = new System.Drawing.Size(34, 27);
            this.MinSize = new System.Drawing.Size(34, 27);
            this.Name = "GMailSwitcher";
            this.Size = new System.Drawing.Size(34, 27);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);

        }

        #region -- Public Methods --
        public GMailSwitcher()
        {   // Constructor
            InitializeComponent();

            // ツールバーボタンの初期化
            this.account = AccountData.LoadEncryptedData();
            if (account.Count != 0)
            {
                // Account i gets the menu item at index i, which pushes the fixed items from
                // InitializeComponent below all account items.
                for (int i = 0; i < account.Count; i++)
                {
                    toolStripDropDownGMail.DropDownItems.Insert(i,
                        new ToolStripMenuItem(account[AccountDataType.Title, i]));

                    //▼ハンドラの登録
                    toolStripDropDownGMail.DropDownItems[i].Click += new EventHandler(AccountButton_Click);
                }
            }
        }
        #endregion

        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem menuAddAccount;
        private ToolStripMenuItem menuDeleteAccount;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem menuVersion;

        #region -- Privatte Event Methods --
        private void menuAddAccount_Click(object sender, EventArgs e)
        {
            using (AccountInputBox dlg = new AccountInputBox())
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    account.AddData(dlg.DisplayTitle, dlg.UserName, dlg.Password, dlg.Domain);
                    // AddData has already grown the count, so Count - 1 is the new account's
                    // position, right after the previous account items and before the first
                    // separator.
                    toolStripDropDownGMail.DropDownItems.Insert(account.Count - 1, new ToolStripMenuItem(dlg.DisplayTitle));
                    //▼ハンドラの登録位置注意（追加分だけ注意）
                    toolStripDropDownGMail.DropDownItems[account.Count - 1].Click += new EventHandler(AccountButton_Click);

                    account.SaveEncryptedData();
                }
            }
        }

        private void menuDeleteAccount_Click(object sender, EventArgs e)
        {
            // The dialog edits its own copies of the fields; nothing here changes unless it
            // returns OK.
            using (AccountDeleteBox dlg = new AccountDeleteBox(account))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // 全てのメニューアイテムを削除する
                    int itemCount = account.Count;
                    // The old count is captured before account is replaced, so exactly the old
                    // account items at the top are removed and the fixed items stay.
                    for (int i = 0; i < itemCount; i++)
                    {
                        toolStripDropDownGMail.DropDownItems.RemoveAt(0);
                    }

                    // 新しいアカウント情報を格納したアカウント配列を作る
                    account = new AccountData();
                    // The account object is rebuilt from the dialog's lists in order, and each
                    // item is inserted at Count - 1 just after its AddData, keeping item i matched
                    // to account i.
                    int dlgItemCount = dlg.title.Count;
                    for (int i = 0; i < dlgItemCount; i++)
                    {
                        // アカウント配列の更新
                        account.AddData(dlg.title[i], dlg.userName[i], dlg.password[i], dlg.domain[i]);

                        // メニューへの登録
                        toolStripDropDownGMail.DropDownItems.Insert(account.Count - 1, new ToolStripMenuItem(dlg.title[i]));
                        toolStripDropDownGMail.DropDownItems[account.Count - 1].Click += new EventHandler(AccountButton_Click);
                    }

                    account.SaveEncryptedData();
                }
            }
        }

        private void menuVersion_Click(object sender, EventArgs e)
        {
            MessageBox.Show("GMailSwitcher 2.10, サンプル作者", "バージョン情報");
        }

        /// <summary>ドロップメニュー内のボタンが押された時のイベント</summary>
        /// <param name="sender">　[in] イベント生成部品　</param>
        /// <param name="e">      [in] イベント生成時のイベント引数 </param>
        private void AccountButton_Click(object sender, EventArgs e)
        {
            #region ＊＊ 押されたボタンの特定 ＊＊
            // GMail アカウントのスイッチのボタンに対応した番号の取得
            int buttonItemIndex = 0;
            // The clicked item's position among the account items is also its account index
            // because of the shared ordering.
            for (; buttonItemIndex < account.Count; buttonItemIndex++)
            {
                if (toolStripDropDownGMail.DropDownItems[buttonItemIndex] == sender)
                {
                    break;
                }
            }
            #endregion

            try
            {
                ProcessStartInfo si = new ProcessStartInfo();
                si.FileName = Consts.PROGRAM_OPEN_GMAIL;
                // Field 1 is taken as the user name and field 2 as the password; each is quoted so
                // spaces or quotes inside stay one argument.
                si.Arguments = string.Format("{0} {1}",
                                                QuoteArgument(account[buttonItemIndex][1]),
                                                QuoteArgument(account[buttonItemIndex][2]));

                // 独自ドメインの入力がある場合
                if (account[buttonItemIndex][3].Length != 0)
                {
                    // The domain becomes a third argument only when it is non-empty.
                    si.Arguments += " " + QuoteArgument(account[buttonItemIndex][3]);
                }

                // Shell execution has to be off for output redirection to be allowed.
                si.UseShellExecute = false;
                si.CreateNoWindow = true;
                si.RedirectStandardOutput = true;
                si.RedirectStandardError = true;

                Process helper = Process.Start(si);
                // The redirected output is read and dropped so that the helper never blocks on a
                // full pipe, and the process is released once it exits.
                helper.BeginOutputReadLine();
                helper.BeginErrorReadLine();
                helper.EnableRaisingEvents = true;
                helper.Exited += delegate { helper.Dispose(); };
            }
            catch (Exception se)
            {
                // Any failure to start the helper is shown in a message box rather than escaping
                // the handler.
                MessageBox.Show("エラーが発生しました．\r\n" + se.Message, "エラー");
            }
        }
        #endregion

        /// <summary>コマンドライン引数として安全に引用符で囲む</summary>
        private static string QuoteArgument(string value)
        {
            // Null becomes an empty quoted argument.
            if (value == null)
            {
                return "\"\"";
            }

            StringBuilder sb = new StringBuilder("\"");
            // Backslashes are counted and held back until the next character shows whether they
            // must be doubled.
            int backslashes = 0;
            foreach (char c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (c == '"')
                {
                    // Backslashes before a quote are doubled and one more escapes the quote, so
                    // the input a\"b becomes "a\\\"b".
                    sb.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    // Backslashes not followed by a quote are copied unchanged.
                    sb.Append('\\', backslashes);
                }
                backslashes = 0;
                sb.Append(c);
            }
            // Trailing backslashes are doubled because the closing quote follows them, so C:\dir\
            // becomes "C:\dir\\".
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        /// <summary>
        /// Converts the rectangle, borrows the device context from the Graphics object for the
        /// native call and releases it afterwards, returning the native result as an int.
        /// </summary>
        public static int DrawThemeParentBackground(IntPtr hWnd, Graphics g, Rectangle rect)
        {
            RECT rc = new RECT(rect);
            IntPtr hdc = g.GetHdc();
            int result = (int)DrawThemeParentBackground(hWnd, hdc, ref rc);
            g.ReleaseHdc(hdc);
            return result;
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);

            // Paints the parent's themed background over the area being redrawn so the transparent
            // control shows the toolbar behind it.
            DrawThemeParentBackground(this.Handle, e.Graphics, e.ClipRectangle);
        }

        private ToolStrip toolStrip;
        private ToolStripDropDownButton toolStripDropDownGMail;
        private AccountData account;

        #region -- Test Methods --
        private void toolStripDropDownGMail_Click(object sender, EventArgs e)
        {
            // Removes the current account items using the count from before the reload, then
            // rebuilds them from freshly loaded data in the same layout as the constructor.
            for (int i = account.Count; i > 0; i--)
            {
                toolStripDropDownGMail.DropDownItems.RemoveAt(0);
            }
            account = AccountData.LoadEncryptedData();
            if (account.Count != 0)
            {
                for (int i = 0; i < account.Count; i++)
                {
                    toolStripDropDownGMail.DropDownItems.Insert(i,
                        new ToolStripMenuItem(account[AccountDataType.Title, i]));
                    toolStripDropDownGMail.DropDownItems[i].Click += new EventHandler(AccountButton_Click);
                }
            }
        }
        #endregion
    }
}
