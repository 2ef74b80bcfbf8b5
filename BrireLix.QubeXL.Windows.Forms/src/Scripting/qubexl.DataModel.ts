// The names a QubeXL script sees beside its host objects (model, host, fs, Financial, QubeXL): ScriptEditHelpers copies
// this file to the IntelliSense folder as qubexl.DataModel.ts for the script editors' completions.

/** The row being calculated: Index, Item.CurrentValue(column), Values, Sum/Max/Min over columns. */
declare var Row: any;
/** The rows of the table being calculated. */
declare var Rows: any;
/** The table being calculated. */
declare var This: any;
/** The object whose script runs. */
declare var ThisObject: any;
/** The model. */
declare var Model: any;
