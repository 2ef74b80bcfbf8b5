using System;

/// <summary>
///   A strongly-typed resource class, for looking up localized strings, etc.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
internal sealed class ResourceImages {
    
    /// <summary>
    /// Created on first use in GetResourceManager and reused afterwards.
    /// </summary>
    private static global::System.Resources.ResourceManager resourceMan;
    
    /// <summary>
    /// Stays null until SetCulture is called; a null culture makes the lookups use the current
    /// thread's UI culture.
    /// </summary>
    private static global::System.Globalization.CultureInfo resourceCulture;
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal ResourceImages() {
    }
    
    /// <summary>
    ///   Returns the cached ResourceManager instance used by this class.
    /// </summary>
    internal static global::System.Resources.ResourceManager GetResourceManager() {
        // Lazy creation without a lock; two threads racing here would each build a manager, and
        // whichever is assigned last is kept, which gives the same lookups.
        if (object.ReferenceEquals(resourceMan, null)) {
            // The base name must match the embedded resources file name in this assembly, or every
            // lookup below fails.
            global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BrireLix.Spatial.ScheduleXL.Resources", typeof(ResourceImages).Assembly);
            resourceMan = temp;
        }
        return resourceMan;
    }
    
    /// <summary>
    ///   Returns the culture used for all resource lookups of this class.
    /// </summary>
    internal static global::System.Globalization.CultureInfo GetCulture() {
        // Returns null unless SetCulture has been called.
        return resourceCulture;
    }
    
    /// <summary>
    ///   Overrides the current thread's CurrentUICulture property for all
    ///   resource lookups using this strongly typed resource class.
    /// </summary>
    internal static void SetCulture(global::System.Globalization.CultureInfo value) {
        // Affects every later lookup in this class, not only the calling thread.
        resourceCulture = value;
    }
    
    /// <summary>
    ///   Looks up a localized resource of type System.Drawing.Bitmap.
    /// </summary>
    internal static System.Drawing.Bitmap GetFirstButtonImage() {
        // Resource key "About"; the method name does not match the key, so look up images by key
        // when changing them.
        object obj = GetResourceManager().GetObject("About", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Looks up a localized resource of type System.Drawing.Bitmap.
    /// </summary>
    internal static System.Drawing.Bitmap GetBitmapResourceOne() {
        // Key "About_16x16". A missing key returns null rather than throwing, so callers receive a
        // null bitmap.
        object obj = GetResourceManager().GetObject("About_16x16", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Looks up a localized resource of type System.Drawing.Bitmap.
    /// </summary>
    internal static System.Drawing.Bitmap GetThirdButtonImage() {
        // Key "Excel"; used for the Excel header button.
        object obj = GetResourceManager().GetObject("Excel", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Looks up a localized resource of type System.Byte[].
    /// </summary>
    internal static byte[] GetRawBytes() {
        // Key "Help" holds raw bytes, not an image; the cast fails if the resource is replaced
        // with a bitmap.
        object obj = GetResourceManager().GetObject("Help", resourceCulture);
        return ((byte[])(obj));
    }
    
    /// <summary>
    ///   Looks up a localized resource of type System.Drawing.Bitmap.
    /// </summary>
    internal static System.Drawing.Bitmap GetSecondButtonImage() {
        // Key "Privacy"; used for the Privacy header button.
        object obj = GetResourceManager().GetObject("Privacy", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Looks up a localized resource of type System.Drawing.Bitmap.
    /// </summary>
    internal static System.Drawing.Bitmap GetBitmapResourceTwo() {
        object obj = GetResourceManager().GetObject("Close", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Looks up a localized resource of type System.Drawing.Bitmap.
    /// </summary>
    internal static System.Drawing.Bitmap GetBitmapResourceThree() {
        object obj = GetResourceManager().GetObject("Help_16x16", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Looks up a localized resource of type System.Drawing.Bitmap.
    /// </summary>
    internal static System.Drawing.Bitmap GetBitmapResourceFour() {
        object obj = GetResourceManager().GetObject("IFCGeometry", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Looks up a localized resource of type System.Drawing.Bitmap.
    /// </summary>
    internal static System.Drawing.Bitmap GetBitmapResourceFive() {
        object obj = GetResourceManager().GetObject("Info", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Looks up a localized resource of type System.Drawing.Bitmap.
    /// </summary>
    internal static System.Drawing.Bitmap GetBitmapResourceSix() {
        object obj = GetResourceManager().GetObject("internet", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
    /// </summary>
    internal static System.Drawing.Icon GetIcon() {
        // Key "Logo" is cast to Icon, so the resource must stay an icon.
        object obj = GetResourceManager().GetObject("Logo", resourceCulture);
        return ((System.Drawing.Icon)(obj));
    }
    
    /// <summary>
    ///   Looks up a localized resource of type System.Drawing.Bitmap.
    /// </summary>
    internal static System.Drawing.Bitmap GetCheckItemImage() {
        // Key "expression"; used as the ribbon toggle image.
        object obj = GetResourceManager().GetObject("expression", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Looks up a localized resource of type System.Drawing.Bitmap.
    /// </summary>
    internal static System.Drawing.Bitmap GetBitmapResourceSeven() {
        object obj = GetResourceManager().GetObject("notifications_logo", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Looks up a localized resource of type System.Drawing.Bitmap.
    /// </summary>
    internal static System.Drawing.Bitmap GetBitmapResourceEight() {
        object obj = GetResourceManager().GetObject("Schedule", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Looks up a localized resource of type System.Drawing.Bitmap.
    /// </summary>
    internal static System.Drawing.Bitmap GetBitmapResourceNine() {
        object obj = GetResourceManager().GetObject("ShapeIcon", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
}
