namespace BrireLix.Spatial.Controls.AffineTransformEditors
{
    /// <summary>
    /// An editor of one kind of affine transform (shift, axial rotation, scale, general matrix): the
    /// transform type it handles, its caption, and the transform it shows and edits.
    /// </summary>
    public interface IXformEditor
    {
        AffineTransform.TransformType HandledType { get; }
        string Description { get; }
        AffineTransform Xform { get; set; }
    }

    /// <summary>The general matrix editor's name for the same contract.</summary>
    public interface IEditTransform : IXformEditor
    {
    }
}
