/*
 * Wraps a native publisher, reached through a raw pointer, and drives it from managed code.
 * Publish copies the current publish options into the native object and then runs the native
 * publish. The internal On methods raise the managed events and hand the subscribers' answers back
 * through ref parameters. GetPackageOptionsR and GetDgnDbOptionsR return the held objects
 * themselves, so changing them changes the settings this publisher holds.
 */
namespace Bentley.DgnIModelNET
{
    using System;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using Bentley.DgnIModel;
    using Bentley.DgnPlatformNET;
    using Bentley.EC.Persistence;
    
    public partial class IModelPublisher : IDisposable
    {
        private unsafe Bentley.DgnIModel.IModelPublisher* m_native;
        private unsafe ReleaseMarshaller* m_marshaller;
        private IECProvider m_ecProvider;
        
        /// <summary>
        /// Runs DgnPlatformLib.Initialize once, before the type is first used, so the platform
        /// library is set up before any publisher work.
        /// </summary>
        static IModelPublisher()
        {
            DgnPlatformLib.Initialize();
        }

        private static IModelPublisher m_publisherInstance;

        internal static IModelPublisher Instance
        {
            get { return m_publisherInstance; }
        }

        internal unsafe Bentley.ECN.ECSchemaReadContext* SchemaReadContext
        {
            get { return m_schemaReadContext; }
            set { m_schemaReadContext = value; }
        }

        public IECProvider ECProvider
        {
            get { return m_ecProvider; }
            set { m_ecProvider = value; }
        }

        private unsafe Bentley.ECN.ECSchemaReadContext* m_schemaReadContext;
        private PublishOptions m_publishOptions;
        private PackageOptions m_packageOptions;
        private DgnDbOptions m_dgnDbOptions;

        unsafe internal Bentley.DgnIModel.IModelPublisher* GetNativeP()
        {
            return m_native;
        }
        /// <summary>
        /// Raise the OverrideProvenanceSource event.
        /// </summary>
        internal void OnOverrideProvenanceSource(ref string fileURL, string fileName, ref bool returnStatus)
        {
            OverrideProvenanceEventArgs args = new OverrideProvenanceEventArgs(fileName);
            // Copying the event to a local keeps a handler removed on another thread from leaving
            // a null delegate between the check and the call.
            OverrideProvenanceSourceEventHandler handler = OverrideProvenanceSource;
            if (handler != null)
            {
                handler(this, args);
            }
            // Both results are read from args whether or not any handler ran, so with no
            // subscribers the caller gets the values args was built with.
            returnStatus = args.ReturnStatus;
            fileURL = args.FileURL;
        }

        /// <summary>
        /// Raise the OverrideProvenanceTarget event.
        /// </summary>
        internal void OnOverrideProvenanceTarget(ref string fileURL, string fileName, ref bool returnStatus)
        {
            OverrideProvenanceEventArgs args = new OverrideProvenanceEventArgs(fileName);
            OverrideProvenanceTargetEventHandler handler = OverrideProvenanceTarget;
            if (handler != null)
            {
                handler(this, args);
            }
            returnStatus = args.ReturnStatus;
            fileURL = args.FileURL;
        }
        internal void OnErrorHandler (string summaryMessage)
		{
            ErrorHandlerEventArgs args = new ErrorHandlerEventArgs(summaryMessage);
			ErrorEventHandler handler = OnError;

			if (handler != null)
			{
				handler (this, args);
			}
		}
        public PublishOptions GetPublishOptionsR()
        {
            return m_publishOptions;
        }
        public PackageOptions GetPackageOptionsR()
        {
            return m_packageOptions;
        }
        public DgnDbOptions GetDgnDbOptionsR()
        {
            return m_dgnDbOptions;
        }

        /// <summary>
        /// Publish an IModel using the current PublishOptions.
        /// </summary>
        /// <returns>Success if the conversion succeeds and an Error if it fails</returns>
        unsafe public StatusInt Publish()
        {
            // The options are pushed into the native object on every call, so changes made to them
            // since the last Publish take effect.
            Interop.SetIModelPublishOptions(m_native, m_publishOptions);
            
            // Any nonzero native result is treated as failure.
            if (Interop.IModelPublish (m_native) != 0)
            {
            GC.KeepAlive(this);
                return StatusInt.Error;
            }
            // KeepAlive holds this object reachable until after the native call returns, so the
            // garbage collector cannot collect it while m_native is still in use.
            GC.KeepAlive(this);
            return StatusInt.Success;
        }

        public event OverrideProvenanceSourceEventHandler OverrideProvenanceSource;

        public event OverrideProvenanceTargetEventHandler OverrideProvenanceTarget;

		public event ErrorEventHandler OnError;

        //
        // Finalization and disposal
        //
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Dispose() passes true and takes the managed path; the native path runs only when
            // something passes false.
            if (disposing)
            {
                DisposeManaged();
            }
            else
            {
                DisposeNative();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    };
}
