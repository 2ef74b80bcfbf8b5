/*
 * Provides an editor for a JavaScript operation written against the columns of a DataTable. Each
 * assignment to Table rebuilds two drop-down menus whose items pass script text to InsertText. The
 * Fields menu offers "User.Fields" and one "User.Fields.<column>" entry per column. The Context
 * menu offers a fixed list of snippets. Expression reads and writes the editor text. The Test
 * button checks the text with Esprima's parser and reports the result in a message box.
 */
using System.Data;
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BrireLix.Spatial.VU;
using Esprima;
using DevExpress.Utils.Menu;


namespace BrireLix.Spatial.Controls
{
  public partial class ucGeneralOperation : UserControl
  {
		#region Property:Table

    /// <summary>
    /// Only the Table setter writes this, and every assignment, even of the same table, triggers
    /// Init.
    /// </summary>
    private DataTable _table { get; set; }
    public DataTable Table
    {
      get
      {
        return _table;
      }

      set
      {
        _table = value;
        Init();
      }
    }

 		#endregion
  
    public ucGeneralOperation()
    {
      InitializeComponent();

      ScriptEditHelpers.SetEditorMenus(edtOperations, "Javascript",null,null);

			// The JavaScript lexer and reference highlighting are set only when the control is not
			// hosted in the designer, where UsageMode is Designtime.
			if ( LicenseManager.UsageMode != LicenseUsageMode.Designtime )
			{
				edtOperations.Lexer = ScriptEditHelpers.GetJSParser();
				edtOperations.HighlightReferences = true;
			}
		}
  

		private void Init()
    {
      // A new menu replaces the previous one on each call. When the table is null the Fields menu
      // stays empty.
      var columnMenu = new DXPopupMenu();
      btnField.DropDownControl = columnMenu;

      if (_table != null)
      {
        var userFields = new DXMenuItem($"User Fields");
        userFields.Click += (o, args) => { InsertText("User.Fields"); };
        columnMenu.Items.Add(userFields);

        foreach (DataColumn col in _table.Columns)
        {
          var item = new DXMenuItem($"User.Fields.{col.ColumnName}");
          // item is declared inside the loop, so each handler captures its own entry. For a column
          // "Area", clicking inserts "User.Fields.Area".
          item.Click += (o, args) => { InsertText(item.Caption); };
          columnMenu.Items.Add(item);
        }

      }

      {
        var menu = new DXPopupMenu();
        btnContext.DropDownControl = menu;

        var contextHelper = new Geometry();

        // Item2 becomes the menu caption and Item3 the script text stored in Tag. For example,
        // "Map Scale" inserts "user.mapscale".
        foreach (var kv in new List<Tuple<string, string, string>>
        {
          Tuple.Create("Boundary", "Boundary", "boundary"),
          Tuple.Create("Within Distance","Within Distance", "withinDistance()"),
          Tuple.Create("Page Index","Page Index","user.originindex"),
          Tuple.Create("Boundary Offset","Boundary Offset","user.boundaryoffset"),
          Tuple.Create("Page Extents","Page Extents","new Extents( user.pageExtents.Item1, user.pageExtents.Item2, user.pageExtents.Item3, user.pageExtents.Item4)"),
          Tuple.Create("Map Extents","Map Extents","new Extents( user.mapExtents.Item1, user.mapExtents.Item2, user.mapExtents.Item3, user.mapExtents.Item4)"),
          Tuple.Create("Map Scale","Map Scale","user.mapscale"),
          Tuple.Create("Page Scale","Page Scale","user.pagescale"),
          Tuple.Create("Page Show Scale","Page Show Scale","user.pagescaleshow"),
          Tuple.Create("Map Show Scale","Map Show Scale","user.Mapscaleshow"),
          Tuple.Create("Page Shown","Page Shown","user.Pageshown"),
          Tuple.Create("Map Shown","Map Shown","user.Mapshown"),
          Tuple.Create("Rotation","Rotation","user.rotation"),
          Tuple.Create("Distance From Start","Distance From Start","user.DistanceFromStart"),
        })
        {
          var item = new DXMenuItem(kv.Item2);
          item.Tag = kv.Item3;

          // Tag is read when the item is clicked, so the text inserted is whatever Tag holds at
          // that moment.
          item.Click += (o, args) => { InsertText(item.Tag as string); };
          menu.Items.Add(item);
        }
      }
    }

    public string Expression
    {
      get { return edtOperations.Text; }
      set { edtOperations.Text = value; }
    }

    private void btnTest_Click(object sender, EventArgs e)
		{
      try
      {
        // This only parses the text and runs nothing. A successful parse proves the syntax, not
        // that the names used exist.
        new JavaScriptParser().ParseScript(edtOperations.Text, null, false);
        MessageBox.Show("The script passed basic syntax validation",
          Strings.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
      catch (ParserException ex)
      {
        // ParserException supplies the line number so the user can find the error.
        MessageBox.Show(string.Format("Syntax error: {0} (line {1})", ex.Message, ex.LineNumber),
          Strings.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
      catch (Exception ex)
      {
        // Any other failure is reported here, so the click handler never lets an exception escape.
        MessageBox.Show("The script could not be validated: " + ex.Message,
          Strings.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
		}
	}
}
