/*
 * Mirrors the focused scene's view centre into three text boxes and writes changes back to that
 * scene. Assigning Manager subscribes to view and scene-change events, so UpdateDisplay refreshes
 * the boxes and caption whenever the view moves or another scene gains focus. Set, Paste and the
 * nudge buttons each write FocusedScene.Center and then call UpdateDisplay, so after a change the
 * boxes show the scene's value rather than the typed text. A held nudge button steps once at once,
 * again after the 500 ms delay timer, and then on every tick of the step timer until the mouse is
 * released.
 */
using System;
using System.Drawing;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Controls
{
	public class frmSetViewCenter : System.Windows.Forms.Form
	{
		SceneManager _Manager;
		bool _UseDMS;
		/// <summary>
		/// Only ReadValues fills these fields. The X, Y and Z setters write the text boxes instead,
		/// so a getter returns the last parsed value, not the displayed one.
		/// </summary>
		double _X;
		double _Y;
		double _Z;
		private System.Windows.Forms.TextBox txtX;
		private System.Windows.Forms.TextBox txtY;
		private System.Windows.Forms.TextBox txtZ;
		private System.Windows.Forms.NumericUpDown numShift;
		private System.Windows.Forms.Label label1;
		private DevExpress.XtraEditors.SimpleButton btnUp;
		private DevExpress.XtraEditors.SimpleButton btnDown;
		private DevExpress.XtraEditors.SimpleButton btnRight;
		private DevExpress.XtraEditors.SimpleButton btnLeft;
		private DevExpress.XtraEditors.SimpleButton btnForward;
		private DevExpress.XtraEditors.SimpleButton btnBack;
		private System.Windows.Forms.Timer tmrDelay;
		private System.Windows.Forms.Timer tmrStep;
		private DevExpress.XtraEditors.SimpleButton btnSet;
		private DevExpress.XtraEditors.SimpleButton btnPaste;
		private DevExpress.XtraEditors.SimpleButton btnCopy2D;
		private System.Windows.Forms.CheckBox chkPick;
		private System.Windows.Forms.CheckBox chkSetFrom3Points;
		private DevExpress.XtraEditors.SimpleButton btnCopy3D;
		private ToolTip ttMain;
		private DevExpress.XtraEditors.SimpleButton btnPasteReversed;
		private DevExpress.XtraEditors.SimpleButton btnCopy2DReversed;
		private DevExpress.XtraEditors.SimpleButton btnCopy3DReversed;
		private DevExpress.XtraEditors.SimpleButton btnCrossHair;

		/// <summary>
		/// Passed to double.ToString, so the default shows three decimals: 12.5 becomes "12.500".
		/// </summary>
		string _CoordinateFormat = "0.000";
		public frmSetViewCenter()
		{
			InitializeComponent();
			txtX.SelectAllOnFocus();
			txtY.SelectAllOnFocus();
			txtZ.SelectAllOnFocus();
		}
		public string CoordinateFormat
		{
			get { return _CoordinateFormat; }
			set { _CoordinateFormat = value; }
		}
		#region Properties
		public SceneManager Manager
		{
			get { return _Manager; }
			set
			{
				// Detach from the old manager first, so its events stop refreshing this form. The
				// same handler serves both active-scene and focused-scene changes.
				if( _Manager != null )
				{
					_Manager.OnViewChanged -= _Scene_OnViewChanged;
					_Manager.ActiveSceneChanged -= _Manager_ActiveSceneChanged;
					_Manager.FocusedSceneChanged -= _Manager_ActiveSceneChanged;
				}
				_Manager = value;
				// With a null manager this leaves the boxes and caption as they were.
				UpdateDisplay();
				if( _Manager != null )
				{
					_Manager.OnViewChanged += _Scene_OnViewChanged;
					_Manager.ActiveSceneChanged += _Manager_ActiveSceneChanged;
					_Manager.FocusedSceneChanged += _Manager_ActiveSceneChanged;
				}
			}
		}

		void _Manager_ActiveSceneChanged( object sender, EventArgs e )
		{
			UpdateDisplay();
		}

		void _Scene_OnViewChanged( SpatialVUScene sender )
		{
			UpdateDisplay();
		}
		void UpdateDisplay()
		{
			// With no focused scene, the boxes keep their previous text.
			if( _Manager != null && _Manager.FocusedScene != null )
			{
				var p = _Manager.FocusedScene.Center;
				X = p.X;
				Y = p.Y;
				Z = p.Z;
				Text = "Set View Center " + _Manager.FocusedScene.Text;
			}
		}
		/// <summary>
		/// Affects only how X and Y are shown; Z is always decimal. A change appears at the next
		/// UpdateDisplay.
		/// </summary>
		public bool UseDMS
		{
			get { return _UseDMS; }
			set { _UseDMS = value; }
		}
		public double X
		{
			get
			{
				return _X;
			}
			set
			{
				if( _UseDMS )
				{
					txtX.Text = ToDMS( value );
					return;
				}
				txtX.Text = value.ToString( _CoordinateFormat );
			}
		}
		public double Y
		{
			get
			{
				return _Y;
			}
			set
			{
				if( _UseDMS )
				{
					txtY.Text = ToDMS( value );
					return;
				}
				txtY.Text = value.ToString( _CoordinateFormat);
			}
		}
		public double Z
		{
			get
			{
				return _Z;
			}
			set
			{
				txtZ.Text = value.ToString( _CoordinateFormat );
			}
		}
		#endregion
		#region Parsing
		/// <summary>
		/// Splits off whole degrees, then whole minutes, then rounded seconds. For example, 45.7625
		/// gives d=45, then 0.7625*60=45.75 so m=45, then 0.75*60=45, which yields 45˚45'45". A
		/// negative input gets a leading '-' and the rest is formatted from its absolute value.
		/// </summary>
		string ToDMS( double val )
		{
			var b = new StringBuilder();
			if( val < 0 )
			{
				val = -val;
				b.Append( '-' );
			}
			var d = Math.Truncate( val );
			b.Append( d.ToString() );
			val = ( val - d ) * 60.0;
			var m = Math.Truncate( val );
			b.Append( '˚' );
			b.Append( m.ToString( "00" ) );
			val -= m;
			var s = Math.Round( val * 60.0 );
			b.Append( '\'' );
			b.Append( s.ToString( "00" ) );
			b.Append( '\"' );
			return b.ToString();
		}

		bool TryParseDMS( string st, out double val )
		{
			st = st.Trim();
			st = st.Replace( "  ", " " );
			// Any of these separators ends a field; only the first three fields are parsed, so a
			// trailing mark such as the closing " leaves an unused empty field.
			var arr = st.Split( new char[] { ' ', '\'', '\"', '˚', ':' } );
			double deg = 0, min = 0, sec = 0;
			val = 0;
			if( arr.GetLength( 0 ) > 0 )
				if( !NumberFormatter.TryParse(arr[ 0 ], out deg ) )
					return false;
			if( arr.GetLength( 0 ) > 1 )
				if( !NumberFormatter.TryParse(arr[ 1 ], out min ) )
					return false;
			if( arr.GetLength( 0 ) > 2 )
				if( !NumberFormatter.TryParse(arr[ 2 ], out sec ) )
					return false;
			// The StartsWith check catches "-0 30", where deg parses as zero. Without it that text
			// would come out as +0.5 instead of -0.5. For "-12 30 0", deg=-12 and the result is
			// -12 - 0.5 = -12.5.
			if( deg >= 0 && !st.StartsWith( "-" ) )
				val = deg + ( min / 60.0 ) + ( sec / 3600.0 );
			else
				val = deg - ( min / 60.0 ) - ( sec / 3600.0 );
			return true;
		}

		bool ParseCoordinate( string text, out double val )
		{
			// A plain number is tried first; DMS parsing is the fallback.
			if( !NumberFormatter.TryParse(text, out val ) && !TryParseDMS( text, out val ) )
				return false;
			return true;
		}

		/// <summary>
		/// Stops at the first box that fails and focuses it. Fields parsed before the failure keep
		/// their new values.
		/// </summary>
		bool ReadValues()
		{
			if( !ParseCoordinate( txtX.Text, out _X ) )
			{
				MessageBox.Show( this, "Invalid X Coordinate" );
				txtX.Focus();
				return false;
			}
			if( !ParseCoordinate( txtY.Text, out _Y ) )
			{
				MessageBox.Show( this, "Invalid Y Number" );
				txtY.Focus();
				return false;
			}
			if( !ParseCoordinate( txtZ.Text, out _Z ) )
			{
				MessageBox.Show( this, "Invalid Z Coordinate" );
				txtZ.Focus();
				return false;
			}
			return true;
		}

		#endregion
		#region Shifts and Navigation

		/// <summary>
		/// numShift allows 0 to 100000000 with three decimals and starts at 1.
		/// </summary>
		double Shift
		{
			get { return (double)numShift.Value; }
			set { numShift.Value = (decimal)value; }
		}
		/// <summary>
		/// Held in a field so the timer ticks reuse the direction chosen on mouse down.
		/// </summary>
		SPoint3D vec;
		/// <summary>
		/// Up and down use the view's Y vector, left and right its X vector, and back and forward
		/// its Z vector, each scaled by Shift. Any other sender leaves a default-constructed point.
		/// </summary>
		void SetShift( object sender )
		{
			if( sender == btnUp )
			{
				vec = _Manager.FocusedScene.ViewYVector * Shift;
				return;
			}
			if( sender == btnDown )
			{
				vec = _Manager.FocusedScene.ViewYVector * -Shift;
				return;
			}
			if( sender == btnLeft )
			{
				vec = _Manager.FocusedScene.ViewXVector * -Shift;
				return;
			}
			if( sender == btnRight )
			{
				vec = _Manager.FocusedScene.ViewXVector * Shift;
				return;
			}
			if( sender == btnBack )
			{
				vec = _Manager.FocusedScene.ViewZVector * -Shift;
				return;
			}
			if( sender == btnForward )
			{
				vec = _Manager.FocusedScene.ViewZVector * Shift;
				return;
			}
			vec = new SPoint3D();
		}

		/// <summary>
		/// Each call moves the centre by vec once; repeated calls accumulate.
		/// </summary>
		void Step()
		{
			_Manager.FocusedScene.Center = _Manager.FocusedScene.Center + vec;
		}

		#endregion
		#region Events

		private void btn_MouseDown( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			SetShift( sender );
			Step();
			tmrDelay.Enabled = true;
		}

		/// <summary>
		/// This first repeat comes 500 ms after the press, and then the faster step timer takes
		/// over.
		/// </summary>
		private void tmrDelay_Tick( object sender, System.EventArgs e )
		{
			tmrDelay.Enabled = false;
			Step();
			tmrStep.Enabled = true;
		}

		private void tmrStep_Tick( object sender, System.EventArgs e )
		{
			Step();
		}

		/// <summary>
		/// Both timers must stop here, or the view keeps moving after release.
		/// </summary>
		private void btn_MouseUp( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			tmrStep.Enabled = false;
			tmrDelay.Enabled = false;
			UpdateDisplay();
		}

		private void btnSet_Click( object sender, System.EventArgs e )
		{
			if( ReadValues() )
			{
				// These getters return the fields that ReadValues just filled.
				_Manager.FocusedScene.Center = new SPoint3D( X, Y, Z );
				UpdateDisplay();
			}
		}

		private void btnPaste_Click( object sender, EventArgs e )
		{
			PasteCoords();
		}

		/// <summary>
		/// Accepts two or three values separated by commas, spaces or tabs, with empty entries
		/// dropped. "10.5, 20.25" gives x=10.5, y=20.25, z=0. A DMS value written with spaces
		/// splits into several tokens, so it is rejected here.
		/// </summary>
		private void PasteCoords( bool reversed = false )
		{
			if( !Clipboard.ContainsText() )
			{
				MessageBox.Show( "No coordinates in clipboard" );
				return;
			}
			var txt = Clipboard.GetText();
			var parts = txt.Split( new char[] { ',', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries );
			if( parts.Length < 2 || parts.Length > 3 )
			{
				MessageBox.Show( "Invalid coordinates in clipboard" );
				return;
			}
			if( !ParseCoordinate( parts[ 0 ], out double x ) )
			{
				MessageBox.Show( "Invalid X coordinate in clipboard" );
				return;
			}
			if( !ParseCoordinate( parts[ 1 ], out double y ) )
			{
				MessageBox.Show( "Invalid Y coordinate in clipboard" );
				return;
			}
			// The swap happens before Z is read, so only X and Y trade places.
			if( reversed )
			{
				var t = x;
				x = y;
				y = t;
			}
			var z = 0.0;
			if( parts.Length == 3 && !ParseCoordinate( parts[ 2 ], out z ) )
			{
				MessageBox.Show( "Invalid Z coordinate in clipboard" );
				return;
			}
			_Manager.FocusedScene.Center = new SPoint3D( x, y, z );
			UpdateDisplay();
		}

		private void btnCopy2D_Click( object sender, EventArgs e )
		{
			var v = _Manager.FocusedScene.Center;
			// Spaces become tabs, and tab is one of the separators PasteCoords accepts.
			Clipboard.SetText( v.Project().ToString().Replace( ' ', '\t' ) );
		}

		private void btnCopy3D_Click( object sender, EventArgs e )
		{
			var v = _Manager.FocusedScene.Center;
			Clipboard.SetText( v.ToString().Replace( ' ', '\t' ) );
		}

		private void chkPick_CheckedChanged( object sender, EventArgs e )
		{
			// Unchecking clears the manager's command. Checking the other box first unchecks it,
			// which runs its handler and clears any command before the new one is installed.
			var ctl = (CheckBox)sender;
			if( !ctl.Checked )
			{
				Manager.CurrentCommand = null;
				return;
			}
			chkSetFrom3Points.Checked = false;
			var cmd = new PickViewCenterCommand();
			// When the command ends, the box is unchecked, and that handler then sets
			// CurrentCommand to null.
			cmd.OnEnded += ( s, ee ) => { ctl.Checked = false; };
			_Manager.CurrentCommand = cmd;
		}

		private void chkSetFrom3Points_CheckedChanged( object sender, EventArgs e )
		{
			var ctl = (CheckBox)sender;
			if( !ctl.Checked )
			{
				Manager.CurrentCommand = null;
				return;
			}
			chkPick.Checked = false;
			var cmd = new SetViewBy3PointsCommand();
			cmd.OnEnded += ( s, ee ) => { ctl.Checked = false; };
			_Manager.CurrentCommand = cmd;
		}

		private void btnPasteReversed_Click( object sender, EventArgs e )
		{
			PasteCoords( true );
		}

		private void btnCopy2DReversed_Click( object sender, EventArgs e )
		{
			var v = _Manager.FocusedScene.Center;
			var t = v.X;
			// X and Y are swapped on v before projecting, so the copied text lists Y first.
			v.X = v.Y;
			v.Y = t;
			Clipboard.SetText( v.Project().ToString().Replace( ' ', '\t' ) );
		}

		private void btnCopy3DReversed_Click( object sender, EventArgs e )
		{
			var v = _Manager.FocusedScene.Center;
			var t = v.X;
			v.X = v.Y;
			v.Y = t;
			Clipboard.SetText( v.ToString().Replace( ' ', '\t' ) );
		}

		private void btnCrossHair_Click( object sender, EventArgs e )
		{
			_Manager.FocusedScene.DisplayCrossHair = !_Manager.FocusedScene.DisplayCrossHair;
		}
		#endregion

		#region Windows Forms Designer Generated Code
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// AcceptButton is btnSet, so Enter in a text box applies the typed centre. The nudge
		/// buttons use MouseDown and MouseUp rather than Click, which makes press-and-hold
		/// repeating possible.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSetViewCenter));
			this.txtX = new System.Windows.Forms.TextBox();
			this.txtY = new System.Windows.Forms.TextBox();
			this.txtZ = new System.Windows.Forms.TextBox();
			this.numShift = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.btnLeft = new DevExpress.XtraEditors.SimpleButton();
			this.btnRight = new DevExpress.XtraEditors.SimpleButton();
			this.btnDown = new DevExpress.XtraEditors.SimpleButton();
			this.btnUp = new DevExpress.XtraEditors.SimpleButton();
			this.btnForward = new DevExpress.XtraEditors.SimpleButton();
			this.btnBack = new DevExpress.XtraEditors.SimpleButton();
			this.tmrDelay = new System.Windows.Forms.Timer(this.components);
			this.tmrStep = new System.Windows.Forms.Timer(this.components);
			this.btnSet = new DevExpress.XtraEditors.SimpleButton();
			this.btnPaste = new DevExpress.XtraEditors.SimpleButton();
			this.btnCopy2D = new DevExpress.XtraEditors.SimpleButton();
			this.chkPick = new System.Windows.Forms.CheckBox();
			this.chkSetFrom3Points = new System.Windows.Forms.CheckBox();
			this.btnCopy3D = new DevExpress.XtraEditors.SimpleButton();
			this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.btnPasteReversed = new DevExpress.XtraEditors.SimpleButton();
            this.btnCopy2DReversed = new DevExpress.XtraEditors.SimpleButton();
            this.btnCopy3DReversed = new DevExpress.XtraEditors.SimpleButton();
            this.btnCrossHair = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.numShift)).BeginInit();
			this.SuspendLayout();
			// 
			// txtX
			// 
			this.txtX.Location = new System.Drawing.Point( 12, 12 );
			this.txtX.Name = "txtX";
			this.txtX.Size = new System.Drawing.Size( 112, 20 );
			this.txtX.TabIndex = 0;
			this.txtX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtY
			// 
			this.txtY.Location = new System.Drawing.Point( 130, 12 );
			this.txtY.Name = "txtY";
			this.txtY.Size = new System.Drawing.Size( 112, 20 );
			this.txtY.TabIndex = 1;
			this.txtY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtZ
			// 
			this.txtZ.Location = new System.Drawing.Point( 248, 12 );
			this.txtZ.Name = "txtZ";
			this.txtZ.Size = new System.Drawing.Size( 112, 20 );
			this.txtZ.TabIndex = 2;
			this.txtZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// numShift
			// 
			this.numShift.DecimalPlaces = 3;
			this.numShift.Location = new System.Drawing.Point( 289, 42 );
			this.numShift.Maximum = new decimal( new int[] {
            100000000,
            0,
            0,
            0} );
			this.numShift.Name = "numShift";
			this.numShift.Size = new System.Drawing.Size( 89, 20 );
			this.numShift.TabIndex = 5;
			this.numShift.Value = new decimal( new int[] {
            1,
            0,
            0,
            0} );
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point( 214, 45 );
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size( 70, 13 );
			this.label1.TabIndex = 4;
			this.label1.Text = "Shift Amount:";
			// 
			// btnLeft
			// 
			this.btnLeft.AutoSize = true;
			this.btnLeft.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Grey_Left;
			this.btnLeft.Location = new System.Drawing.Point( 274, 101 );
			this.btnLeft.Name = "btnLeft";
			this.btnLeft.Size = new System.Drawing.Size( 37, 35 );
			this.btnLeft.TabIndex = 7;
			this.btnLeft.Text = "<";
			this.btnLeft.MouseDown += new System.Windows.Forms.MouseEventHandler( this.btn_MouseDown );
			this.btnLeft.MouseUp += new System.Windows.Forms.MouseEventHandler( this.btn_MouseUp );
			// 
			// btnRight
			// 
			this.btnRight.AutoSize = true;
			this.btnRight.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Grey_Right;
			this.btnRight.Location = new System.Drawing.Point( 351, 103 );
			this.btnRight.Name = "btnRight";
			this.btnRight.Size = new System.Drawing.Size( 35, 33 );
			this.btnRight.TabIndex = 10;
			this.btnRight.Text = ">";
			this.btnRight.MouseDown += new System.Windows.Forms.MouseEventHandler( this.btn_MouseDown );
			this.btnRight.MouseUp += new System.Windows.Forms.MouseEventHandler( this.btn_MouseUp );
			// 
			// btnDown
			// 
			this.btnDown.AutoSize = true;
			this.btnDown.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Grey_Down;
			this.btnDown.Location = new System.Drawing.Point( 312, 136 );
			this.btnDown.Name = "btnDown";
			this.btnDown.Size = new System.Drawing.Size( 37, 32 );
			this.btnDown.TabIndex = 11;
			this.btnDown.Text = "v";
			this.btnDown.MouseDown += new System.Windows.Forms.MouseEventHandler( this.btn_MouseDown );
			this.btnDown.MouseUp += new System.Windows.Forms.MouseEventHandler( this.btn_MouseUp );
			// 
			// btnUp
			// 
			this.btnUp.AutoSize = true;
			this.btnUp.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Grey_Up;
			this.btnUp.Location = new System.Drawing.Point( 312, 68 );
			this.btnUp.Name = "btnUp";
			this.btnUp.Size = new System.Drawing.Size( 37, 35 );
			this.btnUp.TabIndex = 6;
			this.btnUp.Text = "^";
			this.btnUp.MouseDown += new System.Windows.Forms.MouseEventHandler( this.btn_MouseDown );
			this.btnUp.MouseUp += new System.Windows.Forms.MouseEventHandler( this.btn_MouseUp );
			// 
			// btnForward
			// 
			this.btnForward.Location = new System.Drawing.Point( 331, 103 );
			this.btnForward.Name = "btnForward";
			this.btnForward.Size = new System.Drawing.Size( 19, 32 );
			this.btnForward.TabIndex = 9;
			this.btnForward.Text = "+";
			this.btnForward.MouseDown += new System.Windows.Forms.MouseEventHandler( this.btn_MouseDown );
			this.btnForward.MouseUp += new System.Windows.Forms.MouseEventHandler( this.btn_MouseUp );
			// 
			// btnBack
			// 
			this.btnBack.Location = new System.Drawing.Point( 312, 103 );
			this.btnBack.Name = "btnBack";
			this.btnBack.Size = new System.Drawing.Size( 19, 32 );
			this.btnBack.TabIndex = 8;
			this.btnBack.Text = "-";
			this.btnBack.MouseDown += new System.Windows.Forms.MouseEventHandler( this.btn_MouseDown );
			this.btnBack.MouseUp += new System.Windows.Forms.MouseEventHandler( this.btn_MouseUp );
			// 
			// tmrDelay
			// 
			this.tmrDelay.Interval = 500;
			this.tmrDelay.Tick += new System.EventHandler( this.tmrDelay_Tick );
			// 
			// tmrStep
			// 
			this.tmrStep.Tick += new System.EventHandler( this.tmrStep_Tick );
			// 
			// btnSet
			// 
			this.btnSet.Location = new System.Drawing.Point( 368, 11 );
			this.btnSet.Name = "btnSet";
			this.btnSet.Size = new System.Drawing.Size( 36, 23 );
			this.btnSet.TabIndex = 3;
			this.btnSet.Text = "Set";
			this.btnSet.Click += new System.EventHandler( this.btnSet_Click );
			// 
			// btnPaste
			// 
			this.btnPaste.Location = new System.Drawing.Point( 13, 38 );
			this.btnPaste.Name = "btnPaste";
			this.btnPaste.Size = new System.Drawing.Size( 66, 23 );
			this.btnPaste.TabIndex = 12;
			this.btnPaste.Text = "Paste";
			this.ttMain.SetToolTip(this.btnPaste, "Paste coordinates from clipboard");
			this.btnPaste.Click += new System.EventHandler( this.btnPaste_Click );
			// 
			// btnCopy2D
			// 
			this.btnCopy2D.Location = new System.Drawing.Point( 12, 66 );
			this.btnCopy2D.Name = "btnCopy2D";
			this.btnCopy2D.Size = new System.Drawing.Size( 67, 23 );
			this.btnCopy2D.TabIndex = 13;
			this.btnCopy2D.Text = "Copy 2D";
			this.ttMain.SetToolTip(this.btnCopy2D, "Copy 2D coordinates to clipboard");
			this.btnCopy2D.Click += new System.EventHandler( this.btnCopy2D_Click );
			// 
			// chkPick
			// 
			this.chkPick.AutoSize = true;
			this.chkPick.Location = new System.Drawing.Point( 13, 151 );
			this.chkPick.Name = "chkPick";
			this.chkPick.Size = new System.Drawing.Size( 102, 17 );
			this.chkPick.TabIndex = 14;
			this.chkPick.Text = "Pick from scene";
			this.ttMain.SetToolTip(this.chkPick, "Pick new view center from scene");
			this.chkPick.UseVisualStyleBackColor = true;
			this.chkPick.CheckedChanged += new System.EventHandler( this.chkPick_CheckedChanged );
			// 
			// chkSetFrom3Points
			// 
			this.chkSetFrom3Points.AutoSize = true;
			this.chkSetFrom3Points.Location = new System.Drawing.Point( 130, 151 );
			this.chkSetFrom3Points.Name = "chkSetFrom3Points";
			this.chkSetFrom3Points.Size = new System.Drawing.Size( 110, 17 );
			this.chkSetFrom3Points.TabIndex = 15;
			this.chkSetFrom3Points.Text = "Pick from 3 points";
			this.ttMain.SetToolTip(this.chkSetFrom3Points, "Pick new view orientation from 3 planar points");
			this.chkSetFrom3Points.UseVisualStyleBackColor = true;
			this.chkSetFrom3Points.CheckedChanged += new System.EventHandler( this.chkSetFrom3Points_CheckedChanged );
			// 
			// btnCopy3D
			// 
			this.btnCopy3D.Location = new System.Drawing.Point( 13, 95 );
			this.btnCopy3D.Name = "btnCopy3D";
			this.btnCopy3D.Size = new System.Drawing.Size( 66, 23 );
			this.btnCopy3D.TabIndex = 16;
			this.btnCopy3D.Text = "Copy 3D";
			this.ttMain.SetToolTip(this.btnCopy3D, "Copy 3D coordinates to clipboard");
			this.btnCopy3D.Click += new System.EventHandler( this.btnCopy3D_Click );
			// 
			// btnPasteReversed
			// 
			this.btnPasteReversed.Location = new System.Drawing.Point( 85, 38 );
			this.btnPasteReversed.Name = "btnPasteReversed";
			this.btnPasteReversed.Size = new System.Drawing.Size( 109, 23 );
			this.btnPasteReversed.TabIndex = 17;
			this.btnPasteReversed.Text = "Paste Reversed";
			this.ttMain.SetToolTip(this.btnPasteReversed, "Paste coordinates from clipboard");
			this.btnPasteReversed.Click += new System.EventHandler( this.btnPasteReversed_Click );
			// 
			// btnCopy2DReversed
			// 
			this.btnCopy2DReversed.Location = new System.Drawing.Point( 85, 66 );
			this.btnCopy2DReversed.Name = "btnCopy2DReversed";
			this.btnCopy2DReversed.Size = new System.Drawing.Size( 109, 23 );
			this.btnCopy2DReversed.TabIndex = 18;
			this.btnCopy2DReversed.Text = "Copy 2D Reversed";
			this.ttMain.SetToolTip(this.btnCopy2DReversed, "Copy reversed 2D coordinates to clipboard");
			this.btnCopy2DReversed.Click += new System.EventHandler( this.btnCopy2DReversed_Click );
			// 
			// btnCopy3DReversed
			// 
			this.btnCopy3DReversed.Location = new System.Drawing.Point( 85, 95 );
			this.btnCopy3DReversed.Name = "btnCopy3DReversed";
			this.btnCopy3DReversed.Size = new System.Drawing.Size( 109, 23 );
			this.btnCopy3DReversed.TabIndex = 19;
			this.btnCopy3DReversed.Text = "Copy 3D Reversed";
			this.ttMain.SetToolTip(this.btnCopy3DReversed, "Copy  reversed 3D coordinates to clipboard");
			this.btnCopy3DReversed.Click += new System.EventHandler( this.btnCopy3DReversed_Click );
			// 
			// btnCrossHair
			// 
			this.btnCrossHair.Location = new System.Drawing.Point( 200, 66 );
			this.btnCrossHair.Name = "btnCrossHair";
			this.btnCrossHair.Size = new System.Drawing.Size( 61, 23 );
			this.btnCrossHair.TabIndex = 20;
			this.btnCrossHair.Text = "Crosshair";
			this.ttMain.SetToolTip(this.btnCrossHair, "Toggle showing crosshair");
			this.btnCrossHair.Click += new System.EventHandler( this.btnCrossHair_Click );
			// 
			// frmSetViewCenter
			// 
			this.AcceptButton = this.btnSet;
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size( 411, 177 );
			this.Controls.Add( this.btnCrossHair );
			this.Controls.Add( this.btnCopy3DReversed );
			this.Controls.Add( this.btnCopy2DReversed );
			this.Controls.Add( this.btnPasteReversed );
			this.Controls.Add( this.btnCopy3D );
			this.Controls.Add( this.chkSetFrom3Points );
			this.Controls.Add( this.chkPick );
			this.Controls.Add( this.btnCopy2D );
			this.Controls.Add( this.btnPaste );
			this.Controls.Add( this.btnSet );
			this.Controls.Add( this.btnBack );
			this.Controls.Add( this.btnForward );
			this.Controls.Add( this.btnLeft );
			this.Controls.Add( this.btnRight );
			this.Controls.Add( this.btnDown );
			this.Controls.Add( this.btnUp );
			this.Controls.Add( this.label1 );
			this.Controls.Add( this.numShift );
			this.Controls.Add( this.txtZ );
			this.Controls.Add( this.txtY );
			this.Controls.Add( this.txtX );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ( (System.Drawing.Icon)( resources.GetObject( "$this.Icon" ) ) );
			this.Name = "frmSetViewCenter";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Set View Center";
			( (System.ComponentModel.ISupportInitialize)( this.numShift ) ).EndInit();
			this.ResumeLayout( false );
			this.PerformLayout();

		}
		#endregion
	}
}
