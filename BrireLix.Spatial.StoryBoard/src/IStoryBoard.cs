/*
 * Contract for a storyboard: it lists open views and view-state items, reads and writes each
 * view's state and position as strings, gets view and app thumbnails, and loads or saves its own
 * state as an IXmlSerializable object.
 */
using BrireLix.Spatial.VU;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;
using IXmlSerializable = System.Xml.Serialization.IXmlSerializable;

namespace BrireLix.Spatial.StoryBoard
{
    public interface IStoryBoard
    {
        string AppName { get; }
        IEnumerable<IViewState> OpenViews { get; }
        ViewStateItemList AllViewItems { get; }
        string GetViewDescription(string viewName);
        /// <summary>
        /// With transparentBg left at its default of false, the thumbnail is requested without a
        /// transparent background.
        /// </summary>
        Image GetViewThumbnail(string viewName, bool transparentBg = false);
        Image GetAppThumbnail();
        void SetViewState(string viewName, string state);
        void SetViewPosition(string viewName, string positionString);
        void SetAppState(string state);
        /// <summary>
        /// The ViewStateItem argument chooses which part of the view's state is returned.
        /// </summary>
        string GetViewState(string viewName, ViewStateItem item);
        string GetViewPosition(string viewName);
        string GetAppState(ViewStateItemList items);
        IXmlSerializable LoadStoryBoardState();
        void SaveStoryBoardState(IXmlSerializable state);
        event EventHandler ViewsChanged;
    }
}
