// Stand-in for outside code: DevExpress.Spreadsheet custom-function values (not served), only the members QubeXL's scratchpad calls.
using System;
using System.Collections.Generic;

namespace DevExpress.Spreadsheet.Functions
{
    public enum ParameterType { Value, Reference, Array, Any }
    public enum ParameterAttributes { Required, Optional, OptionalUnlimited }

    public partial class ParameterInfo
    {
        public ParameterInfo(ParameterType type) : this(type, ParameterAttributes.Required) { }
        public ParameterInfo(ParameterType type, ParameterAttributes attributes) { Type = type; Attributes = attributes; }
        public ParameterType Type { get; }
        public ParameterAttributes Attributes { get; }
    }

    /// <summary>The context a custom function is evaluated in.</summary>
    public partial class EvaluationContext { }

    /// <summary>A function argument or result: a single value, a range or an array of values.</summary>
    public partial class ParameterValue
    {
        readonly CellValue single;
        ParameterValue(CellValue v, CellRange range, CellValue[,] array) { single = v; RangeValue = range; ArrayValue = array; }
        public static implicit operator ParameterValue(CellValue v) => new ParameterValue(v ?? CellValue.Empty, null, null);
        public static implicit operator ParameterValue(CellRange r) => new ParameterValue(null, r, null);
        public static implicit operator ParameterValue(CellValue[,] a) => new ParameterValue(null, null, a);
        public static readonly ParameterValue ErrorInvalidValueInFunction = CellValue.ErrorInvalidValueInFunction;
        public CellRange RangeValue { get; }
        public CellValue[,] ArrayValue { get; }
        public bool IsRange => RangeValue != null;
        public bool IsArray => ArrayValue != null;
        public bool IsNumeric => single != null && single.IsNumeric;
        public bool IsText => single != null && single.IsText;
        public bool IsBoolean => single != null && single.IsBoolean;
        public bool IsError => single != null && single.IsError;
        public double NumericValue => single?.NumericValue ?? 0;
        public string TextValue => single?.TextValue;
        public bool BooleanValue => single?.BooleanValue ?? false;
        public ErrorValueInfo ErrorValue => single?.ErrorValue;
    }

    public partial interface ICustomFunction
    {
        ParameterType ReturnType { get; }
        ParameterInfo[] Parameters { get; }
        bool Volatile { get; }
        ParameterValue Evaluate(IList<ParameterValue> parameters, EvaluationContext context);
        string GetName(System.Globalization.CultureInfo culture);
    }
}

namespace DevExpress.Spreadsheet
{
    // Error values compare by name (the scratchpad maps them to codes in a dictionary).
    public partial class ErrorValueInfo
    {
        public override bool Equals(object obj) => obj is ErrorValueInfo e && e.Name == Name;
        public override int GetHashCode() => Name?.GetHashCode() ?? 0;
    }
}
