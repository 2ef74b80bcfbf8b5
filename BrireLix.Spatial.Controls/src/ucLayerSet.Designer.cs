using BrireLix.Spatial.VU;
using System.Windows.Forms;
using DevExpress.Utils;
using System.Drawing.Imaging;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraTreeList;
using ColorMine.ColorSpaces;

namespace BrireLix.Spatial.Controls
{
	public partial class ucLayerSet : UserControl
	{
		private class AllNodesUnselect : TreeListOperation
		{
			public override void Execute(TreeListNode node)
			{
				node.Selected = false;
			}
		}
		public delegate void FilesDroppedDelegate(Layer layer, string[] files, bool droppedUnder);
		public delegate void ObjectDroppedDelegate(Layer layer, IDataObject obj, bool droppedUnder);
		public delegate void ObjectDroppedThemeItemDelegate(LayerThemeItem item, IDataObject obj);
	}
}
