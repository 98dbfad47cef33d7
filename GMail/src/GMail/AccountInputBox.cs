/*
 * Modal dialog that collects a display title, an account name and a password. Each of the three
 * text boxes (and the form's own TextChanged event) calls OnTextChanged, which enables OK only
 * when all three are non-empty. The getters return the raw text box contents and are meant to be
 * read after ShowDialog returns OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GMail.Properties;


namespace GMail
{
    public class AccountInputBox : Form
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TextBox txtTitle;
        private System.Windows.Forms.TextBox txtPassword;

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
            Label labelDisplayName = new Label();         
            this.txtName = new TextBox();
            Label labelName = new Label();
            this.btnOK = new Button(); 
            this.txtTitle = new TextBox();          
            this.txtPassword = new TextBox();
            Label labelPassword = new Label();
            Button btnCancel = new Button();
            SuspendLayout();
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(12, 65);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(154, 19);
            this.txtName.TabIndex = 3;
            this.txtName.TextChanged += new System.EventHandler(this.OnTextChanged);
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
            btnCancel.Location = new System.Drawing.Point(91, 135);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 7;
            btnCancel.Text = "&Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Enabled = false;
            this.btnOK.Location = new System.Drawing.Point(12, 135);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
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
            // txtTitle
            // 
            this.txtTitle.Location = new System.Drawing.Point(12, 24);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Size = new System.Drawing.Size(154, 19);
            this.txtTitle.TabIndex = 1;
            this.txtTitle.TextChanged += new System.EventHandler(this.OnTextChanged);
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
            // txtPassword
            //
            this.txtPassword.Location = new System.Drawing.Point(12, 106);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(154, 19);
            this.txtPassword.TabIndex = 5;
            this.txtPassword.TextChanged += new System.EventHandler(this.OnTextChanged);
            // 
            // AccountInputBox
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = btnCancel;
            this.ClientSize = new System.Drawing.Size(180, 170);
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
            ResumeLayout(false);
            PerformLayout();
        }

        public string DisplayTitle
        {
            get { return txtTitle.Text; }
        }

        public string UserName
        {
            get { return txtName.Text; }
        }

        public string Password
        {
            get { return txtPassword.Text; }
        }

        public AccountInputBox()
        {
            InitializeComponent();
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            // Whitespace-only text counts as filled in; no trimming or other validation is done
            // here.
            btnOK.Enabled = (txtName.Text != String.Empty && txtPassword.Text != String.Empty && txtTitle.Text != string.Empty);
        }
    }
}
