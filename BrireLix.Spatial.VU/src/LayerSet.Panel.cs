// LayerSet members the layer panel (026 ucLayerSet) calls: the visibility history (back/forward over
// the layers' and theme items' Visible flags), selection, relative image paths and removal without
// events (a layer moved between sets).
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireLix.Spatial.VU
{
	public partial class LayerSet
	{
		private readonly List<Dictionary<object, bool>> visibilityStack = new List<Dictionary<object, bool>>();
		private int visibilityIndex = -1;

		/// <summary>Raised when a visibility state is pushed or the history is stepped through.</summary>
		public event EventHandler VisibilityStackChanged;

		private IEnumerable<LayerThemeItem> ThemeItems(Layer l)
		{
			IEnumerable<LayerThemeItem> items = Enumerable.Empty<LayerThemeItem>();
			if (l.StringColourMapper != null) items = items.Concat(l.StringColourMapper);
			if (l.NumberColourMapper != null) items = items.Concat(l.NumberColourMapper.Items);
			if (l.ImageMap != null) items = items.Concat(l.ImageMap.Values);
			return items;
		}

		/// <summary>Records the current visibility as the newest state; states after the current one are dropped.</summary>
		public void PushVisibility()
		{
			var state = new Dictionary<object, bool>();
			foreach (Layer l in ItemsPlusDescendents)
			{
				state[l] = l.Visible;
				foreach (LayerThemeItem item in ThemeItems(l)) state[item] = item.Visible;
			}
			visibilityStack.RemoveRange(visibilityIndex + 1, visibilityStack.Count - visibilityIndex - 1);
			visibilityStack.Add(state);
			visibilityIndex = visibilityStack.Count - 1;
			VisibilityStackChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Records the current visibility when no state is recorded yet (the state before a first change).</summary>
		public void PushVisibilityIfEmpty()
		{
			if (visibilityStack.Count == 0) PushVisibility();
		}

		public bool IsPreviousVisibility() => visibilityIndex > 0;

		public bool IsNextVisibility() => visibilityIndex < visibilityStack.Count - 1;

		public void PreviousVisibility()
		{
			if (IsPreviousVisibility()) ApplyVisibility(--visibilityIndex);
		}

		public void NextVisibility()
		{
			if (IsNextVisibility()) ApplyVisibility(++visibilityIndex);
		}

		private void ApplyVisibility(int index)
		{
			foreach (var entry in visibilityStack[index])
			{
				if (entry.Key is Layer l) l.Visible = entry.Value;
				else ((LayerThemeItem)entry.Key).Visible = entry.Value;
			}
			foreach (Layer l in ItemsPlusDescendents) l.UpdateTheme();
			VisibilityStackChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Marks every layer of the set (and, recursive, those below) selected or not.</summary>
		public void SetSelected(bool selected, bool recursive)
		{
			foreach (Layer l in recursive ? ItemsPlusDescendents : items) l.IsSelected = selected;
		}

		/// <summary>Some layer of the set or below it holds geometries.</summary>
		public bool HasGraphics() => ItemsPlusDescendents.Any(l => l.AllGeometries.Any());

		public void MakeImagePathsRelative(string directory)
		{
			foreach (Layer l in ItemsPlusDescendents) l.MakeImagePathsRelative(directory);
		}

		public void MakeImagePathsAbsolute(string directory)
		{
			foreach (Layer l in ItemsPlusDescendents) l.MakeImagePathsAbsolute(directory);
		}

		/// <summary>Removes the layer; without fireEvents LayerDeleted is not raised (the layer is moved, not deleted).</summary>
		public bool Remove(Layer layer, bool fireEvents)
		{
			if (fireEvents) return Remove(layer);
			if (!items.Remove(layer)) return false;
			Reindex();
			modified = true;
			return true;
		}
	}
}
