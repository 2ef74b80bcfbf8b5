/*
 * Keeps a RadTreeView's SelectedItems and a bound collection in two-way sync. OnAttached listens
 * to the tree's selection. Setting the SelectedItems property hooks up the bound collection
 * through Initialize, which replaces the tree's selection with the collection's contents. Each
 * change handler applies a Reset, the added items and the removed items to the other side, and the
 * shared _collectionChangedSuspended flag stops a change from echoing back. The bound collection
 * must also implement IList, because items are copied through IList casts.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using Telerik.Windows.Controls.TreeView;

namespace Bentley.UI.Vendor.Wpf
{
    public class RadTreeViewSelectedSyncBehavior : Behavior<RadTreeView>
    {
        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register(
            "SelectedItems",
            typeof(INotifyCollectionChanged),
            typeof(RadTreeViewSelectedSyncBehavior),
            new PropertyMetadata(OnSelectedItemsPropertyChanged));

        /// <summary>
        /// Set while one side is being written, so the handler on the other side returns without
        /// copying the change back.
        /// </summary>
        private bool _collectionChangedSuspended = false;

        protected override void OnAttached()
        {
            base.OnAttached();
            // Covers the tree-to-collection direction. The collection-to-tree direction is wired
            // up in Initialize.
            AssociatedObject.SelectedItems.CollectionChanged += new NotifyCollectionChangedEventHandler(TreeViewSelectedItems_CollectionChanged);
        }

        public INotifyCollectionChanged SelectedItems
        {
            get { return (INotifyCollectionChanged)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        private static void OnSelectedItemsPropertyChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            INotifyCollectionChanged source = args.NewValue as INotifyCollectionChanged;
            RadTreeViewSelectedSyncBehavior behavior = target as RadTreeViewSelectedSyncBehavior;
            INotifyCollectionChanged oldSource = args.OldValue as INotifyCollectionChanged;
            if (oldSource != null)
            {
                // Unhooks the previous collection so it no longer drives the tree.
                oldSource.CollectionChanged -= new NotifyCollectionChangedEventHandler(behavior.ContextSelectedItems_CollectionChanged);
            }
            behavior.Initialize(source);
        }

        internal void Initialize(INotifyCollectionChanged collection)
        {
            try
            {
                _collectionChangedSuspended = true;
                // Clears the tree selection first, so with a null collection the tree ends up with
                // nothing selected.
                AssociatedObject.SelectedItems.Clear();
                if (collection != null)
                {
                    collection.CollectionChanged += new NotifyCollectionChangedEventHandler(ContextSelectedItems_CollectionChanged);
                    // When called from the property-changed callback, SelectedItems already holds
                    // the new collection, so this copies its current items into the tree.
                    if(SelectedItems != null)
                    {
                        foreach (var item in SelectedItems as IList)
                        {
                            AssociatedObject.SelectedItems.Add(item);
                        }
                    }
                }
            }
            finally
            {
                _collectionChangedSuspended = false;
            }
        }

        private void ContextSelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_collectionChangedSuspended)
            {
                return;
            }
            _collectionChangedSuspended = true;

            // A Reset clears the tree's selection, and then NewItems and OldItems are applied, in
            // that order.
            if (NotifyCollectionChangedAction.Reset == e.Action)
            {
                AssociatedObject.SelectedItems.Clear();
            }

            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    AssociatedObject.SelectedItems.Add(item);
                }
            }

            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    AssociatedObject.SelectedItems.Remove(item);
                }
            }
            _collectionChangedSuspended = false;
        }

        private void TreeViewSelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_collectionChangedSuspended)
            {
                return;
            }
            _collectionChangedSuspended = true;

            // With no bound collection, changes to the tree selection are not mirrored anywhere.
            if (SelectedItems != null)
            {
                if (NotifyCollectionChangedAction.Reset == e.Action)
                {
                    (SelectedItems as IList).Clear();
                }

                if (e.NewItems != null)
                {
                    foreach (var item in e.NewItems)
                    {
                        (SelectedItems as IList).Add(item);
                    }
                }

                if (e.OldItems != null)
                {
                    foreach (var item in e.OldItems)
                    {
                        (SelectedItems as IList).Remove(item);
                    }
                }
            }
            _collectionChangedSuspended = false;
        }


    }
}
