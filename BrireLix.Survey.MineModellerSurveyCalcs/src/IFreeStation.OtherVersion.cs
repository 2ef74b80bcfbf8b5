/*
 * Declares a contract with an authorisation check and a settable cancellation flag.
 */
namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    public interface IFreeStation
    {
        bool Authorise();
        bool CancelThread { get; set; }
    }
}
