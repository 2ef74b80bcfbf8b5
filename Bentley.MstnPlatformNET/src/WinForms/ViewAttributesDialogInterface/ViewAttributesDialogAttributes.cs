/*
 * Declares two marker attributes with no members or data; each can be applied only once per class
 * and is not inherited by derived classes, so a class is marked only where it is tagged directly.
 */
namespace Bentley.MstnPlatformNET.WinForms.ViewAttributesDialogInterface
{
    using System;

    [AttributeUsage(AttributeTargets.Class, AllowMultiple=false, Inherited=false)]
    public sealed class ViewAttributesPluginAttribute : Attribute
    {
        public ViewAttributesPluginAttribute()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple=false, Inherited=false)]
    public sealed class ViewSeedOptionsTabPageManagerAttribute : Attribute
    {
        public ViewSeedOptionsTabPageManagerAttribute()
        {
        }
    }
}
