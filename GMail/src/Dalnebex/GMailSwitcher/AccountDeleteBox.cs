/*
 * Shows the stored accounts in a list and lets the user edit or remove them in working copies
 * before confirming. The constructor copies each account's four fields into four parallel public
 * lists whose positions match the list box rows. Selecting a row fills the text boxes from those
 * lists, Update writes the boxes back at that position, and Delete removes that position from the
 * four lists and the list box together. The caller reads the lists after OK, and the account
 * object passed in is not modified here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Dalnebex.GMailSwitcher
{
    public class AccountDeleteBox : Form
    {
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
            this.textTitle = new System.Windows.Forms.TextBox();
            this.btnDelete = new System.Windows.Forms.Button();
            this.listBoxAccount = new System.Windows.Forms.ListBox();
            this.textUserName = new System.Windows.Forms.TextBox();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.textPassword = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.textDomain = new System.Windows.Forms.TextBox();
            System.Windows.Forms.Button btnCancel = new System.Windows.Forms.Button();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            System.Windows.Forms.GroupBox groupBox1 = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
            groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(290, 224);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(85, 23);
            btnCancel.TabIndex = 2;
            btnCancel.Text = "キャンセル(&C)";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(188, 55);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(72, 12);
            label1.TabIndex = 3;
            label1.Text = "ユーザー名(&Y)";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(188, 92);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(67, 12);
            label2.TabIndex = 5;
            label2.Text = "パスワード(&P)";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(this.textDomain);
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(this.textTitle);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(this.btnDelete);
            groupBox1.Controls.Add(this.listBoxAccount);
            groupBox1.Controls.Add(this.textUserName);
            groupBox1.Controls.Add(this.btnUpdate);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(this.textPassword);
            groupBox1.Controls.Add(label2);
            groupBox1.Location = new System.Drawing.Point(12, 12);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(370, 196);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            // 
            // textTitle
            // 
            this.textTitle.Location = new System.Drawing.Point(188, 32);
            this.textTitle.Name = "textTitle";
            this.textTitle.Size = new System.Drawing.Size(175, 19);
            this.textTitle.TabIndex = 2;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(187, 18);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(55, 12);
            label3.TabIndex = 1;
            label3.Text = "タイトル(&T)";
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(187, 167);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(85, 23);
            this.btnDelete.TabIndex = 9;
            this.btnDelete.Text = "削除(&D)";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // listBoxAccount
            // 
            this.listBoxAccount.FormattingEnabled = true;
            this.listBoxAccount.ItemHeight = 12;
            this.listBoxAccount.Location = new System.Drawing.Point(6, 18);
            this.listBoxAccount.Name = "listBoxAccount";
            this.listBoxAccount.Size = new System.Drawing.Size(175, 172);
            this.listBoxAccount.TabIndex = 0;
            this.listBoxAccount.SelectedIndexChanged += new System.EventHandler(this.listBoxAccount_SelectedIndexChanged);
            // 
            // textUserName
            // 
            this.textUserName.Location = new System.Drawing.Point(188, 69);
            this.textUserName.Name = "textUserName";
            this.textUserName.PasswordChar = '*';
            this.textUserName.Size = new System.Drawing.Size(175, 19);
            this.textUserName.TabIndex = 4;
            // 
            // btnUpdate
            // 
            this.btnUpdate.Location = new System.Drawing.Point(278, 167);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(85, 23);
            this.btnUpdate.TabIndex = 10;
            this.btnUpdate.Text = "変更(&S)";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // textPassword
            // 
            this.textPassword.Location = new System.Drawing.Point(188, 106);
            this.textPassword.Name = "textPassword";
            this.textPassword.PasswordChar = '*';
            this.textPassword.Size = new System.Drawing.Size(175, 19);
            this.textPassword.TabIndex = 6;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Enabled = false;
            this.btnOK.Location = new System.Drawing.Point(199, 224);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(85, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "決定(&O)";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // textDomain
            // 
            this.textDomain.Location = new System.Drawing.Point(188, 143);
            this.textDomain.Name = "textDomain";
            this.textDomain.Size = new System.Drawing.Size(175, 19);
            this.textDomain.TabIndex = 8;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(187, 129);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(143, 12);
            label4.TabIndex = 7;
            label4.Text = "ドメイン名(&M)（空欄でもよい）";
            // 
            // AccountDeleteBox
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = btnCancel;
            this.ClientSize = new System.Drawing.Size(394, 259);
            this.Controls.Add(groupBox1);
            this.Controls.Add(btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AccountDeleteBox";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "アカウントの編集・削除";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #region -- Public Properties --
        /// <summary>
        /// Returns the list box selection, which is -1 when no row is selected.
        /// </summary>
        public int DeletedIndex
        {
            get
            {
                return this.listBoxAccount.SelectedIndex;
            }
        }
        #endregion

        #region -- Public Methods --
        public AccountDeleteBox(AccountData account)
        {   // Constructor
            InitializeComponent();

            // OK is enabled here, overriding the designer setting, so the dialog can be confirmed
            // without any change; Update and Delete wait for a selection.
            btnOK.Enabled = true;
            btnUpdate.Enabled = false;
            btnDelete.Enabled = false;

            // The rows come from TitleArray while the lists below come from the indexer, so both
            // must give accounts in the same order for row i to match list index i.
            this.listBoxAccount.Items.AddRange(account.TitleArray);
            title = new List<string>();
            userName = new List<string>();
            password = new List<string>();
            domain = new List<string>();

            int count = account.Count;
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    // Positions 0 to 3 of each account row are read as title, user name, password
                    // and domain.
                    title.Add(account[i][0]);
                    userName.Add(account[i][1]);
                    password.Add(account[i][2]);
                    domain.Add(account[i][3]);
                }
            }
        }
        #endregion

        private Button btnOK;
        private ListBox listBoxAccount;
        private TextBox textUserName;
        private TextBox textPassword;
        private Button btnDelete;
        private Button btnUpdate;
        private TextBox textTitle;
        private TextBox textDomain;

        #region -- Public Variables --
        public List<string> title;
        public List<string> userName;
        public List<string> password;
        public List<string> domain; 
        #endregion

        #region -- Privatte Event Methods --
        private void listBoxAccount_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no selection, Update and Delete are disabled, which keeps their handlers from
            // indexing with -1.
            if (listBoxAccount.SelectedItem != null)
            {
                int i = listBoxAccount.SelectedIndex;

                textTitle.Text = this.title[i];
                textUserName.Text = this.userName[i];
                textPassword.Text = this.password[i];
                textDomain.Text = this.domain[i];
                btnDelete.Enabled = true;
                btnUpdate.Enabled = true;
            }
            else
            {
                btnDelete.Enabled = false;
                btnUpdate.Enabled = false;
            }
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            int i = listBoxAccount.SelectedIndex;

            this.title[i] = textTitle.Text;
            this.userName[i] = textUserName.Text;
            this.password[i] = textPassword.Text;
            this.domain[i] = textDomain.Text;

            // Replacing the item keeps the displayed title in step with the edited title list.
            listBoxAccount.Items[i] = textTitle.Text;
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // The boxes are cleared first because they still show the row being removed.
            textTitle.Text = textUserName.Text = textPassword.Text = textDomain.Text = String.Empty;

            int i = listBoxAccount.SelectedIndex;

            // All four lists and the list box are trimmed at the same index so the parallel
            // positions stay aligned.
            title.RemoveAt(i);
            userName.RemoveAt(i);
            password.RemoveAt(i);
            domain.RemoveAt(i);
            
            listBoxAccount.Items.RemoveAt(i);
        }
        #endregion
    }
}
