using System.CodeDom.Compiler;
using System.Diagnostics;
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
[DebuggerNonUserCode]
internal sealed class DesignerImages2 {
    private static System.Resources.ResourceManager resourceMan;
    private static System.Globalization.CultureInfo resourceCulture;
    internal DesignerImages2() {}
    internal static System.Resources.ResourceManager GetResourceManager() {
        if (resourceMan == null) {
            resourceMan = new System.Resources.ResourceManager(StringTable.fp(409445045), typeof(DesignerImages2).Assembly);
        }
        return resourceMan;
    }
    internal static System.Globalization.CultureInfo GetCulture() {
        return resourceCulture;
    }
    /// <summary>
    ///   Overrides the current thread's CurrentUICulture property for all
    ///   resource lookups using this strongly typed resource class.
    /// </summary>
    internal static void SetCulture(System.Globalization.CultureInfo culture) {
        resourceCulture = culture;
    }
    /// <summary>
    ///   Looks up a localized resource of type System.Drawing.Bitmap.
    /// </summary>
    internal static System.Drawing.Bitmap GetBitmap001() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409445032), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap002() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409445062), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap003() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409444889), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap004() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409444916), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap005() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409444940), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap006() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409444974), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap007() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409460107), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap008() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409460189), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap009() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409460217), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap010() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409459986), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap011() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409460013), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap012() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409460037), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap013() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409460065), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap014() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409459898), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap015() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409459921), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap016() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409459941), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap017() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409459712), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap018() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409459800), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap019() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409459835), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap020() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409460627), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap021() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409460654), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap022() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409460678), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap023() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409460705), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap024() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409460537), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap025() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409460564), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap026() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409460588), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap027() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409460367), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap028() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409460391), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap029() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409460419), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap030() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409460244), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap031() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409460268), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap032() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409460289), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap033() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409460327), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap034() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409459074), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap035() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409459164), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap036() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409459199), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap037() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409458966), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap038() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409458986), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap039() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409459016), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap040() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409459051), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap041() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409458816), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap042() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409458906), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap043() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409458927), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap044() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409458690), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap045() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409458773), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap046() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409458798), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap047() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409459591), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap048() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409459665), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap049() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409459687), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap050() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409459504), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap051() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409459529), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap052() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409459559), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap053() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409459389), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap054() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409459419), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap055() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409459441), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap056() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409459206), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap057() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409459295), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap058() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409459313), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap059() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409458052), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap060() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409458087), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap061() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409458175), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap062() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409457947), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap063() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409457964), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap064() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409457997), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap065() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409458028), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap066() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409457801), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap067() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409457827), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap068() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409457919), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap069() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409457691), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap070() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409457708), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap071() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409457746), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap072() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409457773), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap073() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409458572), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap074() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409458600), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap075() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409458633), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap076() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409458663), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap077() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409458433), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap078() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409458520), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap079() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409458549), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap080() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409458319), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap081() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409458344), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap082() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409458374), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap083() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409458407), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap084() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409458237), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap085() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409458270), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap086() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409458292), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap087() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409457045), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap088() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409457075), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap089() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409457100), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap090() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409457130), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap091() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409456900), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap092() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409456931), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap093() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409457018), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap094() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409456782), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap095() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409456804), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap096() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409456895), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap097() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409456661), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap098() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409456680), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap099() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409456710), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap100() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409457561), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap101() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409457589), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap102() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409457614), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap103() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409457641), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap104() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409457409), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap105() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409457447), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap106() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409457479), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap107() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409457308), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap108() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409457343), resourceCulture);
    }
    internal static System.Drawing.Bitmap GetBitmap109() {
        return (System.Drawing.Bitmap)GetResourceManager().GetObject(StringTable.fp(409457368), resourceCulture);
    }
}
