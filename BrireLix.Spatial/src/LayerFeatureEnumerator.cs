/*
 * Walks a layer's features by asking the native mitab call for the feature id after the current
 * one, and ends when it returns -1.
 */
using AlviRen.MapObjects.MapInfo;

internal sealed class LayerFeatureEnumerator : IndexedEnum
{
    private readonly Layer layer;

    internal LayerFeatureEnumerator(FeatureCollection features, Layer layer) : base(features)
    {
        this.layer = layer;
    }

    public override bool MoveNext()
    {
        return (eIdx = MiApi.mitab_c_next_feature_id(layer.Handle, eIdx)) != -1;
    }
}
