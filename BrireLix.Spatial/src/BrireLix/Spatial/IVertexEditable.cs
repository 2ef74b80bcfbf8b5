/*
 * Index-based vertex editing: read a vertex by index, or set, delete or insert one before or after
 * an index, each edit returning a bool result.
 */
namespace BrireLix.Spatial
{
    public interface IVertexEditable
    {
        int EditableVertexCount { get; }
        SPoint3D GetEditableVertex(int index);
        bool SetEditableVertex(SPoint3D val, int index);
        bool DeleteEditableVertex(int index);
        bool InsertEditableVertexBefore(SPoint3D val, int index);
        bool InsertEditableVertexAfter(SPoint3D val, int index);
    }
}
