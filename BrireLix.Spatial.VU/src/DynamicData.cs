using System.Windows.Media.Media3D;
using System.ComponentModel;
using System.Collections.Generic;
namespace BrireLix.Spatial.VU
{
	/// <summary>
	/// a structure that allows the base classes to manage a channel-editing operation for interactive
	/// editing of multiple objects
	/// </summary>
	public struct EditObjectOperations
	{
		/// <summary>
		/// True if objects have been added
		/// </summary>
		public bool Added;
		/// <summary>
		/// True if vertices have been inserted
		/// </summary>
		public bool InsertVertexBefore;
		/// <summary>
		/// True if vertices have been inserted after the selected one.
		/// </summary>
		public bool InsertVertexAfter;
		/// <summary>
		/// True if vertices have been deleted
		/// </summary>
		public bool Delete;
		/// <summary>
		/// True if vertices have been moved
		/// </summary>
		public bool Move;
	}

	public delegate void EditObjectChanged(object sender, EditObjectChangedEventArgs e);

	/// <summary>
	/// Dynamic data interface
	/// </summary>
	public interface IDynamicData : System.Collections.IList, ITypedList
	{
		BoundingBox DataBounds
		{
			get;
		}
		/// <summary>
		/// Selection is kept as a set, so an index is either selected or not, with no duplicates.
		/// </summary>
		HashSet<int> SelectedIndexes
		{
			get;
		}
		Geometry GetGeometry(int index);
		/// <summary>
		/// Tests a screen point against the geometry within the tolerance and adds matches to the
		/// list.
		/// </summary>
		bool Hook(double px, double py, PerspectiveTransform tx, double tolerance, HookList list);
		void Draw(SpatialVUScene scene, Layer layer);
	}
}
