/*
 * Registers report template names, pairing each with the job class whose properties fill its
 * fields. The static constructor builds the dictionary once, on first use of TemplateItems, with
 * IgnoreCaseComparer for key matching. Templates hands out that same dictionary, so callers can
 * read it and also change it.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.Survey.MineModeller
{
	/// <summary>
	/// Name and Type are both settable, so an item's Name can come to differ from the key it is
	/// stored under.
	/// </summary>
	public class TemplateItem
	{
		private string mName;
		private Type mType;

		public TemplateItem(string name, Type type)
		{
			mName = name;
			mType = type;
		}

		public string Name
		{
			get { return mName; }
			set { mName = value; }
		}

		public Type Type
		{
			get { return mType; }
			set { mType = value; }
		}
	}

	public static class TemplateItems
	{
		private static Dictionary<string, TemplateItem> mapTemplates;

		static TemplateItems()
		{
			// Add throws on a duplicate name, and a throw here makes TemplateItems unusable
			// through TypeInitializationException.
			mapTemplates = new Dictionary<string, TemplateItem>(new IgnoreCaseComparer());
			AddItem("Area Report", typeof(BrireLix.Survey.MineModellerSurveyCalcs.CutAndFillJob));
			AddItem("Double Setup Buttons", typeof(BrireLix.Survey.MineModellerSurveyCalcs.DoubleSetupButtonJob));
			AddItem("Join", typeof(BrireLix.Survey.MineModellerSurveyCalcs.JoinJob));
			AddItem("Line Setup Buttons", typeof(BrireLix.Survey.MineModellerSurveyCalcs.SingleSetupButtonJob));
			AddItem("Link With Gyro", typeof(BrireLix.Survey.MineModellerSurveyCalcs.CalibrateSchulerMeansGyroJob));
			AddItem("Link With Gyro (Transit)", typeof(BrireLix.Survey.MineModellerSurveyCalcs.CalibrateTransitGyroJob));
			AddItem("Link Without Gyro", typeof(BrireLix.Survey.MineModellerSurveyCalcs.CalculateSchulerMeansGyroJob));
			AddItem("Link Without Gyro (Transit)", typeof(BrireLix.Survey.MineModellerSurveyCalcs.CalculateTransitGyroJob));
			AddItem("Surface Report", typeof(BrireLix.Survey.MineModellerSurveyCalcs.AreaReportJob));
			AddItem("Sting and Transit", typeof(BrireLix.Survey.MineModellerSurveyCalcs.PolarPegJob));
			AddItem("Traverse Report", typeof(BrireLix.Survey.MineModellerSurveyCalcs.TraverseJob));
		}

		public static Dictionary<string, TemplateItem> Templates
		{
			// This returns the live dictionary rather than a copy, so changes made through it are
			// seen by every caller.
			get { return mapTemplates; }
		}

		private static void AddItem(string name, Type type)
		{
			mapTemplates.Add(name, new TemplateItem(name, type));
		}
	}

}
