namespace BrireLix.QubeXL.Objects
{
    /// <summary>
    /// Messages of the model's exceptions.
    /// </summary>
    internal static class Exceptions
    {
        public const string ModelSecurityPreventsNamingObject = "The model's security does not allow naming or removing objects.";
    }
}
