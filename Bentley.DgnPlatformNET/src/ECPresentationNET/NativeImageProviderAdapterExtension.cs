/*
 * Adapts a native image provider into an EC presentation image provider, shared through one lazily
 * created static instance. GetInstance creates that instance on its first call. Unload disposes it
 * and clears the field, so a later GetInstance builds a new one. Both dispose paths end in
 * ReleaseNativeResources, which frees the native pointers.
 */
using System;
using System.Drawing;
using System.Runtime.ExceptionServices;
using Bentley.Collections;
using Bentley.ECN;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.EC.Presentation.Image;

namespace Bentley.DgnPlatformNET.ECPresentationNET
   {
   [Bentley.ECSystem.Extensibility.ECExtension]
   public partial class NativeImageProviderAdapterExtension : BaseImageProvider, IDisposable
      {
      private unsafe DgnResourceProvider* m_provider;
      private unsafe DgnElementImageKeyTransform* m_elementTransform;
      private static NativeImageProviderAdapterExtension s_singleton;

      /// <summary>
      /// Turns the native image's icon handle into a bitmap. The Icon wrapper is disposed once the
      /// bitmap is made, and a null bitmap gives a null result.
      /// </summary>
      private unsafe static ECImage GetECImage (IECNativeImage* nativeImage, ImageKey imageKey)
         {
         IntPtr handle = new IntPtr ((void*) NativeImageHelper.GetIconHandle (nativeImage));
         Icon icon = Icon.FromHandle (handle);
         var img = icon.ToBitmap();
         icon.Dispose();


         if (null == img)
            return null;

         return new ECImage (imageKey, img);
         }

      public override ECPluginIdentifier GetECPluginIdentifier (ECSession session)
         {
         return new ECPluginIdentifier ("NativeImageProviderAdapterExtension", "Dgn Display Net Native Adapter", 3, 0);
         }

      /// <summary>
      /// Returns no key for any class, so a class-based image lookup finds nothing through this
      /// provider.
      /// </summary>
      public override ImageKey GetKeyFromClass (RepositoryConnection repoConnection, IECClass ecClass, System.Drawing.Size size, IExtendedParameters extendedPara)
         {
         return null;
         }

      private void Cleanup()
         {
         ReleaseNativeResources();
         }



      public static NativeImageProviderAdapterExtension GetInstance()
         {
         if (null == s_singleton)
            s_singleton = new NativeImageProviderAdapterExtension();
         return s_singleton;
         }

      public static void Unload()
         {
         if (null != s_singleton)
            s_singleton.Dispose();
         // Clearing the field even when it is already null means the next GetInstance makes a
         // fresh instance.
         s_singleton = null;
         }

      [HandleProcessCorruptedStateExceptions]
      protected virtual void Dispose (bool disposing)
         {
         if (disposing)
            {
            Cleanup();
            }

         else
            {
            ReleaseNativeResources();
            }
         }

      public override sealed void Dispose()
         {
         Dispose (true);
         // The native resources are already released, so finalization is skipped.
         GC.SuppressFinalize (this);
         }
      }
   }
