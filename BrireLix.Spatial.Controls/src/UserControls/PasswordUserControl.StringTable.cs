/*
 * A docked panel holds two masked text boxes, one for a password and one for its confirmation.
 * PasswordsMatch compares them and itself tells the user about a mismatch with a message box.
 * Password returns the text whether or not they match.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.UserControls
{
    /// <summary>
    /// Easy to use user control that lets user add a password to a datasource.
    /// </summary>
    public class PasswordUserControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public PasswordUserControl():base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Indicates if the two passwords match. a MB is displayed if confirmation is not valid.
        /// </summary>
        public bool PasswordsMatch
        {
            get 
            {
                // The comparison is exact and case-sensitive, and two empty boxes count as a
                // match; the message box is shown on every read that finds a mismatch.
                if (this.textBox1.Text != this.textBox2.Text)
                {
                    MessageBox.Show(StringTable.alp(-136061274));
                    return false;
                }

                return true; 
            }
        }

        /// <summary>
        /// Current password string.
        /// </summary>
        public string Password
        {
            // textBox1 is the lower box, at y=45 with the later tab index, so this returns the
            // second entry typed.
            get {return this.textBox1.Text;}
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
        /// Generated Code
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.textBox1);
            this.panel1.Controls.Add(this.textBox2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = StringTable.alp(-136145647);
            this.panel1.Size = new System.Drawing.Size(291, 76);
            this.panel1.TabIndex = 1;
            // 
            // textBox1
            // 
            this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            |System.Windows.Forms.AnchorStyles.Right)));
            this.textBox1.Location = new System.Drawing.Point(100, 45);
            this.textBox1.Name = StringTable.alp(-136061248);
            this.textBox1.PasswordChar = '*';
            this.textBox1.Size = new System.Drawing.Size(178, 20);
            this.textBox1.TabIndex = 3;
            // 
            // textBox2
            // 
            this.textBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            |System.Windows.Forms.AnchorStyles.Right)));
            this.textBox2.Location = new System.Drawing.Point(100, 12);
            this.textBox2.Name = StringTable.alp(-136145982);
            this.textBox2.PasswordChar = '*';
            this.textBox2.Size = new System.Drawing.Size(178, 20);
            this.textBox2.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 48);
            this.label1.Name = StringTable.alp(-136061209);
            this.label1.Size = new System.Drawing.Size(91, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = StringTable.alp(-136061192);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 15);
            this.label2.Name = StringTable.alp(-136061679);
            this.label2.Size = new System.Drawing.Size(53, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = StringTable.alp(-136151165);
            // 
            // PasswordUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = StringTable.alp(-136061651);
            this.Size = new System.Drawing.Size(291, 76);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
