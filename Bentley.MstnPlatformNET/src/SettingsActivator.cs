using System;
using System.Runtime.InteropServices;
using Bentley.MstnPlatformNET.GUI;

namespace Bentley.MstnPlatformNET
    {
    /// <summary>
    /// Class for activating settings.
    /// </summary>
    public sealed partial class SettingsActivator
        {
        /// <summary>
        /// Activates the weight identified by the specified line weight value.
        /// </summary>
        /// <param name="weight">Raw line weight value.</param>
        public static void SetActiveLineWeight(uint weight)
            {
            // The raw value is passed through unchanged; no range check is made here.
            SettingsActivator_setActiveLineWeight(weight);
            }

        /// <summary>
        /// Sets the active line weight to the line weight of the first selected element.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        public static bool SetActiveLineWeightFromSelection()
            {
            // Returns the native result, marshalled as a one-byte bool, telling whether a weight
            // was taken from the selection.
            return SettingsActivator_setActiveLineWeightFromSelection();
            }

        /// <summary>
        /// Activates the color identified by the specified raw color value color table value.
        /// </summary>
        /// <param name="rawColor">Raw color value.</param>
        public static void SetActiveColor(uint rawColor)
            {
            // The raw color value is forwarded as given, with no conversion to any other color
            // form.
            SettingsActivator_setActiveColor(rawColor);
            }

        /// <summary>
        /// Sets the active color to the color of the first selected element.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        public static bool SetActiveColorFromSelection()
            {
            return SettingsActivator_setActiveColorFromSelection();
            }

        /// <summary>
        /// Activate the line style.
        /// Note that the stateDomain for the line style SUI must be defined in order to 
        /// add the new line style to the stateDomain.
        /// </summary>
        /// <param name="styleNumber">Index of the line style to activate.  To specify a custom line style value
        /// use a negative value with a custom line style number.</param>
        public static void SetActiveLineStyle(int styleNumber)
            {
            // Negative numbers select custom line styles; the value is not validated before it
            // reaches native code.
            SettingsActivator_setActiveLineStyle(styleNumber);
            }

        /// <summary>
        /// Activate the last selected line style of the selected set.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        public static bool SetActiveLineStyleFromSelection()
            {
            // Unlike the other selection methods, this one uses the last selected style in the
            // selection set.
            return (SettingsActivator_setActiveLineStyleFromSelection());
            }

        /// <summary>
        /// Activates the specified percent of transparency for the symbology specification.
        /// </summary>
        /// <param name="percentTransparency">Percent of transparency (0 &lt;= percentTransparency &lt;= 100).</param>
        public static void SetActiveTransparency(int percentTransparency)
            {
            // Values outside 0 to 100 are not clamped here and reach native code unchanged.
            SettingsActivator_setActiveTransparency(percentTransparency);
            }

        /// <summary>
        /// Sets the active transparency to the transparency of the first selected element.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        public static bool SetActiveTransparencyFromSelection()
            {
            return SettingsActivator_setActiveTransparencyFromSelection();
            }

        /// <summary>
        /// Activates the specified element display priority for 2D view.
        /// </summary>
        /// <param name="priority">New element display priority.</param>
        public static void SetActivePriority(int priority)
            {
            // The priority applies to 2D views and is forwarded unchanged.
            SettingsActivator_setActivePriority(priority);
            }

        /// <summary>
        /// Sets the active display priority to the display priority of the first selected element.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        public static bool SetActivePriorityFromSelection()
            {
            return SettingsActivator_setActivePriorityFromSelection();
            }

        /// <summary>
        /// Activates the specified level.
        /// </summary>
        /// <param name="levelId">The identifier of the level to activate</param>
        public static void SetActiveLevel(UInt32 levelId)
            {
            // The level id is forwarded as given; whether it exists is not checked here.
            SettingsActivator_setActiveLevel(levelId);
            }

        /// <summary>
        /// Activates the level of the first selected element.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        public static bool SetActiveLevelFromSelection()
            {
            return SettingsActivator_setActiveLevelFromSelection();
            }

        /// <summary>
        /// Activates the specified element class.
        /// </summary>
        /// <param name="elementClass"> An <see cref="MSElementDescr"/>. SeeMSElementDescr.h External API reference.</param>
        public static void SetActiveElementClass(UInt32 elementClass)
            {
            // The class value is forwarded unchanged.
            SettingsActivator_setActiveElementClass(elementClass);
            }

        /// <summary>
        /// Sets the active class to the class of the first selected element.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        public static bool SetActiveElementClassFromSelection()
            {
            // Returns false when native code could not take a class from the selection.
            return SettingsActivator_setActiveElementClassFromSelection();
            }
        }
    }
