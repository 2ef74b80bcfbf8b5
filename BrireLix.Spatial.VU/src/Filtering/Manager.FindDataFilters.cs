/*
 * Lazily yields each filter whose DataFiltered is the very instance passed in, checking open forms
 * that implement IFormDataFilter first, then ExternalFilterhandlers.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;



namespace BrireLix.Spatial.VU.Filtering {
    /// <summary>
    /// Static access to filter management.
    /// </summary>
    public static partial class Manager {
        public static IEnumerable<IFormDataFilter> FindDataFilters(Form inDataFilter) {
            // ToArray snapshots the open forms, so forms opening or closing during the caller's
            // enumeration don't break the loop.
            var fs1 = Application.OpenForms.Cast<Form>().ToArray();
            foreach (var f in fs1) {
                // Casting to object makes == compare references, bypassing any overloaded
                // equality.
                if (f is IFormDataFilter fr && fr.DataFiltered == (object)inDataFilter)
                    yield return fr;
            }
            // This snapshot is taken only after every open form has been checked.
            var fs2 = ExternalFilterhandlers.ToArray();
            foreach (var f in fs2) {
                if (f.DataFiltered == (object)inDataFilter)
                    yield return f;
            }
        }

        /// <summary>
        /// Same search as the Form overload, matching a DataTable.
        /// </summary>
        public static IEnumerable<IFormDataFilter> FindDataFilters(DataTable inDataFilter) {
            var fs1 = Application.OpenForms.Cast<Form>().ToArray();
            foreach (var f in fs1) {
                if (f is IFormDataFilter fr && fr.DataFiltered == (object)inDataFilter)
                    yield return fr;
            }
            var fs2 = ExternalFilterhandlers.ToArray();
            foreach (var f in fs2) {
                if (f.DataFiltered == (object)inDataFilter)
                    yield return f;
            }
        }
    }
}
