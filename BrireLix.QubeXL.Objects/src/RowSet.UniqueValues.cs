namespace BrireLix.QubeXL.Objects
{
    public partial class RowSet
    {
        private sealed partial class UniqueValueHelper
        {
            /// <summary>The copied values of the row.</summary>
            public object[] Value() => aa;
        }
    }
}
