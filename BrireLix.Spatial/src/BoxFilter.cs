/*
 * Holds six planes and tests bounding boxes against them: a box passes only when every plane has
 * at least one of its corners on the kept side, checked plane by plane.
 */
namespace BrireLix.Spatial
{
	public class BoxFilter
	{
		public Plane Left = new Plane();

		public Plane Right = new Plane();

		public Plane Top = new Plane();

		public Plane Bottom = new Plane();

		public Plane Front = new Plane();

		public Plane Back = new Plane();

		public BoxFilter()
		{
		}

		public bool Intersects(BoundingBox box)
		{
			if (!this.Left.Intersects(box)) return false;
			if (!this.Right.Intersects(box)) return false;
			if (!this.Top.Intersects(box)) return false;
			if (!this.Bottom.Intersects(box)) return false;
			if (!this.Front.Intersects(box)) return false;
			if (!this.Back.Intersects(box)) return false;
			return true;
		}

		/// <summary>
		/// Each plane is rebuilt through Plane.Copy, so the new filter shares no Plane objects with
		/// this one.
		/// </summary>
		public BoxFilter Copy()
		{
			return new BoxFilter()
			{
				Left = this.Left.Copy(),
				Right = this.Right.Copy(),
				Top = this.Top.Copy(),
				Bottom = this.Bottom.Copy(),
				Front = this.Front.Copy(),
				Back = this.Back.Copy(),
			};
		}
	}
}
