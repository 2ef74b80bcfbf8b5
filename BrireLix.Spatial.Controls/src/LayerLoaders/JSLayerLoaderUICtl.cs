/*
 * Edits a layer's JavaScript source and tries it out. Setting Loader fills the connection name
 * first and then the editor, and Save writes the editor text and that name back to the layer, so
 * Save needs a loader to be set. The Test button prepares the layer's base parameters, substitutes
 * them into the script, runs it in a fresh Jint engine and shows the returned value in a results
 * dialog, or a message when nothing or an error comes back.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using BrireLix.Spatial.VU;
using Veldevik.Editor;
using Jint;

namespace BrireLix.Spatial.Controls.LayerLoaders
{
    /// <summary>
    /// Settings panel for a JavaScript layer. The connection string is kept only as a named
    /// connection.
    /// </summary>
    internal class JSLayerLoaderUICtl : System.Windows.Forms.UserControl, ILayerLoaderUI
    {
        private BrireLix.Spatial.VU.ILayerLoader _Loader;
        /// <summary>
        /// Holds the trimmed value only when the layer's lookup found it; null otherwise, including
        /// whenever there is no loader.
        /// </summary>
        private string connectionName;
        /// <summary>
        /// Holds the engine of the most recent test run; each run replaces it.
        /// </summary>
        Engine engine;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip ttMain;
        private System.Windows.Forms.Label label3;
        private DevExpress.XtraEditors.SimpleButton cmdTest;
        private SyntaxEdit txtScript;

        public BrireLix.Spatial.VU.ILayerLoader Loader
        {
            get {return _Loader;}
            set 
            {
                _Loader=value;
                if(_Loader==null) 
                {
                    // The editor is cleared here, and the connection setter clears the name,
                    // because the lookup is skipped while _Loader is null.
                    this.txtScript.Text="";
                    this.ConnectionString="";
                }
                else
                {
                    this.ConnectionString = _Loader.Layer.ConnectionString;
                    // Stored script text is trimmed on load, but Save writes the editor text
                    // unchanged.
                    this.CommandText=_Loader.Layer.CommandText.TrimWhiteSpace();
                    
                }
            }
        }

        public bool Save() 
        {
            this._Loader.Layer.CommandText = this.txtScript.Text;
            this._Loader.Layer.ConnectionString = this.ConnectionString;
            return true;
        }

        public bool Validate() 
        {
            return true;
        }

        public JSLayerLoaderUICtl(BrireLix.Spatial.VU.ILayerLoader loader)
        {
            InitializeComponent();
            Loader=loader;

			// The editor menus are set up for files with the js extension.
			ScriptEditHelpers.SetEditorMenus(this.txtScript, "Javascript files", "js");
            // Skipped at design time so the designer does not create the script parser.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                this.txtScript.Lexer = ScriptEditHelpers.GetJSParser();
                this.txtScript.HighlightReferences = true;
            }
		}

        public string ConnectionString
        {
            get 
            {       
                // Only a name that LookupConnectionString resolved is kept. Any other string reads
                // back as "" and is saved that way.
                if(connectionName != null) 
                {
                    return connectionName;
                }
                return "";
            }
            set 
            {
                string sCS = value.RemoveUnNeededWhiteSpace();

                // With no loader there is nothing to look up in, so the name is always cleared in
                // that case.
                string conn = this._Loader == null ? null : this._Loader.Layer.LookupConnectionString(sCS);
                if(conn != null) 
                {
                    connectionName = sCS;
                    conn = conn.RemoveUnNeededWhiteSpace();
                }                
                else
                {
                    connectionName = null;
                    conn = sCS;
                }

                EnableControls();
            }
        }

        private void EnableControls() 
        {
        }

        private void cmdTest_Click(object sender, System.EventArgs e)
        {

            object oData = null;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Must run before executeJS, which substitutes parameters into the script text.
                this._Loader.Layer.SetBaseParameters();
                oData = executeJS();
                // A script whose final value converts to null lands here even though it ran
                // without error.
                if(oData == null) 
                {
                    MessageBox.Show("Execution Succeeded but no results were returned");
                }
                else
                {
                    frmResults dlg = new frmResults();
                    dlg.Data = oData;
                    dlg.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                // Errors from SetBaseParameters show their own message; errors from running the
                // script arrive already wrapped by executeJS.
                MessageBox.Show("Execution failed: " + ex.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private object executeJS() 
        {

            // Parameter substitution works on the editor text as it is now, so unsaved edits are
            // tested without being saved.
            string sScript = this._Loader.Layer.SubstitutedText(this.txtScript.Text);

            object retVal = null;

            try
            {      
                // A new engine for every run, so globals from an earlier test do not leak into the
                // next.
                this.engine = JSLayerLoader.NewJSEngine();
                // Evaluate yields the value of the script's last evaluated statement, and ToObject
                // turns it into a plain .NET object that frmResults can show.
                retVal = this.engine.Evaluate(sScript).ToObject();

            }
            catch(Exception ex) 
            {
                string message;
                // The inner exception's message is preferred. The user then sees "Execution
                // failed: Unable to parse script: ...".
                if(ex.InnerException!=null) 
                {
                    message = ex.InnerException.Message;
                }
                else
                {
                    message=ex.Message;
                }
                throw new SpatialVUException("Unable to parse script: "+message);
            }
            return retVal;
        }

        public bool EditCommandText
        {
            set 
            {
                // Hides every child, including the Test button and label, not only the editor.
                foreach(Control c in this.Controls) {c.Visible = value;}
            }
        }

        public string CommandText
        {
            get 
            {
                // Returns the editor text as it is, without the trimming that Loader applies when
                // it loads.
                return this.txtScript.Text;
            }
            set 
            {
                this.txtScript.Text = value;
            }
        }

        private void cmdBrowse_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Disposing components also releases the tooltip, which was created inside that container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.label3 = new System.Windows.Forms.Label();
            this.cmdTest = new DevExpress.XtraEditors.SimpleButton();
            this.txtScript = new SyntaxEdit(this.components);
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 26);
            this.label3.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(95, 32);
            this.label3.TabIndex = 6;
            this.label3.Text = "Script:";
            // 
            // cmdTest
            // 
            this.cmdTest.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cmdTest.Location = new System.Drawing.Point(936, 14);
            this.cmdTest.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.cmdTest.Name = "cmdTest";
            this.cmdTest.Size = new System.Drawing.Size(141, 55);
            this.cmdTest.TabIndex = 8;
            this.cmdTest.Text = "Test";
            this.cmdTest.Click += new System.EventHandler(this.cmdTest_Click);
            // 
            // txtScript
            // 
            this.txtScript.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtScript.BackColor = System.Drawing.SystemColors.Window;
            this.txtScript.Location = new System.Drawing.Point(14, 72);
            this.txtScript.Name = "txtScript";
            this.txtScript.Size = new System.Drawing.Size(1063, 512);
            this.txtScript.TabIndex = 9;
            this.txtScript.Text = "";
            // 
            // JSLayerLoaderUICtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtScript);
            this.Controls.Add(this.cmdTest);
            this.Controls.Add(this.label3);
            this.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.Name = "JSLayerLoaderUICtl";
            this.Size = new System.Drawing.Size(1096, 601);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
