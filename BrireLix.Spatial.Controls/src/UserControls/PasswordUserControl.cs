/*
 * Two masked text boxes for entering a password and confirming it; callers check PasswordsMatch
 * before reading Password.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.UserControls
{
    public class PasswordUserControl : UserControl
    {
        private IContainer components;

        private Panel PasswordPanel;
        private TextBox PasswordConfirmTextBox;
        private TextBox PasswordTextBox;
        private Label PasswordConfirmLabel;
        private Label PasswordLabel;

        public PasswordUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reading this property shows a message box when the two entries differ, so it doubles as
        /// the user-facing check; two empty boxes count as a match.
        /// </summary>
        public bool PasswordsMatch
        {
            get
            {
                if (this.PasswordConfirmTextBox.Text != this.PasswordTextBox.Text)
                {
                    MessageBox.Show("The passwords do not match.");
                    return false;
                }

                return true;
            }
        }

        public string Password
        {
            // Returns the confirmation box, which equals the first box only once PasswordsMatch
            // has returned true.
            get { return this.PasswordConfirmTextBox.Text; }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private  void InitializeComponent()
        {
            this.PasswordPanel = new Panel();
            this.PasswordConfirmTextBox = new TextBox();
            this.PasswordTextBox = new TextBox();
            this.PasswordConfirmLabel = new Label();
            this.PasswordLabel = new Label();
            
            this.PasswordPanel.SuspendLayout();
            this.SuspendLayout();

            this.PasswordPanel.Controls.Add(this.PasswordConfirmTextBox);
            this.PasswordPanel.Controls.Add(this.PasswordTextBox);
            this.PasswordPanel.Controls.Add(this.PasswordConfirmLabel);
            this.PasswordPanel.Controls.Add(this.PasswordLabel);
            this.PasswordPanel.Dock = DockStyle.Fill;
            this.PasswordPanel.Location = new Point(0, 0);
            this.PasswordPanel.Name = "PasswordPanel";
            this.PasswordPanel.Size = new Size(291, 76);
            this.PasswordPanel.TabIndex = 1;
            //
            // PasswordConfirmTextBox
            // 
            this.PasswordConfirmTextBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.PasswordConfirmTextBox.Location = new Point(100, 45);
            this.PasswordConfirmTextBox.Name = "PasswordConfirmTextBox";
            this.PasswordConfirmTextBox.PasswordChar = '*';
            this.PasswordConfirmTextBox.Size = new Size(178, 20);
            this.PasswordConfirmTextBox.TabIndex = 3;
            // 
            // PasswordTextBox
            // 
            this.PasswordTextBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.PasswordTextBox.Location = new Point(100, 12);
            this.PasswordTextBox.Name = "PasswordTextBox";
            this.PasswordTextBox.PasswordChar = '*';
            this.PasswordTextBox.Size = new Size(178, 20);
            this.PasswordTextBox.TabIndex = 2;
            // 
            // PasswordConfirmLabel
            // 

            this.PasswordConfirmLabel.AutoSize = true;
            this.PasswordConfirmLabel.Location = new Point(3, 48);
            this.PasswordConfirmLabel.Name = "PasswordConfirmLabel";
            this.PasswordConfirmLabel.Size = new Size(91, 13);
            this.PasswordConfirmLabel.TabIndex = 1;
            this.PasswordConfirmLabel.Text = "Confirm Password";
            // 
            // PasswordLabel
            // 
            this.PasswordLabel.AutoSize = true;
            this.PasswordLabel.Location = new Point(3, 15);
            this.PasswordLabel.Name = "PasswordLabel";
            this.PasswordLabel.Size = new Size(53, 13);
            this.PasswordLabel.TabIndex = 0;
            this.PasswordLabel.Text = "Password";

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.PasswordPanel);
            this.Name = "PasswordUserControl";
            this.Size = new Size(291, 76);
            this.PasswordPanel.ResumeLayout(false);
            this.PasswordPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
