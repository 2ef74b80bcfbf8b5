/*
 * Contract with an authorisation check and a settable thread-cancellation flag.
 */
namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    public interface IFreeStation
    {
        bool Authorise();
        bool CancelThread
        {
            get;
            set;
        }
    }
}
