/*
 * Explorer toolbar band with one drop-down button. Its menu starts with one item per stored
 * account, followed by a separator, Add, Delete, a separator and Version. The constructor loads
 * the accounts and inserts their items at menu positions 0..Count-1, so menu index i always
 * matches account index i; adding and deleting keep that alignment and rewrite the whole setting
 * file after each change. Clicking an account item finds its position and passes that account's
 * credentials to IE_Operator. OnPaintBackground has the theme draw the parent background behind
 * the band.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using BandObjectsLib;
using GMail.Properties;
using SHDocVw;

namespace GMail
{ 
    [BandObject("GMail Switcher", BandObjectStyle.ExplorerToolbar | BandObjectStyle.Horizontal)]
    public class GMailSwitcher : BandObject
    {       
        /// <summary>
        /// Must run after InitializeComponent so the drop-down exists. On first run there is no
        /// file, so only the fixed menu items appear.
        /// </summary>
        public GMailSwitcher()
        {
            InitializeComponent();
            account = AccountData.LoadEncryptedData(SettingFilePath);
            if (account.Count != 0)
            {
                for (int i = 0; i < account.Count; i++)
                {
                    toolStripDropDownGMail.DropDownItems.Insert(i, new ToolStripMenuItem(account[AccountDataType.Title, i]));
                    toolStripDropDownGMail.DropDownItems[i].Click += new EventHandler(AccountButton_Click);
                }
            }
        }

        private void menuAddAccount_Click(object sender, EventArgs e)
        {
            using (AccountInputBox inputBox = new AccountInputBox())
            {
                if (inputBox.ShowDialog() == DialogResult.OK)
                {
                    account.AddData(inputBox.DisplayTitle, inputBox.UserName, inputBox.Password);
                    // After AddData, Count - 1 is the new account's index; inserting there places
                    // the item after the existing accounts and before the first separator.
                    toolStripDropDownGMail.DropDownItems.Insert(account.Count - 1, new ToolStripMenuItem(inputBox.DisplayTitle));
                    toolStripDropDownGMail.DropDownItems[account.Count - 1].Click += new EventHandler(AccountButton_Click);
                    // The folder must exist before saving, because FileStream does not create
                    // missing directories.
                    CreateSettingDirectory();
                    account.SaveEncryptedData(SettingFilePath);
                }
            }
        }

        private void menuDeleteAccount_Click(object sender, EventArgs e)
        {     
            using (AccountDeleteBox deleteBox = new AccountDeleteBox(account.TitleArray))
            {
                if (deleteBox.ShowDialog() == DialogResult.OK)
                {
                    // Removes the account and the menu item at the same index to keep the two
                    // aligned. The -= works with a new delegate because delegates compare equal
                    // when target and method match.
                    account.DeleteData(deleteBox.DeletedIndex);
                    toolStripDropDownGMail.DropDownItems[deleteBox.DeletedIndex].Click -= new EventHandler(AccountButton_Click);
                    toolStripDropDownGMail.DropDownItems.RemoveAt(deleteBox.DeletedIndex);
                    CreateSettingDirectory();
                    account.SaveEncryptedData(SettingFilePath);
                }
            }
        }

        private void menuVersion_Click(object sender, EventArgs e)
        {
            MessageBox.Show("GMailSwitcher 1.00, quanedor", "バージョン情報");
        }

        /// <summary>
        /// Creates the two folder levels under the application data folder that SettingFilePath
        /// points into.
        /// </summary>
        private void CreateSettingDirectory()
        {
            string settingOrganizationDir = string.Format("{0}\\{1}", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).TrimEnd(new char[] { '\\' }), SETTING_COMPANY_NAME);
            if (!Directory.Exists(settingOrganizationDir))
            {
                Directory.CreateDirectory(settingOrganizationDir);
            }
            settingOrganizationDir = settingOrganizationDir + "\\" + SETTING_SOFTWARE_NAME;
            if (!Directory.Exists(settingOrganizationDir))
            {
                Directory.CreateDirectory(settingOrganizationDir);
            }
        }

        /// <summary>
        /// Finds the sender's index by reference among the first Count menu items. If it is not
        /// found, i ends at Count, account[i] throws, and the catch shows the generic error.
        /// </summary>
        private void AccountButton_Click(object sender, EventArgs e)
        {
            int i = 0;
            for (; i < account.Count; i++)
            {
                if (toolStripDropDownGMail.DropDownItems[i] == sender)
                {
                    break;
                }
            }
            try
            {
                // Blocks until the Gmail page has finished loading.
                new IE_Operator().LoadGMail(account[i]);
            }
            catch 
            {
                MessageBox.Show("エラーが発生しました．", "エラー");
            }
        }

        [DllImport("uxtheme.dll", ExactSpelling = true)]
        private static extern uint DrawThemeParentBackground(IntPtr hwnd, IntPtr hdc, ref RECT prc);

        /// <summary>
        /// Win32 rectangle with edges instead of a size: Rectangle(10, 5, 30, 20) becomes Left 10,
        /// Top 5, Right 40, Bottom 25.
        /// </summary>
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            public RECT(System.Drawing.Rectangle rc)
            {
                this.Left = rc.Left;
                this.Top = rc.Top;
                this.Right = rc.Left + rc.Width;
                this.Bottom = rc.Top + rc.Height;
            }
        };

        /// <summary>
        /// The device context taken from g must be released before g is used again. The HRESULT is
        /// cast unchecked, so failure codes come back as negative ints.
        /// </summary>
        public static int DrawThemeParentBackground(IntPtr hWnd, Graphics g,
            Rectangle rect)
        {
            RECT rc = new RECT(rect);
            IntPtr hdc = g.GetHdc();
            int ret = unchecked((int)DrawThemeParentBackground(hWnd, hdc, ref rc));
            g.ReleaseHdc(hdc);

            return ret;
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            // Draws the host's background over the clip area; together with the transparent
            // BackColor this lets the band blend into the toolbar.
            DrawThemeParentBackground(Handle, e.Graphics, e.ClipRectangle);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only the fixed menu items are added here; account items are inserted by index in front
        /// of toolStripMenuItem1.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GMailSwitcher));
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripDropDownGMail = new System.Windows.Forms.ToolStripDropDownButton();
            this.menuAddAccount = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDeleteAccount = new System.Windows.Forms.ToolStripMenuItem();
            this.menuVersion = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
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
                this.toolStripDropDownGMail
            });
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
                this.menuVersion
            });
            this.toolStripDropDownGMail.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownGMail.Image")));
            this.toolStripDropDownGMail.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownGMail.Name = "toolStripDropDownGMail";
            this.toolStripDropDownGMail.Size = new System.Drawing.Size(29, 20);
            this.toolStripDropDownGMail.Text = "toolStripDropDownButton1";
            this.toolStripDropDownGMail.ToolTipText = "Switching GMail Account";

            // 
            // toolStripMenuItem1 
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(161, 6);

            // 
            // menuAddAccount 
            // 
            this.menuAddAccount.Name = "menuAddAccount";
            this.menuAddAccount.Size = new System.Drawing.Size(164, 22);
            this.menuAddAccount.Text = "アカウントの追加(&A)";
            this.menuAddAccount.Click += new System.EventHandler(this.menuAddAccount_Click);

            // 
            // menuDeleteAccount 
            // 
            this.menuDeleteAccount.Name = "menuDeleteAccount";
            this.menuDeleteAccount.Size = new System.Drawing.Size(164, 22);
            this.menuDeleteAccount.Text = "アカウントの削除(&D)";
            this.menuDeleteAccount.Click += new System.EventHandler(this.menuDeleteAccount_Click);

            //
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(161, 6);

            // 
            // menuVersion 
            // 
            this.menuVersion.Name = "menuVersion";
            this.menuVersion.Size = new System.Drawing.Size(164, 22);
            this.menuVersion.Text = "バージョン情報(&V)";
            this.menuVersion.Click += new System.EventHandler(this.menuVersion_Click);

            // 
            // GMailSwitcher
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.toolStrip);
            this.MinimumSize = new System.Drawing.Size(34, 27);
            this.BackColor = System.Drawing.Color.Transparent;
            this.MinSize = new System.Drawing.Size(34, 27);
            this.Name = SETTING_SOFTWARE_NAME;
            this.Size = new System.Drawing.Size(34, 27);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
        }




        private const string SETTING_FILE_NAME = "setting.config";
        private const string SETTING_SOFTWARE_NAME = "GMailSwitcher";
        private const string SETTING_COMPANY_NAME = "Dalnebex";

        /// <summary>
        /// Shared by every handler; its account order must match the first Count items of the
        /// drop-down.
        /// </summary>
        private AccountData account;
        /// <summary>
        /// The trailing backslash is trimmed so the format does not produce a doubled separator;
        /// the path matches the folders CreateSettingDirectory makes.
        /// </summary>
        private readonly string SettingFilePath = string.Format("{0}\\{1}\\{2}\\{3}",
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).TrimEnd(new char[] { '\\' }),
                SETTING_COMPANY_NAME, SETTING_SOFTWARE_NAME, SETTING_FILE_NAME);

        private System.ComponentModel.IContainer components;
        private ToolStrip toolStrip;
        private ToolStripDropDownButton toolStripDropDownGMail;

        /// <summary>
        /// Separator that marks the end of the account items.
        /// </summary>
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem menuAddAccount;
        private ToolStripMenuItem menuDeleteAccount;
        private ToolStripSeparator toolStripMenuItem2;

        private ToolStripMenuItem menuVersion;
    }
}
