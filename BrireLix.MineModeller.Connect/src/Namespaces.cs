// Marker for a namespace that a using names but that holds no type anywhere (the about box imports it; nothing of it is used).
namespace Bentley.General { }
