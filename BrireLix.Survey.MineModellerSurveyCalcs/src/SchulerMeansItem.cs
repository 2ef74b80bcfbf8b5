/*
 * Holds one numbered row of a Schuler means table: nullable West and East values plus left and
 * right means. Each value is also exposed as a DMS string that reads or writes the same backing
 * field, so the number and its string never disagree. SchulerMeansItemList is a BindingList of
 * these rows.
 */
using System;
using BrireLix.Survey.TemplateManager;
using BrireLix.Spatial;

namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    public class SchulerMeansItem
    {
        private int theNumber;
        private double? theWest;
        private double? theEast;
        private double? theMeanLeft;
        private double? theMeanRight;

        [TemplateFiller]
        public Int32 Number
        {
            get { return theNumber; }
            set { theNumber = value; }
        }

        [TemplateFiller]
        public double? West
        {
            get { return theWest; }
            set { theWest = value; }
        }

        [TemplateFiller]
        public String WestDMS
        {
            get { return theWest.WriteDMS(); }
            // Setting this string stores the result of ReadDMS in theWest, so West changes too.
            set { theWest = value.ReadDMS(); }
        }

        [TemplateFiller]
        public double? East
        {
            get { return theEast; }
            set { theEast = value; }
        }

        [TemplateFiller]
        public String EastDMS
        {
            get { return theEast.WriteDMS(); }
            // Setting this string stores the result of ReadDMS in theEast, so East changes too.
            set { theEast = value.ReadDMS(); }
        }

        [TemplateFiller]
        public double? MeanLeft
        {
            get { return theMeanLeft; }
            set { theMeanLeft = value; }
        }

        [TemplateFiller]
        public String MeanLeftDMS
        {
            // With no setter, the left mean can only be assigned as a number through MeanLeft.
            get { return theMeanLeft.WriteDMS(); }
        }

        [TemplateFiller]
        public double? MeanRight
        {
            get { return theMeanRight; }
            set { theMeanRight = value; }
        }

        [TemplateFiller]
        public String MeanRightDMS
        {
            get { return theMeanRight.WriteDMS(); }
        }
    }

    public class SchulerMeansItemList : System.ComponentModel.BindingList<SchulerMeansItem>
    { }
}
