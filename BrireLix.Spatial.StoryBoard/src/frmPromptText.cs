/*
 * Shows a modal dialog that asks the user for one line of text. GetText fills in the title, prompt
 * and starting text, places the form, shows it over the parent and returns the text only when the
 * dialog ends with OK, and otherwise returns null. The OK handler applies the empty-input rule
 * held in _allowEmpty, while Close or Esc cancels.
 */
using System;
using BrireLix.IsolatedObject;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.Drawing;

using BrireLix.Build;
using System.Windows.Forms;

using System.Linq;

namespace BrireLix.Spatial.StoryBoard
{
    /// <summary>
    /// This form can be used in place of the MessageBox.InputBox.
    /// </summary>
    public class frmPromptText : Form
    {
        /// <summary>
        /// GetText sets this before showing the form, so a form created directly keeps the default
        /// and rejects blank input.
        /// </summary>
        private bool _allowEmpty = false;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox txtText;
        private System.Windows.Forms.Label lblPrompt;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraEditors.SimpleButton btnClose;

        public frmPromptText()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Get a string of text from the user.
        /// </summary>
        /// <returns>A null string for canceled input.</returns>
        public static string GetText(System.Drawing.Point location, Control parent, string title, string prompt, string value, bool allowEmpty)
        {
            string result = null;
            // The form is disposed only after ShowDialog returns and its text box has been
            // read.
            frmPromptText form = new frmPromptText();
            // A location of (0,0) counts as empty, so a request for the screen's top-left corner
            // centres the dialog on the parent instead.
            if(location.IsEmpty)
                form.StartPosition = FormStartPosition.CenterParent;
            else
            {
                form.StartPosition = FormStartPosition.Manual;
                form.Location = location;
            }
            form.Text = title;
            form.lblPrompt.Text = prompt;
            form.txtText.Text = value;
            form._allowEmpty = allowEmpty;

            // Closing through the title bar also gives Cancel, so result stays null.
            if (form.ShowDialog(parent) == System.Windows.Forms.DialogResult.OK)
                result = form.txtText.Text;
            form.Dispose();
            return result;
        }
        
        private void btnClose_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }
        /// <summary>
        /// When empty input is not allowed, an empty or whitespace-only entry keeps the dialog open
        /// and moves focus back to the text box.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Whitespace-only text counts as empty here, but when blanks are allowed the text is
            // returned as typed, without trimming.
            if (_allowEmpty == false && string.IsNullOrWhiteSpace(txtText.Text))
            {
                txtText.Focus();
                System.Windows.Forms.MessageBox.Show("Please enter a value before closing. " +
                    "If you wish to cancel, use the close button.");
                return;
            }

            // GetText only reads the text box after this OK result ends ShowDialog.
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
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
        /// Close is the CancelButton, so Esc cancels. OK is the AcceptButton, so Enter goes through
        /// the empty-text check first.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtText = new System.Windows.Forms.TextBox();
            this.lblPrompt = new System.Windows.Forms.Label();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.btnClose = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // txtText
            // 
            this.txtText.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtText.Location = new System.Drawing.Point(12, 57);
            this.txtText.Name = nameof(txtText);
            this.txtText.Size = new System.Drawing.Size(560, 31);
            this.txtText.TabIndex = 0;
            // 
            // lblPrompt
            // 
            this.lblPrompt.AutoSize = true;
            this.lblPrompt.Location = new System.Drawing.Point(12, 19);
            this.lblPrompt.Name = nameof(lblPrompt);
            this.lblPrompt.Size = new System.Drawing.Size(80, 25);
            this.lblPrompt.TabIndex = 2;
            this.lblPrompt.Text = "Prompt";
            // 
            // btnOk
            // 
            this.btnOk.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnOk.Location = new System.Drawing.Point(425, 106);
            this.btnOk.Name = nameof(btnOk);
            this.btnOk.Size = new System.Drawing.Size(147, 38);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(261, 106);
            this.btnClose.Name = nameof(btnClose);
            this.btnClose.Size = new System.Drawing.Size(147, 38);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frmPromptText
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(584, 156);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblPrompt);
            this.Controls.Add(this.txtText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximumSize = new System.Drawing.Size(2000, 227);
            this.MinimumSize = new System.Drawing.Size(610, 227);
            this.Name = nameof(frmPromptText);
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Enter Text";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
