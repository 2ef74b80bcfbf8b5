namespace Bentley.PowerPlatform
{
    /// <summary>
    /// Answers which product features are on and where their dialogs dock. Apart from IsAllowed,
    /// every value here is a constant of this build.
    /// </summary>
    public static class FeatureAspects
    {
        public static bool IsAllowed(AspectID id)
        {
            // Any nonzero result from the native check counts as allowed. The id is passed as its
            // underlying integer.
            return (0 != Module1.featureAspect_isAllowed((int)id));
        }

        /// <summary>
        /// Members take implicit values from 0 in the listed order, so add new ones at the end to
        /// keep stored or cast values stable.
        /// </summary>
        public enum DialogDockEnum { NotDocked, Left, Right, Top, Bottom, NotShown, Center };
        public enum LoaderProfileEnum { FullFunctionality, RequiresApiAuthorization, RequiresLoadAuthorization };
        public enum PasswordBaseProductEnum { None, Navigator, PowerMap, PowerDraft, Redline, View };

        public static class DrawingAids
        {
            public static class AccuDraw
            {
                public static DialogDockEnum DialogDock         => DialogDockEnum.Bottom;
            }
        }

        public static class Product
        {
            public static class Application
            {
                public static LoaderProfileEnum LoaderProfile       => LoaderProfileEnum.FullFunctionality;
                public static PasswordBaseProductEnum PasswordBaseProduct       => PasswordBaseProductEnum.None;
            }
        }

        public static class ProjectNavigation
        {
            public static class DesignLinks
            {
                /// <summary>
                /// This dock is a Windowing.DockLocation, unlike the DialogDockEnum used by
                /// AccuDraw and DrawingScale.
                /// </summary>
                public static Windowing.DockLocation DialogDock         => Windowing.DockLocation.Left;
                public static class CheckModelRefReadOnly
                {
                    public static bool Allowed              => false;
                }
                public static class DeleteProjectTree
                {
                    public static bool Allowed              => true;
                }
                public static class ModifyLinkTrees
                {
                    public static bool Allowed              => true;
                }
            }
        }

        public static class Properties
        {
            public static class ElementInfo
            {
                public static Windowing.DockLocation DialogDock         => Windowing.DockLocation.Left;
            }
        }

        public static class SheetComposition
        {
            public static class DrawingScale
            {
                public static DialogDockEnum DialogDock         => DialogDockEnum.NotDocked;
            }
        }
    }
}
