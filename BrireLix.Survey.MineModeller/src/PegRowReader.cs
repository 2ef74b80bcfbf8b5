/*
 * Turns rows of a CSV file into Peg objects through a configurable column mapping. The caller sets
 * a column index for each peg field, where -1 means the field is unmapped and takes its default,
 * then calls ReadPeg repeatedly. Each call pulls the next DataRow from the held CsvFile and
 * returns null when Read yields no row. Text cells are read as strings, numeric cells are cleaned
 * and parsed by NumberFormatter, and a flag decides whether the two plane coordinates go to X/Y or
 * to SX/SY. Dispose releases the CsvFile, after which ReadPeg must not be called.
 */
using System;
using System.Data;
using BrireLix.Spatial;
using BrireLix.Survey.MineModeller;
using BrireLix.Survey.MineModellerSurveyCalcs;

namespace BrireLix.Survey.MineModeller
{
    internal sealed class PegRowReader : IDisposable
    {
        
        #region Data

        /// <summary>
        /// Type inference may look at up to 100000 rows.
        /// </summary>
        CsvFile csvFile = new CsvFile() { MaxRowsForTypeInference = 100000 };
        /// <summary>
        /// Every index starts at -1, meaning unmapped, so a new reader fills each field from its
        /// default or from an empty string until its column is set.
        /// </summary>
        int nameColumn = -1;
        int backsightColumn = -1;
        int pegTypeColumn = -1;
        int workplaceColumn = -1;
        int xColumn = -1;
        int yColumn = -1;
        int zColumn = -1;
        int floorColumn = -1;
        int gradeColumn = -1;
        int reefColumn = -1;
        string defaultPegType = string.Empty;
        string defaultWorkplace = string.Empty;
        double defaultZ = 0.0;
        /// <summary>
        /// The defaults for the nullable elevations are used only when their column is unmapped;
        /// see ReadNullableDouble.
        /// </summary>
        double? defaultFloor = null;
        double? defaultGrade = null;
        double? defaultReef = null;

        /// <summary>
        /// Chooses whether the x and y columns fill X/Y or SX/SY; it defaults to false, which
        /// selects SX/SY.
        /// </summary>
        bool useXyCoordinates;
        #endregion

        #region Constructors / destructors

        public PegRowReader()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the very instance ReadPeg reads from, so anything done to it affects the rows
        /// that later reads see.
        /// </summary>
        public CsvFile GetReader()
        {
            return csvFile;
        }

        public int GetNameColumn()
        {
            return nameColumn;
        }
        public void SetNameColumn( int value )
        {
            nameColumn = value;
        }

        public int GetBacksightColumn()
        {
            return backsightColumn;
        }
        public void SetBacksightColumn( int value )
        {
            backsightColumn = value;
        }
        public int GetPegTypeColumn()
        {
            return pegTypeColumn;
        }
        public void SetPegTypeColumn( int value )
        {
            pegTypeColumn = value;
        }
        public int GetWorkplaceColumn()
        {
            return workplaceColumn;
        }
        public void SetWorkplaceColumn( int value )
        {
            workplaceColumn = value;
        }
        public int GetXColumn()
        {
            return xColumn;
        }
        public void SetXColumn( int value )
        {
            xColumn = value;
        }
        public int GetYColumn()
        {
            return yColumn;
        }
        public void SetYColumn( int value )
        {
            yColumn = value;
        }
        public int GetZColumn()
        {
            return zColumn;
        }
        public void SetZColumn( int value )
        {
            zColumn = value;
        }
        public int GetFloorColumn()
        {
            return floorColumn;
        }
        public void SetFloorColumn( int value )
        {
            floorColumn = value;
        }
        public int GetGradeColumn()
        {
            return gradeColumn;
        }
        public void SetGradeColumn( int value )
        {
            gradeColumn = value;
        }
        public int GetReefColumn()
        {
            return reefColumn;
        }
        public void SetReefColumn( int value )
        {
            reefColumn = value;
        }
        public string GetDefaultPegType()
        {
            return defaultPegType;
        }
        public void SetDefaultPegType( string value )
        {
            defaultPegType = value;
        }
        public string GetDefaultWorkplace()
        {
            return defaultWorkplace;
        }
        public void SetDefaultWorkplace( string value )
        {
            defaultWorkplace = value;
        }

        public double GetDefaultZ()
        {
            return defaultZ;
        }
        public void SetDefaultZ( double value )
        {
            defaultZ = value;
        }
        public double? GetDefaultFloor()
        {
            return defaultFloor;
        }
        public void SetDefaultFloor( double? value )
        {
            defaultFloor = value;
        }
        public double? GetDefaultGrade()
        {
            return defaultGrade;
        }
        public void SetDefaultGrade( double? value )
        {
            defaultGrade = value;
        }

        public double? GetDefaultReef()
        {
            return defaultReef;
        }
        public void SetDefaultReef( double? value )
        {
            defaultReef = value;
        }

        /// <summary>
        /// The default applies only to an unmapped column; a mapped cell that is null or DBNull
        /// gives an empty string, not the default.
        /// </summary>
        string ReadString( DataRow row, int column, string defaultValue )
        {
            if ( column == -1 )
                return defaultValue;

            object cell = row[column];
            if ( cell == null || cell == DBNull.Value )
                return string.Empty;

            return cell.ToString();
        }

        /// <summary>
        /// Unlike ReadDouble, this uses the default only when the column is unmapped. A mapped cell
        /// that is null, blank after cleaning, or unparsable yields null. With defaultFloor 1200
        /// and a mapped floor column holding a blank cell, FloorElevation becomes null.
        /// </summary>
        double? ReadNullableDouble( DataRow row, int column, double? defaultValue )
        {
            if ( column == -1 )
                return defaultValue;

            object cell = row[column];
            if ( cell == DBNull.Value || cell == null )
                return null;

            // The cell is trimmed and stripped of every occurrence of a fixed table string before
            // parsing.
            cell = cell.ToString().Trim().Replace( StringTable.ip(-1571690351), string.Empty );

            if ( cell.ToString() == string.Empty )
                return null;

            double number;
            if ( BrireLix.Spatial.SqlServer.NumberFormatter.TryParse( cell.ToString(), out number ) )
                return number;
            return null;
        }

        /// <summary>
        /// Falls back to the default on every failure path: an unmapped column, a null or DBNull
        /// cell, blank text or a failed parse. With defaultZ 1200, both an unmapped Z column and a
        /// mapped column holding an unparsable cell give Z 1200.
        /// </summary>
        double ReadDouble( DataRow row, int column, double defaultValue )
        {
            if ( column == -1 )
                return defaultValue;

            object cell = row[column];
            if ( cell == DBNull.Value || cell == null )
                return defaultValue;

            cell = cell.ToString().Trim().Replace( StringTable.ip(-1571690351), string.Empty );

            if ( cell.ToString() == string.Empty )
                return defaultValue;

            double number;
            if ( BrireLix.Spatial.SqlServer.NumberFormatter.TryParse( cell.ToString(), out number ) )
                return number;
            return defaultValue;
        }

        public bool GetUseXyCoordinates()
        {
            return useXyCoordinates;
        }

        public void SetUseXyCoordinates( bool value )
        {
            useXyCoordinates = value;
        }

        public Peg ReadPeg()
        {
            // A null row ends reading; the caller loops until ReadPeg returns null.
            DataRow row = csvFile.Read();
            if ( row == null )
                return null;

            Peg peg = new Peg();

            // Name and backsight fall back to an empty string when unmapped, whereas peg type and
            // workplace fall back to their configured defaults.
            peg.Name = ReadString( row, nameColumn, string.Empty );
            peg.BacksightPegID = ReadString( row, backsightColumn, string.Empty );
            peg.PegType = ReadString( row, pegTypeColumn, defaultPegType );
            peg.Workplace = ReadString( row, workplaceColumn, defaultWorkplace );

            // The same x and y columns feed either pair, the other pair is left untouched, and an
            // unmapped coordinate reads as 0.0.
            if ( useXyCoordinates )
            {
                peg.X = ReadDouble( row, xColumn, 0.0 );
                peg.Y = ReadDouble( row, yColumn, 0.0 );
            }
            else
            {
                peg.SX = ReadDouble( row, xColumn, 0.0 );
                peg.SY = ReadDouble( row, yColumn, 0.0 );
            }
            peg.Z = ReadDouble( row, zColumn, defaultZ );
            peg.FloorElevation = ReadNullableDouble( row, floorColumn, defaultFloor );
            peg.GradeElevation = ReadNullableDouble( row, gradeColumn, defaultGrade );
            peg.ReefElevation = ReadNullableDouble( row, reefColumn, defaultReef );
            return peg;
        }

        /// <summary>
        /// Setting the field to null makes a second Dispose do nothing.
        /// </summary>
        public void Dispose()
        {
            if ( csvFile != null )
            {
                csvFile.Dispose();
                csvFile = null;
            }
        }

        #endregion
    }
}
