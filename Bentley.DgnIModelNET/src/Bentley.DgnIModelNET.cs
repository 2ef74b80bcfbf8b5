using System;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Lifetime;
using Bentley.DgnPlatformNET;

namespace Bentley.DgnIModelNET
{
       /// <summary>
       /// Chooses which views go into the package: either the active viewport, with a view number
       /// where -1 means all, or a saved view in a given model. The last successful setter decides
       /// which mode is used.
       /// </summary>
       public class PublishViewOptions
        {
            public DgnModelRef m_activeModelRefP;
            public String m_savedViewName;
            public Viewport m_viewPortToPublish;
            public int m_viewNumber; // -1 for all views, or the view number
            public bool m_publishActiveViewOnly;
            /// <summary>
            /// Starts in all-views mode, not active-view-only, with no saved view and no model.
            /// m_viewPortToPublish is left null.
            /// </summary>
            public PublishViewOptions()
            {
                m_activeModelRefP = null;
                m_savedViewName = String.Empty;
                m_viewNumber = -1;                  // -1 for all views, or the view number
                m_publishActiveViewOnly = false;
            }

    
            public int ViewNumber { get { return m_viewNumber; } }
            public bool PublishActiveView { get { return m_publishActiveViewOnly; } }
            public String SavedViewName { get { return m_savedViewName; } }


            //======================================================================
            //  @description    Set the active view to publish
            //  @param          viewNumber -1 for all, otherwise view number (1-10)
            //  @param          viewPortToPublish for active view to publish,
            //  @return         StatusInt
            //======================================================================
            public StatusInt /* StatusInt */ SetPublishActiveView(int viewNumber, Viewport viewPortToPublish)
            {
                // A null viewport resets the view number to -1, meaning all views, and returns
                // Error. It leaves m_publishActiveViewOnly unchanged, so a flag set by an earlier
                // successful call stays true.
                if (null == viewPortToPublish)
                {
                    m_viewPortToPublish = null;
                    m_viewNumber = -1;  
                    return StatusInt.Error;
                }
                // On success the active-view mode is switched on. SavedViewName and
                // m_activeModelRefP are not cleared, so values from an earlier saved-view call
                // remain.
                m_viewNumber = viewNumber;
                m_viewPortToPublish = viewPortToPublish;
                m_publishActiveViewOnly = true;
                return StatusInt.Success;
            }


            public StatusInt /* StatusInt */ SetPublishSavedView(String savedViewName, DgnModelRef activeDgnModelRefPToPublish)
            {
                // A null or empty name clears the stored saved-view name and returns Error before
                // the model reference is checked, so a bad name never touches m_activeModelRefP.
                if (String.IsNullOrEmpty(savedViewName))
                {
                    m_savedViewName = String.Empty;
                    return StatusInt.Error;
                }

                // A null model reference clears only the model reference and keeps any earlier
                // saved-view name. Both checks must pass before anything is stored.
                if (null == activeDgnModelRefPToPublish)
                {
                    m_activeModelRefP = null;
                    return StatusInt.Error;
                }
            
             
                m_activeModelRefP = activeDgnModelRefPToPublish;
                m_savedViewName = savedViewName;
                // Choosing a saved view turns off active-view-only mode. m_viewNumber and
                // m_viewPortToPublish stay as they were.
                m_publishActiveViewOnly = false;
                return StatusInt.Success;
            }

        }

        /// <summary>
        /// Publishing switches. Some start fixed and some come from MS_PUBLISHDGN_* configuration
        /// variables, so the defaults depend on the configuration present when the object is
        /// created.
        /// </summary>
        public class PublishOptions
        {

            public bool m_ignoreTimeStamps;
            public bool m_publishDesignLinks;
            public bool m_publishReferences;
            public bool m_cacheVisibleEdges;
            public bool m_acceptOutOfDateVECaches;
            public bool m_abortOnError;
            public bool m_publishBusinessData;
            public bool m_convertToXGraphics;
            public bool m_addProvenance;
            public bool m_publishManualDgnLinks;
            public bool m_clearDwgOverlays;
            public bool m_skipRasterAnonymousReferences;
            public bool m_publishDisplayedAttachmentsOnly;

            //======================================================================
            //  @method			PublishOptions
            //
            //  @description	Constructor that provided default values.
            //======================================================================
            public PublishOptions()
            {
                // m_acceptOutOfDateVECaches is not set here, so out-of-date visible-edge caches
                // are not kept unless a caller sets it.
                m_ignoreTimeStamps = false;
                m_abortOnError = false;
                m_addProvenance = true;
                m_clearDwgOverlays = true;
                m_publishReferences = true;

                // Design links are the opposite of the business-data default: they are off unless
                // the variable is defined and true.
                m_publishDesignLinks = ConfigurationManager.IsVariableDefinedAndTrue("MS_PUBLISHDGN_DESIGNLINKS");
                // Manual design links read the same variable as design links, so the two flags
                // always start out equal and differ only if a caller sets one of them later.
                m_publishManualDgnLinks = ConfigurationManager.IsVariableDefinedAndTrue("MS_PUBLISHDGN_DESIGNLINKS");

                m_skipRasterAnonymousReferences = true;
                m_cacheVisibleEdges = true;

                // Business data defaults to on; it is turned off only when the variable is defined
                // and false, so an undefined variable leaves it on.
                m_publishBusinessData = (ConfigurationManager.IsVariableDefinedAndFalse("MS_PUBLISHDGN_BUSINESSDATA")) ? false : true;
                m_convertToXGraphics = (ConfigurationManager.IsVariableDefinedAndFalse("MS_PUBLISHDGN_CONVERTTOXGRAPHICS")) ? false : true;
                // This replaces the true assigned to m_clearDwgOverlays above, so the
                // configuration variable decides the starting value and the earlier assignment has
                // no effect.
                m_clearDwgOverlays = (ConfigurationManager.IsVariableDefinedAndFalse("MS_PUBLISHDGN_CLEAROVERLAYS")) ? false : true;
                m_publishDisplayedAttachmentsOnly = ConfigurationManager.IsVariableDefinedAndTrue("MS_PUBLISHDGN_PUBLISH_DISPLAYED_ATTACHMENTS_ONLY");

                // Each PublishOptions gets its own view options. GetPublishViewOptionsR returns
                // that same instance, so changes made through it apply to these options.
                m_publishViewOptions = new PublishViewOptions();
            }

    

            //======================================================================
            // PublishDiplayableAttachmentOnly
            //======================================================================
            /// <summary>
            /// Publish only attachments that are displayable given the per-reference 
            /// mode settings and NOT display priority.  If false, publish all attachments 
            /// that satisfy the display mode and display priority.
            /// </summary>
            public bool PublishDiplayableAttachmentOnly
            {
                get { return this.m_publishDisplayedAttachmentsOnly; }
                set { m_publishDisplayedAttachmentsOnly = value; }
            }

            //======================================================================
            //  @method			RepublishAllFiles
            //
            //  @description	Accessor to m_ignoreTimeStamps.
            //
            //  @param          ignoreFileTimestamps set to true if every file is to be processed and
            //                                       republished regardless of files processed on
            //                                       a previous publish pass.
            //======================================================================
            public bool RepublishAllFiles
            {
                get { return this.m_ignoreTimeStamps; }
                set { this.m_ignoreTimeStamps = value; }
            }

            //======================================================================
            //  @method			PublishDesignLinks
            //
            //  @description	Accessor to m_publishDesignLinks.
            //
            //  @param          publishDesignLinks set to true if design links should be followed.
            //======================================================================
            public bool PublishDesignLinks
            {
                get { return this.m_publishDesignLinks; }
                set { this.m_publishDesignLinks = value; }
            }

            //======================================================================
            //  @method			PublishReferences
            //
            //  @description	Accessor to m_publishReferences.
            //
            //  @param          publishReferences  set to true if references should be added.
            //======================================================================
            public bool PublishReferences
            {
                get { return this.m_publishReferences; }
                set { this.m_publishReferences = value; }
            }

            //======================================================================
            //  @method			CacheVisibleEdges
            //
            //  @description	Accessor to m_cacheVisibleEdges.
            //
            //  @param          cacheVisibleEdges set to the bool value.
            //======================================================================
            public bool CacheVisibleEdges
            {
                get { return this.m_cacheVisibleEdges; }
                set { this.m_cacheVisibleEdges = value; }
            }

            //======================================================================
            //  @method			RetainOutOfDateCVECaches
            //
            //  @description	Accessor to m_acceptOutOfDateVECaches.
            //
            //  @param          acceptOutOfDateVECaches set to the bool value.
            //======================================================================
            public bool RetainOutOfDateCVECaches
            {
                get { return this.m_acceptOutOfDateVECaches; }
                set { this.m_acceptOutOfDateVECaches = value; }
            }

            //======================================================================
            //  @method			AbortOnError
            //
            //  @description	Accessor to m_abortOnError.
            //
            //  @param          abortOnError set to the bool value.
            //======================================================================
            public bool AbortOnError
            {
                get { return this.m_abortOnError; }
                set { this.m_abortOnError = value; }
            }

            //======================================================================
            //  @method			PublishBusinessData
            //
            //  @description	Accessor to m_publishBusinessData.
            //
            //  @param          publishBusinessData set to the bool value, defaults to true.
            //======================================================================
            public bool PublishBusinessData
            {
                get { return this.m_publishBusinessData; }
                set { this.m_publishBusinessData = value; }
            }

            //======================================================================
            //  @method			ConvertToXGraphics
            //
            //  @description	Accessor to m_convertToXGraphics.
            //
            //  @param          set to the bool value, defaults to true.
            //======================================================================
            public bool ConvertToXGraphics
            {
                get { return this.m_convertToXGraphics; }
                set { this.m_convertToXGraphics = value; }
            }

            //======================================================================
            //  @method			AddProvenance
            //
            //  @description	Accessor to m_addProvenance.
            //
            //  @param          set to the bool value, defaults to true.
            //======================================================================
            public bool AddProvenance
            {
                get { return this.m_addProvenance; }
                set { this.m_addProvenance = value; }
            }

            //======================================================================
            //  @method			ClearDwgOverlays
            //
            //  @description	Accessor to m_clearDwgOverlays.
            //
            //  @param          set to the bool value, defaults to true.
            //======================================================================
            public bool ClearDwgOverlays
            {
                get { return this.m_clearDwgOverlays; }
                set { this.m_clearDwgOverlays = value; }
            }

            //======================================================================
            //  @method			SkipRasterAnonymousReferences
            //
            //  @description	Accessor to m_skipRasterAnonymousReferences
            //
            //  @param          set to the bool value, defaults to true.
            //======================================================================
            public bool SkipRasterAnonymousReferences
            {
                get { return this.m_skipRasterAnonymousReferences; }
                set { this.m_skipRasterAnonymousReferences = value; }
            }
          
            //======================================================================
            //  @description  get PublishViewOptions
            //  @return       PublishViewOptions
            //======================================================================
            public PublishViewOptions /* PublishViewOptions */  GetPublishViewOptionsR()
            {
               // Returns the shared instance rather than a copy. The field is public and can be
               // set to null from outside.
               return m_publishViewOptions;
            }

            public PublishViewOptions m_publishViewOptions;
        }

    /// <summary>
    /// Carries one file name into a provenance override. A handler may supply FileURL and report
    /// its result through ReturnStatus.
    /// </summary>
    public class OverrideProvenanceEventArgs
    {
        private string m_fileName;
        private string m_fileURL;
        private bool m_returnStatus;

        public OverrideProvenanceEventArgs(string fileName) 
        {
            m_fileName = fileName;
            // ReturnStatus starts true, so a handler that leaves it unchanged reports success.
            // FileURL stays null until a handler sets it.
            m_returnStatus = true;
        }

        public string FileName
        {
            get
            {  return this.m_fileName; }
        }

        public string FileURL
        {
            get { return this.m_fileURL; }
            set { this.m_fileURL = value; }
        }

        public bool ReturnStatus
        {
            get { return this.m_returnStatus; }
            set { this.m_returnStatus = value; }
        }
    }

    /// Class to use to handle error from publishing
    public class ErrorHandlerEventArgs
    {
        string m_SummaryMessage;

        public ErrorHandlerEventArgs(string summaryMessage)
        {
            m_SummaryMessage = summaryMessage;
        }

        public string SummaryMessage
        {
            get { return this.m_SummaryMessage; }
        }
    }

    // Dummy definition for ourselves only.
    internal class Interop
    {
    }//Interop
}
