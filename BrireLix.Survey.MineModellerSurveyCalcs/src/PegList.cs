/*
 * A bindable peg list whose AddingNew handler hands back a new Peg stamped with the list's current
 * PegGroup, so rows created through AddNew or a bound grid start in that group.
 */
using System;
using System.ComponentModel;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    public class PegList : BindingList<Peg>
    {
        private string pegGroup = string.Empty;

        public PegList()
        {
            this.AddingNew += new AddingNewEventHandler(PegList_AddingNew);
        }

        private void PegList_AddingNew(object sender, AddingNewEventArgs e)
        {
            Peg item = new Peg();
            item.PegGroup = pegGroup;
            e.NewObject = item;
        }

        public String PegGroup
        {
            get { return pegGroup; }
            set { pegGroup = value; }
        }
    }
}
