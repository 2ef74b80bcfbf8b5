/*
 * Wraps an EC instance iterable so that a native selection can be read as a sequence of
 * AUIDisplayItem objects. NativeSelectionControlAdapter builds its own iterable object from the
 * one it is given. The first time SelectedDisplayItems is read, it builds an
 * IECInstanceToDisplayItemAdapter over that iterable and its location, then enumerates it once
 * into a cached List. The display-item adapter gives each GetEnumerator call a new Enumerator
 * built from its iterable and location. Each class disposes the native objects it made, and the
 * selection adapter disposes the display-item adapter it created before its own iterable.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using RT = Bentley.DgnPlatformNET.Internal;
using Bentley.EC.AbstractUI;

namespace Bentley.DgnPlatformNET.ECPresentationNET
{
    internal partial class IECInstanceToDisplayItemAdapter : IEnumerable<AUIDisplayItem>, IDisposable
        {
        /// <summary>
        /// Built from the caller's iterable in the constructor; this adapter disposes this object,
        /// never the caller's.
        /// </summary>
        private RT::ECInstanceIterable m_iterable;
        /// <summary>
        /// Passed to every Enumerator this adapter creates; stays empty when the one-argument
        /// constructor is used.
        /// </summary>
        private String m_location;

        public partial class Enumerator: IEnumerator<AUIDisplayItem>, IDisposable
            {
            /// <summary>
            /// Iteration state behind the enumerator; Reset and disposal both delegate to it, and
            /// disposal ends with Release(true).
            /// </summary>
            private IECInstanceToDisplayItemAdapterEnumeratorData m_iteratorData;
            private String m_location;

            private void DisposeInternal()
                {
                CallDestructor();
                }
            object IEnumerator.Current
                {
                get { return this.Current; }
                }

            public virtual void Reset()
                {
                m_iteratorData.Reset();
                }

            private void CallDestructor()
                {
                // Read into a local once so the null test and the Release call act on the same
                // reference.
                IECInstanceToDisplayItemAdapterEnumeratorData iterator = m_iteratorData;
                if (null != iterator)
                    {
                    iterator.Release(true);
                    }
                }
            protected virtual void Dispose(bool disposing)
                {
                if (disposing)
                    {
                    CallDestructor();
                    }
                else
                    {
                    CallDestructor();
                    }
                }
            public void Dispose()
                {
                Dispose(true);
                GC.SuppressFinalize(this);
                }
            }

        public IECInstanceToDisplayItemAdapter(RT::ECInstanceIterable iterable, String location)
            {
            m_iterable = new RT::ECInstanceIterable(iterable);
            m_location = location;
            }
        /// <summary>
        /// Without a location the field becomes an empty string, whereas
        /// NativeSelectionControlAdapter stores null in the same case.
        /// </summary>
        public IECInstanceToDisplayItemAdapter(RT::ECInstanceIterable iterable)
            {
            m_iterable = new RT::ECInstanceIterable(iterable);
            m_location = "";
            }

        private void DisposeInternal()
            {
            CallDestructor();
            }

        private void CallDestructor()
            {
            RT::ECInstanceIterable iterable = m_iterable;
            if (null != iterable)
                {
                iterable.Dispose();
                }
            }

        ///<summary>
        /// Untyped IEnumerable.GetEnumerator implementation
        /// </summary>
        public virtual System.Collections.IEnumerator RawGetEnumerator()
            {
            // The non-generic IEnumerable path comes through here, so overriding this method
            // changes what untyped iteration yields.
            return GetEnumerator();
            }
        IEnumerator IEnumerable.GetEnumerator()
            {
            return RawGetEnumerator();
            }

        /// <summary>
        /// Typed IEnumerable.GetEnumerator implementation
        /// </summary>
        public virtual IEnumerator<AUIDisplayItem> GetEnumerator()
            {
            // Every call makes a fresh Enumerator over the same m_iterable, so this adapter must
            // not be disposed while one of its enumerators is still in use.
            return new Enumerator(m_iterable, m_location);
            }
        protected virtual void Dispose(bool disposing)
            {
            if (disposing)
                {
                CallDestructor();
                }
            else
                {
                CallDestructor();
                }
            }
        public void Dispose()
            {
            // Disposes the iterable built in the constructor, then skips finalization because
            // nothing is left to release.
            Dispose(true);
            GC.SuppressFinalize(this);
            }
        }

    internal class NativeSelectionControlAdapter : IAUIDisposableSelectionControl
        {
        private RT::ECInstanceIterable m_iterable;
        private RT::NativeSelectionProvider m_nativeSelectionProvider;
        /// <summary>
        /// Null until SelectedDisplayItems is first read; after that it holds a fully built List
        /// that every later read returns.
        /// </summary>
        private IEnumerable<AUIDisplayItem> m_selectedDisplayItems;
        /// <summary>
        /// Created lazily by SelectedDisplayItems and kept only so CallDestructor can dispose it.
        /// </summary>
        IECInstanceToDisplayItemAdapter m_adapter;
        private String m_location;

        public NativeSelectionControlAdapter(RT::ECInstanceIterable iterable, RT::NativeSelectionProvider provider, String location)
            {
            m_nativeSelectionProvider = provider;
            m_adapter = null;
            m_location = location;

            m_iterable = new RT::ECInstanceIterable(iterable);
            }
        public NativeSelectionControlAdapter(RT::ECInstanceIterable iterable, RT::NativeSelectionProvider provider)
            {
            m_nativeSelectionProvider = provider;
            m_adapter = null;
            // Unlike the display-item adapter, the missing location is kept as null, and the
            // Location property returns that null.
            m_location = null;

            m_iterable = new RT::ECInstanceIterable(iterable);
            }

        private void CallDestructor()
            {
            // The adapter built over m_iterable is disposed first, and the iterable itself only
            // after it.
            IECInstanceToDisplayItemAdapter adapter = m_adapter;
            if (null != adapter)
                {
                adapter.Dispose();
                }
            DisposeInternal();
            }
        private void DisposeInternal()
            {
            RT::ECInstanceIterable iterable = m_iterable;
            if (null != iterable)
                {
                iterable.Dispose();
                }
            }

        public String Location
            {
            get { return m_location; }
            }

        public virtual IEnumerable<AUIDisplayItem> SelectedDisplayItems
            {
            get
                {
                // The first read enumerates the native selection once into a List, so later reads
                // return that snapshot and do not reflect any later change.
                if (null == m_selectedDisplayItems)
                    {
                    IECInstanceToDisplayItemAdapter instances = new IECInstanceToDisplayItemAdapter(m_iterable, m_location);
                    // Stored before enumeration so the adapter is still disposed even though only
                    // the List is handed out.
                    m_adapter = instances;
                    m_selectedDisplayItems = new List<AUIDisplayItem>(instances);
                    }
                return m_selectedDisplayItems;
                }
            }
        public virtual int SelectedDisplayItemsCount
            {
            // The first call builds the cached list. After that, Count() finds a List and uses its
            // Count property instead of walking the items.
            get { return SelectedDisplayItems.Count(); }
            }
        protected virtual void Dispose(bool disposing)
            {
            if (disposing)
                {
                CallDestructor();
                }
            else
                {
                // The non-disposing path releases only this object's own iterable and leaves the
                // display-item adapter, which is a managed object, alone.
                DisposeInternal();
                }
            }
        public void Dispose()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }
        }
    }
