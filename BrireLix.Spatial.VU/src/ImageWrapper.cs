/*
 * Wraps a picture that can come from a raster file, an SVG file, inline SVG text or a font glyph
 * spec such as 'Wingdings, 14 Point, "9"', and caches pre-scaled copies of it. Constructors, the
 * Path setter and ReadXML set the path, and Parse decodes font specs into font, character and
 * colour. LoadImage then builds mImage lazily, either by drawing the glyph or by rendering SVG
 * through DevExpress. ScaleImage and ScaleFont fill 16-step caches spread between ScaleFrom and
 * ScaleTo and multiplied by Proportion; changing those values, the image or the SVG text flushes
 * the caches. ReadXML and WriteXML persist the path and proportion, plus either the SVG text or
 * the raster bytes as base64.
 */
namespace BrireLix.Spatial.VU;

using System.Drawing;
using DevExpress.Utils.Svg;
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Utils;

/// <summary>
/// ExpandableObjectConverter lets a property grid expand this object and edit its browsable
/// properties in place.
/// </summary>
[TypeConverter(typeof(ExpandableObjectConverter))]
public class ImageWrapper : ICloneable, IXmlPersistable, IDisposable
{
    private Font mFont;
    private char mCh;
    /// <summary>
    /// Stepped cache. Index 0 is drawn at mScaleFrom and the last index at mScaleTo; it stays null
    /// until a scaled request builds it.
    /// </summary>
    private Image[] mScaledImages;
    /// <summary>
    /// Runs parallel to mScaledImages with the same length. Its entries stay null when no font was
    /// parsed.
    /// </summary>
    private Font[] mFonts;
    private Color mColor;
    private string mPath;
    private Image mImage;
    /// <summary>
    /// Raw SVG markup; null for raster and font sources.
    /// </summary>
    private string mSvg;
    private bool mDisposed;
    /// <summary>
    /// Scale range and proportion default to 1, so ScaleImage() and ScaleFont() with no argument
    /// take the fast path and skip building the cache.
    /// </summary>
    private float mScaleFrom = 1f;
    private float mScaleTo = 1f;
    private float mProportion = 1f;

    /// <summary>
    /// Establishes a path to either an image, or a font definition in format 'facename, size, unit, "char"'
    /// e.g. Wingdings, 14 Point, "9"
    /// </summary>
    public ImageWrapper(Image img, string path)
    {
        mImage = img;
        mPath = path;
        // For a font spec this fills mFont, mCh and mColor; the glyph bitmap is not drawn until
        // LoadImage runs.
        FontFromPath();
    }

    public ImageWrapper(string path)
    {
        mImage = null;
        mPath = path;
        FontFromPath();
    }

    public ImageWrapper()
    {
        mImage = null;
        mPath = string.Empty;
    }

    [Browsable(false)]
    public bool IsEmpty => mImage == null && (mPath == string.Empty || mPath == null);

    public bool IsFont()
    {
        return IsFontPath(mPath);
    }

    public static bool IsFontPath(string path)
    {
        // A comma anywhere past index 0 classifies the string as a font spec; in 'Wingdings, 14
        // Point, "9"' the first comma sits at index 9.
        return (path != null && path.IndexOf(',') > 0);
    }

    public static bool IsSvgPath(string path)
    {
        return (path != null && path.EndsWith(".svg", StringComparison.CurrentCultureIgnoreCase));
    }

    [Browsable(false)]
    public bool IsSvg => !string.IsNullOrWhiteSpace(mSvg) && ((mSvg.StartsWith("<svg") || mSvg.StartsWith("<?xml")));


    /// <summary>
    /// Decodes a font definition path e.g. Wingdings, 14 Point, "9"
    /// </summary>
    public static bool Parse(string st, out Font font, out char chr, out Color color)
    {
        // Outputs get known defaults before any early return, so a false result still leaves them
        // defined.
        chr = ' ';
        font = null;
        color = Color.Empty;

        try
        {
            if (!IsFontPath(st))
            {
                return false;
            }

            GraphicsUnit u;

            StringParser sp = new(st);

            string name = sp.PassString(',');
            sp.Pass(", ");

            double size = 0;
            if (!sp.PassDouble(ref size))
            {
                return false;
            }

            // Millimeter is the unit when no recognised unit word follows the size.
            u = GraphicsUnit.Millimeter;
            if (sp.Pass("Point"))
            {
                u = GraphicsUnit.Point;
            }
            else if (sp.Pass("Millimeter"))
            {
                u = GraphicsUnit.Millimeter;
            }
            else if (sp.Pass("Pixel"))
            {
                u = GraphicsUnit.Pixel;
            }

            if (!sp.Pass(", "))
            {
                return false;
            }

            // The font is assigned here, before the character is parsed, so a later false return
            // still leaves it in the caller's variable.
            font = new Font(name, (float)size, u);

            string chrstring = string.Empty;
            // The character is either quoted or given as an integer code; a code of 65 gives 'A'.
            if (!sp.PassSingleQuotedString(ref chrstring))
            {
                int chrval = 0;
                if (!sp.PassInt(ref chrval))
                {
                    return false;
                }
                chr = (char)chrval;
            }
            else
            {
                // An empty quoted string makes this index throw, and the catch below turns that
                // into a false return.
                chr = chrstring[0];
            }

            if (sp.Pass(", "))
            {
                // An optional fourth field holds either one of these keywords, which leave the
                // colour empty, or a colour string read from the rest of the text.
                if (sp.Pass("Emulate") || sp.Pass("MapCharacters") || sp.Pass("UseDefault"))
                {
                    color = Color.Empty;
                }
                else
                {
                    color = Helpers.ColorFromString(sp.PassString('\0'));
                }
            }
            return true;
        }
        catch
        {
            // Any failure, whether in parsing or in constructing the Font, is reported as false
            // rather than thrown.
            return false;
        }
    }

    [Browsable(false)]
    public Font Font
    {get
        {
            // Rebuilds the font when it was cleared without a reparse, as ReadXML does.
            if ((mFont == null) && (IsFont()))
            {
                FontFromPath();
            }
            return mFont;
        }
    }

    public Font ScaleFont(float scale = 1f)
    {
        // Scale 1 with proportion 1 returns the base font even if 1 lies outside the ScaleFrom to
        // ScaleTo range.
        if ((scale == 1f) && (mProportion == 1f))
        {
            return Font;
        }
        ProvideScaledImages();
        // The index is resolved against mScaledImages.Length, which matches here because both
        // arrays are created with the same length.
        return mFonts[ResolveScaleIndex(scale)];
    }

    public Image ScaleImage(float scale = 1f)
    {
        if ((scale == 1f) && (mProportion == 1f))
        {
            return Image;
        }
        ProvideScaledImages();
        return mScaledImages[ResolveScaleIndex(scale)];
    }


    /// <summary>
    /// Makes sure that the scaled images have been rendered and are available for quick display when needed
    /// This relies on having scaling set to a fixed number of versions within a range of scale for interpolation
    /// </summary>
    private void ProvideScaledImages()
    {
        // The cache is built once and reused until a setter flushes it.
        if ((mScaledImages != null) && (mFonts != null))
        {
            return;
        }
        LoadSteppedProportionedImages(16);
    }

    [Browsable(false)]
    public char Ch => mCh;

    /// <summary>
    /// This is the minimum scale that the image must support - before ensuring the the images are size for mScaleTo
    /// A border value is provided to ensure that even around the boundary, the image sizes are going to be OK
    /// </summary>
    [Browsable(false)]
    public float ScaleFrom
    {
        get => mScaleFrom;
        set
        {
            // The cache is flushed only when the value really changes; it is rebuilt on the next
            // scaled request.
            if (mScaleFrom != value)
            {
                FlushScaledImages();
                mScaleFrom = value;
            }
        }
    }

    /// <summary>
    /// Disposes each cached bitmap and font, then nulls both arrays so ProvideScaledImages rebuilds
    /// them.
    /// </summary>
    private void FlushScaledImages()
    {
        if (mScaledImages != null)
        {
            foreach (var img in mScaledImages)
            {
                img?.Dispose();
            }
        }
        if (mFonts != null)
        {
            foreach (var f in mFonts)
            {
                f?.Dispose();
            }
        }
        mScaledImages = null;
        mFonts = null;
    }

    /// <summary>
    /// Linear interpolation across the steps. With a range of 0.5 to 2 and 16 steps, index 5 gives
    /// 0.5 + 1.5*5/15 = 1.0.
    /// </summary>
    private float ScalingStepValue(int index)
    {
        if (index <= 0)
        {
            return mScaleFrom;
        }
        if (index >= mFonts.Length - 1)
        {
            return mScaleTo;
        }
        return mScaleFrom + (mScaleTo - mScaleFrom) * index / (mFonts.Length - 1);
    }

    /// <summary>
    /// Truncation picks the step at or below the requested scale. With 0.5 to 2 and 16 steps, scale
    /// 1.25 gives 0.75/1.5*15 = 7.5, so index 7 (scale 1.2). When ScaleFrom equals ScaleTo, the two
    /// checks catch every scale, so no division by zero occurs.
    /// </summary>
    private int ResolveScaleIndex(float scale)
    {
        if (scale <= mScaleFrom)
        {
            return 0;
        }
        if (scale >= mScaleTo)
        {
            return mScaledImages.Length - 1;
        }
        return (int)((scale - mScaleFrom) / (mScaleTo - mScaleFrom) * (mScaledImages.Length - 1));
    }




    /// <summary>
    /// Creates a stepped set of steps from ScaleFrom to ScaleTo stepCount times.
    /// </summary>
    /// <param name="stepCount"></param>
    private void LoadSteppedProportionedImages(int stepCount)
    {
        FlushScaledImages();
        // LoadImage also draws the glyph for font specs, so both the font and the image arrays get
        // filled.
        LoadImage();
        mScaledImages = new Image[stepCount];
        mFonts = new Font[stepCount];

        if (mFont != null)
        {
            for (int scale = 0; scale < mFonts.Length; scale++)
            {
                // A 14 pt font at step scale 1.2 with proportion 0.5 becomes 8.4 pt.
                mFonts[scale] = new Font(mFont.FontFamily, mFont.Size * ScalingStepValue(scale) * mProportion, mFont.Style, mFont.Unit);
            }
        }

        if (mImage != null)
        {
            for (int scale = 0; scale < mScaledImages.Length; scale++)
            {
                // Sizes truncate to int; a 100x50 image at 1.2 times 0.5 becomes 60x30.
                mScaledImages[scale] = new Bitmap(mImage, new Size((int)(mImage.Width * ScalingStepValue(scale) * mProportion), (int)(mImage.Height * ScalingStepValue(scale) * mProportion)));
            }
        }
    }

    /// <summary>
    /// This is the maximum scale that the image must support
    /// </summary>
    [Browsable(false)]
    public float ScaleTo
    {
        get => mScaleTo;
        set
        {
            if (mScaleTo != value)
            {
                FlushScaledImages();
                mScaleTo = value;
            }
        }
    }



    [Browsable(false)]
    public Color Color => mColor;

    /// <summary>
    /// Callers ignore the return value; the parsed fields are what matter.
    /// </summary>
    private bool FontFromPath()
    {
        mFont = null;

        if (!Parse(mPath, out mFont, out mCh, out mColor))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The glyph is measured on a throwaway bitmap, then drawn into a bitmap sized exactly to that
    /// measurement.
    /// </summary>
    private bool FontImageFromPath()
    {
        mFont = null;

        if (!Parse(mPath, out mFont, out mCh, out mColor))
        {
            return false;
        }

        String chs = new(mCh, 1);
        Bitmap img = new(100, 100);
        img.SetResolution(128, 128);
        Graphics g = Graphics.FromImage(img);
        g.PageUnit = GraphicsUnit.Pixel;
        Size s = TextRenderer.MeasureText(g, chs, mFont);

        g.Dispose();
        img.Dispose();

        img = new(s.Width, s.Height);
        img.SetResolution(128, 128);
        g = Graphics.FromImage(img);

        g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
        g.SmoothingMode = SmoothingMode.AntiAlias;
        TextRenderer.DrawText(g, chs, mFont, new Rectangle(new Point(0, 0), img.Size), mColor);

        mImage = img;
        g.Dispose();
        return true;
    }


    /// <summary>
    /// Loads the image from the path, rendering font glyphs and SVG drawings as needed
    /// </summary>
    public void LoadImage()
    {
        // An image already present, whether loaded or assigned, is never reloaded.
        if (mImage != null)
        {
            return;
        }
        if (string.IsNullOrWhiteSpace(mPath))
        {
            return;
        }
        try
        {
            // A font spec is tried first; only a non-font path is treated as a file or as inline
            // SVG.
            if (!FontImageFromPath())
            {
                if (File.Exists(mPath))
                {
                    if (IsSvgPath(mPath))
                    {
                        mSvg = File.ReadAllText(mPath);
                        // The markup is re-encoded as UTF-8 bytes because SvgImage reads from a
                        // stream.
                        SvgImage svgi = SvgImage.FromStream(new MemoryStream(Encoding.UTF8.GetBytes(mSvg)));
                        SvgBitmap svgb = new(svgi);
                        mImage = svgb.Render(null, 1, DefaultBoolean.True, DefaultBoolean.True);
                    }
                    else
                    {
                        mSvg = null;
                        mImage = Image.FromFile(mPath);
                    }
                }
                else
                {
                    // With no file on disk, inline SVG from SvgXml or ReadXML is rendered instead.
                    if (IsSvg)
                    {
                        SvgImage svgi = SvgImage.FromStream(new MemoryStream(Encoding.UTF8.GetBytes(mSvg)));
                        SvgBitmap svgb = new(svgi);
                        mImage = svgb.Render(null, 1, DefaultBoolean.True, DefaultBoolean.True);
                    }
                    else
                    {
                        mSvg = null;
                    }
                }
            }
        }
        catch
        {
            // Any load failure substitutes the embedded placeholder bitmap.
            mImage = Image.FromStream(GetType().Assembly.GetManifestResourceStream("BrireLix.Spatial.VU.Missing.bmp"));
        }

    }

    [Description("Path of image, can be a image path or a font specification")]
    public string Path
    {
        get => mPath;
        set
        {
            // Clears all parsed state and re-parses, so an inline SVG or glyph from the old path
            // cannot carry over.
            mPath = value;
            mFont = null;
            mCh = '\0';
            mSvg = null;
            FontFromPath();
            FlushScaledImages();
            Image im = mImage;
            mImage = null;
            // Only non-font paths load at once; a font spec's glyph bitmap waits for the next
            // LoadImage.
            if (mFont == null)
            {
                LoadImage();
                if ((mImage == null) && (!string.IsNullOrWhiteSpace(mPath)))
                {
                    // if there's no sensible path information available - then leave the image alone....
                    mImage = im;
                }
            }
        }
    }

    [Description("Image used")]
    public Image Image
    {
        // Lazy load on first read.
        get
        { LoadImage();
            return mImage;
        }
        set
        {
            mImage = value;
            FlushScaledImages();
        }
    }

    [Browsable(false)]
    public string SvgXml
    {
        get => mSvg;
        set
        {
            // mImage is left as it is, so new markup is rendered only once mImage is null.
            mSvg = value;
            FlushScaledImages();
        }
    }

    [Description("Proportion of original size at which image is drawn")]
    public float Proportion
    {
        get => mProportion;
        set
        {
            mProportion = value;
            FlushScaledImages();
        }
    }


    /// <summary>
    /// Replaces the image with a solid fill; mPath is left unchanged.
    /// </summary>
    public void MakeFromColour(Color clr, int width, int height)
    {
        Bitmap img = new(width, height);

        Graphics g = Graphics.FromImage(img);
        using SolidBrush brush = new(clr);
        g.FillRectangle(brush, 0, 0, width, height);
        g.Dispose();
        mImage = img;
        mSvg = null;        // only works with raster at this time
    }
    /// <summary>
    /// The 0-degree angle gives a left-to-right gradient.
    /// </summary>
    public void MakeFromColourRange(Color clrFrom, Color clrTo, int width, int height)
    {
        Bitmap img = new(width, height);
        Graphics g = Graphics.FromImage(img);
        using Brush br = new LinearGradientBrush(new Rectangle(0, 0, width, height), clrFrom, clrTo, 0f);
        g.FillRectangle(br, 0, 0, width, height);
        g.Dispose();
        mImage = img;
        mSvg = null;       // only works with raster at this time
    }

    /// <summary>
    /// Path.Combine returns mPath unchanged when it is already rooted; "icons\a.png" with base
    /// "C:\data" becomes "C:\data\icons\a.png".
    /// </summary>
    public void MakeAbsolute(string basePath)
    {
        if ((mPath != string.Empty) && (mPath != null) && (!IsFont()))
        {
            mPath = System.IO.Path.Combine(basePath, mPath);
        }
    }

    public void MakeRelative(string basePath)
    {
        // The prefix match needs the base plus a backslash and ignores case; "C:\data\icons\a.png"
        // with base "C:\data" becomes "icons\a.png".
        if ((mPath != string.Empty) && (mPath != null) && (!IsFont()) && (mPath.StartsWith(basePath + "\\", StringComparison.CurrentCultureIgnoreCase)))
        {
            mPath = mPath.Remove(0, basePath.Length + 1);
        }
    }

    /// <summary>
    /// Makes a copy of this ImageWrapper
    /// </summary>
    public object Clone()
    {
        // Reading Image loads it first. The copy re-parses the path, but starts with the default
        // scale range and without the SVG text.
        return new ImageWrapper((Image)Image?.Clone(), Path)
        {
            Proportion = mProportion
        };
    }

    public void ReadXML(XmlNode xn)
    {
        // All cached and parsed state is reset before reading, so nothing from the previous source
        // survives.
        mPath = XmlHelper.Attribute(xn, "Path", string.Empty);
        mImage = null;
        mFont = null;
        mCh = '\0';
        FlushScaledImages();
        mProportion = XmlHelper.AttributeSingle(xn, "Proportion", 1f);
        if (!IsFont())
        {
            // The SVG attribute is read only for non-font paths.
            mSvg = XmlHelper.Attribute(xn, "Svg", (string)null);
            if (!IsSvg)
            {
                if (xn.HasChildNodes)
                {
                    XmlNodeReader xnr = new(xn);
                    MemoryStream ms = new();
                    BinaryWriter bw = new(ms);
                    byte[] block = new byte[32768];
                    // Moves the reader onto the element so its base64 content can be read in 32 KB
                    // blocks.
                    xnr.Read();
                    int size;

                    while ((size = xnr.ReadElementContentAsBase64(block, 0, block.Length)) > 0)
                    {
                        bw.Write(block, 0, size);
                    }
                    // Empty content leaves mImage null, so a later LoadImage falls back to the
                    // path.
                    if (ms.Length > 0)
                    {
                        ms.Position = 0;
                        mImage = Image.FromStream(ms);
                    }
                }
            }
        }
    }

    public void WriteXML(XmlWriter xw, bool serializeData = true)
    {
        xw.WriteAttributeString("Path", mPath);
        xw.WriteAttributeString("Proportion", NumberFormatter.ToString(mProportion));
        // SVG is stored as markup in an attribute; raster data goes into the element content as
        // base64.
        if (IsSvg)
        {
            xw.WriteAttributeString("Svg", mSvg);
        }
        else
        {
            LoadImage();
            if (mImage != null)
            {
                // Font glyph bitmaps are not written, since they are redrawn from the path.
                if (!IsFont())
                {
                    MemoryStream ms = new();
                    // RawFormat saves the image in its original encoding.
                    mImage.Save(ms, mImage.RawFormat);
                    // GetBuffer returns the whole internal buffer, which can be longer than the
                    // data written. Only the written length is used here.
                    byte[] buf = ms.GetBuffer();

                    xw.WriteBase64(buf, 0, (int)ms.Length);
                }
            }
        }
    }



    protected virtual void Dispose(bool disposing)
    {
        // The mDisposed flag makes repeated calls do nothing; the owned image, the cached copies
        // and the base font are all released.
        if (!mDisposed)
        {
            if (mImage != null)
            {
                mImage.Dispose();
                mImage = null;
            }
            if (mScaledImages != null)
            {
                foreach (var image in mScaledImages)
                {
                    image?.Dispose();
                }
            }
            mScaledImages = null;
            if (mFonts != null)
            {
                foreach (var f in mFonts)
                {
                    f?.Dispose();
                }
            }
            mFonts = null;
            mFont?.Dispose();
            mFont = null;
            mDisposed = true;
        }
    }

    public void Dispose()
    {
        // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }
}
