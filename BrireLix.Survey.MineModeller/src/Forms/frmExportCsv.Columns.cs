/*
 * Lazily yields the text of each item in the chosen-columns list box, in list order, using each
 * item's ToString.
 */
using System.Collections.Generic;

namespace BrireLix.Survey.MineModeller.Forms
{
    public partial class frmExportCsv : System.Windows.Forms.Form
    {
        private IEnumerable<string> ChosenColumns()
        {
            foreach (object item in chosenListBox.Items)
            {
                yield return item.ToString();
            }
        }
    }
}
