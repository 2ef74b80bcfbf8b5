/*
 * Exception with a fixed message that signals a cancelled evaluation.
 */
using System;

namespace BrireLix.QubeXL.Objects
{
 public class CalculationCancelledException : System.Exception
 {
 public CalculationCancelledException()
   : base("Evaluation cancelled.")
 {
 }

 }
}
