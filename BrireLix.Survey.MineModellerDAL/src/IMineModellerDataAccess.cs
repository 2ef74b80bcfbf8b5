using System;
using System.Windows.Forms;

namespace BrireLix.Survey.MineModellerDAL
{
    /// <summary>
    /// Panel contract for editing one back end's connection string. The setter throws on an invalid
    /// value, while Validate reports validity without throwing.
    /// </summary>
    public interface IMineModellerDataUI
    {
        /// <summary>
        /// Get/Set the connection string, throw exception if invalid.
        /// </summary>
        string ConnectionString { get; set; }
        /// <summary>
        /// Check if the connection string is valid.
        /// </summary>
        bool Validate();
    }
    /// <summary>
    /// Contract every database back end implements. Load methods fill the given dataset, and Update
    /// writes it back.
    /// </summary>
    public interface IMineModellerDataAccess
    {
        /// <summary>
        /// Get or sets the connection string
        /// </summary>
        string ConnectionString { get; set; }
        /// <summary>
        /// returns a description of this DAL
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Loads the workplaces into the dataset
        /// </summary>
        void LoadMetaData(MineModellerData data);
        /// <summary>
        /// Loads the setings into the dataset
        /// </summary>
        void LoadSettings(MineModellerData data);
        /// <summary>
        /// Loads the plot templates into the dataset
        /// </summary>
        void LoadTemplates(MineModellerData data);
        /// <summary>
        /// Loads the peg type and pegs of the group into the data set
        /// </summary>
        void LoadPegData(MineModellerData data, string pegGroup);
        /// <summary>
        /// Loads the surfaces of the group into the data set
        /// </summary>
        void LoadSurfaces(MineModellerData data, string pegGroup);

        /// <summary>
        /// Saves the dataset, creating a new group as required.
        /// </summary>
        void Update(MineModellerData data);
        /// <summary>
        /// Upgrades the database tables 
        /// </summary>
        void Upgrade();

        /// <summary>
        /// Returns an instance of a user interface panel for this DAL, that allows users to enter/edit the connection string.
        /// </summary>
        UserControl GetUI();

        /// <summary>
        /// Raised by the back end to report progress of long operations.
        /// </summary>
        event DALLoader.ProgressDelegate Progress;

        /// <summary>
        /// Creates tables in the database that don't already exist
        /// </summary>
        bool CreateTables();

        /// <summary>
        /// Checks to see if the database points to a MineModeller instance, and that it is the right version.
        /// </summary>
        /// <returns>null if valid otherwise an error message</returns>
        string IsValidMineModellerDatabase();
    }
}
