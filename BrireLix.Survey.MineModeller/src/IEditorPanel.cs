/// <summary>
/// Contract for an editor document: attach a container, check closing, save, print and close.
/// </summary>
internal interface IEditorDocument
{
    bool Close();

    bool Save();

    bool CanClose();

    void SetContainer(BrireLix.Survey.MineModeller.IEditContainer container);

    void Print();
}
