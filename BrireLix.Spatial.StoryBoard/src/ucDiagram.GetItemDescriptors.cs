/*
 * Lazily builds one descriptor per diagram item, pairing the item's position in the control's item
 * collection with the text that GetItemText produces for it.
 */
using DevExpress.Diagram.Core;
using System.Collections.Generic;
using DevExpress.XtraDiagram;
using System.Windows.Forms;
using System;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraDiagram.Services;
using DevExpress.XtraDiagram.Commands;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.XtraEditors;
using DevExpress.XtraDiagram.Base;
using DevExpress.Utils;
using DevExpress.XtraDiagram.Grid;
using DevExpress.XtraGrid.Columns;

namespace BrireLix.Spatial.StoryBoard {
   public partial class ucDiagram : UserControl {

      /// <summary>
      /// Runs nothing until the caller enumerates, so it reads the items as they are at that
      /// moment.
      /// </summary>
      public IEnumerable<ItemDescriptor> GetItemDescriptors() {
         // Each index is looked up in the same collection being iterated.
         foreach (var item in diagramControl.Items)
            yield return new ItemDescriptor() {
               Index = diagramControl.Items.IndexOf(item),
               Text = GetItemText(item)
            };
      }
   }
}
