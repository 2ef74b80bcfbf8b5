/*
 * Sets up script editors: GetJSParser builds a JavaScript parser from an IntelliSense project
 * folder under the user's application data, registers host values and a definitions file copied
 * once from an embedded resource. SetEditorMenus installs a Ctrl+P save shortcut and a fresh
 * context menu and applies the shared dark-mode setting. SetEditorCompletions adds quoted column,
 * table, object and parameter names to the editor's own suggestions. AddSnippet and
 * EnableCodeDragDrop extend an existing editor, and JSSyntaxEditor combines the parser and menus
 * and hands the replaced text to a callback.
 */
using Veldevik.Editor;
using Veldevik.Syntax;
using Veldevik.Syntax.Parsers.TypeScript;
using Veldevik.Common.TypeScript.HostObjects;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using Veldevik.Syntax.CodeCompletion;
using BrireLix.QubeXL.Objects;
using Prp=BrireLix.QubeXL.Windows.Forms.Properties;

namespace BrireLix.QubeXL.Windows.Forms.Scripting;

public static class ScriptEditHelpers
{
    /// <summary>
    /// Read only when a parser is built, so changing it affects later GetJSParser calls and not
    /// parsers that already exist.
    /// </summary>
    public static bool AsyncNotifyEnabled { get; set; } = false;
    public static string IntellisenseProjectDirectory()
    {
        var root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @".QubeXL\IntelliSense");
        return root;
    }

    public static JavaScriptParser GetJSParser(Dictionary<string, object> values)
    {

        var ret = new UiJavaScriptParser(new Veldevik.Common.TypeScript.TypeScriptProject() {ProjectDirectory = IntellisenseProjectDirectory()});

        // The async typing notify flag is cleared from Options unless AsyncNotifyEnabled was set
        // before this call.
        if (!AsyncNotifyEnabled)
            ret.Options &= ~SyntaxOptions.EnableAutomaticAsyncTypingNotify;

        // Caller values are registered before the two fixed names Financial and QubeXL.
        foreach (var d in values)
            ret.AddEnvironmentValue(d.Key, d.Value);

        ret.AddEnvironmentValue("Financial", typeof(Excel.FinancialFunctions.Financial));
        ret.AddEnvironmentValue("QubeXL", new global::QubeXL.Objects.Lib());

        ret.AddActionTypeDefinitions();

        return ret;
    }


    /// <summary>
    /// A Type argument goes to the AddObject overload that takes a Type and anything else to the
    /// object overload, so typeof(Financial) and the Lib instance take different paths.
    /// </summary>
    static void AddEnvironmentValue(this JavaScriptParser e, string name, object o)
    {
        if (o is Type t)
            e.Repository.Project.HostItemsConfiguration.AddObject(name, t);
        else
            e.Repository.Project.HostItemsConfiguration.AddObject(name, o);
    }



    static void AddActionTypeDefinitions(this JavaScriptParser e)
    {
        var path = Path.Combine(IntellisenseProjectDirectory(), "qubexl.DataModel.ts");

        // The file is written only when it is absent, so later changes on disk are kept and a
        // changed resource is not copied again while the file exists.
        if (!File.Exists(path))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // If the resource name is absent, GetManifestResourceStream returns null and the
            // StreamReader constructor throws.
            using (var reader = new StreamReader(typeof(ScriptEditHelpers).Assembly
                    .GetManifestResourceStream("BrireLix.QubeXL.Windows.Forms.Scripting.qubexl.DataModel.cs")))
                File.WriteAllText(path, reader.ReadToEnd());
        }
            
        e.Repository.RegisterCodeFiles(new string[] { path });
    }

    /// <summary>
    /// Replaces the editor's ContextMenuStrip with a new one, so AddSnippet should be called after
    /// this; with no defaultName the suggested file name is "untitled." plus the extension, e.g.
    /// "untitled.qxs".
    /// </summary>
    public static void SetEditorMenus(SyntaxEdit editor, string filePrompt, string defaultExt, string defaultName = null, string [] inserts = null)
    {
        //  - editor - SyntaxEdit instance
        //  - filePrompt - file format filter for save dialog
        //  - defaultExt - default extension

        editor.KeyList.Add(Keys.P | Keys.Control, (sender, e) => {
            // Ctrl+P handler: shows the same save dialog as the Save As menu item and saves only
            // when the user confirms.
            var sfd = new SaveFileDialog()
            {
                Filter = filePrompt,
                DefaultExt = defaultExt
            };
            if (defaultName != null)
                sfd.FileName = defaultName;
            else
                sfd.FileName = "untitled." + defaultExt;
            if (sfd.ShowDialog() == DialogResult.OK)
                editor.SaveFile(sfd.FileName);
        });

        var cms = new ContextMenuStrip();
        cms.Items.Add("&Save As", ImageResources.GetBitmap19(), (sender, e) => {
            var sfd = new SaveFileDialog()
            {
                Filter = filePrompt,
                DefaultExt = defaultExt
            };
            if (defaultName != null)
                sfd.FileName = defaultName;
            else
                sfd.FileName = "untitled." + defaultExt;
            if (sfd.ShowDialog() == DialogResult.OK)
                editor.SaveFile(sfd.FileName);
        });
        cms.Items.Add("-");
        cms.Items.Add("&Undo", ImageResources.GetBitmap14(), (sender, e) => { editor.Source.Undo(); });
        cms.Items.Add("Re&do", ImageResources.GetBitmap24(), (sender, e) => { editor.Source.Redo(); });
        cms.Items.Add("Toggle &Screen Mode", ImageResources.GetBitmap16(), (sender, e) =>
        {
            // The setting is shared by all editors, but only this editor is re-themed now; others
            // pick it up when SetDarkMode next runs on them.
            Prp.Settings.Default.UseDarkModeInScript = !Prp.Settings.Default.UseDarkModeInScript;
            SetDarkMode(editor);
        });
        cms.Items.Add("-");
        cms.Items.Add("Fin&d...", ImageResources.GetBitmap19(), (sender, e) => { editor.DisplaySearchDialog(); });
        cms.Items.Add("Cu&t", ImageResources.GetBitmap26(), (sender, e) => { editor.Selection.Cut(); });
        cms.Items.Add("Copy", ImageResources.GetBitmap26(), (sender, e) => { editor.Selection.Copy(); });
        cms.Items.Add(new ToolStripSeparator());
        cms.Items.Add("Pas&te", ImageResources.GetBitmap25(), (sender, e) => { editor.Selection.Paste(); });
        cms.Items.Add("Reformat", ImageResources.GetBitmap22(), (sender, e) => { editor.Selection.SmartFormatDocument(); });

        editor.ContextMenuStrip = cms;
        // Applies the current theme once at setup, since the toggle item only re-themes when
        // clicked.
        ScriptEditHelpers.SetDarkMode(editor);
    }


    public static void SetDarkMode(SyntaxEdit editor) => editor.VisualThemeType =
        Prp.Settings.Default.UseDarkModeInScript ? VisualThemeType.Dark : VisualThemeType.Light;
    
    public static void SetEditorCompletions(SyntaxEdit editor, Model model, QubeXLObject thisObject, Table thisTable, Row row = null)
    {
        editor.NeedCodeCompletion += (sender, e) =>
        {
            var members = new ListMembers();

            // Wraps a name in double quotes, so a column Price is inserted as "Price"; a null name
            // still inserts an empty quoted string.
            void addMember(string name)
            {
                members.AddListMember(new ListMember
                {
                    InsertText = "\"" + name + "\"",
                    DisplayText = "\"" + name + "\"",
                    DataType = name ?? ""
                });
            }

            //
            //  We could do this, in and out of a dot
            //  since afterDot is false when at the beginning
            //  of a scope, but the intellisense still works
            //  that way. So we get both.
            var editorMembers = editor.GetMemberListAtCursor(false);

            // Only entries of type Member are taken from each of the two cursor lists.
            foreach (var m in editorMembers)  
                if (m.MemberType == ClassMemberType.Member)
                    members.AddListMember(m);

            editorMembers = editor.GetMemberListAtCursor(true);

            foreach (var m in editorMembers)
                if (m.MemberType == ClassMemberType.Member)
                    members.AddListMember(m);

            if(row != null)
                foreach (var c in row.RowTable.Columns)
                    addMember(c.Name);

            if (thisTable != null)
                foreach (var f in thisTable.Columns.Values.Select(v => v.Name))
                    addMember(f);

            // Parameter names get a leading backslash inside the quotes, so a key rate becomes
            // "\rate".
            if (thisObject != null)
                foreach (var v in thisObject.ObjectScript.ExeContext.Parameters.Keys)
                    addMember($"\\{v}");

            if(model != null)
            {
                foreach (var f in model.Tables.Select(v => v.Name))
                    addMember(f);

                foreach (var f in model.AllObjects().Select(v => v.Name))
                    addMember($"{f}");
            }

            // With nothing collected the provider is left alone and no list is shown.
            if (members.Count > 0)
            {
                e.Provider = members;
                e.NeedShow = true;
            }
        };
    }


    /// <summary>
    /// Finds the "Insert Template" submenu by its Name; the first call adds a separator and the
    /// submenu, and later calls append to it. It works on the menu from SetEditorMenus or on a new
    /// one.
    /// </summary>
    public static void AddSnippet(SyntaxEdit tb, string name, string text)
    {
        if (tb.ContextMenuStrip == null)
            tb.ContextMenuStrip = new ContextMenuStrip();

        var cm = tb.ContextMenuStrip;

        ToolStripMenuItem m;

        if (!cm.Items.ContainsKey("Insert Template"))
        {
            cm.Items.Add(new ToolStripSeparator());
            m = cm.Items.Add("Insert Template") as ToolStripMenuItem;
            m.Name = "Insert Template";
        }
        else
        {
            m = cm.Items["Insert Template"] as ToolStripMenuItem;
        }

        m.DropDownItems.Add(name, null, (sender, e) => { tb.InsertSnippet(text); });
    }

    /// <summary>
    /// Owns one SyntaxEdit set up with the JavaScript parser, fill docking, reference highlighting
    /// and the .qxs save menu.
    /// </summary>
    public class JSSyntaxEditor
    {
        SyntaxEdit edt = new SyntaxEdit();

        public SyntaxEdit Editor => edt;

        public JSSyntaxEditor(Dictionary<string,object> values, string defaultName)
        {
            var syntax = GetJSParser(values);

            edt.Dock = DockStyle.Fill;
            edt.Lexer = syntax;
            edt.HighlightReferences = true;

            // defaultName is passed as the suggested file name, with "qxs" as the default
            // extension.
            SetEditorMenus(edt, "Script File (*.qxs)|*.qxs", "qxs", defaultName);
        }

        public string GetText() => edt.Text;

        /// <summary>
        /// Callback for the text currently shown, called with the editor's text when that text is
        /// replaced or saved.
        /// </summary>
        Action<string> saveLastValue;

        /// <summary>
        /// The current text goes to the previous callback before the new one is stored. With
        /// SetText(a, f) then SetText(b, g), f receives the edited a-text, then b is shown and g
        /// waits. On the first call there is no callback, so nothing is passed on.
        /// </summary>
        public void SetText(string text, Action<string> saveLastValueFun)
        {
            saveLastValue?.Invoke(edt.Text);
            saveLastValue = saveLastValueFun;
            edt.Text = text;
        }

        public void Save()
        {
            saveLastValue?.Invoke(edt.Text);
        }
    }

    /// <summary>
    /// Stores editItem in the editor's Tag and accepts string drops, which replace the selection at
    /// the drop point.
    /// </summary>
    public static void EnableCodeDragDrop(Veldevik.Editor.SyntaxEdit edt, IDependencyItem editItem)
    {
        edt.Tag = editItem;
        edt.DragEnter += (s, args) =>
        {
            if (args.Data.GetDataPresent(typeof(string)))
                args.Effect = DragDropEffects.All;
        };

        edt.DragOver += (s, args) =>
        {
            if (args.Data.GetDataPresent(typeof(string)))
                args.Effect = DragDropEffects.Copy;
        };

        edt.DragDrop += (s, args) =>
        {
            // Non-string data and empty strings are ignored.
            if (args.Data.GetDataPresent(typeof(string)))
            {
                var text = (string) args.Data.GetData(typeof(string));

                if (string.IsNullOrEmpty(text))
                    return;

                var e = (Veldevik.Editor.SyntaxEdit) s;

                try
                {
                    // Drop coordinates are in screen space, so they are converted to client points
                    // before being mapped to a text position; if the mapping throws, the caret
                    // stays where it was.
                    var pos = e.PointToClient(new Point(args.X, args.Y));
                    e.Position = e.ScreenToText(pos.X, pos.Y);
                }
                catch (Exception)
                {
                }

                e.Selection.SelectedText = text;

            }
        };
    }
}
