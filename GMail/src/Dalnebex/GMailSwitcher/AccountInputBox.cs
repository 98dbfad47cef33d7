/*
 * Collects the title, user name, password and optional domain for one new account. Each edit of
 * the title, name or password box re-runs the enable check, so OK can be pressed only once all
 * three are non-empty. After the dialog returns OK, the caller reads the four values through
 * read-only properties.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Dalnebex.GMailSwitcher
{
    /// <summary>
    /// 入力ボックス
    /// </summary>
    public class AccountInputBox : Form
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
            this.txtName = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.txtTitle = new System.Windows.Forms.TextBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.txtDomain = new System.Windows.Forms.TextBox();
            System.Windows.Forms.Label labelName = new System.Windows.Forms.Label();
            System.Windows.Forms.Label labelPassword = new System.Windows.Forms.Label();
            System.Windows.Forms.Button btnCancel = new System.Windows.Forms.Button();
            System.Windows.Forms.Label labelDisplayName = new System.Windows.Forms.Label();
            System.Windows.Forms.Label labelDomainExp2 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label labelDomain = new System.Windows.Forms.Label();
            System.Windows.Forms.Label labelDomainExp1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelName
            // 
            labelName.AutoSize = true;
            labelName.Location = new System.Drawing.Point(10, 50);
            labelName.Name = "labelName";
            labelName.Size = new System.Drawing.Size(77, 12);
            labelName.TabIndex = 2;
            labelName.Text = "アカウント名(&A)";
            // 
            // labelPassword
            // 
            labelPassword.AutoSize = true;
            labelPassword.Location = new System.Drawing.Point(10, 91);
            labelPassword.Name = "labelPassword";
            labelPassword.Size = new System.Drawing.Size(67, 12);
            labelPassword.TabIndex = 4;
            labelPassword.Text = "パスワード(&P)";
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(91, 204);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 11;
            btnCancel.Text = "&Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // labelDisplayName
            // 
            labelDisplayName.AutoSize = true;
            labelDisplayName.Location = new System.Drawing.Point(10, 9);
            labelDisplayName.Name = "labelDisplayName";
            labelDisplayName.Size = new System.Drawing.Size(56, 12);
            labelDisplayName.TabIndex = 0;
            labelDisplayName.Text = "表示名(&T)";
            // 
            // labelDomainExp2
            // 
            labelDomainExp2.AutoSize = true;
            labelDomainExp2.Location = new System.Drawing.Point(10, 164);
            labelDomainExp2.Name = "labelDomainExp2";
            labelDomainExp2.Size = new System.Drawing.Size(168, 12);
            labelDomainExp2.TabIndex = 8;
            labelDomainExp2.Text = "（入力すると，独自ドメイン GMail）";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(12, 65);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(154, 19);
            this.txtName.TabIndex = 3;
            this.txtName.TextChanged += new System.EventHandler(this.OnTextChanged);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Enabled = false;
            this.btnOK.Location = new System.Drawing.Point(12, 204);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 10;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // txtTitle
            // 
            this.txtTitle.Location = new System.Drawing.Point(12, 24);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Size = new System.Drawing.Size(154, 19);
            this.txtTitle.TabIndex = 1;
            this.txtTitle.TextChanged += new System.EventHandler(this.OnTextChanged);
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(12, 106);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(154, 19);
            this.txtPassword.TabIndex = 5;
            this.txtPassword.TextChanged += new System.EventHandler(this.OnTextChanged);
            // 
            // txtDomain
            // 
            this.txtDomain.Location = new System.Drawing.Point(12, 179);
            this.txtDomain.Name = "txtDomain";
            this.txtDomain.Size = new System.Drawing.Size(154, 19);
            this.txtDomain.TabIndex = 9;
            // 
            // labelDomain
            // 
            labelDomain.AutoSize = true;
            labelDomain.Location = new System.Drawing.Point(10, 132);
            labelDomain.Name = "labelDomain";
            labelDomain.Size = new System.Drawing.Size(68, 12);
            labelDomain.TabIndex = 6;
            labelDomain.Text = "ドメイン名(&D)";
            // 
            // labelDomainExp1
            // 
            labelDomainExp1.AutoSize = true;
            labelDomainExp1.Location = new System.Drawing.Point(10, 148);
            labelDomainExp1.Name = "labelDomainExp1";
            labelDomainExp1.Size = new System.Drawing.Size(152, 12);
            labelDomainExp1.TabIndex = 7;
            labelDomainExp1.Text = "（空欄にすると，通常の GMail）";
            // 
            // AccountInputBox
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = btnCancel;
            this.ClientSize = new System.Drawing.Size(180, 239);
            this.Controls.Add(labelDomainExp1);
            this.Controls.Add(labelDomain);
            this.Controls.Add(this.txtDomain);
            this.Controls.Add(labelDomainExp2);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.txtTitle);
            this.Controls.Add(labelDisplayName);
            this.Controls.Add(btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(labelPassword);
            this.Controls.Add(this.txtName);
            this.Controls.Add(labelName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AccountInputBox";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "アカウントの追加";
            this.TextChanged += new System.EventHandler(this.OnTextChanged);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #region -- Public Properties --
        /// <summary>GMail アカウント表示名</summary>
        public string DisplayTitle
        {
            get { return this.txtTitle.Text; }
        }

        /// <summary>
        /// Returns the text exactly as typed, without trimming.
        /// </summary>
        public string UserName
        {
            get { return this.txtName.Text; }
        }

        public string Password
        {
            get { return this.txtPassword.Text; }
        }

        public string Domain
        {
            get { return this.txtDomain.Text; }
        }
        #endregion

        #region -- Public Methods --
        public AccountInputBox()
        {   // Constructor
            InitializeComponent();
        }
        #endregion

        #region -- Privatte Event Methods --
        private void OnTextChanged(object sender, EventArgs e)
        {
            // The domain box is not wired to this handler and is not checked, so an empty domain
            // is accepted.
            btnOK.Enabled = !(txtName.Text == String.Empty) && 
                            !(txtPassword.Text == String.Empty) &&
                            !(txtTitle.Text == String.Empty);
        }
        #endregion

        private TextBox txtName;
        private Button btnOK;
        private TextBox txtTitle;
        private TextBox txtPassword;
        private TextBox txtDomain;
    }
}
