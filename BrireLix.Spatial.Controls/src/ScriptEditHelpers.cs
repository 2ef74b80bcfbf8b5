/*
 * Builds and configures syntax-highlighting script editors. GetJSParser creates a parser,
 * registers host objects so references in scripts resolve, and registers a TypeScript declaration
 * file that is copied once from an embedded resource into the application-data folder.
 * SetEditorMenus attaches a context menu and a Ctrl+P shortcut to an editor, and AddSnippet
 * appends insertable text under a shared submenu of that editor's menu. JSSyntaxEditor combines
 * these into a ready editor and keeps a callback that receives the text being replaced or saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Veldevik.Common.TypeScript;
using Veldevik.Common.TypeScript.HostObjects;
using Veldevik.Editor;
using Veldevik.Syntax;
using Veldevik.Syntax.Lexer;
using Veldevik.Syntax.Parsers.TypeScript;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls.Scripting;
using static BrireLix.Spatial.VU.Layer;

namespace BrireLix.Spatial.Controls
{
  /// <summary>
  /// Helper functions for working with javascript
  /// </summary>
  public static partial class ScriptEditHelpers
  {
    /// <summary>
    /// Defaults to true, so AsyncNotify stays on unless this is cleared before GetJSParser runs;
    /// the flag is read only when a parser is created, so changing it later leaves existing parsers
    /// as they are.
    /// </summary>
    static bool enableAsyncNotify = true;
    /// <summary>
    /// Set this to false for environments where the jint lexer doesn't work correctly especially for async code
    /// </summary>
    public static bool AsyncNotifyEnabled
    {
      get { return enableAsyncNotify; }
      set { enableAsyncNotify = value; }
    }

    /// <summary>
    /// Registers obj only if no configured host item already has this name; a duplicate name is
    /// silently ignored, so the first registration wins.
    /// </summary>
    static void AddObject(JavaScriptParser parser, string name, object obj)
    {
      foreach (HostItem ho in parser.Repository.Project.HostItemsConfiguration.Items)
      {
        if (ho.Name == name)
        {
          return;
        }
      }
      parser.Repository.Project.HostItemsConfiguration.AddObject(name, obj);
    }
    /// <summary>
    /// Gets a JavaScript parser for use in highlighers etc. with some standard objects defined to prevent code not resolved warnings
    /// </summary>
    /// <returns></returns>
    public static JavaScriptParser GetJSParser(Dictionary<string, object> scriptObjects = null)
    {
      // One SceneManager instance backs both the SceneManager entry and the ScriptEnvironment
      // entry, so both default objects refer to the same manager.
      var dummyMgr = new SceneManager();
      var parser = new MyJSParser(new TypeScriptProject());
      // Clears only the AsyncNotify bit by ANDing with its complement, leaving every other option
      // as it was.
      if (!AsyncNotifyEnabled)
      {
        // disable async notify for JINT
        parser.Options &= ~SyntaxOptions.AsyncNotify;
      }

      // A null dictionary selects the four default objects, while a supplied dictionary replaces
      // them entirely; an empty dictionary therefore registers no host objects at all.
      if (scriptObjects == null)
      {
        AddObject(parser, "GridCoded", new GridZWrapper(null));
        AddObject(parser, "GridLinear", new DataRowWrapper(null));
        AddObject(parser, "SceneManager", dummyMgr);
        AddObject(parser, "ScriptEnvironment", new JavaScriptEnvironment(dummyMgr));
      }
      else
      {
        foreach (var kvp in scriptObjects)
        {
          AddObject(parser, kvp.Key, kvp.Value);
        }
      }

      RegisterTypescriptViewLibrary(parser);
      return parser;
    }

    static void RegisterTypescriptViewLibrary(JavaScriptParser parser)
    {
      // The file is written only when it does not already exist, so a copy left from an earlier
      // run is kept and reused as it is; CreateDirectory makes sure the folder exists before the
      // write.
      var tempPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "spatialviewer.unlocked.d.ts");
      if (!File.Exists(tempPath))
      {
        Directory.CreateDirectory(Path.GetDirectoryName(tempPath));
        using (var reader = new StreamReader(typeof(FormHelpers).Assembly.GetManifestResourceStream("BrireLix.Spatial.Controls.spatialviewer.unlocked.d.ts")))
          File.WriteAllText(tempPath, reader.ReadToEnd());
      }
      parser.Repository.RegisterCodeFiles(tempPath);
    }

    /// <summary>
    /// Set the context menu strip for a script text editor with standard menu options
    /// </summary>
    /// <param name="tb"></param>
    /// <param name="filePrompt"></param>
    /// <param name="defaultExt"></param>
    /// <param name="inserts"></param>
    public static void SetEditorMenus(SyntaxEdit tb, string filePrompt, string defaultExt, string[] inserts = null)
    {
      ContextMenuStrip v = new ContextMenuStrip();
      // Ctrl+P and the Test Run menu item both call TestRun on the same editor.
      tb.KeyList.Add(Keys.P | Keys.Control, delegate (object s, EventArgs e)
      {
        TestRun(tb);
      });
      v.Items.Add("Test Run", ImageResources.GetBitmap085(), delegate (object s, EventArgs e)
      {
        TestRun(tb);
      });
      v.Items.Add("-");

      v.Items.Add("Wrap Text", ImageResources.GetBitmap053(), delegate (object s, EventArgs e)
      {
        // Toggles between None and ByWords; any other wrap mode is switched to None.
        if (tb.WordWrap == WordWrap.None)
          tb.WordWrap = WordWrap.ByWords;
        else
          tb.WordWrap = WordWrap.None;
      });
      v.Items.Add("Show Line Numbers", ImageResources.GetBitmap136(), delegate (object s, EventArgs e)
      {
        tb.ActiveView.ShowLineNumbers = !tb.ActiveView.ShowLineNumbers;
      });
      v.Items.Add("Comment Selection", ImageResources.GetBitmap066(), delegate (object s, EventArgs e)
      {
        tb.CommentSelection();
      });
      v.Items.Add("-");
      v.Items.Add("Open File...", ImageResources.GetBitmap172(), delegate (object s, EventArgs e)
      {
        OpenFileDialog ofd = new OpenFileDialog();
        ofd.Title = "Select a Script";
        // A newly constructed dialog has an empty InitialDirectory, so it opens in the process's
        // current directory.
        if (string.IsNullOrEmpty(ofd.InitialDirectory))
          ofd.InitialDirectory = Environment.CurrentDirectory;
        ofd.Filter = filePrompt;
        ofd.FilterIndex = 0;
        if (ofd.ShowDialog() == DialogResult.OK)
        {
          // Loading a file replaces the editor's entire text.
          tb.Text = File.ReadAllText(ofd.FileName);
        }
      });
      v.Items.Add(new ToolStripSeparator());
      v.Items.Add("Save As...", ImageResources.GetBitmap157(), delegate (object s, EventArgs e)
      {
        SaveFileDialog ofd = new SaveFileDialog();
        ofd.Title = "Select a Script File";
        if (string.IsNullOrEmpty(ofd.InitialDirectory))
          ofd.InitialDirectory = Environment.CurrentDirectory;
        ofd.Filter = filePrompt;
        ofd.FilterIndex = 0;
        if (ofd.ShowDialog() == DialogResult.OK)
        {
          File.WriteAllText(ofd.FileName, tb.Text);
        }
      });

      v.Items.Add("Refresh Syntax...", ImageResources.GetBitmap130(), delegate (object s, EventArgs e)
      {
        // Casts the editor's Lexer to SyntaxParser and refreshes it through a new
        // AsyncSyntaxHighlighterRefresher each time the item is chosen; a lexer of any other type
        // throws InvalidCastException.
        new AsyncSyntaxHighlighterRefresher(((SyntaxParser)(tb.Lexer))).Refresh();
      });

      tb.ContextMenuStrip = v;
    }

    #region Syntax Snippets
    /// <summary>
    /// Insert a snippet into the function menu
    /// </summary>
    /// <param name="tb"></param>
    /// <param name="name"></param>
    /// <param name="text"></param>
    public static void AddSnippet(SyntaxEdit tb, string name, string text)
    {
      // Creates a strip when the editor has none, so snippets can be added before or without
      // SetEditorMenus.
      if (tb.ContextMenuStrip == null)
        tb.ContextMenuStrip = new ContextMenuStrip();

      ContextMenuStrip v = tb.ContextMenuStrip;
      ToolStripMenuItem fm = null;
      // The submenu is looked up by its Name key, so every snippet added over repeated calls lands
      // in one submenu; the separator is added only once, when that submenu is first created.
      if (!v.Items.ContainsKey("functionsMenu"))
      {
        v.Items.Add(new ToolStripSeparator());
        fm = v.Items.Add("functionsMenu") as ToolStripMenuItem;
        fm.Name = "functionsMenu";
      }
      else
      {
        fm = v.Items["functionsMenu"] as ToolStripMenuItem;
      }
      fm.DropDownItems.Add(name, null, delegate (object s, EventArgs e)
      {
        // Choosing the item replaces the editor's selected text with the snippet.
        tb.SelectedText = text;
      });

    }
    #endregion

    #region Scripting Interface Helper
    /// <summary>
    /// Syntax editor helper
    /// </summary>
    public class JSSyntaxEditor
    {
      public JSSyntaxEditor()
      {
        // Each editor gets its own parser, loaded with the default host objects.
        var parser = ScriptEditHelpers.GetJSParser(null);
        Editor.Dock = DockStyle.Fill;
        Editor.Lexer = parser;
        Editor.HighlightReferences = true;
        ScriptEditHelpers.SetEditorMenus(Editor, "JavaScript Files (.js)|*.js", ".js");


      }
      /// <summary>
      /// The editor control
      /// </summary>
      public SyntaxEdit Editor { get; } = new SyntaxEdit();

      /// <summary>
      /// Gets the UI text
      /// </summary>
      /// <returns></returns>
      public string GetText()
      {
        return Editor.Text;
      }

      /// <summary>
      /// Sets the text for the UI, and saves the previous text as per SetText api
      /// </summary>
      /// <param name="text"></param>
      /// <param name="saveLastValueFun"></param>
      public void SetText(string text, Action<string> saveLastValueFun)
      {
        // Order matters here: the previous callback receives the outgoing text before the new
        // callback replaces it. For example, SetText("a", f) followed by SetText("b", g) passes
        // "a", or whatever the user edited it into, to f. On the first call there is no callback,
        // so nothing is saved.
        lastSaveTextAction?.Invoke(Editor.Text);
        lastSaveTextAction = saveLastValueFun;
        Editor.Text = text;
      }
      /// <summary>
      /// Call to save the state
      /// </summary>
      public void Save()
      {
        // Passes the current text to the latest callback without clearing it, so Save can be
        // called repeatedly.
        if (lastSaveTextAction != null)
        {
          lastSaveTextAction(Editor.Text);
        }
      }

      /// <summary>
      /// Holds the callback from the most recent SetText call; it is null until SetText is first
      /// called.
      /// </summary>
      Action<string> lastSaveTextAction;
    }
    #endregion
  }

}
