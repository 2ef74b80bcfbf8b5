using System.Runtime.InteropServices;

using System;
using System.Drawing.Printing;



/// <summary>
/// P/Invoke wrappers for GLU32.DLL, plus helpers that turn returned ANSI string pointers into
/// managed strings.
/// </summary>
sealed class GluNative
{
	/// <summary>
	/// Get a string from Glu.
	/// </summary>
	[DllImport("GLU32.DLL", EntryPoint = "gluGetString")]
	private static extern IntPtr GluGetString(Int32 code);
	/// <summary>
	/// Returns the GLU string for the given code as ANSI text. Marshal.PtrToStringAnsi yields null
	/// when GLU returns a null pointer.
	/// </summary>
	public static String ReadGluString(int errorCode)
	{
		IntPtr p = GluGetString(errorCode);
		// The pointer belongs to GLU, so it is only read here and never freed.
		String s = Marshal.PtrToStringAnsi(p);
		return s;
	}

	/// <summary>
	/// Same conversion as ReadGluString, reading the string through the gluGetString import
	/// declared above.
	/// </summary>
	public static String ReadGluStringFromHandle(int errorCode)
	{
		IntPtr p = GluGetString(errorCode);
		String s = Marshal.PtrToStringAnsi(p);
		return s;
	}	

	/// <summary>
	/// Second import of gluOrtho2D with a different signature. It is kept private and is not
	/// called from this class.
	/// </summary>
	[DllImport("GLU32.DLL", EntryPoint = "gluOrtho2D")]
	private static extern IntPtr GluOrtho2DHandle(int code);

	/// <summary>
	/// Set up a 2D orthographic projection matrix.
	/// </summary>
	[DllImport("GLU32.DLL", EntryPoint = "gluOrtho2D")]
	public extern static void GluOrtho2D(double left,  double right, double bottom,  double top);

	/// <summary>
	/// Set up a perspective projection matrix.
	/// </summary>
	[DllImport("GLU32.DLL", EntryPoint = "gluPerspective")]
	public static extern void GluPerspective(double fovy, double aspect, double zNear, double zFar);

	/// <summary>
	///  Define a picking region.
	/// </summary>
	[DllImport("GLU32.DLL", EntryPoint = "gluPickMatrix")]
    public static extern void GluPickMatrix(double x, double y, double width, double height, Int32[] viewport);

	/// <summary>
	/// 	 Set up a viewing transformation.
	/// </summary>
	[DllImport("GLU32.DLL", EntryPoint = "gluLookAt")]
    public static extern void GluLookAt(double eyex, double eyey, double eyez, double centerx, double centery, double centerz,	
         double upx, double upy, double upz);

	/// <summary>
	/// 	 Map object coordinates to window coordinates.
	/// </summary>
	[DllImport("GLU32.DLL", EntryPoint = "gluProject")]
    public static extern Int32 GluProject(double objx, double objy, double objz, double[] modelMatrix, double[] projMatrix,
		Int32[] viewport, out double winx, out double winy, out double winz);

	/// <summary>
	/// Map window coordinates to object coordinates.
	/// </summary>
	[DllImport("GLU32.DLL", EntryPoint = "gluUnProject")]
    public static extern void GluUnProject(double winx, double winy, double winz, double[] modelMatrix, double[] projMatrix,
		Int32[] viewport, out double objx, out double objy, out double objz);

	/// <summary>
	///  Scale an image to an arbitrary size
	/// </summary>
	[DllImport("GLU32.DLL", EntryPoint = "gluScaleImage")]
    public static extern void ScaleImage(int format, int widthin, int heightin, int typein, IntPtr datain, 
		int widthout, int heightout, int typeout, IntPtr dataout);

	/// <summary>
	/// 	 Create a 1D mipmapped texture
	/// </summary>
	[DllImport("GLU32.DLL", EntryPoint = "gluBuild1DMipmaps")]
	public static extern Int32 GluBuild1DMipmaps(int target, int components, int width, int format, int type, IntPtr data);

	/// <summary>
	/// Create a 2D mipmapped texture.
	/// </summary>
	[DllImport("GLU32.DLL", EntryPoint = "gluBuild2DMipmaps")]
	public static extern Int32 GluBuild2DMipmaps(int target, int components, int width, int height, int format, int type, IntPtr data);

	/// <summary>
	/// 	 Create a new quadric state object.
	/// </summary>
	[DllImport("GLU32.DLL", EntryPoint = "gluNewQuadric")]
    public static extern IntPtr GluNewQuadric();

	/// <summary>
	/// Draw a sphere.
	/// </summary>
	[DllImport("GLU32.DLL", EntryPoint = "gluSphere")]
    public static extern void GluSphere(IntPtr quad, double radius, Int32 slices, Int32 stacks);

	/// <summary>
	/// 	 Draw a cylinder.
	/// </summary>
	[DllImport("GLU32.DLL", EntryPoint = "gluCylinder")]
	public static extern void GluCylinder(IntPtr quad, double baseRad, double topRad, double height, Int32 slices, Int32 stacks);

	/// <summary>
	/// Draw a disk.
	/// </summary>
	[DllImport("GLU32.DLL", EntryPoint = "gluDisk")]
	public static extern void GluDisk(IntPtr quad, double baseRad, double topRad, Int32 slices, Int32 stacks);

	/// <summary>
	/// 	 Specifies the draw style for quadrics.
	/// </summary>
	[DllImport("GLU32.DLL", EntryPoint = "gluQuadricDrawStyle")]
	public static extern void GluQuadricDrawStyle(IntPtr quad,uint drawStyle);

	/// <summary>
	/// 	 Specifies what kind of normals are desired for quadrics.
	/// </summary>
	[DllImport("GLU32.DLL", EntryPoint = "gluQuadricNormals")]
	public static extern void GluQuadricNormals(IntPtr quad, uint normals);

	/// <summary>
	///  Specifies what kind of texture coordinates are desired for quadrics.
	/// </summary>
	[DllImport("GLU32.DLL", EntryPoint = "gluQuadricTexture")]
    public static extern void GluQuadricTexture(IntPtr quad, uint texture);	
}
