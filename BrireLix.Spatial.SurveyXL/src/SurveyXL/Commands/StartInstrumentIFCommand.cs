/*
 * Runs the StartInstrumentIF command by starting the external instrument interface. Any exception
 * from the start is shown in a message box rather than passed to the caller. The command signals
 * that it has ended whether or not the start succeeded.
 */
using BrireLix.Instruments.InstrumentIQLink;
using BrireLix.Spatial.Controls.Addins;
using BrireLix.Spatial.VU.Commands;
using System;

namespace BrireLix.Spatial.SurveyXL.Commands
{
	public class StartInstrumentIFCommand : CommandHandlerBase
	{
		private ISpatialUIHost m_Host;

		public StartInstrumentIFCommand(ISpatialUIHost host)
		{
			Host = host;
		}

		public override string Name
		{
			get { return "StartInstrumentIF"; }
		}

		protected override void OnStartup()
		{
			try
			{
				ExternalInterface.Start();
			}
			catch (Exception ex)
			{
				// The exception's message is joined straight onto the fixed text, with no
				// separator.
				System.Windows.Forms.MessageBox.Show("Failed to open Instrument Interface Link" + ex.Message);
			}
			FireOnEnded();
		}

		public ISpatialUIHost Host
		{
			get { return m_Host; }
			set { m_Host = value; }
		}
	}
}
