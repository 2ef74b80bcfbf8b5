using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;
using DevExpress.Utils.Svg;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
[DebuggerNonUserCode]
internal sealed class LocalizedResources
{
    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal LocalizedResources()
    {
    }

    internal static ResourceManager GetResourceManager()
    {
        if (LocalizedResources.resourceMan == null)
        {
            LocalizedResources.resourceMan = new ResourceManager(bi.oh(1589236574), typeof(LocalizedResources).Assembly);
        }
        return LocalizedResources.resourceMan;
    }

    internal static CultureInfo GetResourceCulture()
    {
        return LocalizedResources.resourceCulture;
    }

    internal static void SetResourceCulture(CultureInfo culture)
    {
        LocalizedResources.resourceCulture = culture;
    }

    internal static SvgImage GetSvgImage01()
    {
        return (SvgImage)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589236555), LocalizedResources.resourceCulture);
    }

    internal static SvgImage GetSvgImage02()
    {
        return (SvgImage)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589236606), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap001()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589236505), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap002()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589236501), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap003()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589236484), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap004()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589236523), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap005()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589236518), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap006()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589236720), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap007()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589236719), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap008()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589236633), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap009()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589236623), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap010()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589236670), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap011()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589236643), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap012()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589236307), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap013()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589236345), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap014()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589236328), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap015()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589236253), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap016()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589236237), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap017()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589236265), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap018()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589236438), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap019()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589236469), LocalizedResources.resourceCulture);
    }

    /// <summary>
    ///   Looks up a localized resource of type System.Byte[].
    /// </summary>
    internal static byte[] GetBinary01()
    {
        return (byte[])LocalizedResources.GetResourceManager().GetObject(bi.oh(1589236373), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap020()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589236404), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap021()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235032), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap022()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235011), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap023()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235070), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap024()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235052), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap025()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234974), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap026()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234959), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap027()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234995), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap028()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234979), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap029()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235156), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap030()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235194), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap031()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235182), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap032()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235090), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap033()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235122), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap034()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234768), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap035()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234754), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap036()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234802), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap037()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234796), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap038()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234719), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap039()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234701), LocalizedResources.resourceCulture);
    }

    internal static SvgImage GetSvgImage03()
    {
        return (SvgImage)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234738), LocalizedResources.resourceCulture);
    }

    internal static SvgImage GetSvgImage04()
    {
        return (SvgImage)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234735), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap040()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234906), LocalizedResources.resourceCulture);
    }

    internal static SvgImage GetSvgImage05()
    {
        return (SvgImage)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234903), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap041()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234880), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap042()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234932), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap043()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234917), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap044()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234839), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap045()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234820), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap046()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234869), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap047()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234850), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap048()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235528), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap049()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235581), LocalizedResources.resourceCulture);
    }

    internal static SvgImage GetSvgImage06()
    {
        return (SvgImage)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235574), LocalizedResources.resourceCulture);
    }

    internal static SvgImage GetSvgImage07()
    {
        return (SvgImage)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235464), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap050()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235501), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap051()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235657), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap052()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235711), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap053()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235693), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap054()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235611), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap055()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235584), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap056()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235626), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap057()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235284), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap058()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235270), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap059()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235315), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap060()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235300), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap061()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235209), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap062()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235258), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap063()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235243), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap064()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235236), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap065()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235402), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap066()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235443), LocalizedResources.resourceCulture);
    }

    internal static SvgImage GetSvgImage08()
    {
        return (SvgImage)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235438), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap067()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235339), LocalizedResources.resourceCulture);
    }

    internal static SvgImage GetSvgImage09()
    {
        return (SvgImage)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235384), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap068()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589235374), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap069()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234003), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap070()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233999), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap071()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234042), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap072()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234019), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap073()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233931), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap074()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233968), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap075()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233954), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap076()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234134), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap077()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234173), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap078()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234156), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap079()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234069), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap080()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234055), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap081()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234102), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap082()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233756), LocalizedResources.resourceCulture);
    }

    internal static SvgImage GetSvgImage10()
    {
        return (SvgImage)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233743), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap083()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233777), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap084()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233770), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap085()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233693), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap086()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233665), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap087()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233723), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap088()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233711), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap089()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233884), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap090()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233859), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap091()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233906), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap092()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233894), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap093()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233812), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap094()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233798), LocalizedResources.resourceCulture);
    }

    internal static SvgImage GetSvgImage11()
    {
        return (SvgImage)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233833), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap095()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233828), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap096()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234506), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap097()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234555), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap098()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234551), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap099()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234534), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap100()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234443), LocalizedResources.resourceCulture);
    }

    internal static SvgImage GetSvgImage12()
    {
        return (SvgImage)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234494), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap101()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234647), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap102()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234631), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap103()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234664), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap104()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234577), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap105()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234564), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap106()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589237718), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap107()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234602), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap108()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234265), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap109()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234241), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap110()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234293), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap111()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234276), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap112()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234188), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap113()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234225), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap114()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234218), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap115()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234394), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap116()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234368), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap117()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234418), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap118()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234328), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap119()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234361), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap120()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234359), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap121()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589234339), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap122()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232976), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap123()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232965), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap124()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233013), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap125()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232996), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap126()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232906), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap127()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232950), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap128()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233099), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap129()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233137), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap130()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233130), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap131()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233040), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap132()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233034), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap133()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233082), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap134()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233068), LocalizedResources.resourceCulture);
    }

    internal static SvgImage GetSvgImage13()
    {
        return (SvgImage)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232721), LocalizedResources.resourceCulture);
    }

    internal static SvgImage GetSvgImage14()
    {
        return (SvgImage)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232719), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap135()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232739), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap136()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232660), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap137()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232654), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap138()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232698), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap139()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232681), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap140()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232859), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap141()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232847), LocalizedResources.resourceCulture);
    }

    internal static SvgImage GetSvgImage15()
    {
        return (SvgImage)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232883), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap142()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232879), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap143()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232780), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap144()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232821), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap145()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233500), LocalizedResources.resourceCulture);
    }

    internal static SvgImage GetSvgImage16()
    {
        return (SvgImage)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233487), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap146()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233520), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap147()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233506), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap148()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233417), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap149()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233413), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap150()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233456), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap151()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233454), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap152()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233617), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap153()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233600), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap154()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233663), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap155()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233640), LocalizedResources.resourceCulture);
    }

    internal static SvgImage GetSvgImage17()
    {
        return (SvgImage)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233557), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap156()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233593), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap157()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233577), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap158()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233238), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap159()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233270), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap160()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233160), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap161()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233192), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap162()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233357), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap163()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233405), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap164()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233391), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap165()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233309), LocalizedResources.resourceCulture);
    }

    internal static SvgImage GetSvgImage18()
    {
        return (SvgImage)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233293), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap166()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233324), LocalizedResources.resourceCulture);
    }

    internal static SvgImage GetSvgImage19()
    {
        return (SvgImage)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589233319), LocalizedResources.resourceCulture);
    }

    internal static SvgImage GetSvgImage20()
    {
        return (SvgImage)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589231955), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap167()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589231937), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap168()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589231994), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap169()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589231981), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap170()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589231901), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap171()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589231876), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap172()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589231917), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap173()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232088), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap174()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232072), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap175()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232120), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap176()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232107), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap177()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232016), LocalizedResources.resourceCulture);
    }

    /// <summary>
    ///   Looks up a localized resource of type System.Byte[].
    /// </summary>
    internal static byte[] GetBinary02()
    {
        return (byte[])LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232057), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap178()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232033), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap179()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589231698), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap180()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589231737), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap181()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589231724), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap182()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589231647), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap183()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589231617), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap184()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589231667), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap185()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589231650), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap186()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589231829), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap187()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589231865), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap188()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589231773), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap189()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589231759), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap190()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589231792), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap191()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589231776), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap192()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232465), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap193()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232448), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap194()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232497), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap195()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232492), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap196()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232400), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap197()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232442), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap198()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232431), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap199()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232603), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap200()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232590), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap201()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232628), LocalizedResources.resourceCulture);
    }

    internal static SvgImage GetSvgImage21()
    {
        return (SvgImage)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232539), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap202()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232535), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap203()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232553), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap204()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232217), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap205()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232205), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap206()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232254), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap207()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232226), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap208()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232150), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap209()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232135), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap210()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232170), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap211()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232339), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap212()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232368), LocalizedResources.resourceCulture);
    }

    internal static SvgImage GetSvgImage22()
    {
        return (SvgImage)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232364), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap213()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232274), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap214()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232260), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap215()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232311), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap216()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589232288), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap217()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247317), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap218()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247297), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap219()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247354), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap220()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247342), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap221()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247251), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap222()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247236), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap223()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247294), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap224()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247268), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap225()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247439), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap226()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247480), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap227()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247478), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap228()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247458), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap229()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247376), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap230()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247375), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap231()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247422), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap232()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247406), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap233()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247056), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap234()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247043), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap235()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247091), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap236()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247074), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap237()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589246995), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap238()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247038), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap239()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247197), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap240()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247224), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap241()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247207), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap242()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247107), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap243()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247144), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap244()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247836), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap245()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247811), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap246()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247863), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap247()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247768), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap248()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247756), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap249()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247792), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap250()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247780), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap251()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247958), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap252()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247996), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap253()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247980), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap254()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247902), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap255()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247877), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap256()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247933), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap257()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247914), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap258()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247581), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap259()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247557), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap260()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247606), LocalizedResources.resourceCulture);
    }

    internal static Bitmap GetBitmap261()
    {
        return (Bitmap)LocalizedResources.GetResourceManager().GetObject(bi.oh(1589247589), LocalizedResources.resourceCulture);
    }
}
