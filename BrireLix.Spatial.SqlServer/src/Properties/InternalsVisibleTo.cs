// BrireLix.Spatial (016) reads this assembly's internal members, as when both were one assembly.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("BrireLix.Spatial")]
