namespace RoutingDBControls.Build_Network
{
    partial class ucShapeFileNetworkBuilder
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabBuilder;
        private System.Windows.Forms.TabPage tabColumns;
        private System.Windows.Forms.Panel pnlColumns;
        private System.Windows.Forms.TabPage tabWeight1;
        private System.Windows.Forms.TabPage tabWeight2;
        private System.Windows.Forms.Button btnBuild;
        private System.Windows.Forms.TableLayoutPanel tblEdit;
        private System.Windows.Forms.Panel pnlLinks;
        private System.Windows.Forms.TextBox txtLinksFile;
        private System.Windows.Forms.Button btnLinksFile;
        private System.Windows.Forms.Label lblIDColumn;
        private System.Windows.Forms.Label lblStartNode;
        private System.Windows.Forms.Label lblNodesFile;
        private System.Windows.Forms.ComboBox cmbIDCol;
        private System.Windows.Forms.Label lblEndNode;
        private System.Windows.Forms.TextBox txtOneWayVal;
        private System.Windows.Forms.CheckBox chkUnifiedLinksNodesShapeFile;
        private System.Windows.Forms.Label lblLinksFile;
        private System.Windows.Forms.Label lblOneWayValue;
        private System.Windows.Forms.ComboBox cmbOneWayColName;
        private System.Windows.Forms.ComboBox cmbStartNode;
        private System.Windows.Forms.ComboBox cmbEndNode;
        private System.Windows.Forms.Panel pnlNodes;
        private System.Windows.Forms.TextBox txtNodesFile;
        private System.Windows.Forms.Button btnNodesFile;
        private System.Windows.Forms.Label lblOneWayColumn;
        private ucJscriptEditor uscWeight1;
        private System.Windows.Forms.CheckBox chkUseWeight1Script;
        private System.Windows.Forms.ComboBox cmbWeight1Value;
        private ucJscriptEditor uscWeight2;
        private System.Windows.Forms.CheckBox chkUseWeight2Script;
        private System.Windows.Forms.ComboBox cmbWeight2Value;
        private System.Windows.Forms.TabPage tabFilter;
        private ucJscriptEditor uscFilteredNetwork;
        private System.Windows.Forms.CheckBox chkAppendToNetwork;
        private System.Windows.Forms.ComboBox cmbNameColumn;
        private System.Windows.Forms.Label lblNameColumn;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.CheckBox chkMakeRoutable;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.CheckBox chkReverseLinks;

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
            this.components = new System.ComponentModel.Container();
            this.tabBuilder = new System.Windows.Forms.TabControl();
            this.tabColumns = new System.Windows.Forms.TabPage();
            this.pnlColumns = new System.Windows.Forms.Panel();
            this.tblEdit = new System.Windows.Forms.TableLayoutPanel();
            this.cmbNameColumn = new System.Windows.Forms.ComboBox();
            this.pnlLinks = new System.Windows.Forms.Panel();
            this.txtLinksFile = new System.Windows.Forms.TextBox();
            this.btnLinksFile = new System.Windows.Forms.Button();
            this.lblIDColumn = new System.Windows.Forms.Label();
            this.lblStartNode = new System.Windows.Forms.Label();
            this.lblNodesFile = new System.Windows.Forms.Label();
            this.cmbIDCol = new System.Windows.Forms.ComboBox();
            this.lblEndNode = new System.Windows.Forms.Label();
            this.txtOneWayVal = new System.Windows.Forms.TextBox();
            this.chkUnifiedLinksNodesShapeFile = new System.Windows.Forms.CheckBox();
            this.lblOneWayValue = new System.Windows.Forms.Label();
            this.cmbOneWayColName = new System.Windows.Forms.ComboBox();
            this.cmbStartNode = new System.Windows.Forms.ComboBox();
            this.cmbEndNode = new System.Windows.Forms.ComboBox();
            this.pnlNodes = new System.Windows.Forms.Panel();
            this.txtNodesFile = new System.Windows.Forms.TextBox();
            this.btnNodesFile = new System.Windows.Forms.Button();
            this.lblOneWayColumn = new System.Windows.Forms.Label();
            this.lblLinksFile = new System.Windows.Forms.Label();
            this.lblNameColumn = new System.Windows.Forms.Label();
            this.chkAppendToNetwork = new System.Windows.Forms.CheckBox();
            this.chkMakeRoutable = new System.Windows.Forms.CheckBox();
            this.chkReverseLinks = new System.Windows.Forms.CheckBox();
            this.tabWeight1 = new System.Windows.Forms.TabPage();
            this.uscWeight1 = new ucJscriptEditor();
            this.chkUseWeight1Script = new System.Windows.Forms.CheckBox();
            this.cmbWeight1Value = new System.Windows.Forms.ComboBox();
            this.tabWeight2 = new System.Windows.Forms.TabPage();
            this.uscWeight2 = new ucJscriptEditor();
            this.chkUseWeight2Script = new System.Windows.Forms.CheckBox();
            this.cmbWeight2Value = new System.Windows.Forms.ComboBox();
            this.tabFilter = new System.Windows.Forms.TabPage();
            this.uscFilteredNetwork = new ucJscriptEditor();
            this.btnBuild = new System.Windows.Forms.Button();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tabBuilder.SuspendLayout();
            this.tabColumns.SuspendLayout();
            this.pnlColumns.SuspendLayout();
            this.tblEdit.SuspendLayout();
            this.pnlLinks.SuspendLayout();
            this.pnlNodes.SuspendLayout();
            this.tabWeight1.SuspendLayout();
            this.tabWeight2.SuspendLayout();
            this.tabFilter.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabBuilder
            // 
            this.tabBuilder.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tabBuilder.Controls.Add(this.tabColumns);
            this.tabBuilder.Controls.Add(this.tabWeight1);
            this.tabBuilder.Controls.Add(this.tabWeight2);
            this.tabBuilder.Controls.Add(this.tabFilter);
            this.tabBuilder.Location = new System.Drawing.Point(3, 3);
            this.tabBuilder.Name = StringTable.gf(-1931708059);
            this.tabBuilder.SelectedIndex = 0;
            this.tabBuilder.Size = new System.Drawing.Size(404, 357);
            this.tabBuilder.TabIndex = 23;
            // 
            // tabColumns
            // 
            this.tabColumns.Controls.Add(this.pnlColumns);
            this.tabColumns.Location = new System.Drawing.Point(4, 22);
            this.tabColumns.Name = StringTable.gf(-1931713066);
            this.tabColumns.Padding = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.tabColumns.Size = new System.Drawing.Size(396, 331);
            this.tabColumns.TabIndex = 1;
            this.tabColumns.Text = StringTable.gf(-1931713087);
            this.tabColumns.UseVisualStyleBackColor = true;
            // 
            // pnlColumns
            // 
            this.pnlColumns.BackColor = System.Drawing.Color.Transparent;
            this.pnlColumns.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlColumns.Controls.Add(this.tblEdit);
            this.pnlColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlColumns.Location = new System.Drawing.Point(3, 3);
            this.pnlColumns.Name = StringTable.gf(-1931707727);
            this.pnlColumns.Size = new System.Drawing.Size(390, 325);
            this.pnlColumns.TabIndex = 32;
            // 
            // tblEdit
            // 
            this.tblEdit.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblEdit.ColumnCount = 2;
            this.tblEdit.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblEdit.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblEdit.Controls.Add(this.cmbNameColumn, 1, 10);
            this.tblEdit.Controls.Add(this.pnlLinks, 1, 0);
            this.tblEdit.Controls.Add(this.lblIDColumn, 0, 5);
            this.tblEdit.Controls.Add(this.lblStartNode, 0, 6);
            this.tblEdit.Controls.Add(this.lblNodesFile, 0, 4);
            this.tblEdit.Controls.Add(this.cmbIDCol, 1, 5);
            this.tblEdit.Controls.Add(this.lblEndNode, 0, 7);
            this.tblEdit.Controls.Add(this.txtOneWayVal, 1, 9);
            this.tblEdit.Controls.Add(this.chkUnifiedLinksNodesShapeFile, 0, 3);
            this.tblEdit.Controls.Add(this.lblOneWayValue, 0, 9);
            this.tblEdit.Controls.Add(this.cmbOneWayColName, 1, 8);
            this.tblEdit.Controls.Add(this.cmbStartNode, 1, 6);
            this.tblEdit.Controls.Add(this.cmbEndNode, 1, 7);
            this.tblEdit.Controls.Add(this.pnlNodes, 1, 4);
            this.tblEdit.Controls.Add(this.lblOneWayColumn, 0, 8);
            this.tblEdit.Controls.Add(this.lblLinksFile, 0, 0);
            this.tblEdit.Controls.Add(this.lblNameColumn, 0, 10);
            this.tblEdit.Controls.Add(this.chkAppendToNetwork, 1, 1);
            this.tblEdit.Controls.Add(this.chkMakeRoutable, 0, 1);
            this.tblEdit.Controls.Add(this.chkReverseLinks, 0, 2);
            this.tblEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblEdit.Location = new System.Drawing.Point(0, 0);
            this.tblEdit.Name = StringTable.gf(-1931707742);
            this.tblEdit.RowCount = 12;
            this.tblEdit.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblEdit.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblEdit.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblEdit.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblEdit.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblEdit.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblEdit.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblEdit.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblEdit.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblEdit.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblEdit.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblEdit.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblEdit.Size = new System.Drawing.Size(388, 323);
            this.tblEdit.TabIndex = 46;
            // 
            // cmbNameColumn
            // 
            this.cmbNameColumn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbNameColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNameColumn.FormattingEnabled = true;
            this.cmbNameColumn.Location = new System.Drawing.Point(132, 260);
            this.cmbNameColumn.Name = StringTable.gf(-1931707126);
            this.cmbNameColumn.Size = new System.Drawing.Size(253, 21);
            this.cmbNameColumn.TabIndex = 56;
            // 
            // pnlLinks
            // 
            this.pnlLinks.Controls.Add(this.txtLinksFile);
            this.pnlLinks.Controls.Add(this.btnLinksFile);
            this.pnlLinks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlLinks.Location = new System.Drawing.Point(132, 3);
            this.pnlLinks.Name = StringTable.gf(-1931707686);
            this.pnlLinks.Size = new System.Drawing.Size(253, 22);
            this.pnlLinks.TabIndex = 52;
            // 
            // txtLinksFile
            // 
            this.txtLinksFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLinksFile.Location = new System.Drawing.Point(0, 0);
            this.txtLinksFile.Name = StringTable.gf(-1931713027);
            this.txtLinksFile.Size = new System.Drawing.Size(205, 20);
            this.txtLinksFile.TabIndex = 44;
            // 
            // btnLinksFile
            // 
            this.btnLinksFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLinksFile.Location = new System.Drawing.Point(215, 0);
            this.btnLinksFile.Name = StringTable.gf(-1931707653);
            this.btnLinksFile.Size = new System.Drawing.Size(27, 21);
            this.btnLinksFile.TabIndex = 45;
            this.btnLinksFile.Text = StringTable.gf(-1931707888);
            this.btnLinksFile.UseVisualStyleBackColor = true;
            this.btnLinksFile.Click += new System.EventHandler(this.LoadLinks);
            // 
            // lblIDColumn
            // 
            this.lblIDColumn.AutoSize = true;
            this.lblIDColumn.Location = new System.Drawing.Point(3, 129);
            this.lblIDColumn.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblIDColumn.Name = StringTable.gf(-1931713048);
            this.lblIDColumn.Size = new System.Drawing.Size(47, 13);
            this.lblIDColumn.TabIndex = 29;
            this.lblIDColumn.Text = StringTable.gf(-1931713256);
            this.lblIDColumn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblStartNode
            // 
            this.lblStartNode.AutoSize = true;
            this.lblStartNode.Location = new System.Drawing.Point(3, 156);
            this.lblStartNode.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblStartNode.Name = StringTable.gf(-1931707315);
            this.lblStartNode.Size = new System.Drawing.Size(58, 13);
            this.lblStartNode.TabIndex = 30;
            this.lblStartNode.Text = StringTable.gf(-1931707265);
            this.lblStartNode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblNodesFile
            // 
            this.lblNodesFile.AutoSize = true;
            this.lblNodesFile.Location = new System.Drawing.Point(3, 101);
            this.lblNodesFile.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblNodesFile.Name = StringTable.gf(-1931713270);
            this.lblNodesFile.Size = new System.Drawing.Size(57, 13);
            this.lblNodesFile.TabIndex = 51;
            this.lblNodesFile.Text = StringTable.gf(-1931713223);
            this.lblNodesFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbIDCol
            // 
            this.cmbIDCol.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbIDCol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbIDCol.FormattingEnabled = true;
            this.cmbIDCol.Location = new System.Drawing.Point(132, 126);
            this.cmbIDCol.Name = StringTable.gf(-1931713194);
            this.cmbIDCol.Size = new System.Drawing.Size(253, 21);
            this.cmbIDCol.TabIndex = 6;
            // 
            // lblEndNode
            // 
            this.lblEndNode.AutoSize = true;
            this.lblEndNode.Location = new System.Drawing.Point(3, 183);
            this.lblEndNode.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblEndNode.Name = StringTable.gf(-1931706980);
            this.lblEndNode.Size = new System.Drawing.Size(55, 13);
            this.lblEndNode.TabIndex = 3;
            this.lblEndNode.Text = StringTable.gf(-1931706994);
            this.lblEndNode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtOneWayVal
            // 
            this.txtOneWayVal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtOneWayVal.Location = new System.Drawing.Point(132, 234);
            this.txtOneWayVal.Name = StringTable.gf(-1931713214);
            this.txtOneWayVal.Size = new System.Drawing.Size(253, 20);
            this.txtOneWayVal.TabIndex = 10;
            // 
            // chkUnifiedLinksNodesShapeFile
            // 
            this.tblEdit.SetColumnSpan(this.chkUnifiedLinksNodesShapeFile, 2);
            this.chkUnifiedLinksNodesShapeFile.Location = new System.Drawing.Point(3, 75);
            this.chkUnifiedLinksNodesShapeFile.Name = StringTable.gf(-1931713180);
            this.chkUnifiedLinksNodesShapeFile.Size = new System.Drawing.Size(144, 17);
            this.chkUnifiedLinksNodesShapeFile.TabIndex = 47;
            this.chkUnifiedLinksNodesShapeFile.Text = StringTable.gf(-1931712890);
            this.chkUnifiedLinksNodesShapeFile.UseVisualStyleBackColor = true;
            this.chkUnifiedLinksNodesShapeFile.CheckedChanged += new System.EventHandler(this.chkUnifiedLinksNodesShapeFile_CheckedChanged);
            // 
            // lblOneWayValue
            // 
            this.lblOneWayValue.AutoSize = true;
            this.lblOneWayValue.Location = new System.Drawing.Point(3, 237);
            this.lblOneWayValue.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblOneWayValue.Name = StringTable.gf(-1931712840);
            this.lblOneWayValue.Size = new System.Drawing.Size(123, 13);
            this.lblOneWayValue.TabIndex = 23;
            this.lblOneWayValue.Text = StringTable.gf(-1931706644);
            this.lblOneWayValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbOneWayColName
            // 
            this.cmbOneWayColName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbOneWayColName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOneWayColName.FormattingEnabled = true;
            this.cmbOneWayColName.Location = new System.Drawing.Point(132, 207);
            this.cmbOneWayColName.Name = StringTable.gf(-1931712854);
            this.cmbOneWayColName.Size = new System.Drawing.Size(253, 21);
            this.cmbOneWayColName.TabIndex = 9;
            // 
            // cmbStartNode
            // 
            this.cmbStartNode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbStartNode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbStartNode.FormattingEnabled = true;
            this.cmbStartNode.Location = new System.Drawing.Point(132, 153);
            this.cmbStartNode.Name = StringTable.gf(-1931712820);
            this.cmbStartNode.Size = new System.Drawing.Size(253, 21);
            this.cmbStartNode.TabIndex = 7;
            // 
            // cmbEndNode
            // 
            this.cmbEndNode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbEndNode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEndNode.FormattingEnabled = true;
            this.cmbEndNode.Location = new System.Drawing.Point(132, 180);
            this.cmbEndNode.Name = StringTable.gf(-1931712797);
            this.cmbEndNode.Size = new System.Drawing.Size(253, 21);
            this.cmbEndNode.TabIndex = 8;
            // 
            // pnlNodes
            // 
            this.pnlNodes.Controls.Add(this.txtNodesFile);
            this.pnlNodes.Controls.Add(this.btnNodesFile);
            this.pnlNodes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlNodes.Location = new System.Drawing.Point(132, 98);
            this.pnlNodes.Name = StringTable.gf(-1931713000);
            this.pnlNodes.Size = new System.Drawing.Size(253, 22);
            this.pnlNodes.TabIndex = 53;
            // 
            // txtNodesFile
            // 
            this.txtNodesFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtNodesFile.Location = new System.Drawing.Point(0, 0);
            this.txtNodesFile.Name = StringTable.gf(-1931712969);
            this.txtNodesFile.Size = new System.Drawing.Size(206, 20);
            this.txtNodesFile.TabIndex = 49;
            // 
            // btnNodesFile
            // 
            this.btnNodesFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNodesFile.Location = new System.Drawing.Point(217, 0);
            this.btnNodesFile.Name = StringTable.gf(-1931712990);
            this.btnNodesFile.Size = new System.Drawing.Size(27, 23);
            this.btnNodesFile.TabIndex = 50;
            this.btnNodesFile.Text = StringTable.gf(-1931707888);
            this.btnNodesFile.UseVisualStyleBackColor = true;
            this.btnNodesFile.Click += new System.EventHandler(this.LoadNodes);
            // 
            // lblOneWayColumn
            // 
            this.lblOneWayColumn.AutoSize = true;
            this.lblOneWayColumn.Location = new System.Drawing.Point(3, 210);
            this.lblOneWayColumn.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblOneWayColumn.Name = StringTable.gf(-1931712933);
            this.lblOneWayColumn.Size = new System.Drawing.Size(111, 13);
            this.lblOneWayColumn.TabIndex = 25;
            this.lblOneWayColumn.Text = StringTable.gf(-1931706719);
            this.lblOneWayColumn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLinksFile
            // 
            this.lblLinksFile.AutoSize = true;
            this.lblLinksFile.Location = new System.Drawing.Point(3, 6);
            this.lblLinksFile.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblLinksFile.Name = StringTable.gf(-1931707898);
            this.lblLinksFile.Size = new System.Drawing.Size(23, 13);
            this.lblLinksFile.TabIndex = 48;
            this.lblLinksFile.Text = StringTable.gf(-1931707766);
            this.lblLinksFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblNameColumn
            // 
            this.lblNameColumn.AutoSize = true;
            this.lblNameColumn.Location = new System.Drawing.Point(3, 263);
            this.lblNameColumn.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblNameColumn.Name = StringTable.gf(-1931706902);
            this.lblNameColumn.Size = new System.Drawing.Size(35, 13);
            this.lblNameColumn.TabIndex = 55;
            this.lblNameColumn.Text = StringTable.gf(-1931712947);
            this.lblNameColumn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkAppendToNetwork
            // 
            this.chkAppendToNetwork.Location = new System.Drawing.Point(132, 31);
            this.chkAppendToNetwork.Name = StringTable.gf(-1931707079);
            this.chkAppendToNetwork.Size = new System.Drawing.Size(127, 17);
            this.chkAppendToNetwork.TabIndex = 54;
            this.chkAppendToNetwork.Text = StringTable.gf(-1931707896);
            this.chkAppendToNetwork.UseVisualStyleBackColor = true;
            // 
            // chkMakeRoutable
            // 
            this.chkMakeRoutable.AutoSize = true;
            this.chkMakeRoutable.Location = new System.Drawing.Point(2, 30);
            this.chkMakeRoutable.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.chkMakeRoutable.Name = StringTable.gf(-1931706959);
            this.chkMakeRoutable.Size = new System.Drawing.Size(99, 17);
            this.chkMakeRoutable.TabIndex = 57;
            this.chkMakeRoutable.Text = StringTable.gf(-1931706965);
            this.toolTip.SetToolTip(this.chkMakeRoutable, StringTable.gf(-1931712912));
            this.chkMakeRoutable.UseVisualStyleBackColor = true;
            this.chkMakeRoutable.CheckedChanged += new System.EventHandler(this.chkMakeRoutable_CheckedChanged);
            // 
            // chkReverseLinks
            // 
            this.chkReverseLinks.AutoSize = true;
            this.chkReverseLinks.Location = new System.Drawing.Point(2, 53);
            this.chkReverseLinks.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.chkReverseLinks.Name = StringTable.gf(-1931712542);
            this.chkReverseLinks.Size = new System.Drawing.Size(66, 17);
            this.chkReverseLinks.TabIndex = 58;
            this.chkReverseLinks.Text = StringTable.gf(-1931712749);
            this.chkReverseLinks.UseVisualStyleBackColor = true;
            // 
            // tabWeight1
            // 
            this.tabWeight1.Controls.Add(this.uscWeight1);
            this.tabWeight1.Controls.Add(this.chkUseWeight1Script);
            this.tabWeight1.Controls.Add(this.cmbWeight1Value);
            this.tabWeight1.Location = new System.Drawing.Point(4, 22);
            this.tabWeight1.Name = StringTable.gf(-1931707515);
            this.tabWeight1.Padding = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.tabWeight1.Size = new System.Drawing.Size(596, 530);
            this.tabWeight1.TabIndex = 2;
            this.tabWeight1.Text = StringTable.gf(-1931706797);
            this.tabWeight1.UseVisualStyleBackColor = true;
            // 
            // uscWeight1
            // 
            this.uscWeight1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.uscWeight1.Enabled = false;
            this.uscWeight1.Location = new System.Drawing.Point(9, 33);
            this.uscWeight1.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.uscWeight1.Name = StringTable.gf(-1931707487);
            this.uscWeight1.Size = new System.Drawing.Size(694, 489);
            this.uscWeight1.TabIndex = 3;
            // 
            // chkUseWeight1Script
            // 
            this.chkUseWeight1Script.AutoSize = true;
            this.chkUseWeight1Script.Location = new System.Drawing.Point(3, 9);
            this.chkUseWeight1Script.Name = StringTable.gf(-1931712763);
            this.chkUseWeight1Script.Size = new System.Drawing.Size(75, 17);
            this.chkUseWeight1Script.TabIndex = 4;
            this.chkUseWeight1Script.Text = StringTable.gf(-1931706483);
            this.chkUseWeight1Script.UseVisualStyleBackColor = true;
            this.chkUseWeight1Script.CheckedChanged += new System.EventHandler(this.chkUseScript_CheckedChanged);
            // 
            // cmbWeight1Value
            // 
            this.cmbWeight1Value.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbWeight1Value.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWeight1Value.FormattingEnabled = true;
            this.cmbWeight1Value.Location = new System.Drawing.Point(129, 7);
            this.cmbWeight1Value.Name = StringTable.gf(-1931712724);
            this.cmbWeight1Value.Size = new System.Drawing.Size(560, 21);
            this.cmbWeight1Value.TabIndex = 5;
            // 
            // tabWeight2
            // 
            this.tabWeight2.Controls.Add(this.uscWeight2);
            this.tabWeight2.Controls.Add(this.chkUseWeight2Script);
            this.tabWeight2.Controls.Add(this.cmbWeight2Value);
            this.tabWeight2.Location = new System.Drawing.Point(4, 22);
            this.tabWeight2.Name = StringTable.gf(-1931707453);
            this.tabWeight2.Padding = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.tabWeight2.Size = new System.Drawing.Size(596, 530);
            this.tabWeight2.TabIndex = 3;
            this.tabWeight2.Text = StringTable.gf(-1931706378);
            this.tabWeight2.UseVisualStyleBackColor = true;
            // 
            // uscWeight2
            // 
            this.uscWeight2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.uscWeight2.Enabled = false;
            this.uscWeight2.Location = new System.Drawing.Point(0, 32);
            this.uscWeight2.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.uscWeight2.Name = StringTable.gf(-1931707424);
            this.uscWeight2.Size = new System.Drawing.Size(700, 477);
            this.uscWeight2.TabIndex = 3;
            // 
            // chkUseWeight2Script
            // 
            this.chkUseWeight2Script.AutoSize = true;
            this.chkUseWeight2Script.Location = new System.Drawing.Point(3, 9);
            this.chkUseWeight2Script.Name = StringTable.gf(-1931712703);
            this.chkUseWeight2Script.Size = new System.Drawing.Size(75, 17);
            this.chkUseWeight2Script.TabIndex = 4;
            this.chkUseWeight2Script.Text = StringTable.gf(-1931706483);
            this.chkUseWeight2Script.UseVisualStyleBackColor = true;
            this.chkUseWeight2Script.CheckedChanged += new System.EventHandler(this.chkUseScript1_CheckedChanged);
            // 
            // cmbWeight2Value
            // 
            this.cmbWeight2Value.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbWeight2Value.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWeight2Value.FormattingEnabled = true;
            this.cmbWeight2Value.Location = new System.Drawing.Point(129, 7);
            this.cmbWeight2Value.Name = StringTable.gf(-1931712663);
            this.cmbWeight2Value.Size = new System.Drawing.Size(560, 21);
            this.cmbWeight2Value.TabIndex = 5;
            // 
            // tabFilter
            // 
            this.tabFilter.Controls.Add(this.uscFilteredNetwork);
            this.tabFilter.Location = new System.Drawing.Point(4, 22);
            this.tabFilter.Name = StringTable.gf(-1931707645);
            this.tabFilter.Padding = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.tabFilter.Size = new System.Drawing.Size(596, 530);
            this.tabFilter.TabIndex = 4;
            this.tabFilter.Text = StringTable.gf(-1931707598);
            this.tabFilter.UseVisualStyleBackColor = true;
            // 
            // uscFilteredNetwork
            // 
            this.uscFilteredNetwork.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uscFilteredNetwork.Location = new System.Drawing.Point(3, 3);
            this.uscFilteredNetwork.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.uscFilteredNetwork.Name = StringTable.gf(-1931707609);
            this.uscFilteredNetwork.Size = new System.Drawing.Size(590, 524);
            this.uscFilteredNetwork.TabIndex = 4;
            // 
            // btnBuild
            // 
            this.btnBuild.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnBuild.Location = new System.Drawing.Point(10, 367);
            this.btnBuild.Name = StringTable.gf(-1931707563);
            this.btnBuild.Size = new System.Drawing.Size(75, 23);
            this.btnBuild.TabIndex = 11;
            this.btnBuild.Text = StringTable.gf(-1931706499);
            this.btnBuild.UseVisualStyleBackColor = true;
            this.btnBuild.Click += new System.EventHandler(this.BuildNetwork);
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.tabBuilder);
            this.pnlMain.Controls.Add(this.btnBuild);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.pnlMain.Name = StringTable.gf(-1931707576);
            this.pnlMain.Size = new System.Drawing.Size(410, 398);
            this.pnlMain.TabIndex = 2;
            // 
            // ucShapeFileNetworkBuilder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlMain);
            this.Name = StringTable.gf(-1931714421);
            this.Size = new System.Drawing.Size(410, 398);
            this.tabBuilder.ResumeLayout(false);
            this.tabColumns.ResumeLayout(false);
            this.pnlColumns.ResumeLayout(false);
            this.tblEdit.ResumeLayout(false);
            this.tblEdit.PerformLayout();
            this.pnlLinks.ResumeLayout(false);
            this.pnlLinks.PerformLayout();
            this.pnlNodes.ResumeLayout(false);
            this.pnlNodes.PerformLayout();
            this.tabWeight1.ResumeLayout(false);
            this.tabWeight1.PerformLayout();
            this.tabWeight2.ResumeLayout(false);
            this.tabWeight2.PerformLayout();
            this.tabFilter.ResumeLayout(false);
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
