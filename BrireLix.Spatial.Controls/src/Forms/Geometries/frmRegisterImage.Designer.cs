using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.Forms.Geometries
{

	public class frmRegisterImage : Form
	{
		public class MapEntry
		{
			private SPoint2D _imgPoint;

			private SPoint3D _worldPoint;

			public SPoint2D ImgPoint
			{
				get
				{
					return _imgPoint;
				}
				set
				{
					_imgPoint = value;
				}
			}

			public SPoint3D WorldPoint
			{
				get
				{
					return _worldPoint;
				}
				set
				{
					_worldPoint = value;
				}
			}

			public double ImgX
			{
				get
				{
					return _imgPoint.X;
				}
				set
				{
					_imgPoint.X = value;
				}
			}

			public double ImgY
			{
				get
				{
					return _imgPoint.Y;
				}
				set
				{
					_imgPoint.Y = value;
				}
			}

			public double X
			{
				get
				{
					return _worldPoint.X;
				}
				set
				{
					_worldPoint.X = value;
				}
			}

			public double Y
			{
				get
				{
					return _worldPoint.Y;
				}
				set
				{
					_worldPoint.Y = value;
				}
			}

			public double Z
			{
				get
				{
					return _worldPoint.Z;
				}
				set
				{
					_worldPoint.Z = value;
				}
			}
		}

		private SceneManager _manager;

		private Image3D _geometry;

		private BindingList<MapEntry> _entries = new BindingList<MapEntry>();

		private IContainer components;

		private GridControl gridControl;

		private GridView gridView;

		private GridColumn colImgX;

		private GridColumn colImgY;

		private GridColumn colTargetX;

		private GridColumn colTargetY;

		private GridColumn colTargetZ;

		private SimpleButton btnOk;

		private SimpleButton btnCancel;

		private CheckButton btnSelectImgCoord;

		private CheckButton btnSelectTargetCoord;

		private SimpleButton btnUpdateControls;

		public Image3D Image
		{
			get
			{
				return _geometry;
			}
			set
			{
				_geometry = value;
			}
		}

		public SceneManager Manager
		{
			get
			{
				return _manager;
			}
			set
			{
				if (_manager != null)
				{
					_manager.MouseClick -= frmRegisterImage_MouseClick;
					_manager.DrawDynamics -= DrawDynamics;
				}
				_manager = value;
				if (_manager != null)
				{
					_manager.MouseClick += frmRegisterImage_MouseClick;
					_manager.DrawDynamics += DrawDynamics;
				}
			}
		}

		public frmRegisterImage()
		{
			InitializeComponent();
			_entries.Add(new MapEntry());
			_entries.Add(new MapEntry());
			_entries.Add(new MapEntry());
			gridControl.DataSource = _entries;
		}

		private void DrawDynamics(SpatialVUScene scene, Graphics g)
		{
			if (_geometry == null)
			{
				return;
			}
			Color[] array = new Color[3]
			{
			Color.Red,
			Color.Green,
			Color.Purple
			};
			int num = 0;
			foreach (MapEntry entry in _entries)
			{
				DrawPointSet(scene, g, array[num++ % array.Length], entry);
			}
		}

		private void DrawPointSet(SpatialVUScene scene, Graphics g, Color c, MapEntry entry)
		{
			SPoint3D sP = _geometry.BasePoint3D + _geometry.Vx3D * entry.ImgX + _geometry.Vy3D * entry.ImgY;
			PointF pointF = scene.WorldCoordsToScreenF(sP);
			if (scene.Bounds.Contains((int)pointF.X, (int)pointF.Y))
			{
				RectangleF rect = new RectangleF(pointF.X - 10f, pointF.Y - 10f, 10f, 10f);
				using (SolidBrush brush = new SolidBrush(c))
				{
					g.FillEllipse(brush, rect);
					pointF = scene.WorldCoordsToScreenF(entry.WorldPoint);
					rect = new RectangleF(pointF.X - 10f, pointF.Y - 10f, 10f, 10f);
					g.FillEllipse(brush, rect);
				}
			}
		}

		private void frmRegisterImage_MouseClick(object sender, MouseEventArgs e)
		{
			if (_geometry == null)
			{
				return;
			}
			if (btnSelectImgCoord.Checked)
			{
				SPoint3D sPoint3D = _manager.MouseWorldLocation();
				if (gridView.GetFocusedRow() is MapEntry mapEntry)
				{
					mapEntry.ImgPoint = _geometry.ImageCoordinates(sPoint3D, _manager.ActiveScene.ViewZVector);
					gridView.RefreshData();
					Manager.RefreshDynamics();
				}
				btnSelectImgCoord.Checked = false;
				return;
			}
			if (btnSelectTargetCoord.Checked)
			{
				SPoint3D worldPoint = _manager.MouseWorldLocation();
				if (gridView.GetFocusedRow() is MapEntry focusedRow)
				{
					focusedRow.WorldPoint = worldPoint;
					gridView.RefreshData();
					int focusedRowHandle = gridView.FocusedRowHandle;
					if (focusedRowHandle >= 0 && focusedRowHandle < 3)
					{
						gridView.FocusedRowHandle = focusedRowHandle + 1;
					}
					Manager.RefreshDynamics();
				}
				btnSelectTargetCoord.Checked = false;
			}
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			if (_geometry != null)
			{
				BoundingBox extents = _geometry.Bounds();
				if (_geometry.Register(_entries.Select((MapEntry f) => f.ImgPoint).ToArray(), _entries.Select((MapEntry f) => f.WorldPoint).ToArray()))
				{
					ApplyImage(extents);
				}
				else
				{
					MessageBox.Show("Error registering image");
				}
			}
		}

		private void ApplyImage(BoundingBox e)
		{
			DataRow data = _geometry.GetData();
			if (data != null && data.RowState == DataRowState.Unchanged)
			{
				data.SetModified();
			}
			Layer layer = _geometry.GetLayer();
			if (layer?.Loader is ImageFileLayerLoader imageFileLayerLoader)
			{
				imageFileLayerLoader.UpdateImageData(_geometry);
			}
			layer?.UpdateBounds(e, _geometry);
			_manager.RefreshScenes();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void frmRegisterImage_FormClosed(object sender, FormClosedEventArgs e)
		{
			Manager = null;
		}

		private void btnUpdateControls_Click(object sender, EventArgs e)
		{
			if (_geometry == null || _manager == null || _manager.ActiveScene.ViewBounds.Contains(_geometry.Bounds()))
			{
				return;
			}
			BoundingBox boundingBox = _geometry.Bounds();
			double widthRatio = _manager.ActiveScene.WorldWidth / boundingBox.Width();
			double heightRatio = _manager.ActiveScene.WorldHeight / boundingBox.Height();
			double scale = Math.Min(widthRatio, heightRatio) / 3.0;
			_geometry.BasePoint3D = _manager.ActiveScene.ViewBounds.Center() - _manager.ActiveScene.ViewXVector * scale * boundingBox.Width() - _manager.ActiveScene.ViewYVector * scale * boundingBox.Height();
			_geometry.Vx3D = _manager.ActiveScene.ViewXVector * scale * boundingBox.Width();
			_geometry.Vy3D = _manager.ActiveScene.ViewYVector * scale * boundingBox.Height();
			ApplyImage(boundingBox);
		}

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
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(frmRegisterImage));
			gridControl = new GridControl();
			gridView = new GridView();
			colImgX = new GridColumn();
			colImgY = new GridColumn();
			colTargetX = new GridColumn();
			colTargetY = new GridColumn();
			colTargetZ = new GridColumn();
			btnOk = new SimpleButton();
			btnCancel = new SimpleButton();
			btnSelectImgCoord = new CheckButton();
			btnSelectTargetCoord = new CheckButton();
			btnUpdateControls = new SimpleButton();
			((ISupportInitialize)gridControl).BeginInit();
			((ISupportInitialize)gridView).BeginInit();
			SuspendLayout();
			gridControl.Anchor = AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom | AnchorStyles.Left;
			gridControl.EmbeddedNavigator.Margin = new Padding(2);
			gridControl.Location = new System.Drawing.Point(1, 1);
			gridControl.MainView = gridView;
			gridControl.Margin = new Padding(2);
			gridControl.Name = "gridControl";
			gridControl.Size = new System.Drawing.Size(522, 147);
			gridControl.TabIndex = 0;
			gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[1] { gridView });
			gridView.Columns.AddRange(new GridColumn[5] { colImgX, colImgY, colTargetX, colTargetY, colTargetZ });
			gridView.DetailHeight = 182;
			gridView.FixedLineWidth = 1;
			gridView.GridControl = gridControl;
			gridView.GroupPanelText = "Drag a column header here to group by that column";
			gridView.LevelIndent = 0;
			gridView.Name = "gridView";
			gridView.OptionsBehavior.AllowAddRows = DefaultBoolean.False;
			gridView.OptionsBehavior.AllowDeleteRows = DefaultBoolean.False;
			gridView.OptionsFilter.AllowFilterEditor = false;
			gridView.OptionsView.ShowGroupPanel = false;
			gridView.OptionsView.ShowViewCaption = true;
			gridView.PreviewIndent = 0;
			gridView.ViewCaption = "Mapping 2D To 3D Points";
			colImgX.Caption = "2D X";
			colImgX.FieldName = "ImgX";
			colImgX.MinWidth = 10;
			colImgX.Name = "colImgX";
			colImgX.Visible = true;
			colImgX.VisibleIndex = 0;
			colImgX.Width = 37;
			colImgY.Caption = "2D Y";
			colImgY.FieldName = "ImgY";
			colImgY.MinWidth = 10;
			colImgY.Name = "colImgY";
			colImgY.Visible = true;
			colImgY.VisibleIndex = 1;
			colImgY.Width = 37;
			colTargetX.Caption = "X";
			colTargetX.DisplayFormat.FormatString = "0.#########";
			colTargetX.DisplayFormat.FormatType = FormatType.Numeric;
			colTargetX.FieldName = "X";
			colTargetX.MinWidth = 10;
			colTargetX.Name = "colTargetX";
			colTargetX.ToolTip = "Field must be numeric";
			colTargetX.Visible = true;
			colTargetX.VisibleIndex = 2;
			colTargetX.Width = 37;
			colTargetY.Caption = "Y";
			colTargetY.DisplayFormat.FormatString = "0.#########";
			colTargetY.DisplayFormat.FormatType = FormatType.Numeric;
			colTargetY.FieldName = "Y";
			colTargetY.MinWidth = 10;
			colTargetY.Name = "colTargetY";
			colTargetY.ToolTip = "Field must be numeric";
			colTargetY.Visible = true;
			colTargetY.VisibleIndex = 3;
			colTargetY.Width = 37;
			colTargetZ.Caption = "Z";
			colTargetZ.DisplayFormat.FormatString = "0.#########";
			colTargetZ.DisplayFormat.FormatType = FormatType.Numeric;
			colTargetZ.FieldName = "Z";
			colTargetZ.MinWidth = 10;
			colTargetZ.Name = "colTargetZ";
			colTargetZ.ToolTip = "Field must be numeric";
			colTargetZ.Visible = true;
			colTargetZ.VisibleIndex = 4;
			colTargetZ.Width = 37;
			btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnOk.Location = new System.Drawing.Point(365, 165);
			btnOk.Margin = new Padding(2);
			btnOk.Name = "btnOk";
			btnOk.Size = new System.Drawing.Size(74, 22);
			btnOk.TabIndex = 3;
			btnOk.Text = "Ok";
			btnOk.Click += btnOk_Click;
			btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new System.Drawing.Point(447, 165);
			btnCancel.Margin = new Padding(2);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new System.Drawing.Size(76, 22);
			btnCancel.TabIndex = 4;
			btnCancel.Text = "Cancel";
			btnCancel.Click += btnCancel_Click;
			btnSelectImgCoord.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			btnSelectImgCoord.Location = new System.Drawing.Point(6, 163);
			btnSelectImgCoord.Margin = new Padding(2);
			btnSelectImgCoord.Name = "btnSelectImgCoord";
			btnSelectImgCoord.Size = new System.Drawing.Size(98, 24);
			btnSelectImgCoord.TabIndex = 5;
			btnSelectImgCoord.Text = "Pick 2D";
			btnSelectTargetCoord.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			btnSelectTargetCoord.Location = new System.Drawing.Point(114, 163);
			btnSelectTargetCoord.Margin = new Padding(2);
			btnSelectTargetCoord.Name = "btnSelectTargetCoord";
			btnSelectTargetCoord.Size = new System.Drawing.Size(98, 24);
			btnSelectTargetCoord.TabIndex = 6;
			btnSelectTargetCoord.Text = "Pick 3D";
			btnUpdateControls.Location = new System.Drawing.Point(252, 165);
			btnUpdateControls.Margin = new Padding(2);
			btnUpdateControls.Name = "btnUpdateControls";
			btnUpdateControls.Size = new System.Drawing.Size(110, 22);
			btnUpdateControls.TabIndex = 7;
			btnUpdateControls.Text = "Update Image";
			btnUpdateControls.Click += btnUpdateControls_Click;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.CancelButton = this.btnCancel;
			base.ClientSize = new System.Drawing.Size(528, 193);
			base.Controls.Add(btnUpdateControls);
			base.Controls.Add(btnSelectTargetCoord);
			base.Controls.Add(btnSelectImgCoord);
			base.Controls.Add(btnCancel);
			base.Controls.Add(btnOk);
			base.Controls.Add(gridControl);
			base.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
			base.Margin = new Padding(2);
			base.Name = "frmRegisterImage";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			Text = "Register Image";
			base.FormClosed += frmRegisterImage_FormClosed;
			((ISupportInitialize)gridControl).EndInit();
			((ISupportInitialize)gridView).EndInit();
			ResumeLayout(false);
		}
	}
}
