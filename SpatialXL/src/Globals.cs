using System;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Office.Tools.Excel;
using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Core;

namespace SpatialXL
{
	[System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "16.0.0.0")]
	internal sealed partial class Globals
	{
		
		#region Private Fields
		
		private static Microsoft.Office.Tools.Excel.ApplicationFactory _factory;
		
		#endregion
		#region Private Constructors

		private Globals()
		{
		}
		#endregion

		#region Friend Properties
		
		internal static ThisAddIn ThisAddIn
		{
			get
			{
				return _ThisAddIn;
			}
			set
			{
				if ((_ThisAddIn == null))
				{
					_ThisAddIn = value;
				}
				else
				{
					throw new System.NotSupportedException();
				}
			}
		}
		
		internal static Microsoft.Office.Tools.Excel.ApplicationFactory Factory
		{
			get
			{
				return _factory;
			}
			set
			{
				if ((_factory == null))
				{
					_factory = value;
				}
				else
				{
					throw new System.NotSupportedException();
				}
			}
		}
		
		internal static ThisRibbonCollection Ribbons
		{
			get
			{
				if ((_ThisRibbonCollection == null))
				{
					_ThisRibbonCollection = new ThisRibbonCollection(_factory.GetRibbonFactory());
				}
				return _ThisRibbonCollection;
			}
		}
		#endregion
    }
}
