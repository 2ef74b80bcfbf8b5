using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;


using BrireLix.QubeXL.Windows.Forms;
using Veldevik.Syntax;
using Veldevik.Editor;
using DevExpress.Spreadsheet;
using DevExpress.Spreadsheet.Functions;
using Formulas = DevExpress.Spreadsheet.Formulas;
using DevExpress.XtraSpreadsheet.Forms;
using BrireLix.QubeXL.Objects;

namespace BrireLix.QubeXL.Windows.Forms.Forms
{
    public partial class frmScratchpad
    {

        private static CellValue ToCellValue2(object cellValue)
        {
            return ToCellValue(cellValue);
        }

        private sealed class CustomFunctionAdapter : ICustomFunction
        {
            private Model model;

            public CustomFunctionAdapter(Model owner)
            {
                this.model = owner;
            }

            #region ICustomFunction Members

            public string Name
            {
                get { return "GETTABLE"; }
            }

            public ParameterType ReturnType
            {
                get { return ParameterType.Array; }
            }

            public ParameterInfo[] Parameters
            {
                get
                {
                    return new ParameterInfo[] {
                    new ParameterInfo(ParameterType.Value, ParameterAttributes.Required),
                    new ParameterInfo(ParameterType.Value, ParameterAttributes.OptionalUnlimited) };
                }
            }

            public bool Volatile
            {
                get { return false; }
            }

            public ParameterValue Evaluate(IList<ParameterValue> parameters, EvaluationContext context)
            {
                //# Get the name of the table
                if (!parameters[0].IsText)
                    return ParameterValue.ErrorInvalidValueInFunction;
                var tableName = parameters[0].TextValue;

                //# Get an optional set of skipped fields
                var tableSkipFields = new List<string>();
                for (var tableSkipFieldIx = 1; tableSkipFieldIx < parameters.Count; tableSkipFieldIx++)
                    if (parameters[tableSkipFieldIx].IsText)
                        tableSkipFields.Add(parameters[tableSkipFieldIx].TextValue);
                    else return ParameterValue.ErrorInvalidValueInFunction;

                try
                {

                    var table = model.Objects.Table(tableName);
                    return ToParameterValue(table.Rows.Values(table.Columns.Keys.Except(tableSkipFields, System.StringComparer.OrdinalIgnoreCase).ToArray()));
                }
                catch (Exception ex)
                {
                    return ToParameterValue(ex.Message);
                }




            }

            public string GetName(System.Globalization.CultureInfo culture)
            {
                return Name;
            }

            #endregion ICustomFunction Members


        }
    }
};
