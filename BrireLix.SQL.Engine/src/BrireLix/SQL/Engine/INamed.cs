namespace BrireLix.SQL.Engine
{

/// <summary>
/// The method definition for objects to handle receiving a name change event.
/// </summary>
public delegate void NameChangedDelegate( object sender, string newName );

/// <summary>
/// An interface definition for classes that store an object name.
/// </summary>
public interface INamed
{
    /// <summary>
    /// Gets the name of the object.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// An event to be fired when a name of the object changes.
    /// </summary>
    event NameChangedDelegate NameChanged;
}
}
