/*
 * A WinForms control that edits one filter condition. It pairs an operator drop-down with value
 * inputs chosen by the filter column's .NET type. Setting FilterColumn, DesignTime or Operator, or
 * changing the drop-down, runs UpdateControls, which hides every input and then shows only those
 * that the type and operator need. The "..." buttons fetch the column's distinct values once per
 * column, caching them in uniqueValues, and show them in a picker dialog. The picked result is
 * written back through Value, ToValue or SelectedChoices.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace BrireLix.SQL.QueryBuilderControls
{
   public class FilterComparisonValue : UserControl
   {
    /// <summary>
    /// Indexed in step with OperatorType, so (int)Operator picks the SQL text; the four pattern
    /// operators share one "like" template, so the template alone does not tell them apart.
    /// </summary>
    public string[] OperatorSQL = { "=", ">", "<", ">=", "<=", "between @{0}", "like @{0}", "like @{0}", "like @{0}", "like @{0}", "in (@{0})", "Is Null", "Is Not Null", "= ''", "<> ''" };
       /// <summary>
       /// The member order must match the drop-down items added in InitializeComponent, because
       /// Operator casts SelectedIndex straight to this enum.
       /// </summary>
       public enum OperatorType
    { Equals, Greater, Less, GreaterOrEquals, LessOrEquals, Between, Like, Contains, StartsWith, EndsWith, In,
        IsNull
            , IsNotNull
            , IsEmptyString
            , IsNotEmptyString };

       private System.ComponentModel.IContainer components = null;
       private System.Windows.Forms.ComboBox cboComparison;
       private System.Windows.Forms.NumericUpDown numMinValue;
       private System.Windows.Forms.NumericUpDown numMaxValue;
       private System.Windows.Forms.Button btnValue;
       private System.Windows.Forms.ToolTip toolTip1;
       private System.Windows.Forms.Button btnValue2;
       private System.Windows.Forms.TextBox txtValue;
       private System.Windows.Forms.TextBox txtValue2;
       private System.Windows.Forms.DateTimePicker dtpMinValue;
       private System.Windows.Forms.DateTimePicker dtpMaxValue;

       public FilterComparisonValue()
       {
          InitializeComponent();
            // Setting the index fires SelectedIndexChanged and so runs UpdateControls; with no
            // column yet, Type is null and every value input stays hidden.
            cboComparison.SelectedIndex = 0;
       }

     /// <summary>
     /// When false, UpdateControls disables the operator drop-down, so only the values can be
     /// edited.
     /// </summary>
     bool designTime = true;
     /// <summary>
     /// Holds the list picked for the In operator; SelectedChoices can replace it with null.
     /// </summary>
     IList<object> values = new List<object>();
    Filter.Column filterColumn;
    /// <summary>
    /// Cache of the column's distinct values; null means not fetched yet.
    /// </summary>
    IList<object> uniqueValues = null;
    public Filter.Column FilterColumn
    {
        get { return filterColumn; }
        set 
        { 
            filterColumn = value;
            // Clears the cache so the next "..." click loads values for the new column.
            uniqueValues = null;
            UpdateControls();
        }
    }

    public bool DesignTime
    {
        get { return designTime; }
        set
        {
            designTime = value;
            UpdateControls();
        }
    }

    public IList<object> SelectedChoices
    {
        get { return values; }
        // Keeps the list reference and shows it as comma-joined text in the read-only box. For
        // example, {1, null, "a"} becomes "1,,a", and a null list leaves the box empty.
        set 
        { 
            values = value;
            txtValue.Text = String.Empty;
            if (values != null)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                for (int i=0; i<values.Count; i++)
                {
                    if (i > 0)
                        sb.Append(',');
                    sb.Append(values[i] == null ? string.Empty : values[i].ToString());
                }

                txtValue.Text = sb.ToString();
            }
        }
    }

    public object Value
    {
        get
        {
            // Reads the input that UpdateControls shows for the type. Any other type, or a null
            // Type when no column is set, yields string.Empty.
            if (Type == typeof(int) || Type == typeof(long))
                return System.Convert.ToInt64(numMinValue.Value);
            else if (Type == typeof(double) || Type == typeof(float) || Type == typeof(decimal))
                return System.Convert.ToDouble(numMinValue.Value);
            else if (Type == typeof(string))
                return txtValue.Text;
            else if (Type == typeof(DateTime))
                return dtpMinValue.Value;
            else
                return string.Empty;

        }
        set
        {
            // Conversion or range failures are swallowed and the input keeps its old value.
            // NumericUpDown rejects values outside its range of minus to plus 1,000,000,000, so
            // setting 2e9 changes nothing.
            try
            {
                if (Type == typeof(int) || Type == typeof(long))
                    this.numMinValue.Value = System.Convert.ToDecimal(value);
                else if (Type == typeof(double) || Type == typeof(float) || Type == typeof(decimal))
                    this.numMinValue.Value = System.Convert.ToDecimal(value);
                else if (Type == typeof(string))
                {
                    if (value != null)
                        txtValue.Text = value.ToString();
                    else
                        txtValue.Text = string.Empty;
                }
                else if (Type == typeof(DateTime))
                    this.dtpMinValue.Value = System.Convert.ToDateTime(value);
            }
            catch{}
        }
    }

    public object ToValue
    {
        get
        {
            // Mirrors Value for the upper bound of Between. Here int and long come from a direct
            // cast of the decimal, not from Convert.ToInt64.
            if (Type == typeof(int) || Type == typeof(long))
                return (long) numMaxValue.Value;
            else if (Type == typeof(double) || Type == typeof(float) || Type == typeof(decimal))
                return (double) numMaxValue.Value;
            else if (Type == typeof(string))
                return txtValue2.Text;
            else if (Type == typeof(DateTime))
                return dtpMaxValue.Value;
            else
                return string.Empty;

        }
        set
        {
            try
            {
                if (Type == typeof(int) || Type == typeof(long))
                    this.numMaxValue.Value = System.Convert.ToDecimal(value);
                else if (Type == typeof(double) || Type == typeof(float) || Type == typeof(decimal))
                    this.numMaxValue.Value = System.Convert.ToDecimal(value);
                else if (Type == typeof(string))
                {
                    if (value != null)
                        txtValue2.Text = value.ToString();
                    else
                        txtValue2.Text = string.Empty;
                }
                else if (Type == typeof(DateTime))
                    this.dtpMaxValue.Value = System.Convert.ToDateTime(value);
            }
            catch { }
        }
    }



public OperatorType Operator
{
get { return (OperatorType) cboComparison.SelectedIndex; }	
set 
{
    // This fires SelectedIndexChanged only when the index actually changes, so UpdateControls is
    // called once more here to cover an unchanged index.
    cboComparison.SelectedIndex = (int)value;
    UpdateControls();
 }
}

	public Type Type { 
      get { 
         // Null when no column is assigned; every type test below then fails.
         if (filterColumn == null)
            return null;
         return filterColumn.Type; }  
}

private void UpdateControls()
{
    // Every input is hidden first, so the branches below only need to switch on what the current
    // type and operator require.
    cboComparison.Enabled = DesignTime;

    //hide all
    numMinValue.Visible = false;
    txtValue.Visible = false;
    dtpMinValue.Visible = false;
    numMaxValue.Visible = false;
    txtValue2.Visible = false;
    dtpMaxValue.Visible = false;
    btnValue.Visible = false;
    btnValue2.Visible = false;
    txtValue.ReadOnly = false;

    // Between shows two inputs, each with its own button. In shows the read-only text box filled
    // by SelectedChoices. Any other operator below IsNull (Equals to EndsWith) shows one input.
    // IsNull and later operators show no value input.
    if (Type == typeof(long) || Type == typeof(short) || Type == typeof(int) || Type == typeof(long) ||
        Type == typeof(double) || Type == typeof(float) || Type == typeof(decimal))
    {
        if (Operator == OperatorType.Between)
        {
            numMinValue.Visible = true;
            btnValue.Visible = true;
            numMaxValue.Visible = true;
            btnValue2.Visible = true;
        }
        else if (Operator == OperatorType.In)
        {
            txtValue.Visible = true;
            btnValue.Visible = true;
            txtValue.ReadOnly = true;
        }
        else if (Operator < OperatorType.IsNull)
        {
            btnValue.Visible = true;
            numMinValue.Visible = true;
        }
    }
    else if (Type == typeof(string))
    {
        if (Operator == OperatorType.Between)
        {
            txtValue.Visible = true;
            btnValue.Visible = true;
            txtValue2.Visible = true;
            btnValue2.Visible = true;
        }
        else if (Operator == OperatorType.In)
        {
            txtValue.Visible = true;
            btnValue.Visible = true;
            txtValue.ReadOnly = true;
        }
            else if (Operator < OperatorType.IsNull)
        {
            txtValue.Visible = true;
            btnValue.Visible = true;
        }    
    }
    else if (Type == typeof(DateTime))
    {
        if (Operator == OperatorType.Between)
        {
            dtpMinValue.Visible = true;
            btnValue.Visible = true;
            dtpMaxValue.Visible = true;
            btnValue2.Visible = true;
        }
        else if (Operator == OperatorType.In)
        {
            txtValue.Visible = true;
            btnValue.Visible = true;
            txtValue.ReadOnly = true;
        }
        else if (Operator < OperatorType.IsNull)
        {
            btnValue.Visible = true;
            dtpMinValue.Visible = true;
        }
    }

    if (Operator == OperatorType.Between)
    {
        // With the designer layout (Top 5, Height 20), Between gives 5*3+20*2 = 55 pixels and any
        // other operator gives 5*2+20 = 30.
        Height = txtValue.Top*3 + txtValue.Height*2;
        }
        else
        {
    
        Height = txtValue.Top*2 + txtValue.Height;
        }

}

    private void cboComparison_SelectedIndexChanged(object sender, EventArgs e)
    {
        UpdateControls();
    }

    bool UpdateUniqueValues()
    {
        // It returns true when values are already cached, and also when the source has no
        // ValueQuery; the cache then stays null, so the lookup is retried on the next click. With
        // no column assigned, the property chain throws inside the try and ends in the message and
        // false.
        if (uniqueValues == null)
        {
        try
        {
            var q = filterColumn.SqlColumn.Table.Schema.Database.Source.ValueQuery;
            if (q == null)
            {
                    return true;
            }
            // The finally block restores the cursor on both the success and the failure path.
            Cursor.Current = Cursors.WaitCursor;

            uniqueValues = q.GetUniqueValues(filterColumn.SqlColumn.Table.Schema.Database.Source.ConnectionString, filterColumn.SqlColumn, 10000);

            return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("SQL Exception Getting Unique values: " + ex.Message);
                return false;
            }
            finally
            { Cursor.Current = Cursors.Default; }
        }
        return true;

    }
    private void btnValue_Click(object sender, EventArgs e)
    {
        // In uses the multi-select dialog, seeded with the current list and written back through
        // SelectedChoices so the text box is refreshed. Other operators use the single-value
        // dialog on Value.
        if (Operator == OperatorType.In)
        {
            if (!UpdateUniqueValues())
                return;
            frmSelectValues f = new frmSelectValues();
            // The dialog is placed at txtValue's location converted to screen coordinates.
            Point pt = txtValue.PointToScreen(txtValue.Location);
            f.SetDesktopLocation(pt.X, pt.Y);
            f.Items = uniqueValues;
                f.Values = values;
            if (f.ShowDialog() == DialogResult.OK)
            {
                    
                    this.SelectedChoices = f.Values;
            }
        }
        else
        {
        if (!UpdateUniqueValues())
            return;
        frmSelectValue f = new frmSelectValue();
        Point pt = txtValue.PointToScreen(txtValue.Location);
        f.SetDesktopLocation(pt.X, pt.Y);
        f.Items = uniqueValues;
        f.Value = Value;
        if (f.ShowDialog() == DialogResult.OK)
        {
            this.Value = f.Value;
            }
        }
    }

    /// <summary>
    /// The same single-value flow as btnValue, but it reads and writes ToValue, the upper bound of
    /// Between.
    /// </summary>
    private void btnValue2_Click(object sender, EventArgs e)
    {
        if (!UpdateUniqueValues())
            return;
        frmSelectValue f = new frmSelectValue();
        Point pt = txtValue2.PointToScreen(txtValue2.Location);
        f.SetDesktopLocation(pt.X, pt.Y);
        f.Items = uniqueValues;
        f.Value = this.ToValue;
        if (f.ShowDialog() == DialogResult.OK)
            {
                this.ToValue = f.Value;
            }
     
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
       /// The drop-down items here are listed in OperatorType order; adding or reordering one means
       /// changing the enum and OperatorSQL the same way.
       /// </summary>
       private void InitializeComponent()
       {
           this.cboComparison = new System.Windows.Forms.ComboBox();
           this.numMinValue = new System.Windows.Forms.NumericUpDown();
           this.numMaxValue = new System.Windows.Forms.NumericUpDown();
           this.btnValue = new System.Windows.Forms.Button();
           this.toolTip1 = new System.Windows.Forms.ToolTip();
           this.btnValue2 = new System.Windows.Forms.Button();
           this.txtValue = new System.Windows.Forms.TextBox();
           this.txtValue2 = new System.Windows.Forms.TextBox();
           this.dtpMinValue = new System.Windows.Forms.DateTimePicker();
           this.dtpMaxValue = new System.Windows.Forms.DateTimePicker();
           this.SuspendLayout();
           // 
           // cboComparison
           // 
           this.cboComparison.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
           this.cboComparison.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
           this.cboComparison.FormattingEnabled = true;
           this.cboComparison.Items.AddRange(new object[] {
            "=",
            ">",
            "<",
            ">=",
            "<=",
            "Between",
            "Like",
            "Contains",
            "Starts",
            "Ends",
            "In",
            "Is Null",
            "Is Not Null",
            "Is Empty Text",
            "Is Not Empty Text"});
           this.cboComparison.Location = new System.Drawing.Point(5, 5);
           this.cboComparison.Name = "cboComparison";
           this.cboComparison.Size = new System.Drawing.Size(78, 21);
           this.cboComparison.TabIndex = 13;
           this.cboComparison.SelectedIndexChanged += new System.EventHandler(this.cboComparison_SelectedIndexChanged);
           // 
           // numMinValue
           // 
           this.numMinValue.Location = new System.Drawing.Point(89, 6);
           this.numMinValue.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
           this.numMinValue.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
           this.numMinValue.Name = "numMinValue";
           this.numMinValue.Size = new System.Drawing.Size(130, 20);
           this.numMinValue.TabIndex = 14;
           // 
           // numMaxValue
           // 
           this.numMaxValue.Location = new System.Drawing.Point(89, 32);
           this.numMaxValue.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
           this.numMaxValue.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
           this.numMaxValue.Name = "numMaxValue";
           this.numMaxValue.Size = new System.Drawing.Size(133, 20);
           this.numMaxValue.TabIndex = 15;
           // 
           // btnValue
           // 
           this.btnValue.Location = new System.Drawing.Point(224, 3);
           this.btnValue.Name = "btnValue";
           this.btnValue.Size = new System.Drawing.Size(24, 22);
           this.btnValue.TabIndex = 16;
           this.btnValue.Text = "...";
           this.btnValue.UseVisualStyleBackColor = true;
           this.btnValue.Click += new System.EventHandler(this.btnValue_Click);
           // 
           // btnValue2
           // 
           this.btnValue2.Location = new System.Drawing.Point(225, 29);
           this.btnValue2.Name = "btnValue2";
           this.btnValue2.Size = new System.Drawing.Size(24, 22);
           this.btnValue2.TabIndex = 17;
           this.btnValue2.Text = "...";
           this.btnValue2.UseVisualStyleBackColor = true;
           this.btnValue2.Click += new System.EventHandler(this.btnValue2_Click);
           // 
           // txtValue
           // 
           this.txtValue.Location = new System.Drawing.Point(90, 5);
           this.txtValue.Name = "txtValue";
           this.txtValue.Size = new System.Drawing.Size(127, 20);
           this.txtValue.TabIndex = 18;
           // 
           // txtValue2
           // 
           this.txtValue2.Location = new System.Drawing.Point(89, 33);
           this.txtValue2.Name = "txtValue2";
           this.txtValue2.Size = new System.Drawing.Size(130, 20);
           this.txtValue2.TabIndex = 19;
           // 
           // dtpMinValue
           // 
           this.dtpMinValue.Location = new System.Drawing.Point(89, 4);
           this.dtpMinValue.Name = "dtpMinValue";
           this.dtpMinValue.Size = new System.Drawing.Size(130, 20);
           this.dtpMinValue.TabIndex = 20;
           // 
           // dtpMaxValue
           // 
           this.dtpMaxValue.Location = new System.Drawing.Point(90, 33);
           this.dtpMaxValue.Name = "dtpMaxValue";
           this.dtpMaxValue.Size = new System.Drawing.Size(132, 20);
           this.dtpMaxValue.TabIndex = 21;
           // 
           // FilterComparisonValue
           // 
           this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
           this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
           this.Controls.Add(this.dtpMaxValue);
           this.Controls.Add(this.dtpMinValue);
           this.Controls.Add(this.txtValue2);
           this.Controls.Add(this.txtValue);
           this.Controls.Add(this.btnValue2);
           this.Controls.Add(this.btnValue);
           this.Controls.Add(this.numMaxValue);
           this.Controls.Add(this.numMinValue);
           this.Controls.Add(this.cboComparison);
           this.Name = "FilterComparisonValue";
           this.Size = new System.Drawing.Size(254, 58);
           this.ResumeLayout(false);
           this.PerformLayout();
       }

    }
}
