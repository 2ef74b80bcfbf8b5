namespace BrireLix.Spatial.StoryBoard
{
    using System;
    using System.Reflection;

    /// <summary>The text that an enum value stands for, read by <see cref="StringEnum.GetStringValue"/>.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class StringValueAttribute : Attribute
    {
        public StringValueAttribute(string value) { Value = value; }
        public string Value { get; }
    }

    public static class StringEnum
    {
        /// <summary>The value's <see cref="StringValueAttribute"/> text, else its name.</summary>
        public static string GetStringValue(Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<StringValueAttribute>()?.Value ?? value.ToString();
        }
    }
}

namespace BrireLix.Spatial.StoryBoard
{
    using System.Drawing;

    /// <summary>Keys of the property bag that each story board item carries.</summary>
    public enum AttachedData
    {
        [StringValue("ModelView")] ModelView,
        [StringValue("ModelState")] ModelState,
        [StringValue("ModelAnnotation")] ModelAnnotation
    }

    /// <summary>Fields of the view items (BrireLix.Spatial.VU.ViewStateItem) that the item tree binds to.</summary>
    public enum StoryBoardField
    {
        [StringValue("Checked")] IsSelected,
        [StringValue("Children")] ChildItems
    }

    /// <summary>The stencils that the diagram's item list offers.</summary>
    public enum StencilType { PlanetA, PlanetB, PlanetC, PlanetD, PlanetE, PlanetF }

    /// <summary>
    /// Escapes of the property list's text form: a quote inside a name is written as \" (which
    /// StringParser.PassQuotedString reads back); commas stand inside the quotes as they are.
    /// </summary>
    internal static class Spatial
    {
        internal const string SPATIAL_VU_QuoteReplace = "\"";
        internal const string SPATIAL_VU_Quote = "\\\"";
        internal const string SPATIAL_VU_CommaReplace = ",";
        internal const string SPATIAL_VU_Comma = ",";
    }

    /// <summary>The form's button images (not in the sources): blank placeholders.</summary>
    internal static class ResourceAccessor
    {
        internal static Image GetBitmapOne() => new Bitmap(16, 16);
        internal static Image GetBitmapEight() => new Bitmap(16, 16);
    }

    public partial class ucDiagram
    {
        /// <summary>Zooms the diagram to show all of its items.</summary>
        public void ZoomDiagram() => diagramControl.FitToDrawing();

        /// <summary>Shows the annotation of the selected item (or the story board's default one).</summary>
        public void ShowNodeInformation() => LoadAnnotation();

        /// <summary>Brings the diagram's items into view.</summary>
        public void CenterDiagram() => diagramControl.BringItemsIntoView(diagramControl.Items);
    }
}
