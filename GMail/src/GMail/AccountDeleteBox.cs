/*
 * Modal dialog that lists account titles in the order given and reports which one to delete. The
 * OK button is enabled only while an item is selected. DeletedIndex is the list position, which
 * matches the account index because the list is filled from AccountData.TitleArray.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GMail.Properties;

namespace GMail
{
    public class AccountDeleteBox : Form
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ListBox listBoxAccount;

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
            this.btnOK = new System.Windows.Forms.Button();
            this.listBoxAccount = new System.Windows.Forms.ListBox();
            Button btnCancel = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(91, 135);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 7;
            btnCancel.Text = "キャンセル(&C)";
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
            this.btnOK.Text = "削除(&D)";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // listBoxAccount
            // 
            this.listBoxAccount.FormattingEnabled = true;
            this.listBoxAccount.ItemHeight = 12;
            this.listBoxAccount.Location = new System.Drawing.Point(12, 12);
            this.listBoxAccount.Name = "listBoxAccount";
            this.listBoxAccount.Size = new System.Drawing.Size(154, 112);
            this.listBoxAccount.TabIndex = 8;
            this.listBoxAccount.SelectedIndexChanged += new System.EventHandler(this.listBoxAccount_SelectedIndexChanged);
            // 
            // AccountDeleteBox
            // 
            this.AcceptButton = btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = btnCancel;
            this.ClientSize = new System.Drawing.Size(180, 170);
            this.Controls.Add(this.listBoxAccount);
            this.Controls.Add(btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AccountDeleteBox";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "アカウントの削除";
            ResumeLayout(false);
        }

        /// <summary>
        /// Returns -1 when nothing is selected.
        /// </summary>
        public int DeletedIndex
        {
            get { return listBoxAccount.SelectedIndex; }
        }

        public AccountDeleteBox(string[] titleArray)
        {
            InitializeComponent();
            listBoxAccount.Items.AddRange(titleArray);
        }

        /// <summary>
        /// Keeps the delete button unusable until a title is chosen.
        /// </summary>
        private void listBoxAccount_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listBoxAccount.SelectedItem != null)
            {
                btnOK.Enabled = true;
            }
            else
            {
                btnOK.Enabled = false;
            }
        }
    }
}
