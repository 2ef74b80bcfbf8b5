/*
 * Edits a color gradient as an ordered list of stops plus gradient type, color mode, angle, shift,
 * tint, inversion and centering. The Color property converts between this state and a
 * DgnFillColor: reading it builds a new fill color from the fields and stops, and writing it
 * reloads them, turning a plain color into a two-stop single-color gradient. GetColorAt samples
 * the stop list at a position, and AddStop inserts a copy of a stop in offset order. ToString
 * writes each stop's offset and RGB values.
 */
using System.Linq.Expressions;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Windows.Media;
using Bentley.UI.Drawing;
using Bentley.UI.Mvvm;

namespace Bentley.UI.Vendor.Wpf
{
	public class ColorGradientViewModel : ViewModelBase
	{
        /// <summary>
        /// Readonly and created by every constructor; the Color setter and AddStop change it in
        /// place, so bindings to Stops keep the same collection. GetColorAt and AddStop expect it
        /// ordered by ascending Offset.
        /// </summary>
        private readonly ObservableCollection<ColorGradientStopViewModel> m_stops;
		private IColorPickerViewModel m_colorPickerViewModel;
		private GradientMode m_type = GradientMode.Linear;
		private GradientColorType m_mode = GradientColorType.TwoColorDirect;
		private double m_angle;
		private double m_shift;
		/// <summary>
		/// Copied to and from DgnFillColor.Tint; the plain-color branch of the Color setter sets it
		/// to 0.0.
		/// </summary>
		private double m_singleColorOffset = -1.0;
		/// <summary>
		/// Starts true and is set to false whenever a DgnFillColor is loaded through Color; the
		/// Color getter does not write it.
		/// </summary>
		private bool m_centered = true;
		private bool m_inverted;

		/// <summary>
		/// Default gradient: white at offset 0 shown, black at offset 1 hidden, both automatic end
		/// stops.
		/// </summary>
		public ColorGradientViewModel()
		{
            m_stops = new ObservableCollection<ColorGradientStopViewModel> 
			{ 
				new ColorGradientStopViewModel { DgnColor = DgnColor.CreateRGBColor(255,255,255), Offset = 0, Visible = true, Automatic = true },
				new ColorGradientStopViewModel { DgnColor = DgnColor.CreateRGBColor(0,0,0),      Offset = 1, Visible = false, Automatic = true }
			};
		}

		/// <summary>
		/// A non-null color is rebuilt as plain RGB, so any fill data in it is dropped and the
		/// Color setter takes its plain-color branch; null makes the setter use white. Either way
		/// two stops of one color at 0 and 1 result, in SingleColor mode.
		/// </summary>
		public ColorGradientViewModel(DgnColor color)
		{
		    m_stops = new ObservableCollection<ColorGradientStopViewModel>();
			if (null == color)
			{
				Color = null;
			}
			else
			{
				Color = DgnColor.CreateRGBColor(color.R, color.G, color.B);
			}
		}

		/// <summary>
		/// The two colors are stored as given, without copying, as automatic end stops at 0 and 1.
		/// </summary>
		public ColorGradientViewModel(DgnColor color1, DgnColor color2)
		{
            m_stops = new ObservableCollection<ColorGradientStopViewModel> 
			{ 
				new ColorGradientStopViewModel { DgnColor = color1, Offset = 0, Visible = true, Automatic = true },
				new ColorGradientStopViewModel { DgnColor = color2, Offset = 1, Visible = false, Automatic = true } 
			};
		}

		public DgnColor Color
		{
			// Builds a new DgnFillColor on every read, with one key per stop in collection order,
			// so the caller gets a snapshot that later edits do not change. Centered is not
			// included.
			get
			{
				DgnFillColor c = new DgnFillColor();
				c.GradientMode = m_type;
				c.ColorType = m_mode;
				c.Shift = m_shift;
				c.GradientAngle = m_angle;
				c.Tint = m_singleColorOffset;
				c.Inverted = m_inverted;

				foreach (ColorGradientStopViewModel stop in m_stops)
				{
					c.Keys.Add(new DgnKeyColor(stop.Offset, stop.DgnColor));
				}

				return c;
			}
			// Fields are written directly rather than through the properties.
			set
			{
				DgnColor c = value;
				if (null == c)
				{
					c = DgnColor.CreateRGBColor(255, 255, 255);
				}

				if (c is DgnFillColor)
				{
					DgnFillColor fc = c as DgnFillColor;

					m_type = fc.GradientMode;
					m_mode = fc.ColorType;
					m_shift = fc.Shift;
					m_angle = fc.GradientAngle;
					m_singleColorOffset = fc.Tint;
					m_centered = false;
					m_inverted = fc.Inverted;

					m_stops.Clear();
					foreach (DgnKeyColor color in fc.Keys)
					{
						m_stops.Add(new ColorGradientStopViewModel { DgnColor = color.DgnColor, Offset = color.Location });
					}

					// First stop: shown and automatic. Last stop: automatic, and hidden only in
					// SingleColor mode. Inner stops: shown and not automatic. For example, three
					// keys in Multiple mode give automatic stops at indexes 0 and 2, all shown,
					// and index 1 non-automatic. With a single key only the first branch runs.
					for (int i = 0; i < fc.Keys.Count; i++)
					{
						ColorGradientStopViewModel stop = m_stops[i];

						if (0 == i)
						{
							stop.Visible = true;
							stop.Automatic = true;
						}
						else if (fc.Keys.Count - 1 == i)
						{
							stop.Visible = GradientColorType.SingleColor == m_mode ? false : true;
							stop.Automatic = true;
						}
						else
						{
							stop.Visible = true;
							stop.Automatic = false;
						}
					}
				}
				else
				{
					// A plain color becomes SingleColor mode with the same color at 0 (shown) and
					// 1 (hidden). Gradient type, angle, shift, inversion and centering keep their
					// current values.
					m_mode = GradientColorType.SingleColor;
					m_stops.Clear();
					m_stops.Add(new ColorGradientStopViewModel { DgnColor = c, Offset = 0, Visible = true, Automatic = true });
					Stops.Add(new ColorGradientStopViewModel { DgnColor = c, Offset = 1, Visible = false, Automatic = true });
					m_singleColorOffset = 0.0;
				}
			}
		}

		public GradientMode GradientType
		{
			get { return m_type; }
            set
            {
                if (m_type != value)
                {
                    m_type = value;
                    OnPropertyChanged(() => GradientType);
                }
            }
		}

		public GradientColorType Mode
		{
			get { return m_mode; }
            set
            {
                if (m_mode != value)
                {
                    m_mode = value;
                    OnPropertyChanged(() => Mode);
                }
            }
		}

		public ObservableCollection<ColorGradientStopViewModel> Stops
		{
			get { return m_stops; }
		}

		public double Angle
		{
			get { return m_angle; }
            set
            {
                if (m_angle != value)
                {
                    m_angle = value;
                    OnPropertyChanged(() => Angle);
                }
            }
		}

		public double Shift
		{
			get { return m_shift; }
            set
            {
                if (m_shift != value)
                {
                    m_shift = value;
                    OnPropertyChanged(() => Shift);
                }
            }
		}

		public double SingleColorOffset
		{
			get { return m_singleColorOffset; }
            set
            {
                if (m_singleColorOffset != value)
                {
                    m_singleColorOffset = value;
                    OnPropertyChanged(() => SingleColorOffset);
                }
            }
		}

        public bool Inverted
        {
            get { return m_inverted; }
            set
            {
                if (m_inverted != value)
                {
                    m_inverted = value;
                    OnPropertyChanged(() => Inverted);
                }
            }
        }

		public bool Centered
		{
			get { return m_centered; }
            set
            {
                if (m_centered != value)
                {
                    m_centered = value;
                    OnPropertyChanged(() => Centered);
                }
            }
		}

		public IColorPickerViewModel ColorPickerViewModel
		{
			get { return m_colorPickerViewModel; }
            set
            {
                if (!ReferenceEquals(m_colorPickerViewModel, value))
                {
                    m_colorPickerViewModel = value;
                    OnPropertyChanged(() => ColorPickerViewModel);
                }
            }
		}

		/// <summary>
		/// Switches Mode to Multiple through the property, so it raises a notification. The clone
		/// is inserted before the first stop whose offset is at least its own, except at index 0,
		/// where it goes after that stop. With stops at 0 and 1, a new offset of 0.5 matches index
		/// 1 and gives 0, 0.5, 1. A new offset of 0 matches index 0 and is inserted at index 1.
		/// </summary>
		public void AddStop(ColorGradientStopViewModel stop)
		{
			Mode = GradientColorType.Multiple;

			ColorGradientStopViewModel newStop = stop.Clone() as ColorGradientStopViewModel;
			newStop.Automatic = false;
			newStop.Visible = true;

			for (int i = 0; i < m_stops.Count; i++)
			{
				if (m_stops[i].Offset >= newStop.Offset)
				{
					// We don't want to re-shuffle the dialog, so don't move new stop if it's placed at begining (but at the end once)
					if (0 == i)
					{
						m_stops.Insert(i + 1, newStop);
					}
					else
					{
						m_stops.Insert(i, newStop);
					}

					break;
				}
			}

			// The last stop may have been hidden by SingleColor mode and must show once the mode
			// is Multiple.
			m_stops[m_stops.Count - 1].Visible = true;
		}

		/// <summary>
		/// The result is built from RGB only, so the alpha that the Color overload computes is
		/// dropped.
		/// </summary>
		public static DgnColor Interpolate(DgnColor color1, double percentage, DgnColor color2)
		{
			Color c1 = color1.Color;
			Color c2 = color2.Color;
			Color c = Interpolate(c1, percentage, c2);
			return DgnColor.CreateRGBColor(c.R, c.G, c.B);
		}

		/// <summary>
		/// Blends each channel linearly on a 0 to 1 scale, clamps it, scales back to 0 to 255 and
		/// truncates in the byte cast. For example, red 255 and 0 at percentage 0.25 gives 0.75,
		/// then 191.25, then 191. A percentage outside 0 to 1 extrapolates, but the clamp keeps
		/// each channel within 0 to 255.
		/// </summary>
		public static Color Interpolate(Color color1, double percentage, Color color2)
		{
			double invPercentage = 1.0 - percentage;
			double a1 = ((double)color1.A) / 0xFF;
			double r1 = ((double)color1.R) / 0xFF;
			double g1 = ((double)color1.G) / 0xFF;
			double b1 = ((double)color1.B) / 0xFF;
			double a2 = ((double)color2.A) / 0xFF;
			double r2 = ((double)color2.R) / 0xFF;
			double g2 = ((double)color2.G) / 0xFF;
			double b2 = ((double)color2.B) / 0xFF;

			double a = 0xFF * System.Math.Min(1.0, System.Math.Max(0.0, (a1 * invPercentage) + (a2 * percentage)));
			double r = 0xFF * System.Math.Min(1.0, System.Math.Max(0.0, (r1 * invPercentage) + (r2 * percentage)));
			double g = 0xFF * System.Math.Min(1.0, System.Math.Max(0.0, (g1 * invPercentage) + (g2 * percentage)));
			double b = 0xFF * System.Math.Min(1.0, System.Math.Max(0.0, (b1 * invPercentage) + (b2 * percentage)));

			return Color.FromArgb((byte)a, (byte)r, (byte)g, (byte)b);
		}

		/// <summary>
		/// Clamps location to 0 to 1, mirrors it when inverted, then blends the first pair of
		/// neighbors whose right offset is at least location. With white at 0 and black at 1,
		/// location 0.25 gives (191,191,191). When inverted it becomes 0.75, and red is 255 × 0.25
		/// = 63.75, truncated to 63.
		/// </summary>
		public Color GetColorAt(double location)
		{
			if (location < 0)
			{
				location = 0;
			}

			if (location > 1)
			{
				location = 1;
			}

            if (m_inverted)
            {
                location = 1.0 - location;
            }

			if (null == m_stops || 0 == m_stops.Count)
			{
				return Colors.White;
			}
			else if (1 == m_stops.Count)
			{
				return m_stops[0].DgnColor.Color;
			}
			else
			{
				for (int i = 1; i < m_stops.Count; i++)
				{
					ColorGradientStopViewModel right = m_stops[i];
					if (right.Offset >= location)
					{
						ColorGradientStopViewModel left = m_stops[i - 1];

						double range = right.Offset - left.Offset;
						// A zero-width segment (two equal offsets) is skipped and the search goes
						// on; if no segment matches, the last stop's color is returned.
						if (0.0 != range)
						{
							return Interpolate(left.DgnColor.Color, (location - left.Offset) / range, right.DgnColor.Color);
						}
					}
				}
			}
			return m_stops[m_stops.Count - 1].DgnColor.Color;
		}

		/// <summary>
		/// For the default gradient this gives "Gradient:0.0000[255,255,255]:1.0000[0,0,0]"; the
		/// decimal separator follows the current culture.
		/// </summary>
		public override string ToString()
		{
			string result = "Gradient";

			foreach (ColorGradientStopViewModel s in m_stops)
			{
				result += ":"
					+ s.Offset.ToString("F4", CultureInfo.CurrentCulture)
					+ "["
                    + s.DgnColor.R.ToString(CultureInfo.CurrentCulture)
					+ ","
                    + s.DgnColor.G.ToString(CultureInfo.CurrentCulture)
					+ ","
                    + s.DgnColor.B.ToString(CultureInfo.CurrentCulture)
					+ "]";
			}

			return result;
		}
	}
}
