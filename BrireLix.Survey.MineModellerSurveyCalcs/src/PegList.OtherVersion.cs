/*
 * A bindable list of pegs that stamps its own PegGroup on each peg it creates through AddNew.
 * Changing PegGroup later does not touch pegs already in the list.
 */
using System.ComponentModel;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
	public class PegList : BindingList<Peg>
	{
		#region Attributes
		string _PegGroup = string.Empty;
		#endregion


		#region Constructor

		public PegList()
		{
			this.AddingNew += new AddingNewEventHandler(PegList_AddingNew);
		}

		#endregion

		void PegList_AddingNew(object sender, AddingNewEventArgs e)
		{
			Peg p = new Peg();
			p.PegGroup = _PegGroup;
			e.NewObject = p;
		}

		#region Properties
		public string PegGroup
		{
			get
			{
				return _PegGroup;
			}

			set
			{
				_PegGroup = value;
			}
		}

		#endregion
	}



}
