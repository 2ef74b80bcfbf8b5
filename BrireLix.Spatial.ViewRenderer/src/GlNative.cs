/*
 * Exposes OpenGL to managed code in two layers: fixed entry points imported straight from
 * OPENGL32.DLL through DllImport, and further entry points resolved at run time into static
 * delegate fields by LoadExtensions. Wrappers that invoke those fields need LoadExtensions to have
 * run first, and a field stays null when the driver reports no address for its name. The managed
 * helpers pin arrays with GCHandle, marshal strings and StringBuilder buffers, and wrap single
 * names in one-element arrays before calling native code. The four vertex-array helpers share
 * static handle fields that keep the newest array pinned until the next call of the same kind
 * replaces it, while buffer and 3D texture uploads pin only for the length of one call. Texture
 * loaders open a System.Drawing bitmap, lock it as 32-bit pixels and upload it through TexImage2D.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
/// <summary>
/// Every member is static and the class holds no instance data, so the loaded delegates and the
/// pinned-array handles are process-wide and shared by every caller of these methods.
/// </summary>
internal sealed class GlNative
{
	public static int state;
	/// <summary>
	/// The delegate fields from here down are the ones LoadExtensions can fill from driver
	/// addresses. A field is null before that call and stays null when GetProcedure finds address
	/// zero for its name, and invoking a null delegate throws NullReferenceException, so optional
	/// entry points need a null check before use.
	/// </summary>
	public static IntAction intActionProc;
	public static IntNotifier intNotifierProc;
	public static IntDoubleAction intDoubleActionProc;
	public static IntDoubleArrayAction intDoubleArrayActionProc;
	public static IntFloatAction intFloatActionProc;
	public static IntFloatArrayAction intFloatArrayActionProc;
	public static IntPairObserver intPairObserverProc;
	public static IntArrayAction intArrayActionProc;
	public static IntShortAction intShortActionProc;
	public static IntShortArrayCounter intShortArrayCounterProc;
	public static IntDoublePairAction intDoublePairActionProc;
	public static IntDoubleArrayCounter intDoubleArrayCounterProc;
	public static IntPairFloatCounter intPairFloatCounterProc;
	public static IntFloatArrayCounter intFloatArrayCounterProc;
	public static IntTripleAction intTripleActionProc;
	public static IntArrayCounter intArrayCounterProc;
	public static IntTwoShortAction intTwoShortActionProc;
	public static IntShortArrayAction intShortArrayActionProc;
	public static IntThreeDoubleAction intThreeDoubleActionProc;
	public static IntDoubleArrayStorer intDoubleArrayStorerProc;
	public static IntThreeFloatAction intThreeFloatActionProc;
	public static IntFloatArrayStorer intFloatArrayStorerProc;
	public static FourIntHandler fourIntHandlerProc;
	public static IntArrayProcessor intArrayProcessorProc;
	public static IntThreeShortAction intThreeShortActionProc;
	public static IntShortArrayHandler intShortArrayHandlerProc;
	public static IntFourDoubleAction intFourDoubleActionProc;
	public static IntDoubleArrayHandler intDoubleArrayHandlerProc;
	public static IntFourFloatAction intFourFloatActionProc;
	public static IntFloatArrayHandler intFloatArrayHandlerProc;
	public static FiveIntHandler fiveIntHandlerProc;
	public static IntArrayResetter intArrayResetterProc;
	public static IntFourShortAction intFourShortActionProc;
	public static IntShortArrayLoader intShortArrayLoaderProc;
	public static IntPairHandler intPairHandlerProc;
	/// <summary>
	/// deleteBuffersProc backs both DeleteBuffers overloads and genBuffersProc backs GenBuffers and
	/// GenBuffer; each receives a count and an int array that the native side reads from or writes
	/// into.
	/// </summary>
	public static IntArrayBuffer deleteBuffersProc;
	public static IntArrayStorer genBuffersProc;
	public static IntFlagQuery intFlagQueryProc;
	/// <summary>
	/// Private and invoked only by the IntPtr overload of BufferData; the Array overload reaches it
	/// after pinning the managed array.
	/// </summary>
	private static IntPairPointerIntAction bufferDataProc;
	/// <summary>
	/// Private and invoked only by the IntPtr overload of BufferSubData, which the Array overload
	/// calls with a pinned address.
	/// </summary>
	private static TripleIntPointerAction bufferSubDataProc;
	public static IntTriplePointerAction intTriplePointerActionProc;
	public static IntTriplePointerQuery intTriplePointerQueryProc;
	public static IntBoolQuery intBoolQueryProc;
	public static IntPairIntArrayProcessor intPairIntArrayProcessorProc;
	public static IntPairPointerArrayAction intPairPointerArrayActionProc;
	/// <summary>
	/// genNamesAProc backs GenNamesA and GenNameA, and deleteNamesAProc backs both DeleteNamesA
	/// overloads; the count passed tells the native side how many ints of the array to fill or
	/// read.
	/// </summary>
	public static IntArrayNotifier genNamesAProc;
	public static IntArrayEnqueuer deleteNamesAProc;
	public static IntPairPredicate intPairPredicateProc;
	public static IntPairAction intPairActionProc;
	public static IntSink intSinkProc;
	public static IntPairIntArrayResponder intPairIntArrayResponderProc;
	public static IntPairIntArrayWriter intPairIntArrayWriterProc;
	public static IntPairUIntArrayAction intPairUIntArrayActionProc;
	public static IntBoolPointerAction intBoolPointerActionProc;
	public static IntReceiver intReceiverProc;
	public static IntEnqueuer intEnqueuerProc;
	/// <summary>
	/// Private; ProgramString is its only caller and always passes the fixed value 34933 as the
	/// second argument, followed by the string's Length and the string itself.
	/// </summary>
	private static IntTripleStringAction programStringProc;
	/// <summary>
	/// LoadProgram calls this between creating a name and calling ProgramString, and it is the only
	/// step that ties the new name to the source, because ProgramString receives the target but no
	/// name.
	/// </summary>
	public static IntPairReceiver bindProgramProc;
	/// <summary>
	/// deleteProgramsProc backs DeletePrograms and DeleteProgram, and genProgramsProc backs
	/// GenPrograms and GenProgram, which LoadProgram uses to create its name.
	/// </summary>
	public static IntArrayProducer deleteProgramsProc;
	public static IntArrayCallback genProgramsProc;
	public static IntPairFourFloatAction intPairFourFloatActionProc;
	public static IntPairFourFloatHandler intPairFourFloatHandlerProc;
	/// <summary>
	/// Called by GetProgramiv with a caller-sized array; GetProgram passes a one-element array for
	/// queries that yield one value.
	/// </summary>
	public static IntPairIntArrayHandler getProgramivProc;
	public static IntPairFloatArrayObserver intPairFloatArrayObserverProc;
	public static IntPairFloatArrayAction intPairFloatArrayActionProc;
	public static IntPairFloatHandler intPairFloatHandlerProc;
	public static IntThreeFloatCallback intThreeFloatCallbackProc;
	public static IntFourFloatCallback intFourFloatCallbackProc;
	public static IntFourResponder intFourResponderProc;
	public static IntTripleUIntAction intTripleUIntActionProc;
	public static IntPairPointerAction intPairPointerActionProc;
	public static SevenIntPointerAction sevenIntPointerActionProc;
	/// <summary>
	/// Reached only through the two TexImage3D overloads, which pass all ten arguments through
	/// unchanged.
	/// </summary>
	public static NineIntPointerAction texImage3DProc;
	public static IntSignal intSignalProc;
	public static FloatPairAction floatPairActionProc;
	public static IntQuery intQueryProc;
	/// <summary>
	/// Private; ShaderSource is its caller and always hands it one string with a one-element length
	/// array.
	/// </summary>
	private static IntPairStringArrayIntArrayAction shaderSourceProc;
	public static IntPredicate intPredicateProc;
	public static IntDequeuer intDequeuerProc;
	public static IntFunc intFuncProc;
	public static IntPairStorer intPairStorerProc;
	public static IntProvider intProviderProc;
	public static IntPairCallback intPairCallbackProc;
	public static IntStepAction intStepActionProc;
	public static IntFlagSignal intFlagSignalProc;
	public static IntResponder intResponderProc;
	public static IntPairFloatArrayCallback intPairFloatArrayCallbackProc;
	public static IntPairIntArrayAction intPairIntArrayActionProc;
	public static IntTripleRefStringAction intTripleRefStringActionProc;
	public static IntTripleRefStringHandler intTripleRefStringHandlerProc;
	public static IntPairRefIntArrayAction intPairRefIntArrayActionProc;
	public static IntStringResponder intStringResponderProc;
	public static IntPairRefStringAction intPairRefStringActionProc;
	public static IntPairFloatArrayLoader intPairFloatArrayLoaderProc;
	public static IntPairFloatArrayStorer intPairFloatArrayStorerProc;
	public static IntStringQuery intStringQueryProc;
	/// <summary>
	/// Private; GetInfoLog is its caller and supplies a 1024-character StringBuilder plus a length
	/// variable passed by reference.
	/// </summary>
	private static IntPairRefIntBuilderAction infoLogProc;
	public static IntPairStringAction intPairStringActionProc;
	public static IntFloatNotifier intFloatNotifierProc;
	public static IntPairFloatSignal intPairFloatSignalProc;
	public static IntThreeFloatHandler intThreeFloatHandlerProc;
	public static IntFourFloatHandler intFourFloatHandlerProc;
	public static IntPairResponder intPairResponderProc;
	public static IntTripleSignal intTripleSignalProc;
	public static FourIntSignal fourIntSignalProc;
	public static FourIntCallback fourIntCallbackProc;
	public static IntFloatArrayResponder intFloatArrayResponderProc;
	public static IntFloatArrayUpdater intFloatArrayUpdaterProc;
	public static IntFloatArrayLoader intFloatArrayLoaderProc;
	public static IntFloatArrayWriter intFloatArrayWriterProc;
	public static IntArrayFlusher intArrayFlusherProc;
	public static IntArrayUpdater intArrayUpdaterProc;
	public static IntArrayWriter intArrayWriterProc;
	public static IntArrayLoader intArrayLoaderProc;
	public static IntPairBoolFloatArrayHandler intPairBoolFloatArrayHandlerProc;
	public static IntPairBoolFloatArrayAction intPairBoolFloatArrayActionProc;
	public static IntPairBoolFloatArrayCallback intPairBoolFloatArrayCallbackProc;
	public static IntFlagPredicate intFlagPredicateProc;
	public static IntPairNotifier intPairNotifierProc;
	public static IntArrayConsumer intArrayConsumerProc;
	/// <summary>
	/// genNamesBProc and genNamesCProc are private and reached only through the GenNamesB,
	/// GenNameB, GenNamesC and GenNameC wrappers further down.
	/// </summary>
	private static IntIntArrayHandler genNamesBProc;
	public static IntFourReceiver intFourReceiverProc;
	public static IntPairIntArrayLoader intPairIntArrayLoaderProc;
	public static IntValidator intValidatorProc;
	public static IntPairSignal intPairSignalProc;
	public static IntArrayDequeuer intArrayDequeuerProc;
	private static IntArrayReceiver genNamesCProc;
	public static IntQueryHandler intQueryHandlerProc;
	public static FiveIntAction fiveIntActionProc;
	public static FiveIntCallback fiveIntCallbackProc;
	public static SixIntAction sixIntActionProc;
	public static FourIntAction fourIntActionProc;
	public static IntTripleIntArrayAction intTripleIntArrayActionProc;
	public static IntCallback intCallbackProc;
	/// <summary>
	/// Holds the pin on the array most recently passed to the Array overload of ColorPointer. A
	/// default GCHandle reports IsAllocated as false, which is how the first call learns there is
	/// nothing to release; after that the handle is freed only when a later call replaces it.
	/// </summary>
	private static GCHandle colorPointerHandle;
	/// <summary>
	/// Same role as colorPointerHandle for the Array overload of NormalPointer.
	/// </summary>
	private static GCHandle normalPointerHandle;
	/// <summary>
	/// Same role for TexCoordPointer, whose float[] overload also ends up pinning through this
	/// handle.
	/// </summary>
	private static GCHandle texCoordPointerHandle;
	/// <summary>
	/// Same role for VertexPointer, whose float[] overload also ends up pinning through this
	/// handle.
	/// </summary>
	private static GCHandle vertexPointerHandle;

	/// <summary>
	/// Each DllImport binds a fixed export of OPENGL32.DLL named by EntryPoint. The C# name can
	/// differ from the export, and several C# methods share one export with different parameter
	/// types, so the EntryPoint string, not the method name, decides which native function runs.
	/// </summary>
	[DllImport("OPENGL32.DLL", EntryPoint = "glAccum")]
	public static extern void Accum(int p0, float p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glAlphaFunc")]
	public static extern void AlphaFunc(int p0, float p1);

	/// <summary>
	/// p0 is how many texture names p1 holds, and the driver writes one flag per name into p2, so
	/// p2 needs at least p0 elements.
	/// </summary>
	[DllImport("OPENGL32.DLL", EntryPoint = "glAreTexturesResident")]
	public static extern bool AreTexturesResident(int p0, uint[] p1, bool[] p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glArrayElement")]
	public static extern void ArrayElement(int p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glBegin")]
	public static extern void Begin(int p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glBindTexture")]
	public static extern void BindTexture(int p0, uint p1);

	/// <summary>
	/// p6 holds the bitmap's bit rows, read during the call. With the default unpack alignment of
	/// 4, a bitmap 10 pixels wide needs 2 bytes of bits per row padded to 4, so a 3-row bitmap
	/// takes 12 bytes.
	/// </summary>
	[DllImport("OPENGL32.DLL", EntryPoint = "glBitmap")]
	public static extern void Bitmap(int p0, int p1, float p2, float p3, float p4, float p5, byte[] p6);

	[DllImport("OPENGL32.DLL", EntryPoint = "glBlendFunc")]
	public static extern void BlendFunc(int p0, int p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glCallList")]
	public static extern void CallList(uint p0);

	/// <summary>
	/// This overload passes the list names as 32-bit ints; p0 is how many to call and p1 must be
	/// the type code for 32-bit integer elements so the driver steps through p2 correctly.
	/// </summary>
	[DllImport("OPENGL32.DLL", EntryPoint = "glCallLists")]
	public static extern void CallLists(int p0, int p1, int[] p2);

	/// <summary>
	/// The string is marshalled with the default ANSI charset, one byte per character, so each
	/// character becomes one list name offset and p1 must be a byte-sized element type.
	/// </summary>
	[DllImport("OPENGL32.DLL", EntryPoint = "glCallLists")]
	public static extern void CallLists(int p0, int p1, string p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glClear")]
	public static extern void Clear(int p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glClearAccum")]
	public static extern void ClearAccum(float p0, float p1, float p2, float p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glClearColor")]
	public static extern void ClearColor(float p0, float p1, float p2, float p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glClearDepth")]
	public static extern void ClearDepth(double p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glClearIndex")]
	public static extern void ClearIndex(float p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glClearStencil")]
	public static extern void ClearStencil(int p0);

	/// <summary>
	/// p1 must hold four doubles, the coefficients of the plane equation, which the driver reads
	/// during the call.
	/// </summary>
	[DllImport("OPENGL32.DLL", EntryPoint = "glClipPlane")]
	public static extern void ClipPlane(int p0, double[] p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColor3b")]
	public static extern void Color3b(sbyte p0, sbyte p1, sbyte p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColor3bv")]
	public static extern void Color3bv(ref sbyte p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColor3d")]
	public static extern void Color3d(double p0, double p1, double p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColor3dv")]
	public static extern void Color3dv(double[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColor3f")]
	public static extern void Color3f(float p0, float p1, float p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColor3fv")]
	public static extern void Color3fv(float[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColor3i")]
	public static extern void Color3i(int p0, int p1, int p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColor3iv")]
	public static extern void Color3iv(int[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColor3s")]
	public static extern void Color3s(short p0, short p1, short p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColor3sv")]
	public static extern void Color3sv(short[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColor3ub")]
	public static extern void Color3ub(byte p0, byte p1, byte p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColor3ubv")]
	public static extern void Color3ubv(byte[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColor3ui")]
	public static extern void Color3ui(uint p0, uint p1, uint p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColor3uiv")]
	public static extern void Color3uiv(uint[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColor3us")]
	public static extern void Color3us(short p0, ushort p1, ushort p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColor3usv")]
	public static extern void Color3usv(short[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColor4b")]
	public static extern void Color4b(sbyte p0, sbyte p1, sbyte p2, sbyte p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColor4bv")]
	public static extern void Color4bv(sbyte[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColor4d")]
	public static extern void Color4d(double p0, double p1, double p2, double p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColor4dv")]
	public static extern void Color4dv(double[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColor4f")]
	public static extern void Color4f(float p0, float p1, float p2, float p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColor4fv")]
	public static extern void Color4fv(float[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColor4i")]
	public static extern void Color4i(int p0, int p1, int p2, int p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColor4iv")]
	public static extern void Color4iv(int[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColor4s")]
	public static extern void Color4s(short p0, short p1, short p2, short p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColor4sv")]
	public static extern void Color4sv(short[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColor4ub")]
	public static extern void Color4ub(byte p0, byte p1, byte p2, byte p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColor4ubv")]
	public static extern void Color4ubv(byte[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColor4ui")]
	public static extern void Color4ui(uint p0, uint p1, uint p2, uint p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColor4uiv")]
	public static extern void Color4uiv(uint[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColor4us")]
	public static extern void Color4us(ushort p0, ushort p1, ushort p2, ushort p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColor4usv")]
	public static extern void Color4usv(ushort[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColorMask")]
	public static extern void ColorMask(bool p0, bool p1, bool p2, bool p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glColorMaterial")]
	public static extern void ColorMaterial(int p0, int p1);

	/// <summary>
	/// GL reads client arrays when drawing, not when the pointer is set, so memory passed here must
	/// stay valid until the draws that use it have run; the Array overload below keeps its pin
	/// alive in colorPointerHandle for that reason.
	/// </summary>
	[DllImport("OPENGL32.DLL", EntryPoint = "glColorPointer")]
	public static extern void ColorPointer(int p0, int p1, int p2, IntPtr p3);

	/// <summary>
	/// The int lands in the pointer slot of the native call; with an array buffer bound it is read
	/// as a byte offset into that buffer rather than as an address.
	/// </summary>
	[DllImport("OPENGL32.DLL", EntryPoint = "glColorPointer")]
	public static extern void ColorPointer(int p0, int p1, int p2, int p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glCopyPixels")]
	public static extern void CopyPixels(int p0, int p1, int p2, int p3, int p4);

	[DllImport("OPENGL32.DLL", EntryPoint = "glCopyTexImage1D")]
	public static extern void CopyTexImage1D(int p0, int p1, int p2, int p3, int p4, int p5, int p6);

	[DllImport("OPENGL32.DLL", EntryPoint = "glCopyTexImage2D")]
	public static extern void CopyTexImage2D(int p0, int p1, int p2, int p3, int p4, int p5, int p6, int p7);

	[DllImport("OPENGL32.DLL", EntryPoint = "glCopyTexSubImage1D")]
	public static extern void CopyTexSubImage1D(int p0, int p1, int p2, int p3, int p4, int p5);

	[DllImport("OPENGL32.DLL", EntryPoint = "glCopyTexSubImage2D")]
	public static extern void CopyTexSubImage2D(int p0, int p1, int p2, int p3, int p4, int p5, int p6, int p7);

	[DllImport("OPENGL32.DLL", EntryPoint = "glCullFace")]
	public static extern void CullFace(int p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glDeleteLists")]
	public static extern void DeleteLists(uint p0, int p1);

	/// <summary>
	/// p0 is how many names the driver reads from p1, so it must not exceed the array's length.
	/// </summary>
	[DllImport("OPENGL32.DLL", EntryPoint = "glDeleteTextures")]
	public static extern void DeleteTextures(int p0, int[] p1);

	/// <summary>
	/// The ref passes the address of one int, so p0 must be 1; a larger count would make the driver
	/// read past the variable.
	/// </summary>
	[DllImport("OPENGL32.DLL", EntryPoint = "glDeleteTextures")]
	public static extern void DeleteTexture(int p0, ref int p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glDepthFunc")]
	public static extern void DepthFunc(int p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glDepthMask")]
	public static extern void DepthMask(bool p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glDepthRange")]
	public static extern void DepthRange(double p0, double p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glDisable")]
	public static extern void Disable(int p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glDisableClientState")]
	public static extern void DisableClientState(int p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glDrawArrays")]
	public static extern void DrawArrays(int p0, int p1, int p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glDrawBuffer")]
	public static extern void DrawBuffer(int p0);

	/// <summary>
	/// The int[] is marshalled for the duration of the call only, which suffices because the
	/// indices are consumed before the call returns; p2 must be the type code for 32-bit indices to
	/// match the array.
	/// </summary>
	[DllImport("OPENGL32.DLL", EntryPoint = "glDrawElements")]
	public static extern void DrawElements(int p0, int p1, int p2, int[] p3);

	/// <summary>
	/// Takes indices already in unmanaged memory that the caller owns and keeps valid for the call.
	/// </summary>
	[DllImport("OPENGL32.DLL", EntryPoint = "glDrawElements")]
	public static extern void DrawElements(int p0, int p1, int p2, IntPtr p3);

	/// <summary>
	/// With an element buffer bound, the int is a byte offset into it; for 32-bit indices an offset
	/// of 12 starts drawing at the fourth index.
	/// </summary>
	[DllImport("OPENGL32.DLL", EntryPoint = "glDrawElements")]
	public static extern void DrawElements(int p0, int p1, int p2, int p3);

	/// <summary>
	/// p4 must hold width times height pixels in the given format and type; 100 by 50 pixels of 4
	/// bytes each reads 20,000 bytes.
	/// </summary>
	[DllImport("OPENGL32.DLL", EntryPoint = "glDrawPixels")]
	public static extern void DrawPixels(int p0, int p1, int p2, int p3, byte[] p4);

	[DllImport("OPENGL32.DLL", EntryPoint = "glEdgeFlag")]
	public static extern void EdgeFlag(bool p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glEdgeFlagPointer")]
	public static extern void EdgeFlagPointer(int p0, IntPtr p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glEdgeFlagPointer")]
	public static extern void EdgeFlagPointer(int p0, int p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glEdgeFlagv")]
	public static extern void EdgeFlagv(bool[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glEnable")]
	public static extern void Enable(int p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glEnableClientState")]
	public static extern void EnableClientState(int p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glEnd")]
	public static extern void End();

	[DllImport("OPENGL32.DLL", EntryPoint = "glEndList")]
	public static extern void EndList();

	[DllImport("OPENGL32.DLL", EntryPoint = "glEvalCoord1d")]
	public static extern void EvalCoord1d(double p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glEvalCoord1dv")]
	public static extern void EvalCoord1dv(double[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glEvalCoord1f")]
	public static extern void EvalCoord1f(float p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glEvalCoord1fv")]
	public static extern void EvalCoord1fv(float[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glEvalCoord2d")]
	public static extern void EvalCoord2d(double p0, double p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glEvalCoord2dv")]
	public static extern void EvalCoord2dv(double[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glEvalCoord2f")]
	public static extern void EvalCoord2f(float p0, float p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glEvalCoord2fv")]
	public static extern void EvalCoord2fv(ref float p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glEvalMesh1")]
	public static extern void EvalMesh1(int p0, int p1, int p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glEvalMesh2")]
	public static extern void EvalMesh2(int p0, int p1, int p2, int p3, int p4);

	[DllImport("OPENGL32.DLL", EntryPoint = "glEvalPoint1")]
	public static extern void EvalPoint1(int p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glEvalPoint2")]
	public static extern void EvalPoint2(int p0, int p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glFeedbackBuffer")]
	public static extern void FeedbackBuffer(int p0, int p1, float[] p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glFinish")]
	public static extern void Finish();

	[DllImport("OPENGL32.DLL", EntryPoint = "glFlush")]
	public static extern void Flush();

	[DllImport("OPENGL32.DLL", EntryPoint = "glFogf")]
	public static extern void Fogf(int p0, float p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glFogfv")]
	public static extern void FogfvArray(int p0, float[] p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glFogi")]
	public static extern void Fogi(int p0, int p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glFogiv")]
	public static extern void Fogiv(int p0, int[] p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glFrontFace")]
	public static extern void FrontFace(int p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glFrustum")]
	public static extern void Frustum(double p0, double p1, double p2, double p3, double p4, double p5);

	/// <summary>
	/// Returns the first of p0 consecutive list names, or 0 when none could be allocated; a call
	/// for 3 names that returns 7 reserves 7, 8 and 9.
	/// </summary>
	[DllImport("OPENGL32.DLL", EntryPoint = "glGenLists")]
	public static extern uint GenLists(int p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glGenTextures")]
	public static extern void GenTextures(int p0, uint[] p1);

	/// <summary>
	/// The ref points at one uint, so p0 must be 1; the driver writes the single new name into that
	/// variable.
	/// </summary>
	[DllImport("OPENGL32.DLL", EntryPoint = "glGenTextures")]
	public static extern void GenTexture(int p0, ref uint p1);

	/// <summary>
	/// ArraySubType I1 makes each element a single byte, matching the one-byte values the function
	/// writes, and the In and Out pair copies those bytes back into the managed array after the
	/// call; the array needs a slot for every value the queried state has.
	/// </summary>
	[DllImport("OPENGL32.DLL", EntryPoint = "glGetBooleanv")]
	public static extern void GetBooleanv(int p0, [In, Out, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I1)] bool[] p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glGetClipPlane")]
	public static extern void GetClipPlane(int p0, double[] p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glGetDoublev")]
	public static extern void GetDoublev(int p0, double[] p1);

	/// <summary>
	/// Returns the current error code, 0 when none is recorded; each call reports and clears one
	/// recorded error, so draining all of them means calling until 0 comes back.
	/// </summary>
	[DllImport("OPENGL32.DLL", EntryPoint = "glGetError")]
	public static extern int GetError();

	[DllImport("OPENGL32.DLL", EntryPoint = "glGetFloatv")]
	public static extern void GetFloatv(int p0, float[] p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glGetIntegerv")]
	public static extern void GetIntegerv(int p0, int[] p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glGetLightfv")]
	public static extern void GetLightfv(int p0, int p1, float[] p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glGetLightiv")]
	public static extern void GetLightiv(int p0, int p1, int[] p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glGetMapdv")]
	public static extern void GetMapdv(int p0, int p1, double[] p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glGetMapfv")]
	public static extern void GetMapfv(int p0, int p1, float[] p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glGetMapiv")]
	public static extern void GetMapiv(int p0, int p1, int[] p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glGetMaterialfv")]
	public static extern void GetMaterialfv(int p0, int p1, float[] p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glGetMaterialiv")]
	public static extern void GetMaterialiv(int p0, int p1, int[] p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glGetPixelMapfv")]
	public static extern void GetPixelMapfv(int p0, float[] p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glGetPixelMapuiv")]
	public static extern void GetPixelMapuiv(int p0, uint[] p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glGetPixelMapusv")]
	public static extern void GetPixelMapusv(int p0, ushort[] p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glGetPointerv")]
	public static extern void GetPointerv(int p0, ref int p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glGetPolygonStipple")]
	public static extern void GetPolygonStipple(byte[] p0);

	/// <summary>
	/// Private because it returns a pointer to driver-owned text; GetGlString converts it to a
	/// managed string.
	/// </summary>
	[DllImport("OPENGL32.DLL", EntryPoint = "glGetString")]
	private static extern IntPtr GetString(int p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glGetTexEnvfv")]
	public static extern void GetTexEnvfv(int p0, int p1, float[] p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glGetTexEnviv")]
	public static extern void GetTexEnviv(int p0, int p1, int[] p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glGetTexGendv")]
	public static extern void GetTexGendv(int p0, int p1, double[] p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glGetTexGenfv")]
	public static extern void GetTexGenfv(int p0, int p1, float[] p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glGetTexGeniv")]
	public static extern void GetTexGeniv(int p0, int p1, int[] p2);

	/// <summary>
	/// p4 must point at caller-owned memory large enough for the whole requested mipmap level in
	/// the given format and type; the driver writes it before returning.
	/// </summary>
	[DllImport("OPENGL32.DLL", EntryPoint = "glGetTexImage")]
	public static extern void GetTexImage(int p0, int p1, int p2, int p3, IntPtr p4);

	[DllImport("OPENGL32.DLL", EntryPoint = "glGetTexLevelParameterfv")]
	public static extern void GetTexLevelParameterfv(int p0, int p1, int p2, float[] p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glGetTexLevelParameteriv")]
	public static extern void GetTexLevelParameteriv(int p0, int p1, int p2, int[] p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glGetTexParameterfv")]
	public static extern void GetTexParameterfv(int p0, int p1, float[] p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glGetTexParameteriv")]
	public static extern void GetTexParameteriv(int p0, int p1, int[] p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glHint")]
	public static extern void Hint(int p0, int p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glIndexMask")]
	public static extern void IndexMask(uint p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glIndexPointer")]
	public static extern void IndexPointer(int p0, int p1, int[] p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glIndexd")]
	public static extern void Indexd(double p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glIndexdv")]
	public static extern void Indexdv(double[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glIndexf")]
	public static extern void Indexf(float p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glIndexfv")]
	public static extern void Indexfv(float[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glIndexi")]
	public static extern void IndexI(int p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glIndexiv")]
	public static extern void Indexiv(int[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glIndexs")]
	public static extern void Indexs(short p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glIndexsv")]
	public static extern void Indexsv(short[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glIndexub")]
	public static extern void Indexub(byte p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glIndexubv")]
	public static extern void Indexubv(byte[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glInitNames")]
	public static extern void InitNames();

	[DllImport("OPENGL32.DLL", EntryPoint = "glInterleavedArrays")]
	public static extern void InterleavedArrays(int p0, int p1, IntPtr p2);

	/// <summary>
	/// The int goes into the pointer slot, so with an array buffer bound it is read as a byte
	/// offset into that buffer.
	/// </summary>
	[DllImport("OPENGL32.DLL", EntryPoint = "glInterleavedArrays")]
	public static extern void InterleavedArrays(int p0, int p1, int p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glIsEnabled")]
	public static extern bool IsEnabled(int p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glIsList")]
	public static extern bool IsList(uint p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glIsTexture")]
	public static extern bool IsTexture(uint p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glLightModelf")]
	public static extern void LightModelf(int p0, float p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glLightModelfv")]
	public static extern void LightModelfv(int p0, float[] p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glLightModeli")]
	public static extern void LightModeli(int p0, int p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glLightModeliv")]
	public static extern void LightModeliv(int p0, int[] p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glLightf")]
	public static extern void Lightf(int p0, int p1, float p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glLightfv")]
	public static extern void Lightfv(int p0, int p1, float[] p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glLighti")]
	public static extern void Lighti(int p0, int p1, int p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glLightiv")]
	public static extern void Lightiv(int p0, int p1, int[] p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glLineStipple")]
	public static extern void LineStipple(int p0, ushort p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glLineWidth")]
	public static extern void LineWidth(float p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glListBase")]
	public static extern void ListBase(int p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glLoadIdentity")]
	public static extern void LoadIdentity();

	/// <summary>
	/// Reads sixteen doubles in column-major order, so a translation sits in elements 12, 13 and 14
	/// of the array.
	/// </summary>
	[DllImport("OPENGL32.DLL", EntryPoint = "glLoadMatrixd")]
	public static extern void LoadMatrixd(double[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glLoadMatrixf")]
	public static extern void LoadMatrixf(float[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glLoadName")]
	public static extern void LoadName(uint p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glLogicOp")]
	public static extern void LogicOp(int p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glMap1d")]
	public static extern void Map1d(int p0, double p1, double p2, int p3, int p4, double[] p5);

	[DllImport("OPENGL32.DLL", EntryPoint = "glMap1f")]
	public static extern void Map1f(int p0, float p1, float p2, int p3, int p4, float[] p5);

	[DllImport("OPENGL32.DLL", EntryPoint = "glMap2d")]
	public static extern void Map2d(int p0, double p1, double p2, int p3, int p4, double p5, double p6, int p7, int p8, double[] p9);

	[DllImport("OPENGL32.DLL", EntryPoint = "glMap2f")]
	public static extern void Map2f(int p0, float p1, float p2, int p3, int p4, float p5, float p6, int p7, int p8, float[] p9);

	[DllImport("OPENGL32.DLL", EntryPoint = "glMapGrid1d")]
	public static extern void MapGrid1d(int p0, double p1, double p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glMapGrid1f")]
	public static extern void MapGrid1f(int p0, float p1, float p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glMapGrid2d")]
	public static extern void MapGrid2d(int p0, double p1, double p2, int p3, double p4, double p5);

	[DllImport("OPENGL32.DLL", EntryPoint = "glMapGrid2f")]
	public static extern void MapGrid2f(int p0, float p1, float p2, int p3, float p4, float p5);

	[DllImport("OPENGL32.DLL", EntryPoint = "glMaterialf")]
	public static extern void Materialf(int p0, int p1, float p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glMaterialfv")]
	public static extern void Materialfv(int p0, int p1, float[] p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glMateriali")]
	public static extern void Materiali(int p0, int p1, int p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glMaterialiv")]
	public static extern void Materialiv(int p0, int p1, int[] p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glMatrixMode")]
	public static extern void MatrixMode(int p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glMultMatrixd")]
	public static extern void MultMatrixd(double[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glMultMatrixf")]
	public static extern void MultMatrixf(float[] p0);

	/// <summary>
	/// Starts recording into list p0; the commands issued until EndList are stored, and p1 selects
	/// whether they also run while recording.
	/// </summary>
	[DllImport("OPENGL32.DLL", EntryPoint = "glNewList")]
	public static extern void NewList(uint p0, int p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glNormal3b")]
	public static extern void Normal3b(sbyte p0, sbyte p1, sbyte p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glNormal3bv")]
	public static extern void Normal3bv(sbyte[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glNormal3d")]
	public static extern void Normal3d(double p0, double p1, double p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glNormal3dv")]
	public static extern void Normal3dv(double[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glNormal3f")]
	public static extern void Normal3f(float p0, float p1, float p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glNormal3fv")]
	public static extern void Normal3fv(float[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glNormal3i")]
	public static extern void Normal3i(int p0, int p1, int p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glNormal3iv")]
	public static extern void Normal3iv(int[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glNormal3s")]
	public static extern void Normal3s(short p0, short p1, short p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glNormal3sv")]
	public static extern void Normal3sv(short[] p0);

	/// <summary>
	/// Takes no component count because normals always have three components; like the other
	/// pointer calls, the memory must stay valid until drawing has read it.
	/// </summary>
	[DllImport("OPENGL32.DLL", EntryPoint = "glNormalPointer")]
	public static extern void NormalPointer(int p0, int p1, IntPtr p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glNormalPointer")]
	public static extern void NormalPointer(int p0, int p1, int p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glOrtho")]
	public static extern void Ortho(double p0, double p1, double p2, double p3, double p4, double p5);

	[DllImport("OPENGL32.DLL", EntryPoint = "glPassThrough")]
	public static extern void PassThrough(float p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glPixelMapfv")]
	public static extern void PixelMapfv(int p0, int p1, float[] p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glPixelMapuiv")]
	public static extern void PixelMapuiv(int p0, int p1, uint[] p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glPixelMapusv")]
	public static extern void PixelMapusv(int p0, int p1, ushort[] p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glPixelStoref")]
	public static extern void PixelStoref(int p0, float p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glPixelStorei")]
	public static extern void PixelStorei(int p0, int p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glPixelTransferf")]
	public static extern void PixelTransferf(int p0, float p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glPixelTransferi")]
	public static extern void PixelTransferi(int p0, int p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glPixelZoom")]
	public static extern void PixelZoom(float p0, float p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glPointSize")]
	public static extern void PointSize(float p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glPolygonMode")]
	public static extern void PolygonMode(int p0, int p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glPolygonOffset")]
	public static extern void PolygonOffset(float p0, float p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glPolygonStipple")]
	public static extern void PolygonStipple(byte[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glPopAttrib")]
	public static extern void PopAttrib();

	[DllImport("OPENGL32.DLL", EntryPoint = "glPopClientAttrib")]
	public static extern void PopClientAttrib();

	[DllImport("OPENGL32.DLL", EntryPoint = "glPopMatrix")]
	public static extern void PopMatrix();

	[DllImport("OPENGL32.DLL", EntryPoint = "glPopName")]
	public static extern void PopName();

	[DllImport("OPENGL32.DLL", EntryPoint = "glPrioritizeTextures")]
	public static extern void PrioritizeTextures(int p0, uint[] p1, float[] p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glPushAttrib")]
	public static extern void PushAttrib(int p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glPushClientAttrib")]
	public static extern void PushClientAttrib(int p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glPushMatrix")]
	public static extern void PushMatrix();

	[DllImport("OPENGL32.DLL", EntryPoint = "glPushName")]
	public static extern void PushName(uint p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRasterPos2d")]
	public static extern void RasterPos2d(double p0, double p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRasterPos2dv")]
	public static extern void RasterPos2dv(double[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRasterPos2f")]
	public static extern void RasterPos2f(float p0, float p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRasterPos2fv")]
	public static extern void RasterPos2fv(float[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRasterPos2i")]
	public static extern void RasterPos2i(int p0, int p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRasterPos2iv")]
	public static extern void RasterPos2iv(int[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRasterPos2s")]
	public static extern void RasterPos2s(short p0, short p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRasterPos2sv")]
	public static extern void RasterPos2sv(short[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRasterPos3d")]
	public static extern void RasterPos3d(double p0, double p1, double p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRasterPos3dv")]
	public static extern void RasterPos3dv(double[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRasterPos3f")]
	public static extern void RasterPos3f(float p0, float p1, float p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRasterPos3fv")]
	public static extern void RasterPos3fv(float[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRasterPos3i")]
	public static extern void RasterPos3i(int p0, int p1, int p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRasterPos3iv")]
	public static extern void RasterPos3iv(int[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRasterPos3s")]
	public static extern void RasterPos3s(short p0, short p1, short p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRasterPos3sv")]
	public static extern void RasterPos3sv(short[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRasterPos4d")]
	public static extern void RasterPos4d(double p0, double p1, double p2, double p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRasterPos4dv")]
	public static extern void RasterPos4dv(double[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRasterPos4f")]
	public static extern void RasterPos4f(float p0, float p1, float p2, float p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRasterPos4fv")]
	public static extern void RasterPos4fv(float[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRasterPos4i")]
	public static extern void RasterPos4i(int p0, int p1, int p2, int p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRasterPos4iv")]
	public static extern void RasterPos4iv(int[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRasterPos4s")]
	public static extern void RasterPos4s(short p0, short p1, short p2, short p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRasterPos4sv")]
	public static extern void RasterPos4sv(short[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glReadBuffer")]
	public static extern void ReadBuffer(int p0);

	/// <summary>
	/// p6 must be large enough for the rectangle in the requested format and type; reading 640 by
	/// 480 pixels at 4 bytes each writes 1,228,800 bytes.
	/// </summary>
	[DllImport("OPENGL32.DLL", EntryPoint = "glReadPixels")]
	public static extern void ReadPixels(int p0, int p1, int p2, int p3, int p4, int p5, byte[] p6);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRectd")]
	public static extern void Rectd(double p0, double p1, double p2, double p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRectdv")]
	public static extern void Rectdv(double[] p0, double[] p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRectf")]
	public static extern void Rectf(float p0, float p1, float p2, float p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRectfv")]
	public static extern void Rectfv(float[] p0, float[] p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRecti")]
	public static extern void Recti(int p0, int p1, int p2, int p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRectiv")]
	public static extern void Rectiv(int[] p0, int[] p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRects")]
	public static extern void Rects(short p0, short p1, short p2, short p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRectsv")]
	public static extern void Rectsv(short[] p0, short[] p1);

	/// <summary>
	/// Switching modes returns a count for the mode being left, such as the number of hit records
	/// when leaving selection, and a negative value when the buffer overflowed.
	/// </summary>
	[DllImport("OPENGL32.DLL", EntryPoint = "glRenderMode")]
	public static extern int RenderMode(int p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRotated")]
	public static extern void Rotated(double p0, double p1, double p2, double p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glRotatef")]
	public static extern void Rotatef(float p0, float p1, float p2, float p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glScaled")]
	public static extern void Scaled(double p0, double p1, double p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glScalef")]
	public static extern void Scalef(float p0, float p1, float p2);

	/// <summary>
	/// Bound to the glScissor export under the name ScissorBox; the four ints are x, y, width and
	/// height of the scissor rectangle.
	/// </summary>
	[DllImport("OPENGL32.DLL", EntryPoint = "glScissor")]
	public static extern void ScissorBox(int p0, int p1, int p2, int p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glSelectBuffer")]
	public static extern void SelectBuffer(int p0, int[] p1);

	/// <summary>
	/// The selection buffer is written during rendering until RenderMode leaves selection mode, so
	/// the memory behind p1 must stay valid across all of those calls.
	/// </summary>
	[DllImport("OPENGL32.DLL", EntryPoint = "glSelectBuffer")]
	public static extern void SelectBuffer(int p0, IntPtr p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glShadeModel")]
	public static extern void ShadeModel(int p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glStencilFunc")]
	public static extern void StencilFunc(int p0, int p1, uint p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glStencilMask")]
	public static extern void StencilMask(uint p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glStencilOp")]
	public static extern void StencilOp(int p0, int p1, int p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoord1d")]
	public static extern void TexCoord1d(double p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoord1dv")]
	public static extern void TexCoord1dv(double[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoord1f")]
	public static extern void TexCoord1f(float p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoord1fv")]
	public static extern void TexCoord1fv(float[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoord1i")]
	public static extern void TexCoord1i(int p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoord1iv")]
	public static extern void TexCoord1iv(int[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoord1s")]
	public static extern void TexCoord1s(short p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoord1sv")]
	public static extern void TexCoord1sv(short[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoord2d")]
	public static extern void TexCoord2d(double p0, double p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoord2dv")]
	public static extern void TexCoord2dv(double[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoord2f")]
	public static extern void TexCoord2f(float p0, float p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoord2fv")]
	public static extern void TexCoord2fv(float[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoord2i")]
	public static extern void TexCoord2i(int p0, int p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoord2iv")]
	public static extern void TexCoord2iv(int[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoord2s")]
	public static extern void TexCoord2s(short p0, short p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoord2sv")]
	public static extern void TexCoord2sv(short[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoord3d")]
	public static extern void TexCoord3d(double p0, double p1, double p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoord3dv")]
	public static extern void TexCoord3dv(double[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoord3f")]
	public static extern void TexCoord3f(float p0, float p1, float p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoord3fv")]
	public static extern void TexCoord3fv(float[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoord3i")]
	public static extern void TexCoord3i(int p0, int p1, int p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoord3iv")]
	public static extern void TexCoord3iv(int[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoord3s")]
	public static extern void TexCoord3s(short p0, short p1, short p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoord3sv")]
	public static extern void TexCoord3sv(short[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoord4d")]
	public static extern void TexCoord4d(double p0, double p1, double p2, double p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoord4dv")]
	public static extern void TexCoord4dv(double[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoord4f")]
	public static extern void TexCoord4f(float p0, float p1, float p2, float p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoord4fv")]
	public static extern void TexCoord4fv(float[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoord4i")]
	public static extern void TexCoord4Int(int p0, int p1, int p2, int p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoord4iv")]
	public static extern void TexCoord4iv(int[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoord4s")]
	public static extern void TexCoord4s(short p0, short p1, short p2, short p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoord4sv")]
	public static extern void TexCoord4sv(short[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoordPointer")]
	public static extern void TexCoordPointer(int p0, int p1, int p2, IntPtr p3);

	/// <summary>
	/// With an array buffer bound, the int is read as a byte offset into that buffer instead of an
	/// address.
	/// </summary>
	[DllImport("OPENGL32.DLL", EntryPoint = "glTexCoordPointer")]
	public static extern void TexCoordPointer(int p0, int p1, int p2, int p3);

	/// <summary>
	/// This overload goes through the Array helper, which keeps the float[] pinned until the next call.
	/// </summary>
	public static void TexCoordPointer(int p0, int p1, int p2, float[] p3)
	{
		// The cast is what routes this call to the pinning overload that takes Array; without it,
		// overload resolution picks this same float[] method and the call recurses without end.
		TexCoordPointer(p0, p1, p2, (Array)p3);
	}

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexEnvf")]
	public static extern void TexEnvf(int p0, int p1, float p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexEnvfv")]
	public static extern void TexEnvfv(int p0, int p1, float[] p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexEnvi")]
	public static extern void TexEnvi(int p0, int p1, int p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexEnviv")]
	public static extern void TexEnviv(int p0, int p1, int[] p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexGend")]
	public static extern void TexGend(int p0, int p1, double p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexGendv")]
	public static extern void TexGendv(int p0, int p1, double[] p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexGenf")]
	public static extern void TexGenf(int p0, int p1, float p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexGenfv")]
	public static extern void TexGenfv(int p0, int p1, float[] p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexGeni")]
	public static extern void TexGeni(int p0, int p1, int p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexGeniv")]
	public static extern void TexGeniv(int p0, int p1, int[] p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexImage1D")]
	public static extern void TexImage1D(int p0, int p1, int p2, int p3, int p4, int p5, int p6, IntPtr p7);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexImage1D")]
	public static extern void TexImage1D(int p0, int p1, int p2, int p3, int p4, int p5, int p6, byte[] p7);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexImage2D")]
	public static extern void TexImage2D(int p0, int p1, int p2, int p3, int p4, int p5, int p6, int p7, IntPtr p8);

	/// <summary>
	/// The byte[] is only pinned for the duration of the call, which is enough because the image
	/// data is copied before the function returns; it must cover width times height pixels in the
	/// given format and type.
	/// </summary>
	[DllImport("OPENGL32.DLL", EntryPoint = "glTexImage2D")]
	public static extern void TexImage2D(int p0, int p1, int p2, int p3, int p4, int p5, int p6, int p7, byte[] p8);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexParameterf")]
	public static extern void TexParameterf(int p0, int p1, float p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexParameterfv")]
	public static extern void TexParameterfv(int p0, int p1, float[] p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexParameteri")]
	public static extern void TexParameteri(int p0, int p1, int p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexParameteriv")]
	public static extern void TexParameteriv(int p0, int p1, int[] p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexSubImage1D")]
	public static extern void TexSubImage1D(int p0, int p1, int p2, int p3, int p4, int p5, byte[] p6);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTexSubImage2D")]
	public static extern void TexSubImage2D(int p0, int p1, int p2, int p3, int p4, int p5, int p6, int p7, byte[] p8);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTranslated")]
	public static extern void Translated(double p0, double p1, double p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glTranslatef")]
	public static extern void Translatef(float p0, float p1, float p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glVertex2d")]
	public static extern void Vertex2d(double p0, double p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glVertex2dv")]
	public static extern void Vertex2dv(double[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glVertex2f")]
	public static extern void Vertex2f(float p0, float p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glVertex2fv")]
	public static extern void Vertex2fv(float[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glVertex2i")]
	public static extern void Vertex2i(int p0, int p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glVertex2iv")]
	public static extern void Vertex2iv(int[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glVertex2s")]
	public static extern void Vertex2s(short p0, short p1);

	[DllImport("OPENGL32.DLL", EntryPoint = "glVertex2sv")]
	public static extern void Vertex2sv(short[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glVertex3d")]
	public static extern void Vertex3d(double p0, double p1, double p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glVertex3dv")]
	public static extern void Vertex3dv(double[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glVertex3f")]
	public static extern void Vertex3f(float p0, float p1, float p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glVertex3fv")]
	public static extern void Vertex3fv(float[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glVertex3i")]
	public static extern void Vertex3i(int p0, int p1, int p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glVertex3iv")]
	public static extern void Vertex3iv(int[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glVertex3s")]
	public static extern void Vertex3s(short p0, short p1, short p2);

	[DllImport("OPENGL32.DLL", EntryPoint = "glVertex3sv")]
	public static extern void Vertex3sv(short[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glVertex4d")]
	public static extern void Vertex4d(double p0, double p1, double p2, double p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glVertex4dv")]
	public static extern void Vertex4dv(double[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glVertex4f")]
	public static extern void Vertex4f(float p0, float p1, float p2, float p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glVertex4fv")]
	public static extern void Vertex4fv(float[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glVertex4i")]
	public static extern void Vertex4i(int p0, int p1, int p2, int p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glVertex4iv")]
	public static extern void Vertex4iv(int[] p0);

	[DllImport("OPENGL32.DLL", EntryPoint = "glVertex4s")]
	public static extern void Vertex4s(short p0, short p1, short p2, short p3);

	[DllImport("OPENGL32.DLL", EntryPoint = "glVertex4sv")]
	public static extern void Vertex4sv(short[] p0);

	/// <summary>
	/// This overload and the int one reach the native export directly; the Array and float[]
	/// overloads route through vertexPointerHandle so the managed array stays pinned after this
	/// returns.
	/// </summary>
	[DllImport("OPENGL32.DLL", EntryPoint = "glVertexPointer")]
	public static extern void VertexPointer(int p0, int p1, int p2, IntPtr p3);

	public static void VertexPointer(int p0, int p1, int p2, float[] p3)
	{
		// Casting to Array selects the pinning overload; without the cast the call would resolve
		// back to this method and recurse indefinitely.
		VertexPointer(p0, p1, p2, (Array)p3);
	}

	[DllImport("OPENGL32.DLL", EntryPoint = "glVertexPointer")]
	public static extern void VertexPointer(int p0, int p1, int p2, int p3);

	/// <summary>
	/// Bound to the glViewport export: the four ints are the viewport's x, y, width and height, and
	/// SetViewport is the caller in this class.
	/// </summary>
	[DllImport("OPENGL32.DLL", EntryPoint = "glViewport")]
	public static extern void TexCoord4i(int p0, int p1, int p2, int p3);

	// Helper functions to make API easier to use from dotnet
	public static void LoadTextureFromBitmap(int target, int level, int internalFormat, int border, System.Drawing.Bitmap bitmap)
	{
		// LockBits converts to 32bpp ARGB when the bitmap's own format differs, so every source
		// reaches the driver as 4 bytes per pixel; a 256 by 128 image gives rows of 1,024 bytes
		// and 131,072 bytes in total, and 4-byte pixels keep each row a multiple of 4 so the
		// default unpack alignment adds no padding.
		BitmapData data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Size.Width, bitmap.Size.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
		// Rows go up in the order GDI+ stores them, top row first, and GL treats the first row as
		// the bottom of the texture. The constants 32993 and 5121 sit in the format and type
		// positions and must agree with the lock format above if either is changed.
		TexImage2D(target, level, internalFormat, bitmap.Size.Width, bitmap.Size.Height, border, 32993, 5121, data.Scan0);
		// Scan0 is only valid while the bits are locked, so the upload has to come before this
		// unlock; the texture call copies the pixels, so nothing refers to Scan0 afterwards.
		bitmap.UnlockBits(data);
	}

	public static void LoadTextureFromFile(int target, int level, int internalFormat, int border, string path)
	{
		// The Bitmap constructor throws when the file cannot be opened or decoded, before any
		// texture state is touched.
		System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(path);
		try
		{
			// The upload uses the caller's arguments.
			LoadTextureFromBitmap(target, level, internalFormat, border, bitmap);
		}
		finally
		{
			// Runs even when the upload throws, so the GDI+ image and its file handle are released
			// on every path after the constructor succeeds.
			bitmap.Dispose();
		}
	}

	public static void LoadTextureFromStream(int target, int level, int internalFormat, int border, Stream stream)
	{
		// GDI+ needs the stream to stay open for as long as the Bitmap exists; since the bitmap is
		// disposed before return, the caller may close the stream once this method is done.
		System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(stream);
		try
		{
			// The upload uses the caller's arguments.
			LoadTextureFromBitmap(target, level, internalFormat, border, bitmap);
		}
		finally
		{
			// Disposing here ends the bitmap's use of the stream, whether or not the upload
			// succeeded.
			bitmap.Dispose();
		}
	}

	/// <summary>
	/// Invokes texImage3DProc directly, so LoadExtensions must have assigned it; the memory behind
	/// pixels only has to last for the call because the data is copied before return.
	/// </summary>
	public static void TexImage3D(int target, int level, int internalFormat, int width, int height, int depth, int border, int format, int type, IntPtr pixels)
	{
		texImage3DProc(target, level, internalFormat, width, height, depth, border, format, type, pixels);
	}

	public static void TexImage3D(int target, int level, int internalFormat, int width, int height, int depth, int border, int format, int type, Array pixels)
	{
		// GCHandle.Alloc with Pinned throws for arrays whose elements are not blittable, such as
		// object[], in which case nothing is uploaded.
		GCHandle handle = GCHandle.Alloc(pixels, GCHandleType.Pinned);
		try
		{
			texImage3DProc(target, level, internalFormat, width, height, depth, border, format, type, handle.AddrOfPinnedObject());
		}
		finally
		{
			// The pin is released after the call returns or throws; unlike the vertex-array
			// helpers, nothing here needs the array to stay fixed later.
			handle.Free();
		}
	}

	/// <summary>
	/// Managed-array form of the color array call. The array stays pinned until the next call
	/// replaces it.
	/// </summary>
	public static void ColorPointer(int size, int type, int stride, Array pointer)
	{
		// Trace: the first call pins array A, stores it, sets the pointer and frees nothing
		// because the stored default handle is unallocated; a second call pins B, stores it,
		// points GL at B and only then frees A.
		GCHandle handle = GCHandle.Alloc(pointer, GCHandleType.Pinned);
		// The old handle is kept in a local so it can be released after GL has switched to the new
		// address, never while GL might still point at it.
		GCHandle previous = colorPointerHandle;
		colorPointerHandle = handle;
		try
		{
			// Resolves to the IntPtr extern, so the driver receives the address inside the pinned
			// array.
			ColorPointer(size, type, stride, handle.AddrOfPinnedObject());
		}
		finally
		{
			// Freeing in finally releases the old pin even when the native call throws; by then
			// the new handle is already stored, so the newest array stays pinned either way.
			if (previous.IsAllocated)
			{
				previous.Free();
			}
		}
	}

	/// <summary>
	/// Follows the same pin-and-replace scheme as ColorPointer, using normalPointerHandle: the new
	/// array stays pinned after return, and the one it replaces is unpinned once GL has the new
	/// address.
	/// </summary>
	public static void NormalPointer(int type, int stride, Array pointer)
	{
		// A failed Alloc throws before normalPointerHandle changes, so the earlier array stays
		// pinned and GL keeps its earlier pointer.
		GCHandle handle = GCHandle.Alloc(pointer, GCHandleType.Pinned);
		GCHandle previous = normalPointerHandle;
		normalPointerHandle = handle;
		try
		{
			NormalPointer(type, stride, handle.AddrOfPinnedObject());
		}
		finally
		{
			if (previous.IsAllocated)
			{
				previous.Free();
			}
		}
	}

	/// <summary>
	/// Managed-array form of the texture coordinate array call. The array stays pinned until the
	/// next call replaces it.
	/// </summary>
	public static void TexCoordPointer(int size, int type, int stride, Array pointer)
	{
		// Same order as ColorPointer: pin and store first, hand the address to GL, then release
		// the handle that was stored before.
		GCHandle handle = GCHandle.Alloc(pointer, GCHandleType.Pinned);
		GCHandle previous = texCoordPointerHandle;
		texCoordPointerHandle = handle;
		try
		{
			TexCoordPointer(size, type, stride, handle.AddrOfPinnedObject());
		}
		finally
		{
			if (previous.IsAllocated)
			{
				previous.Free();
			}
		}
	}

	/// <summary>
	/// Also the target of the float[] overload through its Array cast; vertexPointerHandle keeps
	/// the newest vertex array pinned because GL reads it at draw time, not here.
	/// </summary>
	public static void VertexPointer(int size, int type, int stride, Array pointer)
	{
		GCHandle handle = GCHandle.Alloc(pointer, GCHandleType.Pinned);
		GCHandle previous = vertexPointerHandle;
		vertexPointerHandle = handle;
		try
		{
			// Resolves to the IntPtr extern bound to the glVertexPointer export.
			VertexPointer(size, type, stride, handle.AddrOfPinnedObject());
		}
		finally
		{
			if (previous.IsAllocated)
			{
				previous.Free();
			}
		}
	}

	/// <summary>
	/// size is in bytes, not elements, and the driver reads that many bytes from data during the
	/// call; this overload needs bufferDataProc to have been loaded.
	/// </summary>
	public static void BufferData(int target, int size, IntPtr data, int usage)
	{
		bufferDataProc(target, size, data, usage);
	}

	public static void BufferData(int target, int size, Array data, int usage)
	{
		// Pinned only for the call, because the data is copied into the buffer before the native
		// function returns.
		GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
		try
		{
			// The caller's size is not checked against the array: a float[100] holds 400 bytes, so
			// size 400 uploads it all, while a larger size would make the driver read past the
			// pinned array.
			BufferData(target, size, handle.AddrOfPinnedObject(), usage);
		}
		finally
		{
			handle.Free();
		}
	}

	/// <summary>
	/// Writes size bytes starting at byte offset within the bound buffer; offset 16 with size 32
	/// replaces bytes 16 through 47, and offset plus size must stay within the buffer's allocated
	/// size.
	/// </summary>
	public static void BufferSubData(int target, int offset, int size, IntPtr data)
	{
		bufferSubDataProc(target, offset, size, data);
	}

	public static void BufferSubData(int target, int offset, int size, Array data)
	{
		// Same scoped pin as BufferData: the bytes are copied during the call, so the handle is
		// freed right after.
		GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
		try
		{
			BufferSubData(target, offset, size, handle.AddrOfPinnedObject());
		}
		finally
		{
			handle.Free();
		}
	}

	/// <summary>
	/// Returns the log text for the given handle by way of infoLogProc, which must have been
	/// loaded.
	/// </summary>
	public static string GetInfoLog(int handle)
	{
		// The capacity and the 1024 passed as maximum length cap the result; the driver counts the
		// terminator within that limit, so a 3,000-character log comes back cut to at most 1,023
		// characters.
		StringBuilder log = new StringBuilder(1024);
		int length = 1024;
		// length goes in by reference so the driver can write back how many characters it
		// produced; the returned string is taken from the StringBuilder contents instead.
		infoLogProc(handle, 1024, ref length, log);
		string text = log.ToString();
		return text;
	}

	public static void ShaderSource(int shader, string source)
	{
		// A null source throws NullReferenceException on the Length read below, before the driver
		// is called.
		string[] sources = new string[] { source };
		// Giving an explicit length means the driver reads exactly that many characters rather
		// than scanning for a terminator; a source of 13 characters sends the array {13}.
		int[] lengths = new int[] { source.Length };
		// The count 1 matches the single-element arrays built above.
		shaderSourceProc(shader, 1, sources, lengths);
	}

	public static string GetGlString(int name)
	{
		IntPtr pointer = GetString(name);
		// PtrToStringAnsi reads up to the first zero byte and returns null when the driver
		// returned a zero pointer, for example for a name it rejects.
		string text = Marshal.PtrToStringAnsi(pointer);
		return text;
	}

	public static void ProgramString(int target, string source)
	{
		// Sends the whole string, with Length as the length argument; the program it applies to is
		// whichever one was bound for target before this call, as LoadProgram arranges.
		programStringProc(target, 34933, source.Length, source);
	}

	public static int[] GetIntegerArray(int name, int count)
	{
		// The native call writes as many ints as the queried state has without knowing the array's
		// size, so count must be at least that number; a query that yields four values needs count
		// 4.
		int[] values = new int[count];
		GetIntegerv(name, values);
		int[] result = values;
		return result;
	}

	public static int GetInteger(int name)
	{
		// Uses a one-element array, so it only suits queries that yield exactly one value.
		int value = GetIntegerArray(name, 1)[0];
		return value;
	}

	public static float[] GetFloatArray(int name, int count)
	{
		// Same rule as GetIntegerArray: count must cover every value the query writes.
		float[] values = new float[count];
		GetFloatv(name, values);
		float[] result = values;
		return result;
	}

	public static double[] GetDoubleArray(int name, int count)
	{
		// Same rule: count must cover every double the query writes.
		double[] values = new double[count];
		GetDoublev(name, values);
		double[] result = values;
		return result;
	}

	public static void SetViewport(Rectangle bounds)
	{
		// Passes Left and Top as x and y; GL counts y up from the bottom edge of the window, so
		// Rectangle(10, 20, 300, 200) gives a viewport 10 from the left and 20 up from the bottom,
		// 300 wide and 200 high.
		TexCoord4i(bounds.Left, bounds.Top, bounds.Width, bounds.Height);
	}

	public static void GenBuffers(int count, int[] buffers)
	{
		// The native side writes count names into buffers, so the array must hold at least count
		// ints.
		genBuffersProc(count, buffers);
	}

	public static int[] GenBuffers(int count)
	{
		// new int[count] throws OverflowException for a negative count before the native call, and
		// count 0 returns an empty array.
		int[] buffers = new int[count];
		genBuffersProc(count, buffers);
		int[] result = buffers;
		return result;
	}

	public static int GenBuffer()
	{
		// One-element array so the single name can be read back from index 0.
		int[] buffers = new int[1];
		genBuffersProc(1, buffers);
		int buffer = buffers[0];
		return buffer;
	}

	public static void DeleteBuffers(int count, int[] buffers)
	{
		deleteBuffersProc(count, buffers);
	}

	public static void DeleteBuffers(int[] buffers)
	{
		// Takes the count from Length, so the whole array is passed; a null array throws
		// NullReferenceException there.
		deleteBuffersProc(buffers.Length, buffers);
	}

	public static void GenNamesA(int count, int[] names)
	{
		genNamesAProc(count, names);
	}

	public static int[] GenNamesA(int count)
	{
		// Same allocate-then-fill pattern as GenBuffers, through genNamesAProc.
		int[] names = new int[count];
		genNamesAProc(count, names);
		int[] result = names;
		return result;
	}

	public static int GenNameA()
	{
		// One-element array; the single name is read back from index 0.
		int[] names = new int[1];
		genNamesAProc(1, names);
		int name = names[0];
		return name;
	}

	public static void DeleteNamesA(int count, int[] names)
	{
		deleteNamesAProc(count, names);
	}

	public static void DeleteNamesA(int[] names)
	{
		// The count is the array's Length, so every element is passed.
		deleteNamesAProc(names.Length, names);
	}

	public static void GenPrograms(int count, int[] programs)
	{
		genProgramsProc(count, programs);
	}

	public static int[] GenPrograms(int count)
	{
		// Allocates count ints for genProgramsProc to fill and returns that array.
		int[] programs = new int[count];
		genProgramsProc(count, programs);
		int[] result = programs;
		return result;
	}

	public static int GenProgram()
	{
		int[] programs = new int[1];
		genProgramsProc(1, programs);
		int program = programs[0];
		return program;
	}

	public static int LoadProgram(int target, string source)
	{
		// Creates the name first so it can be bound before the source is sent.
		int program = GenProgram();
		// Binding must come before ProgramString, because ProgramString takes only the target;
		// without this step the source would go to whatever program was bound for target before.
		bindProgramProc(target, program);
		// LoadProgram returns the name even when the source is rejected; the outcome of compiling
		// has to be queried separately.
		ProgramString(target, source);
		int result = program;
		return result;
	}

	public static void DeletePrograms(int count, int[] programs)
	{
		deleteProgramsProc(count, programs);
	}

	public static void DeletePrograms(int[] programs)
	{
		deleteProgramsProc(programs.Length, programs);
	}

	public static void DeleteProgram(int program)
	{
		// Wraps the single name in an array because the native entry takes a count and an array.
		int[] programs = new int[1] { program };
		deleteProgramsProc(1, programs);
	}

	public static void GetProgramiv(int target, int name, int[] values)
	{
		getProgramivProc(target, name, values);
	}

	public static int GetProgram(int target, int name)
	{
		// A one-element array, so this suits only queries that yield exactly one int.
		int[] values = new int[1];
		GetProgramiv(target, name, values);
		int value = values[0];
		return value;
	}

	public static int[] GenNamesB(int count)
	{
		// Allocates count ints for genNamesBProc to fill; a negative count throws
		// OverflowException here, before the native call.
		int[] names = new int[count];
		genNamesBProc(count, names);
		int[] result = names;
		return result;
	}

	public static int GenNameB()
	{
		// One-element array; the single name is read from index 0.
		int[] names = new int[1];
		genNamesBProc(1, names);
		int name = names[0];
		return name;
	}

	public static void GenNamesB(int count, int[] names)
	{
		genNamesBProc(count, names);
	}

	public static int[] GenNamesC(int count)
	{
		// Same pattern through genNamesCProc, allocating count ints and returning them filled.
		int[] names = new int[count];
		genNamesCProc(count, names);
		int[] result = names;
		return result;
	}

	public static int GenNameC()
	{
		// One-element array; the single name is read from index 0.
		int[] names = new int[1];
		genNamesCProc(1, names);
		int name = names[0];
		return name;
	}

	public static void GenNamesC(int count, int[] names)
	{
		genNamesCProc(count, names);
	}

	// Helper functions to load API functions from the driver
	private static Delegate GetProcedure(string name, Type type)
	{
		// Zero from GetProcAddressByName marks a name the driver did not resolve.
		long address = GlNative2.GetProcAddressByName(name);
		bool missing = address == 0L;
		Delegate procedure;
		// For a zero address, null is returned instead of building a delegate, so the caller's
		// field ends up null rather than throwing during loading.
		if (missing)
		{
			procedure = null;
		}
		else
		{
			// GetDelegateForFunctionPointer wraps the address in a delegate of the requested type,
			// and that type's signature has to match the native function, since the runtime cannot
			// check it.
			procedure = Marshal.GetDelegateForFunctionPointer(new IntPtr(address), type);
		}
		return procedure;
	}

	public static void LoadExtensions()
	{
		// Each line looks up one name, produced by NameCache.pa from an integer, and stores the
		// delegate or null in its field. Calling this again reassigns every field it covers, and
		// nothing here checks for null, so a missing entry point only shows up when its field is
		// invoked.
		intActionProc = (IntAction)GetProcedure(NameCache.pa(1723563412), typeof(IntAction));
		intNotifierProc = (IntNotifier)GetProcedure(NameCache.pa(1723563426), typeof(IntNotifier));
		intDoubleActionProc = (IntDoubleAction)GetProcedure(NameCache.pa(1723563078), typeof(IntDoubleAction));
		intDoubleArrayActionProc = (IntDoubleArrayAction)GetProcedure(NameCache.pa(1723563118), typeof(IntDoubleArrayAction));
		intFloatActionProc = (IntFloatAction)GetProcedure(NameCache.pa(1723563121), typeof(IntFloatAction));
		intFloatArrayActionProc = (IntFloatArrayAction)GetProcedure(NameCache.pa(1723563033), typeof(IntFloatArrayAction));
		intPairObserverProc = (IntPairObserver)GetProcedure(NameCache.pa(1723563040), typeof(IntPairObserver));
		intArrayActionProc = (IntArrayAction)GetProcedure(NameCache.pa(1723563208), typeof(IntArrayAction));
		intShortActionProc = (IntShortAction)GetProcedure(NameCache.pa(1723563219), typeof(IntShortAction));
		intShortArrayCounterProc = (IntShortArrayCounter)GetProcedure(NameCache.pa(1723563259), typeof(IntShortArrayCounter));
		intDoublePairActionProc = (IntDoublePairAction)GetProcedure(NameCache.pa(1723563138), typeof(IntDoublePairAction));
		intDoubleArrayCounterProc = (IntDoubleArrayCounter)GetProcedure(NameCache.pa(1723563178), typeof(IntDoubleArrayCounter));
		intPairFloatCounterProc = (IntPairFloatCounter)GetProcedure(NameCache.pa(1723563853), typeof(IntPairFloatCounter));
		intFloatArrayCounterProc = (IntFloatArrayCounter)GetProcedure(NameCache.pa(1723563861), typeof(IntFloatArrayCounter));
		intTripleActionProc = (IntTripleAction)GetProcedure(NameCache.pa(1723563900), typeof(IntTripleAction));
		intArrayCounterProc = (IntArrayCounter)GetProcedure(NameCache.pa(1723563780), typeof(IntArrayCounter));
		intTwoShortActionProc = (IntTwoShortAction)GetProcedure(NameCache.pa(1723563823), typeof(IntTwoShortAction));
		intShortArrayActionProc = (IntShortArrayAction)GetProcedure(NameCache.pa(1723563831), typeof(IntShortArrayAction));
		intThreeDoubleActionProc = (IntThreeDoubleAction)GetProcedure(NameCache.pa(1723563998), typeof(IntThreeDoubleAction));
		intDoubleArrayStorerProc = (IntDoubleArrayStorer)GetProcedure(NameCache.pa(1723564006), typeof(IntDoubleArrayStorer));
		intThreeFloatActionProc = (IntThreeFloatAction)GetProcedure(NameCache.pa(1723563913), typeof(IntThreeFloatAction));
		intFloatArrayStorerProc = (IntFloatArrayStorer)GetProcedure(NameCache.pa(1723563921), typeof(IntFloatArrayStorer));
		fourIntHandlerProc = (FourIntHandler)GetProcedure(NameCache.pa(1723563960), typeof(FourIntHandler));
		intArrayProcessorProc = (IntArrayProcessor)GetProcedure(NameCache.pa(1723563584), typeof(IntArrayProcessor));
		intThreeShortActionProc = (IntThreeShortAction)GetProcedure(NameCache.pa(1723563627), typeof(IntThreeShortAction));
		intShortArrayHandlerProc = (IntShortArrayHandler)GetProcedure(NameCache.pa(1723563635), typeof(IntShortArrayHandler));
		intFourDoubleActionProc = (IntFourDoubleAction)GetProcedure(NameCache.pa(1723563546), typeof(IntFourDoubleAction));
		intDoubleArrayHandlerProc = (IntDoubleArrayHandler)GetProcedure(NameCache.pa(1723563554), typeof(IntDoubleArrayHandler));
		intFourFloatActionProc = (IntFourFloatAction)GetProcedure(NameCache.pa(1723563717), typeof(IntFourFloatAction));
		intFloatArrayHandlerProc = (IntFloatArrayHandler)GetProcedure(NameCache.pa(1723563757), typeof(IntFloatArrayHandler));
		fiveIntHandlerProc = (FiveIntHandler)GetProcedure(NameCache.pa(1723563764), typeof(FiveIntHandler));
		intArrayResetterProc = (IntArrayResetter)GetProcedure(NameCache.pa(1723563676), typeof(IntArrayResetter));
		intFourShortActionProc = (IntFourShortAction)GetProcedure(NameCache.pa(1723563687), typeof(IntFourShortAction));
		intShortArrayLoaderProc = (IntShortArrayLoader)GetProcedure(NameCache.pa(1723562319), typeof(IntShortArrayLoader));
		intPairHandlerProc = (IntPairHandler)GetProcedure(NameCache.pa(1723562326), typeof(IntPairHandler));
		// These two feed GenBuffers, GenBuffer and DeleteBuffers; if either stays null, those
		// wrappers throw NullReferenceException when called.
		deleteBuffersProc = (IntArrayBuffer)GetProcedure(NameCache.pa(1723562364), typeof(IntArrayBuffer));
		genBuffersProc = (IntArrayStorer)GetProcedure(NameCache.pa(1723562247), typeof(IntArrayStorer));
		intFlagQueryProc = (IntFlagQuery)GetProcedure(NameCache.pa(1723562285), typeof(IntFlagQuery));
		// bufferDataProc and bufferSubDataProc are the private fields behind BufferData and
		// BufferSubData.
		bufferDataProc = (IntPairPointerIntAction)GetProcedure(NameCache.pa(1723562297), typeof(IntPairPointerIntAction));
		bufferSubDataProc = (TripleIntPointerAction)GetProcedure(NameCache.pa(1723562442), typeof(TripleIntPointerAction));
		intTriplePointerActionProc = (IntTriplePointerAction)GetProcedure(NameCache.pa(1723562448), typeof(IntTriplePointerAction));
		intTriplePointerQueryProc = (IntTriplePointerQuery)GetProcedure(NameCache.pa(1723562484), typeof(IntTriplePointerQuery));
		intBoolQueryProc = (IntBoolQuery)GetProcedure(NameCache.pa(1723562371), typeof(IntBoolQuery));
		intPairIntArrayProcessorProc = (IntPairIntArrayProcessor)GetProcedure(NameCache.pa(1723562408), typeof(IntPairIntArrayProcessor));
		intPairPointerArrayActionProc = (IntPairPointerArrayAction)GetProcedure(NameCache.pa(1723562056), typeof(IntPairPointerArrayAction));
		genNamesAProc = (IntArrayNotifier)GetProcedure(NameCache.pa(1723562095), typeof(IntArrayNotifier));
		deleteNamesAProc = (IntArrayEnqueuer)GetProcedure(NameCache.pa(1723562101), typeof(IntArrayEnqueuer));
		intPairPredicateProc = (IntPairPredicate)GetProcedure(NameCache.pa(1723562012), typeof(IntPairPredicate));
		intPairActionProc = (IntPairAction)GetProcedure(NameCache.pa(1723562025), typeof(IntPairAction));
		intSinkProc = (IntSink)GetProcedure(NameCache.pa(1723562039), typeof(IntSink));
		intPairIntArrayResponderProc = (IntPairIntArrayResponder)GetProcedure(NameCache.pa(1723562179), typeof(IntPairIntArrayResponder));
		intPairIntArrayWriterProc = (IntPairIntArrayWriter)GetProcedure(NameCache.pa(1723562217), typeof(IntPairIntArrayWriter));
		intPairUIntArrayActionProc = (IntPairUIntArrayAction)GetProcedure(NameCache.pa(1723562125), typeof(IntPairUIntArrayAction));
		intBoolPointerActionProc = (IntBoolPointerAction)GetProcedure(NameCache.pa(1723562128), typeof(IntBoolPointerAction));
		intReceiverProc = (IntReceiver)GetProcedure(NameCache.pa(1723562161), typeof(IntReceiver));
		intEnqueuerProc = (IntEnqueuer)GetProcedure(NameCache.pa(1723562834), typeof(IntEnqueuer));
		// programStringProc, bindProgramProc, deleteProgramsProc and genProgramsProc together
		// support LoadProgram and the program wrappers; LoadProgram needs the generate, bind and
		// string fields all non-null.
		programStringProc = (IntTripleStringAction)GetProcedure(NameCache.pa(1723562766), typeof(IntTripleStringAction));
		bindProgramProc = (IntPairReceiver)GetProcedure(NameCache.pa(1723562769), typeof(IntPairReceiver));
		deleteProgramsProc = (IntArrayProducer)GetProcedure(NameCache.pa(1723562814), typeof(IntArrayProducer));
		genProgramsProc = (IntArrayCallback)GetProcedure(NameCache.pa(1723562944), typeof(IntArrayCallback));
		intPairFourFloatActionProc = (IntPairFourFloatAction)GetProcedure(NameCache.pa(1723562985), typeof(IntPairFourFloatAction));
		intPairFourFloatHandlerProc = (IntPairFourFloatHandler)GetProcedure(NameCache.pa(1723562890), typeof(IntPairFourFloatHandler));
		getProgramivProc = (IntPairIntArrayHandler)GetProcedure(NameCache.pa(1723562917), typeof(IntPairIntArrayHandler));
		intPairFloatArrayObserverProc = (IntPairFloatArrayObserver)GetProcedure(NameCache.pa(1723562573), typeof(IntPairFloatArrayObserver));
		intPairFloatArrayActionProc = (IntPairFloatArrayAction)GetProcedure(NameCache.pa(1723562601), typeof(IntPairFloatArrayAction));
		intPairFloatHandlerProc = (IntPairFloatHandler)GetProcedure(NameCache.pa(1723562503), typeof(IntPairFloatHandler));
		intThreeFloatCallbackProc = (IntThreeFloatCallback)GetProcedure(NameCache.pa(1723562537), typeof(IntThreeFloatCallback));
		intFourFloatCallbackProc = (IntFourFloatCallback)GetProcedure(NameCache.pa(1723562547), typeof(IntFourFloatCallback));
		intPairPointerActionProc = (IntPairPointerAction)GetProcedure(NameCache.pa(1723562709), typeof(IntPairPointerAction));
		sevenIntPointerActionProc = (SevenIntPointerAction)GetProcedure(NameCache.pa(1723562740), typeof(SevenIntPointerAction));
		// The only place texImage3DProc is assigned, so both TexImage3D overloads depend on this
		// lookup succeeding.
		texImage3DProc = (NineIntPointerAction)GetProcedure(NameCache.pa(1723562644), typeof(NineIntPointerAction));
		intSignalProc = (IntSignal)GetProcedure(NameCache.pa(1723562657), typeof(IntSignal));
		floatPairActionProc = (FloatPairAction)GetProcedure(NameCache.pa(1723561295), typeof(FloatPairAction));
		intQueryProc = (IntQuery)GetProcedure(NameCache.pa(1723561307), typeof(IntQuery));
		// The only assignment of shaderSourceProc, which ShaderSource calls without a null check.
		shaderSourceProc = (IntPairStringArrayIntArrayAction)GetProcedure(NameCache.pa(1723561337), typeof(IntPairStringArrayIntArrayAction));
		intPredicateProc = (IntPredicate)GetProcedure(NameCache.pa(1723561217), typeof(IntPredicate));
		intDequeuerProc = (IntDequeuer)GetProcedure(NameCache.pa(1723561256), typeof(IntDequeuer));
		intFuncProc = (IntFunc)GetProcedure(NameCache.pa(1723561264), typeof(IntFunc));
		intPairStorerProc = (IntPairStorer)GetProcedure(NameCache.pa(1723561439), typeof(IntPairStorer));
		intProviderProc = (IntProvider)GetProcedure(NameCache.pa(1723561447), typeof(IntProvider));
		intPairCallbackProc = (IntPairCallback)GetProcedure(NameCache.pa(1723561348), typeof(IntPairCallback));
		intStepActionProc = (IntStepAction)GetProcedure(NameCache.pa(1723561388), typeof(IntStepAction));
		intFlagSignalProc = (IntFlagSignal)GetProcedure(NameCache.pa(1723561397), typeof(IntFlagSignal));
		intResponderProc = (IntResponder)GetProcedure(NameCache.pa(1723561049), typeof(IntResponder));
		intPairFloatArrayCallbackProc = (IntPairFloatArrayCallback)GetProcedure(NameCache.pa(1723561058), typeof(IntPairFloatArrayCallback));
		intPairIntArrayActionProc = (IntPairIntArrayAction)GetProcedure(NameCache.pa(1723560962), typeof(IntPairIntArrayAction));
		intTripleRefStringActionProc = (IntTripleRefStringAction)GetProcedure(NameCache.pa(1723560994), typeof(IntTripleRefStringAction));
		intTripleRefStringHandlerProc = (IntTripleRefStringHandler)GetProcedure(NameCache.pa(1723561159), typeof(IntTripleRefStringHandler));
		intPairRefIntArrayActionProc = (IntPairRefIntArrayAction)GetProcedure(NameCache.pa(1723561195), typeof(IntPairRefIntArrayAction));
		intStringResponderProc = (IntStringResponder)GetProcedure(NameCache.pa(1723561097), typeof(IntStringResponder));
		intPairRefStringActionProc = (IntPairRefStringAction)GetProcedure(NameCache.pa(1723561132), typeof(IntPairRefStringAction));
		intPairFloatArrayLoaderProc = (IntPairFloatArrayLoader)GetProcedure(NameCache.pa(1723561137), typeof(IntPairFloatArrayLoader));
		intPairFloatArrayStorerProc = (IntPairFloatArrayStorer)GetProcedure(NameCache.pa(1723561817), typeof(IntPairFloatArrayStorer));
		intStringQueryProc = (IntStringQuery)GetProcedure(NameCache.pa(1723561825), typeof(IntStringQuery));
		// The only assignment of infoLogProc, which GetInfoLog calls without a null check.
		infoLogProc = (IntPairRefIntBuilderAction)GetProcedure(NameCache.pa(1723561735), typeof(IntPairRefIntBuilderAction));
		intPairStringActionProc = (IntPairStringAction)GetProcedure(NameCache.pa(1723561773), typeof(IntPairStringAction));
		intFloatNotifierProc = (IntFloatNotifier)GetProcedure(NameCache.pa(1723561779), typeof(IntFloatNotifier));
		intPairFloatSignalProc = (IntPairFloatSignal)GetProcedure(NameCache.pa(1723561950), typeof(IntPairFloatSignal));
		intThreeFloatHandlerProc = (IntThreeFloatHandler)GetProcedure(NameCache.pa(1723561957), typeof(IntThreeFloatHandler));
		intFourFloatHandlerProc = (IntFourFloatHandler)GetProcedure(NameCache.pa(1723561968), typeof(IntFourFloatHandler));
		intPairResponderProc = (IntPairResponder)GetProcedure(NameCache.pa(1723561887), typeof(IntPairResponder));
		intTripleSignalProc = (IntTripleSignal)GetProcedure(NameCache.pa(1723561898), typeof(IntTripleSignal));
		fourIntSignalProc = (FourIntSignal)GetProcedure(NameCache.pa(1723561905), typeof(FourIntSignal));
		fourIntCallbackProc = (FourIntCallback)GetProcedure(NameCache.pa(1723561564), typeof(FourIntCallback));
		intFloatArrayResponderProc = (IntFloatArrayResponder)GetProcedure(NameCache.pa(1723561579), typeof(IntFloatArrayResponder));
		intFloatArrayUpdaterProc = (IntFloatArrayUpdater)GetProcedure(NameCache.pa(1723561585), typeof(IntFloatArrayUpdater));
		intFloatArrayLoaderProc = (IntFloatArrayLoader)GetProcedure(NameCache.pa(1723561503), typeof(IntFloatArrayLoader));
		intFloatArrayWriterProc = (IntFloatArrayWriter)GetProcedure(NameCache.pa(1723561509), typeof(IntFloatArrayWriter));
		intArrayFlusherProc = (IntArrayFlusher)GetProcedure(NameCache.pa(1723561523), typeof(IntArrayFlusher));
		intArrayUpdaterProc = (IntArrayUpdater)GetProcedure(NameCache.pa(1723561689), typeof(IntArrayUpdater));
		intArrayWriterProc = (IntArrayWriter)GetProcedure(NameCache.pa(1723561703), typeof(IntArrayWriter));
		intArrayLoaderProc = (IntArrayLoader)GetProcedure(NameCache.pa(1723561613), typeof(IntArrayLoader));
		intPairBoolFloatArrayHandlerProc = (IntPairBoolFloatArrayHandler)GetProcedure(NameCache.pa(1723561627), typeof(IntPairBoolFloatArrayHandler));
		intPairBoolFloatArrayActionProc = (IntPairBoolFloatArrayAction)GetProcedure(NameCache.pa(1723561663), typeof(IntPairBoolFloatArrayAction));
		intPairBoolFloatArrayCallbackProc = (IntPairBoolFloatArrayCallback)GetProcedure(NameCache.pa(1723560259), typeof(IntPairBoolFloatArrayCallback));
		intFlagPredicateProc = (IntFlagPredicate)GetProcedure(NameCache.pa(1723560295), typeof(IntFlagPredicate));
		intPairNotifierProc = (IntPairNotifier)GetProcedure(NameCache.pa(1723560201), typeof(IntPairNotifier));
		intArrayConsumerProc = (IntArrayConsumer)GetProcedure(NameCache.pa(1723560237), typeof(IntArrayConsumer));
		genNamesBProc = (IntIntArrayHandler)GetProcedure(NameCache.pa(1723560242), typeof(IntIntArrayHandler));
		intFourReceiverProc = (IntFourReceiver)GetProcedure(NameCache.pa(1723560406), typeof(IntFourReceiver));
		intPairIntArrayLoaderProc = (IntPairIntArrayLoader)GetProcedure(NameCache.pa(1723560439), typeof(IntPairIntArrayLoader));
		intValidatorProc = (IntValidator)GetProcedure(NameCache.pa(1723560365), typeof(IntValidator));
		intPairSignalProc = (IntPairSignal)GetProcedure(NameCache.pa(1723560372), typeof(IntPairSignal));
		intArrayDequeuerProc = (IntArrayDequeuer)GetProcedure(NameCache.pa(1723560025), typeof(IntArrayDequeuer));
		genNamesCProc = (IntArrayReceiver)GetProcedure(NameCache.pa(1723560063), typeof(IntArrayReceiver));
		intQueryHandlerProc = (IntQueryHandler)GetProcedure(NameCache.pa(1723559936), typeof(IntQueryHandler));
		fiveIntActionProc = (FiveIntAction)GetProcedure(NameCache.pa(1723559970), typeof(FiveIntAction));
		fiveIntCallbackProc = (FiveIntCallback)GetProcedure(NameCache.pa(1723560130), typeof(FiveIntCallback));
		sixIntActionProc = (SixIntAction)GetProcedure(NameCache.pa(1723560162), typeof(SixIntAction));
		fourIntActionProc = (FourIntAction)GetProcedure(NameCache.pa(1723560066), typeof(FourIntAction));
		intTripleIntArrayActionProc = (IntTripleIntArrayAction)GetProcedure(NameCache.pa(1723560127), typeof(IntTripleIntArrayAction));
		// Last field loaded; all assignments are independent, so their order has no effect beyond
		// which field is set first.
		intCallbackProc = (IntCallback)GetProcedure(NameCache.pa(1723560812), typeof(IntCallback));
	}
}
