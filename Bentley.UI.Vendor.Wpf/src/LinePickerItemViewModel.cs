/*
 * Provides a bindable item for a line picker with a name, display name, image, value, object type
 * and visibility. Image, Name, IsVisible and DisplayName raise NotifyOfPropertyChange only when
 * their value changes. Value and ObjectType raise no notification. The constructors default the
 * type to BuiltIn and the display name to the name.
 */
using System.Linq.Expressions;
using System.Windows.Media;
using Bentley.UI.Mvvm;

namespace Bentley.UI.Vendor.Wpf
{
	public class LinePickerItemViewModel : ObservableObject
	{
        public LinePickerItemViewModel(string name, ImageSource image, object value)
        {
            m_Name = name;
            m_Image = image;
			Value = value;
			ObjectType = LinePickerObjectType.BuiltIn;
			m_DisplayName = name;
        }

		/// <summary>
		/// DisplayName starts as name; later changes to Name do not update it.
		/// </summary>
		public LinePickerItemViewModel(string name, ImageSource image, object value, LinePickerObjectType type)
		{
			m_Name = name;
			m_Image = image;
			Value = value;
			ObjectType = type;
			m_DisplayName = name;
		}

		/// <summary>
		/// The only constructor where the display name can differ from the name.
		/// </summary>
		public LinePickerItemViewModel(string name, ImageSource image, object value, LinePickerObjectType type, string displayName)
		{
			m_Name = name;
			m_Image = image;
			Value = value;
			ObjectType = type;
			m_DisplayName = displayName;
		}

		/// <summary>
		/// Set only by constructors or derived types, and changes are not announced to bindings.
		/// </summary>
		public object Value { get; protected set; }

		/// <summary>
		/// An auto-property, so bindings are not told when it changes.
		/// </summary>
		public LinePickerObjectType ObjectType { get; set; }

		private ImageSource m_Image;
		public ImageSource Image
		{
            get { return m_Image; }
            set
			{
                if (m_Image == value)
                    return;

                m_Image = value;

                NotifyOfPropertyChange(() => Image);
            }
		}

		private string m_Name;
        public string Name
        {
            get
            {
                return m_Name;
            }

            set
            {
                if (m_Name != value)
                {
                    m_Name = value;
                    NotifyOfPropertyChange(() => Name);
                }
            }
        }

		/// <summary>
		/// Items start visible.
		/// </summary>
		private bool m_IsVisible = true;
		public bool IsVisible
		{
			get
			{
				return m_IsVisible;
			}
			set
			{
				if (m_IsVisible != value)
				{
					m_IsVisible = value;
					NotifyOfPropertyChange(() => IsVisible);
				}
			}
		}

		private string m_DisplayName;
		public string DisplayName
		{
			get { return m_DisplayName; }
			set
			{
				if (m_DisplayName != value)
				{
					m_DisplayName = value;
					NotifyOfPropertyChange(() => DisplayName);
				}
			}
		}
	}	
}
