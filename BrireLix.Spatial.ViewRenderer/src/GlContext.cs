/*
 * Wraps a WGL rendering context for either a control's window device context or a Graphics
 * object's HDC. The GL library is loaded once per process through the static
 * GlNative.LibraryHandle. The static glInitPending flag makes GlNative.Initialize run only after a
 * context has been made current. Each constructor chooses and sets a pixel format, creates a
 * context and makes it current. Dispose deletes the context and releases the device context by the
 * same route that acquired it.
 */
using System;
using System.Drawing;
using Microsoft.Win32;
using System.Windows.Forms;

using BrireLix.Spatial;






sealed class GlContext : IDisposable
{
    int glWindowDC;
    int glContext;
    int glWindowHandle;
    Graphics glGraphics;
    static bool glInitPending;

    public GlContext(Control control, byte colorDepth, byte depthBufferBits,byte stencilBufferBits)
    {
	bool success=false;

	glWindowHandle = (int)control.Handle;

	// The GL library is loaded only once per process. GlNative.Initialize runs once after it
	// loads, in the first context that becomes current.
	if(GlNative.LibraryHandle== 0) 
	{
	    GlNative.LibraryHandle=NativeMethods.LoadLibrary(NameCache.GetString(1723563337));
	    success=true;
	    // glInitPending is cleared only after MakeCurrent succeeds, so if a constructor throws
	    // first, the next successful context runs GlNative.Initialize.
	    glInitPending=true;
	}
	glWindowDC = NativeMethods.GetDC(glWindowHandle);
	try
	{
	PixelFormatDescriptor  pdf = new PixelFormatDescriptor();
	pdf.ColorBits = colorDepth;
	pdf.DepthBits = depthBufferBits;
	pdf.StencilBits = stencilBufferBits;

	int pixelFormat = NativeMethods.ChoosePixelFormat(glWindowDC, pdf);

	if(pixelFormat == 0) 
	    throw new SpatialVUException(NameCache.GetString(1723563354));

	if (!NativeMethods.SetPixelFormat(glWindowDC, pixelFormat, pdf))
	    throw new SpatialVUException(NameCache.GetString(1723563386) + NativeMethods.GetLastError());

	glContext = GlNative2.CreateContext(glWindowDC);

	MakeCurrent();
	}
	catch
	{
	    // Dispose deletes any created context and releases the window DC taken above before the
	    // exception propagates.
	    Dispose();
	    throw;
	}

    	if(glInitPending)
    	{
            GlNative.Initialize();
            glInitPending=false;
        }
    }

    public GlContext(System.Drawing.Graphics graphics, byte colorDepth, byte depthBufferBits,byte stencilBufferBits)
    {
	bool success=false;

	glWindowHandle = 0;

	if(GlNative.LibraryHandle== 0) 
	{
	    GlNative.LibraryHandle=NativeMethods.LoadLibrary(NameCache.GetString(1723563337));
	    success=true;
	    glInitPending=true;
	}
	// The HDC comes from the Graphics object, so Dispose must hand it back with ReleaseHdc rather
	// than ReleaseDC.
	glWindowDC = graphics.GetHdc().ToInt32();
	glGraphics = graphics;

	PixelFormatDescriptor  pdf = new PixelFormatDescriptor();
	pdf.ColorBits = colorDepth;
	pdf.DepthBits = depthBufferBits;
	pdf.StencilBits = stencilBufferBits;
	pdf.Flags = 56; // draw to bitmap, support GDI, support OpenGL

	int pixelFormat = NativeMethods.ChoosePixelFormat(glWindowDC, pdf);
	NativeMethods.GetPixelFormat(glWindowDC);

	if(pixelFormat == 0) 
	    throw new SpatialVUException(NameCache.GetString(1723563354));

	if (!NativeMethods.SetPixelFormat(glWindowDC, pixelFormat, pdf))
	{
	    int error;
	    error=NativeMethods.GetLastError();
	    throw new SpatialVUException(NameCache.GetString(1723563287) + error.ToString());
	}

	try
	{
	    glContext = GlNative2.CreateContext(glWindowDC);
	}
	catch (Exception)
	{
	    // On failure, any current context is detached from the thread and creation is tried once
	    // more. A second exception propagates.
	    GlNative2.MakeCurrent(0,0);
	    glContext = GlNative2.CreateContext(glWindowDC);	
	}
	if(glContext == 0)
	{
	    int error;
	    error=NativeMethods.GetLastError();
	    throw new SpatialVUException(NameCache.GetString(1723563312) + error.ToString());
	}

	MakeCurrent();

    	if(glInitPending)
    	{
            GlNative.Initialize();
            glInitPending=false;
        }

    }
    public int GetRenderContext()
    {
	return glContext;
    }
    public int GetDeviceContext()
    {
	return glWindowDC;
    }
    public void MakeCurrent()
    {
	// wglMakeCurrent must return exactly 1; anything else throws with the last Win32 error
	// appended.
	if (GlNative2.MakeCurrent(glWindowDC, glContext) != 1) 
	{
	    throw new SpatialVUException(NameCache.GetString(1723563496) + NativeMethods.GetLastError().ToString());
	}
    }
    public void SwapBuffers()
    {
	if (NativeMethods.SwapBuffers(glWindowDC) != 1) 
	{
	    throw new SpatialVUException(NameCache.GetString(1723563506) + NativeMethods.GetLastError().ToString());
	}
    }
    public void Dispose()
    {
	if (glContext != 0)
	    GlNative2.DeleteContext(glContext);

	if (glWindowDC != 0)
	{
	    if (glGraphics != null)
		glGraphics.ReleaseHdc();
	    else
		NativeMethods.ReleaseDC(glWindowHandle,glWindowDC);
	}
	
	// Zeroing the handles makes a second Dispose do nothing.
	glContext = 0;
	glWindowDC = 0;
	glGraphics = null;

    }
}
