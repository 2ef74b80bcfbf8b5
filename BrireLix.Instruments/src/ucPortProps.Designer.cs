using System.ComponentModel;
using System.Windows.Forms;

namespace BrireLix.Instruments
{
    partial class ucPortProps
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose ( bool disposing )
        {
            if ( disposing && ( this.components != null ) )
            {
                this.components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.comPort = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comBaudRate = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.comParity = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.comData = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.comStop = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.comFlow = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point( 5, 8 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 60, 13 );
            this.label1.TabIndex = 0;
            this.label1.Text = "Port Name:";
            // 
            // comPort
            // 
            this.comPort.FormattingEnabled = true;
            this.comPort.Location = new System.Drawing.Point( 87, 5 );
            this.comPort.Name = "comPort";
            this.comPort.Size = new System.Drawing.Size( 99, 21 );
            this.comPort.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point( 5, 35 );
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size( 56, 13 );
            this.label2.TabIndex = 2;
            this.label2.Text = "Baud Rate:";
            // 
            // comBaudRate
            // 
            this.comBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comBaudRate.FormattingEnabled = true;
            this.comBaudRate.Items.AddRange( new object[] {
            "300",
            "1200",
            "2400",
            "4800",
            "9600",
            "19200",
            "38400",
            "57600",
            "115200"} );
            this.comBaudRate.Location = new System.Drawing.Point( 87, 32 );
            this.comBaudRate.Name = "comBaudRate";
            this.comBaudRate.Size = new System.Drawing.Size( 79, 21 );
            this.comBaudRate.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point( 5, 62 );
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size( 36, 13 );
            this.label3.TabIndex = 4;
            this.label3.Text = "Parity:";
            // 
            // comParity
            // 
            this.comParity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comParity.FormattingEnabled = true;
            this.comParity.Items.AddRange( new object[] {
            "Odd",
            "Even",
            "None",
            "Mark",
            "Space"} );
            this.comParity.Location = new System.Drawing.Point( 87, 59 );
            this.comParity.Name = "comParity";
            this.comParity.Size = new System.Drawing.Size( 79, 21 );
            this.comParity.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point( 5, 89 );
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size( 52, 13 );
            this.label4.TabIndex = 6;
            this.label4.Text = "Data Bits:";
            // 
            // comData
            // 
            this.comData.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comData.FormattingEnabled = true;
            this.comData.Items.AddRange( new object[] {
            "6",
            "7",
            "8"} );
            this.comData.Location = new System.Drawing.Point( 87, 86 );
            this.comData.Name = "comData";
            this.comData.Size = new System.Drawing.Size( 35, 21 );
            this.comData.TabIndex = 7;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point( 5, 116 );
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size( 51, 13 );
            this.label5.TabIndex = 8;
            this.label5.Text = "Stop Bits:";
            // 
            // comStop
            // 
            this.comStop.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comStop.FormattingEnabled = true;
            this.comStop.Items.AddRange( new object[] {
            "None",
            "One",
            "OnePointFive",
            "Two"} );
            this.comStop.Location = new System.Drawing.Point( 87, 113 );
            this.comStop.Name = "comStop";
            this.comStop.Size = new System.Drawing.Size( 35, 21 );
            this.comStop.TabIndex = 9;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point( 5, 144 );
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size( 65, 13 );
            this.label6.TabIndex = 10;
            this.label6.Text = "Flow Control:";
            // 
            // comFlow
            // 
            this.comFlow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comFlow.FormattingEnabled = true;
            this.comFlow.Items.AddRange( new object[] {
            "None",
            "RequestToSend",
            "RequestToSendXOnXOff",
            "XOnXOff"} );
            this.comFlow.Location = new System.Drawing.Point( 87, 141 );
            this.comFlow.Name = "comFlow";
            this.comFlow.Size = new System.Drawing.Size( 136, 21 );
            this.comFlow.TabIndex = 11;
            // 
            // ucPortProps
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.comFlow );
            this.Controls.Add( this.label6 );
            this.Controls.Add( this.comStop );
            this.Controls.Add( this.label5 );
            this.Controls.Add( this.comData );
            this.Controls.Add( this.label4 );
            this.Controls.Add( this.comParity );
            this.Controls.Add( this.label3 );
            this.Controls.Add( this.comBaudRate );
            this.Controls.Add( this.label2 );
            this.Controls.Add( this.comPort );
            this.Controls.Add( this.label1 );
            this.Name = "ucPortProps";
            this.Size = new System.Drawing.Size( 236, 172 );
            this.ResumeLayout( false );
            this.PerformLayout();

        }

        #endregion

        private Label label1;
        private ComboBox comPort;
        private Label label2;
        private ComboBox comBaudRate;
        private Label label3;
        private ComboBox comParity;
        private Label label4;
        private ComboBox comData;
        private Label label5;
        private ComboBox comStop;
        private Label label6;
        private ComboBox comFlow;
    }
}
