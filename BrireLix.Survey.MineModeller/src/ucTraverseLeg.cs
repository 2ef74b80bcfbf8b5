using System.Windows.Forms;

namespace BrireLix.Survey.MineModeller;

/// <summary>
/// Leg editor of the traverse screen, which the first commit names and does not hold: each traverse leg is a
/// double setup (TraverseEntry.SetupJob), so the double setup screen shows and edits it. AllowEdits switches its
/// inputs; SaveControls validates the focused input, whose Leave handler writes it into the leg's job.
/// </summary>
public class ucTraverseLeg : ucDoubleSetupButton
{
	public bool AllowEdits
	{
		get { return Enabled; }
		set { Enabled = value; }
	}

	public bool FirstLeg { get; set; }

	/// <summary>The double setup screen reads its job when it gets its container: until a leg is chosen it shows an empty one.</summary>
	public new void SetContainer(IEditContainer ic)
	{
		if (Job == null)
			Job = new BrireLix.Survey.MineModellerSurveyCalcs.DoubleSetupButtonJob();
		base.SetContainer(ic);
	}

	public void SaveControls()
	{
		ValidateChildren(ValidationConstraints.Enabled);
	}
}
