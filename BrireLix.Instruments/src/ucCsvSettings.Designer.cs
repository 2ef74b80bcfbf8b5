using System.ComponentModel;
using System.Windows.Forms;

namespace BrireLix.Instruments
{
    partial class ucCsvSettings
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
            if ( disposing && components != null )
            {
                components.Dispose();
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
            this.CsvMappings = new System.Windows.Forms.DataGridView();
            this.MappingsPropertyColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MappingsColumnColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.MappingsDMS = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.MappingsLabel = new System.Windows.Forms.Label();
            this.SetupStationBox = new System.Windows.Forms.TextBox();
            this.SetupStationLabel = new System.Windows.Forms.Label();
            this.FileNameBox = new System.Windows.Forms.TextBox();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.FileToolStrip = new System.Windows.Forms.ToolStripMenuItem();
            this.OpenToolsStrip = new System.Windows.Forms.ToolStripMenuItem();
            this.SaveToolStrip = new System.Windows.Forms.ToolStripMenuItem();
            this.SaveAsToolStrip = new System.Windows.Forms.ToolStripMenuItem();
            this.RecentToolStrip = new System.Windows.Forms.ToolStripMenuItem();
            this.HeaderCheckBox = new System.Windows.Forms.CheckBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.InputTabPage = new System.Windows.Forms.TabPage();
            this.DataTabPage = new System.Windows.Forms.TabPage();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.BlankLinesCheckBox = new System.Windows.Forms.CheckBox();
            ( (System.ComponentModel.ISupportInitialize)( this.CsvMappings ) ).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.InputTabPage.SuspendLayout();
            this.DataTabPage.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.dataGridView1 ) ).BeginInit();
            this.SuspendLayout();
            // 
            // CsvMappings
            // 
            this.CsvMappings.AllowUserToAddRows = false;
            this.CsvMappings.AllowUserToDeleteRows = false;
            this.CsvMappings.AllowUserToResizeRows = false;
            this.CsvMappings.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
            | System.Windows.Forms.AnchorStyles.Left )
            | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.CsvMappings.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.CsvMappings.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.CsvMappings.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.CsvMappings.Columns.AddRange( new System.Windows.Forms.DataGridViewColumn[] {
            this.MappingsPropertyColumn,
            this.MappingsColumnColumn,
            this.MappingsDMS} );
            this.CsvMappings.Location = new System.Drawing.Point( 14, 12 );
            this.CsvMappings.Margin = new System.Windows.Forms.Padding( 6 );
            this.CsvMappings.Name = "CsvMappings";
            this.CsvMappings.RowHeadersVisible = false;
            this.CsvMappings.RowTemplate.Height = 24;
            this.CsvMappings.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.CsvMappings.Size = new System.Drawing.Size( 782, 555 );
            this.CsvMappings.TabIndex = 0;
            this.CsvMappings.VirtualMode = true;
            this.CsvMappings.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler( this.MappingsValueNeeded );
            this.CsvMappings.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler( this.MappingsValuePushed );
            this.CsvMappings.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler( this.MappingsDataError );
            // 
            // MappingsPropertyColumn
            // 
            this.MappingsPropertyColumn.DataPropertyName = "Property";
            this.MappingsPropertyColumn.HeaderText = "Property";
            this.MappingsPropertyColumn.Name = "Property";
            this.MappingsPropertyColumn.ReadOnly = true;
            // 
            // MappingsColumnColumn
            // 
            this.MappingsColumnColumn.DataPropertyName = "ColumnName";
            this.MappingsColumnColumn.HeaderText = "Field Name";
            this.MappingsColumnColumn.Name = "Field Name";
            // 
            // MappingsDMS
            // 
            this.MappingsDMS.DataPropertyName = "IsDms";
            this.MappingsDMS.HeaderText = "DMS";
            this.MappingsDMS.Name = "DMS";
            // 
            // MappingsLabel
            // 
            this.MappingsLabel.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
            this.MappingsLabel.AutoSize = true;
            this.MappingsLabel.Location = new System.Drawing.Point( 18, 582 );
            this.MappingsLabel.Margin = new System.Windows.Forms.Padding( 6, 0, 6, 0 );
            this.MappingsLabel.Name = "label1";
            this.MappingsLabel.Size = new System.Drawing.Size( 287, 25 );
            this.MappingsLabel.TabIndex = 1;
            this.MappingsLabel.Text = "Setup Station multiple data steams:";
            // 
            // SetupStationBox
            // 
            this.SetupStationBox.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
            this.SetupStationBox.Location = new System.Drawing.Point( 350, 578 );
            this.SetupStationBox.Margin = new System.Windows.Forms.Padding( 6 );
            this.SetupStationBox.Name = "SetupStationBox";
            this.SetupStationBox.Size = new System.Drawing.Size( 222, 31 );
            this.SetupStationBox.TabIndex = 2;
            // 
            // SetupStationLabel
            // 
            this.SetupStationLabel.AutoSize = true;
            this.SetupStationLabel.Location = new System.Drawing.Point( 6, 73 );
            this.SetupStationLabel.Margin = new System.Windows.Forms.Padding( 6, 0, 6, 0 );
            this.SetupStationLabel.Name = "label2";
            this.SetupStationLabel.Size = new System.Drawing.Size( 130, 25 );
            this.SetupStationLabel.TabIndex = 3;
            this.SetupStationLabel.Text = "Setup Settings:";
            // 
            // FileNameBox
            // 
            this.FileNameBox.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
            | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.FileNameBox.Location = new System.Drawing.Point( 146, 69 );
            this.FileNameBox.Margin = new System.Windows.Forms.Padding( 6 );
            this.FileNameBox.Name = "FileNameBox";
            this.FileNameBox.ReadOnly = true;
            this.FileNameBox.Size = new System.Drawing.Size( 692, 31 );
            this.FileNameBox.TabIndex = 4;
            // 
            // menuStrip1
            // 
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size( 32, 32 );
            this.menuStrip1.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.FileToolStrip,
            this.RecentToolStrip} );
            this.menuStrip1.Location = new System.Drawing.Point( 0, 0 );
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new System.Windows.Forms.Padding( 12, 4, 0, 4 );
            this.menuStrip1.Size = new System.Drawing.Size( 852, 44 );
            this.menuStrip1.TabIndex = 6;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // FileToolStrip
            // 
            this.FileToolStrip.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.OpenToolsStrip,
            this.SaveToolStrip,
            this.SaveAsToolStrip} );
            this.FileToolStrip.Name = "FileToolStrip";
            this.FileToolStrip.Size = new System.Drawing.Size( 64, 36 );
            this.FileToolStrip.Text = "File";
            // 
            // OpenToolsStrip
            // 
            this.OpenToolsStrip.Name = "OpenToolsStrip";
            this.OpenToolsStrip.Size = new System.Drawing.Size( 208, 38 );
            this.OpenToolsStrip.Text = "Open";
            this.OpenToolsStrip.Click += new System.EventHandler( this.OpenTools_Click );
            // 
            // SaveToolStrip
            // 
            this.SaveToolStrip.Name = "SaveToolStrip";
            this.SaveToolStrip.Size = new System.Drawing.Size( 208, 38 );
            this.SaveToolStrip.Text = "Save";
            this.SaveToolStrip.Click += new System.EventHandler( this.Save_Click );
            // 
            // SaveAsToolStrip
            // 
            this.SaveAsToolStrip.Name = "SaveAsToolStrip";
            this.SaveAsToolStrip.Size = new System.Drawing.Size( 208, 38 );
            this.SaveAsToolStrip.Text = "Save As...";
            this.SaveAsToolStrip.Click += new System.EventHandler( this.SaveAs_Click );
            // 
            // RecentToolStrip
            // 
            this.RecentToolStrip.Name = "RecentToolStrip";
            this.RecentToolStrip.Size = new System.Drawing.Size( 99, 36 );
            this.RecentToolStrip.Text = "Recent";
            // 
            // HeaderCheckBox
            // 
            this.HeaderCheckBox.AutoSize = true;
            this.HeaderCheckBox.Location = new System.Drawing.Point( 22, 125 );
            this.HeaderCheckBox.Margin = new System.Windows.Forms.Padding( 6 );
            this.HeaderCheckBox.Name = "HeaderCheckBox";
            this.HeaderCheckBox.Size = new System.Drawing.Size( 289, 29 );
            this.HeaderCheckBox.TabIndex = 7;
            this.HeaderCheckBox.Text = "With Header on First Row";
            this.HeaderCheckBox.UseVisualStyleBackColor = true;
            this.HeaderCheckBox.CheckedChanged += new System.EventHandler( this.HeaderCheckBox_CheckedChanged );
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
            | System.Windows.Forms.AnchorStyles.Left )
            | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.tabControl1.Controls.Add( this.InputTabPage );
            this.tabControl1.Controls.Add( this.DataTabPage );
            this.tabControl1.Location = new System.Drawing.Point( 22, 171 );
            this.tabControl1.Margin = new System.Windows.Forms.Padding( 6 );
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size( 824, 678 );
            this.tabControl1.TabIndex = 8;
            // 
            // InputTabPage
            // 
            this.InputTabPage.Controls.Add( this.CsvMappings );
            this.InputTabPage.Controls.Add( this.MappingsLabel );
            this.InputTabPage.Controls.Add( this.SetupStationBox );
            this.InputTabPage.Location = new System.Drawing.Point( 8, 39 );
            this.InputTabPage.Margin = new System.Windows.Forms.Padding( 6 );
            this.InputTabPage.Name = "InputTabPage";
            this.InputTabPage.Padding = new System.Windows.Forms.Padding( 6 );
            this.InputTabPage.Size = new System.Drawing.Size( 808, 631 );
            this.InputTabPage.TabIndex = 0;
            this.InputTabPage.Text = "Input Mapping";
            this.InputTabPage.UseVisualStyleBackColor = true;
            // 
            // DataTabPage
            // 
            this.DataTabPage.Controls.Add( this.dataGridView1 );
            this.DataTabPage.Location = new System.Drawing.Point( 8, 39 );
            this.DataTabPage.Margin = new System.Windows.Forms.Padding( 6 );
            this.DataTabPage.Name = "DataTabPage";
            this.DataTabPage.Padding = new System.Windows.Forms.Padding( 6 );
            this.DataTabPage.Size = new System.Drawing.Size( 808, 631 );
            this.DataTabPage.TabIndex = 1;
            this.DataTabPage.Text = "Parsed Data";
            this.DataTabPage.UseVisualStyleBackColor = true;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point( 6, 6 );
            this.dataGridView1.Margin = new System.Windows.Forms.Padding( 6 );
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.Size = new System.Drawing.Size( 796, 619 );
            this.dataGridView1.TabIndex = 0;
            // 
            // BlankLinesCheckBox
            // 
            this.BlankLinesCheckBox.AutoSize = true;
            this.BlankLinesCheckBox.Location = new System.Drawing.Point( 344, 125 );
            this.BlankLinesCheckBox.Margin = new System.Windows.Forms.Padding( 6 );
            this.BlankLinesCheckBox.Name = "BlankLinesCheckBox";
            this.BlankLinesCheckBox.Size = new System.Drawing.Size( 204, 29 );
            this.BlankLinesCheckBox.TabIndex = 9;
            this.BlankLinesCheckBox.Text = "Ignore Blank Lines";
            this.BlankLinesCheckBox.UseVisualStyleBackColor = true;
            this.BlankLinesCheckBox.CheckedChanged += new System.EventHandler( this.BlankLinesCheckBox_CheckedChanged );
            // 
            // ucCsvSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 12F, 25F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.BlankLinesCheckBox );
            this.Controls.Add( this.tabControl1 );
            this.Controls.Add( this.HeaderCheckBox );
            this.Controls.Add( this.FileNameBox );
            this.Controls.Add( this.SetupStationLabel );
            this.Controls.Add( this.menuStrip1 );
            this.Margin = new System.Windows.Forms.Padding( 6 );
            this.Name = "ucCsvSettings";
            this.Size = new System.Drawing.Size( 852, 855 );
            this.Load += new System.EventHandler( this.ctrlCsvSettings_Load );
            ( (System.ComponentModel.ISupportInitialize)( this.CsvMappings ) ).EndInit();
            this.menuStrip1.ResumeLayout( false );
            this.menuStrip1.PerformLayout();
            this.tabControl1.ResumeLayout( false );
            this.InputTabPage.ResumeLayout( false );
            this.InputTabPage.PerformLayout();
            this.DataTabPage.ResumeLayout( false );
            ( (System.ComponentModel.ISupportInitialize)( this.dataGridView1 ) ).EndInit();
            this.ResumeLayout( false );
            this.PerformLayout();

        }

        #endregion

        private DataGridView CsvMappings;
        private Label MappingsLabel;
        private TextBox SetupStationBox;
        private Label SetupStationLabel;
        private TextBox FileNameBox;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem FileToolStrip;
        private ToolStripMenuItem OpenToolsStrip;
        private ToolStripMenuItem SaveToolStrip;
        private ToolStripMenuItem SaveAsToolStrip;
        private ToolStripMenuItem RecentToolStrip;
        private DataGridViewTextBoxColumn MappingsPropertyColumn;
        private DataGridViewComboBoxColumn MappingsColumnColumn;
        private DataGridViewCheckBoxColumn MappingsDMS;
        private CheckBox HeaderCheckBox;
        private TabControl tabControl1;
        private TabPage InputTabPage;
        private TabPage DataTabPage;
        private DataGridView dataGridView1;
        private CheckBox BlankLinesCheckBox;
    }
}
