/*
 * Sets up the JavaScript script editor: a parser with host objects and a definitions file for code
 * completion, an editor wrapper that hands its text to a save callback, and context-menu and
 * keyboard commands. GetJSParser creates the parser and registers either the default host objects
 * or the caller's set. InitializeParser then registers the definitions file, which is written from
 * an embedded resource the first time it is missing. JSSyntaxEditor uses that parser as its lexer
 * and calls SetEditorMenus. AddSnippet later appends items to the editor's context menu under a
 * Snippets submenu.
 */
using Veldevik.Common.TypeScript;
using Veldevik.Common.TypeScript.HostObjects;
using Veldevik.Editor;
using Veldevik.Syntax;
using Veldevik.Syntax.Lexer;
using Veldevik.Syntax.Parsers.TypeScript;
using BrireLix.Spatial.Controls.Forms;
using BrireLix.Spatial.Controls.Properties;
using BrireLix.Spatial.VU;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;


namespace BrireLix.Spatial.Controls
{
    // Parser that always uses the main UI thread
    class MyJSParser : JavaScriptParser
    {
        public MyJSParser(ITypeScriptProject project)
            : base(project)
        {
        }

        /// <summary>
        /// Installs a Windows Forms synchronization context on the calling thread before every
        /// reparse, so that work the base parser posts through the current context goes to the
        /// Windows Forms message loop.
        /// </summary>
        public override void ReparseText(bool useThread, int first, int last)
        {
            // Force context
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            base.ReparseText(useThread, first, last);
        }

        /// <summary>
        /// Same context setup as ReparseText, done before each completion request.
        /// </summary>
        public override void CodeCompletion(string text, StringItemInfo[] textData,
            System.Drawing.Point position, bool useThread, CodeCompletionArgs e)
        {
            // Force context
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            base.CodeCompletion(text, textData, position, useThread, e);
        }
    }


    public static class ScriptEditHelpers
    {
        /// <summary>
        /// Read only when a parser is created, so a change affects only parsers created after it.
        /// </summary>
        public static bool AsyncNotifyEnabled { get; set; } = true;   // can be disabled for Unit test runner   

        /// <summary>
        /// Skips registration when a host item with that name already exists. The first value
        /// registered for a name therefore wins, and later duplicates are ignored.
        /// </summary>
        static void AddScriptingObject(JavaScriptParser parser, string name, object value)
        {
            foreach ( HostItem item in  parser.Repository.Project.HostItemsConfiguration.Items )
            {
                if (item.Name == name )
                    return;
            }

            parser.Repository.Project.HostItemsConfiguration.AddObject(name, value);
        }


        // Scripting
        public static JavaScriptParser GetJSParser(Dictionary<string, object> scriptObjects = null)
        {
            // One SceneManager is made per parser, and the Manager and Events host objects share
            // that same instance. When a scriptObjects dictionary is given, only its entries are
            // exposed and the four defaults are not added; an empty dictionary exposes nothing.
            SceneManager sceneManager = new SceneManager();

            MyJSParser parser = new MyJSParser(new TypeScriptProject());

            // If we're unit test runner, disable async notifications
            // or the event sink will be invoked on main thread which won't exist.
            if ( AsyncNotifyEnabled == false )
            {
                // Clears only the AsyncNotifications flag and leaves the other options as they
                // are.
                parser.Options &= ~SyntaxOptions.AsyncNotifications;
            }

            if (scriptObjects == null)
            {
                // Grid, Row, Manager and Events are exposed to scripts
                AddScriptingObject(parser, "Grid", new BrireLix.Spatial.VU.Layer.GridZWrapper(null));
                AddScriptingObject(parser, "Row", new BrireLix.Spatial.VU.Layer.DataRowWrapper(null));
                AddScriptingObject(parser, "Manager", sceneManager);
                AddScriptingObject(parser, "Events", new Spatial.Controls.Scripting.JavaScriptEnvironment(sceneManager));
            }
            else
            {

                foreach (KeyValuePair<string, object> pair in scriptObjects)
                {
                    AddScriptingObject(parser, pair.Key, pair.Value);
                }

            }

            // Runs for every parser created, so each one gets the definitions file for completion.
            InitializeParser(parser);

            return parser;
        }

        private static void InitializeParser(JavaScriptParser parser)
        {
            // Register the definitions file for code completion
            string includeFile = System.IO.Path.Combine(
                 Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                 @"BrireLix\Spatial.Controls\editorinc.ts");
            // The file is written only when it is absent, so an existing copy is kept even if the
            // embedded resource differs. The folder is created first because File.WriteAllText
            // does not create directories.
            if (!System.IO.File.Exists(includeFile))
            {
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(includeFile));
                using (System.IO.StreamReader reader = new System.IO.StreamReader(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("BrireLix.Spatial.Controls.editorInc.ts")))
                {
                    System.IO.File.WriteAllText(includeFile, reader.ReadToEnd());
                }
            }

            parser.Repository.RegisterCodeFiles(new string[] { includeFile });

        }

        /// <summary>
        /// Wraps a SyntaxEdit that fills its container and has its own parser, and tracks which
        /// save callback owns the current text.
        /// </summary>
        public class JSSyntaxEditor
        {

            private Action<string> saveLastValueFun;

            public SyntaxEdit Editor { get { return editor; } }

            private SyntaxEdit editor = new SyntaxEdit();

            public JSSyntaxEditor()
            {
                JavaScriptParser inParser = GetJSParser();

                editor.Dock = DockStyle.Fill;

                editor.Lexer = inParser;

                editor.HighlightReferences = true;

                SetEditorMenus(editor, "Javascript files", "js");
            }

            public string GetText()
            {
                return editor.Text;
            }

            /// <summary>
            /// Hands the outgoing text to the previous callback before switching. Example:
            /// SetText("a", f), the user edits it to "b", then SetText("c", g) calls f("b"), and
            /// later saves go to g.
            /// </summary>
            public void SetText(string text, Action<string> saveLastValueFun)
            {
                if (this.saveLastValueFun != null)
                {
                    this.saveLastValueFun(editor.Text);
                }
                this.saveLastValueFun = saveLastValueFun;
                editor.Text = text;
            }

            /// <summary>
            /// Passes the current text to the callback from the last SetText; does nothing before
            /// the first SetText.
            /// </summary>
            public void Save()
            {
                if (saveLastValueFun != null)
                {
                    saveLastValueFun(editor.Text);
                }
            }

        }

        /// <summary>
        /// Replaces any existing context menu on the editor, so snippets that AddSnippet added
        /// earlier are lost if this runs afterwards. Ctrl+P and Pop out both pass the editor and
        /// the inserts to frmScriptEditor and show it modally.
        /// </summary>
        public static void SetEditorMenus(SyntaxEdit tb, string filePrompt, string defaultExt, string[] inserts = null)
        {
            ContextMenuStrip cms = new ContextMenuStrip();

            tb.KeyList.Add(Keys.P | Keys.Control,
                new KeyEvent(() =>
                {
                    using (frmScriptEditor f = new frmScriptEditor(tb))
                    {
                        f.Inserts = inserts;
                        f.ShowDialog();
                    }
                }));

            cms.Items.Add("Pop out", Resources.Forward_16x16, (s, e) =>
            {
                using (frmScriptEditor f = new frmScriptEditor(tb))
                {
                    f.Inserts = inserts;
                    f.ShowDialog();
                }
            });

            cms.Items.Add("-");
            cms.Items.Add("Copy", Resources.Copy_16x16, (s, e) => { tb.Selection.Copy(); });
            cms.Items.Add("Paste", Resources.Paste_16x16, (s, e) => { tb.Selection.Paste(); });
            cms.Items.Add("Cut", Resources.Cut_16x16, (s, e) => { tb.Selection.Cut(); });

            cms.Items.Add("-");
            cms.Items.Add("Select All", Resources.SelectAll_16x16, (s, e) => { tb.Selection.SelectAll(); });
            cms.Items.Add(new ToolStripSeparator());
            // The filter offers files with the given extension plus all files, and the text is
            // written with ASCII encoding.
            cms.Items.Add("Save As", Resources.SaveAs_16x16, (s, e) =>
            {
                SaveFileDialog sfd = new SaveFileDialog
                {
                    Title = "Save " + filePrompt,
                    DefaultExt = defaultExt,
                    Filter = filePrompt + " Files (*" + defaultExt + ")|*." + defaultExt + "|All files (*.*)|*.*"
                };
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    tb.SaveFile(sfd.FileName, Encoding.ASCII);
                }
            });
            cms.Items.Add("Open", Resources.Open_16x16, (s, e) =>
            {
                OpenFileDialog sfd = new OpenFileDialog
                {
                    Title = "Open " + filePrompt,
                    DefaultExt = defaultExt,
                    Filter = filePrompt + " Files (*" + defaultExt + ")|*." + defaultExt + "|All files (*.*)|*.*"
                };
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    // LoadFile replaces the editor's whole text with the file's contents.
                    tb.LoadFile(sfd.FileName);
                }
            });
            tb.ContextMenuStrip = cms;
        }

        public static void AddSnippet(SyntaxEdit tb, string name, string text)
        {
            // A new menu is created if the editor has none, so snippets still have somewhere to go
            // when SetEditorMenus was never called.
            if (tb.ContextMenuStrip == null)
            {
                tb.ContextMenuStrip = new ContextMenuStrip();
            }
            ContextMenuStrip cms = tb.ContextMenuStrip;

            ToolStripMenuItem mi;
            if (cms.Items.ContainsKey("Snippets") == false)
            {
                cms.Items.Add(new ToolStripSeparator());
                mi = cms.Items.Add("Snippets") as ToolStripMenuItem;
            }
            else
            {
                mi = cms.Items["Snippets"] as ToolStripMenuItem;
            }
            // Choosing a snippet puts its text in place of the current selection.
            mi.DropDownItems.Add(name, null, (s, e) =>
            {
                tb.Selection.SelectedText = text;
            });

        }
    }
}
