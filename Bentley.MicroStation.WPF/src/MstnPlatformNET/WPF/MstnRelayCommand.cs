/*
 * Wraps a platform command as a bindable relay command. The constructor installs private execute
 * and can-execute callbacks that forward to the wrapped IMstnCommand. Read-only properties pass
 * through its label, description, accelerator text and its display and enabled flags, and
 * Visibility turns the display flag into Collapsed or Visible. Small, medium and large icons are
 * built on first read from base heights 16, 24 and 32, passed through GetDpiAdjustedImageHeight,
 * and then cached. The first lookup that finds no image sets a flag shared by all three sizes, so
 * no size is looked up again. The static image helper works without an instance, given any command
 * and size.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.ComponentModel;
using System.Windows;

using PhysicalPoint = System.Drawing.Point;
using Size = System.Drawing.Size;

using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.WPF;
using Bentley.MstnPlatformNET.GUI;
using Bentley.MstnPlatformNET.Commands;

using System.Windows.Media;
using Bentley.UI.Mvvm;

namespace Bentley.MstnPlatformNET.WPF
    {
    public class MstnRelayCommand : RelayCommand<object>
        {
        /// <summary>
        /// The callbacks skip a null command, but the pass-through getters dereference it directly,
        /// so they need a command to be present.
        /// </summary>
        protected IMstnCommand m_mstnCommand;

        /// <summary>
        /// The parameter is passed on as a string, so a non-string parameter arrives as null.
        /// Nothing runs when no command is wrapped. GC.KeepAlive keeps this wrapper reachable until
        /// the forwarded call has returned.
        /// </summary>
        private void _Execute (object A_0)
            {
            this.m_mstnCommand?.Execute (A_0 as string);
            GC.KeepAlive (this);
            }

        /// <summary>
        /// Returns true only when a command is wrapped and it reports CanExecute; the argument is
        /// ignored. The U1 attribute marshals the bool as a single byte.
        /// </summary>
        [return : MarshalAs (UnmanagedType.U1)]
        private bool _CanExecute (object arg)
            {
            bool local1 = false;
            IMstnCommand loc0 = m_mstnCommand;
            if (loc0 != null && loc0.CanExecute)
                local1 = true;
            GC.KeepAlive (this);
            return local1;
            }

        /// <summary>
        /// Registering both private callbacks with the RelayCommand base means that executing or
        /// querying this command always goes through the wrapped IMstnCommand.
        /// </summary>
        public MstnRelayCommand (IMstnCommand cmd)
            {
            m_mstnCommand = cmd;
            SetExecute (_Execute);
            SetCanExecute (_CanExecute);
            }


        public virtual bool IsEnabled
            {
            [return : MarshalAs (UnmanagedType.U1)]
            get
                {
                bool ret = m_mstnCommand.CanExecute;
                GC.KeepAlive (this);
                return ret;
                }
            }

        public virtual bool CanDisplay
            {
            [return : MarshalAs (UnmanagedType.U1)]
            get
                {
                bool ret = m_mstnCommand.CanDisplay;
                GC.KeepAlive (this);
                return ret;
                }
            }

        /// <summary>
        /// Collapsed rather than Hidden, so a command that cannot be displayed takes no layout
        /// space.
        /// </summary>
        public virtual Visibility Visibility
            {
            get
                {
                Visibility ret;
                if (!CanDisplay)
                    ret = Visibility.Collapsed;
                else
                    ret = Visibility.Visible;
                return ret;
                }
            }

        /// <summary>
        /// Each size has its own cache, filled by the first successful read of its property.
        /// </summary>
        private ImageSource m_smallImage;

        public virtual ImageSource SmallImage
            {
            get
                {
                // A null cache triggers a build only until some earlier build, for any size, found
                // no image. After that the getter keeps returning null without retrying.
                if ((null == m_smallImage) && !m_noImageSpecified)
                    {
                    // The DPI-adjusted height is used for both width and height. For example, base
                    // 16 gives a square icon of whatever height the helper returns.
                    int smIconHeight = IconUtilities.GetDpiAdjustedImageHeight (16);
                    Size iconSize = new Size (smIconHeight, smIconHeight);
                    m_smallImage = GetSizedImageSource (iconSize);
                    }
                return m_smallImage;
                }
            }

        private ImageSource m_mediumImage;

        public virtual ImageSource MediumImage
            {
            get
                {
                if ((null == m_mediumImage) && !m_noImageSpecified)
                    {
                    int mdIconHeight = IconUtilities.GetDpiAdjustedImageHeight (24);
                    Size iconSize = new Size (mdIconHeight, mdIconHeight);
                    m_mediumImage = GetSizedImageSource (iconSize);
                    }

                return m_mediumImage;
                }
            }

        private ImageSource m_largeImage;

        public virtual ImageSource LargeImage
            {
            get
                {
                if ((null == m_largeImage) && !m_noImageSpecified)
                    {
                    int lgIconHeight = IconUtilities.GetDpiAdjustedImageHeight (32);
                    Size iconSize = new Size (lgIconHeight, lgIconHeight);
                    m_largeImage = GetSizedImageSource (iconSize);
                    }

                return m_largeImage;
                }
            }

        public virtual string Label
            {
            get
                {
                string ret = m_mstnCommand.Label;
                GC.KeepAlive (this);
                return ret;
                }
            }

        public virtual string Description
            {
            get
                {
                string ret = m_mstnCommand.Description;
                GC.KeepAlive (this);
                return ret;
                }
            }

        public virtual string AcceleratorString
            {
            get
                {
                string ret = m_mstnCommand.AcceleratorString;
                GC.KeepAlive (this);
                return ret;
                }
            }

        /// <summary>
        /// Set only by GetSizedImageSource and never cleared, so one failed lookup stops every
        /// later image lookup for this instance.
        /// </summary>
        private bool m_noImageSpecified;

        /// <summary>
        /// Funnels all three sizes through the static helper so that a null result can be recorded
        /// in the shared flag.
        /// </summary>
        private ImageSource GetSizedImageSource (Size A_0)
            {
            ImageSource imageSource = GetSizedImageSourceFromMstnCommand (m_mstnCommand, A_0);
            if (null == imageSource)
                m_noImageSpecified = true;
            return imageSource;
            }

        // Get the MstnCommand part of this command ===================================
        public virtual IMstnCommand Command
            {
            get
                {
                return m_mstnCommand;
                }
            }

        /// <summary>
        /// Prefers the named icon when IconName holds non-whitespace text; otherwise it builds from
        /// IconSpec's type, icon id and task id. It returns null when the command is null or
        /// neither source is set. iconSize is a by-value copy, so passing it by ref lets the Icon
        /// constructor change only this local copy, never the caller's Size.
        /// </summary>
        public static ImageSource GetSizedImageSourceFromMstnCommand (IMstnCommand mstnCommand, Size iconSize)
            {
            ImageSource imageSource = null;
            if (null == mstnCommand)
                return imageSource;

            Icon defaultIcon;
            if (!String.IsNullOrWhiteSpace (mstnCommand.IconName))
                {
                defaultIcon = new Icon (mstnCommand.IconName, IconType.Rda, IconStyle.Default, ColorIndex.None, ref iconSize);
                if (null == defaultIcon)
                    return null;
                // The ImageSource is taken before the Icon is disposed; reversing the two calls
                // would read from a disposed icon.
                imageSource = defaultIcon.GetImageSource ();
                defaultIcon.Dispose ();
                }
            else if (null != mstnCommand.IconSpec)
                {
                RscIconSpec iconSpec = mstnCommand.IconSpec;
                defaultIcon = new Icon (iconSpec.Type, iconSpec.IconId, iconSpec.TaskId, IconStyle.Default, ref iconSize);
                if (null == defaultIcon)
                    return null;
                imageSource = defaultIcon.GetImageSource ();
                defaultIcon.Dispose ();
                }

            return imageSource;
            }
        }
    }
