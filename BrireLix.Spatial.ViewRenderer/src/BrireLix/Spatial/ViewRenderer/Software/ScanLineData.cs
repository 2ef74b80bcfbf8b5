/*
 * Groups one row's currentY with four ndotl values and four texture U and V values, each set
 * labelled A to D.
 */
namespace BrireLix.Spatial.ViewRenderer.Software {
	public struct ScanLineData {

		public int currentY;

		public float ndotla;
		public float ndotlb;
		public float ndotlc;
		public float ndotld;

		public float TextureUA;
		public float TextureUB;
		public float TextureUC;
		public float TextureUD;

		public float TextureVA;
		public float TextureVB;
		public float TextureVC;
		public float TextureVD;
	}
}
