namespace BrireLix.Spatial.SurveyXL
{
    /// <summary>A layer fed by a GPS instrument: the add-in offers "Instrument Import" on it. No layer of the suite is one yet.</summary>
    public interface IGpsLayer
    {
    }
}
