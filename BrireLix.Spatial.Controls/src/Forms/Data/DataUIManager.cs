/*
 * Finds the open Windows Forms that implement IDataUI and show a given object, and clears that
 * object from them or restores it.
 */
using DevExpress.XtraBars.Docking.Helpers;
using BrireLix.Spatial.VU;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.Forms.Data
{
    public static class DataUIManager
    {
        public static IEnumerable<IDataUI> GetUI(object data)
        {
            foreach (var f in Application.OpenForms)
            {
                var dataForm = f as IDataUI;
                if (dataForm != null && dataForm.Data == data)
                    yield return dataForm;

            }
        }

        /// <summary>
        /// Detaches the data from every window showing it, so a worker may change it; AttachData hands it back.
        /// </summary>
        public static IEnumerable<IDataUI> DetachData(object data)
        {
            // The matches are copied into a list because, once Data is null, re-running the lazy
            // GetUI would find none and AttachData would get nothing back.
            var uis = new List<IDataUI>(GetUI(data));
            foreach (var ui in uis) ui.Data = null;
            return uis;
        }

        public static void AttachData(object data, IEnumerable<IDataUI> uis)
        {
            // A null list is ignored and attaches nothing.
            if (uis == null) return;
            foreach (var ui in uis) ui.Data = data;
        }
    }
}
