/*
 * Index-based vertex editing: read, replace, delete, or insert before or after an index, with each
 * edit returning a success flag.
 */
namespace BrireLix.Spatial.SqlServer {
public interface IVertexEditable {
    int EditableVertexCount { get; }

    SPoint3D GetEditableVertex(int index);

    bool SetEditableVertex(SPoint3D val, int index);

    bool DeleteEditableVertex(int index);

    bool InsertEditableVertexBefore(SPoint3D val, int index);

    bool InsertEditableVertexAfter(SPoint3D val, int index);
}
}
