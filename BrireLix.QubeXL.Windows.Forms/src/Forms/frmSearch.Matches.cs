/*
 * Filters the data model's dependency items by their script code, using a regex or a plain
 * substring, and reads back the rows the results grid shows. FindMatches records its mode in
 * plainSearchText or searchRegex and leaves the other null. Both members are lazy iterators that
 * run only when enumerated.
 */
using BrireLix.QubeXL.Objects;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace BrireLix.QubeXL.Windows.Forms.Forms;

public partial class frmSearch : RibbonForm
{
    /// <summary>
    /// Because this is an iterator, the fields are reset and the regex built only when enumeration
    /// starts, so an invalid pattern throws then rather than at the call; each enumeration calls
    /// GetAllDependentItems again.
    /// </summary>
    IEnumerable<IDependencyItem> FindMatches(bool useRegex, string search, bool caseInsensitive)
    {
        plainSearchText = null;
        searchRegex = null;

        if (useRegex)
        {
            // Multiline lets ^ and $ match at every line of the code, not just its ends.
            searchRegex = new Regex(search, caseInsensitive ? RegexOptions.IgnoreCase | RegexOptions.Multiline : RegexOptions.Multiline);

            foreach (var di in dataModel.GetAllDependentItems())
            {
                if (searchRegex.IsMatch(di.Script.Code))
                {
                    yield return di;
                }
            }
        }
        else
        {
            plainSearchText = search;

            foreach (var di in dataModel.GetAllDependentItems())
            {
                // Both branches compare ordinally; only case sensitivity differs.
                if (di.Script.Code.IndexOf(search, caseInsensitive ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) != -1)
                {
                    yield return di;
                }
            }
        }
    }

    IEnumerable<IDependencyItem> DisplayedResults
    {
        get
        {
            for (int i = 0; i < resultsView.RowCount; ++i)
            {
                // Only rows currently on screen are counted, also one only partly shown. A row that
                // is not an IDependencyItem yields null.
                if (resultsView.IsRowVisible(i) != RowVisibleState.Hidden)
                    yield return resultsView.GetRow(i) as IDependencyItem;
            }
        }
    }
}
