/*
 * Kinds of value a parameter may hold, from text and numbers to booleans and Choice.
 */
namespace BrireLix.Spatial
{
    public enum ParameterType
    {
        String,
        Number,
        Integer,
        Boolean,
        Choice
    }
}
