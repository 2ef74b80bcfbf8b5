/*
 * Kinds of value a parameter can hold: text, numbers, booleans or a choice.
 */
namespace BrireLix.Spatial.SqlServer {
public enum ParameterType {
    String,
    Number,
    Integer,
    Boolean,
    Choice
}
}
