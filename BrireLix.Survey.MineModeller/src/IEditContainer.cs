/*
 * Declares what a host gives to editor controls: the data set and its data access layer, graphics,
 * settings, templates, tolerances and peg data, status and progress reporting, a cancel flag,
 * admin checks and peg lookups.
 */
using System.Security.Principal;
using System.Windows.Forms;
using BrireLix.Survey.MineModellerDAL;
using BrireLix.Survey.MineModellerGAL;
using BrireLix.Survey.MineModellerSurveyCalcs;

namespace BrireLix.Survey.MineModeller
{
    public interface IEditContainer
    {
        void ClearData();

        UserControl CurrentEditor { get; }

        MineModellerData Data { get; }

        IMineModellerDataAccess GetDAL();

        bool DataDirty();

        IGraphics Graphics { get; }

        void LoadMetaData();

        void LoadSettings();

        void LoadTemplates();

        void LoadPegData();

        string AppName { get; }

        ErrorTolerances GetErrorTolerances();

        AppSettings GetSettings();

        /// <summary>
        /// Returns a bool, so callers must check whether the editor was taken.
        /// </summary>
        bool SetCurrentEditor(UserControl uc);

        void StatusMsg(string text);

        void SetProgressPercentage(int percentage);

        string CurrentGroup { get; }

        string CurrentGroupProjectionWKT { get; }

        BrireLix.Spatial.CoordinateTransformation PegToDesignTransform { get; }

        bool IsAdmin(WindowsIdentity wi = null);

        /// <summary>
        /// ucWorkplace calls TryAdmin with no argument before deleting rows and stops when it
        /// returns false.
        /// </summary>
        bool TryAdmin(WindowsIdentity wi = null);

        string AdminGroup { get; }

        MineModellerData.PegRow LookupApprovedPeg(string pegID);

        bool IsPegApproved(MineModellerData.PegRow pr);

        bool CheckCancel();

        void ResetCancel();

        void ShowCancel();

        void Print();

        bool ViewPegJob(SurveyJob job);

        bool ViewOffsetJob(SurveyJob job);
    }
}
