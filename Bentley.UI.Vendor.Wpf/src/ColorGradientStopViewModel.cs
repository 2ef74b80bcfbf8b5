/*
 * Holds one stop of a color gradient: its color, its Offset along the gradient, and the Automatic
 * and Visible flags that ColorGradientViewModel sets for end and inner stops. Each setter raises a
 * change notification only when the value differs.
 */
using Bentley.UI.Drawing;
using Bentley.UI.Mvvm;
using System;
using System.Linq.Expressions;

namespace Bentley.UI.Vendor.Wpf
{
	public class ColorGradientStopViewModel : ViewModelBase, ICloneable
	{
		private DgnColor m_dgnColor;
		private double m_offset;
		private bool m_automatic;
        /// <summary>
        /// Visible starts true; ColorGradientViewModel hides the last stop in single-color mode.
        /// </summary>
        private bool m_visible = true;

		public ColorGradientStopViewModel()
		{
		}

		public DgnColor DgnColor
		{
			get { return m_dgnColor; }
            set
            {
                if (m_dgnColor != value)
                {
                    m_dgnColor = value;
                    OnPropertyChanged(() => DgnColor);
                }
            }
		}

		public double Offset
		{
			get { return m_offset; }
            set
            {
                if (m_offset != value)
                {
                    m_offset = value;
                    OnPropertyChanged(() => Offset);
                }
            }
		}

		public bool Automatic
		{
			get { return m_automatic; }
            set
            {
                if (m_automatic != value)
                {
                    m_automatic = value;
                    OnPropertyChanged(() => Automatic);
                }
            }
		}

        public bool Visible
        {
            get { return m_visible; }
            set
            {
                if (m_visible != value)
                {
                    m_visible = value;
                    OnPropertyChanged(() => Visible);
                }
            }
        }

		/// <summary>
		/// MemberwiseClone makes a shallow copy, so the clone shares the same DgnColor instance;
		/// AddStop uses this to insert a copy and then change its flags without touching the stop
		/// it was given.
		/// </summary>
		public object Clone()
		{
			return this.MemberwiseClone();
		}
	}
}
