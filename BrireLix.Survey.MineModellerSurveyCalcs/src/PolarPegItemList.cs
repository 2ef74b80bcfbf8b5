/*
 * A bindable list of polar observations whose write-only PegGroup, PegType and Workplace
 * properties copy one value onto the new peg of every item currently in the list; items added
 * afterwards keep their own values.
 */
using System.ComponentModel;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    public class PolarPegItemList:BindingList<PolarPegItem>
    {
        public PolarPegItemList()
            : base()
        {
        }

        public string PegGroup
        {
            set
            {
                foreach (PolarPegItem item in this)
                    item.NewPeg.PegGroup = value;
            }
        }

        public string PegType
        {
            set
            {
                foreach (PolarPegItem item in this)
                    item.NewPeg.PegType = value;
            }
        }

        public string Workplace
        {
            set
            {
                foreach (PolarPegItem item in this)
                    item.NewPeg.Workplace = value;
            }
        }
    }
}
