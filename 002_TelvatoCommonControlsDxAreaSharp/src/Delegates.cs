/*
 * Delegate signatures for the events raised by the map drawing area, covering item selection,
 * clicks and moves, background loading progress, map views, perimeter nodes and error reporting.
 * Most pass the sender first and return nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Telvato.CommonControls.DxAreaSharp.Classes;
using SharpDX;

namespace Telvato.CommonControls.DxAreaSharp
{
    public delegate void AddObjectTypeChangedEventHandler(object sender, dxArea.ObjectType type);
    public delegate void Background_RightMouseUpEventHandler(object sender, MouseEventArgs e);
    /// <summary>
    /// Returns a value to the raiser; when several handlers are attached, the caller receives only
    /// the last handler's result.
    /// </summary>
    public delegate bool CheckIfMapObjectExistsEventHandler(object sender, Guid mapObjectId);
    public delegate void CommandRequest_EventHandler(object sender, string command);
    public delegate void DeviceReinitializatedEventHandler(object sender);
    public delegate void ErrorEventHandler(object sender, string Description, Exception ex);
    public delegate void FileLoadedEventHandler(object sender, byte[] bytes, string filename, int backgroundType);
    /// <summary>
    /// The handler returns a Guid for the added object, and with several handlers attached only the
    /// last one's Guid comes back.
    /// </summary>
    public delegate Guid ItemAddedEventHandler(object sender, GenericObject Object, dxArea.ObjectType Type);
    public delegate void ItemClickedEventHandler(object sender, GenericObject item);
    /// <summary>
    /// Returns an int to the raiser, which again comes from the last attached handler.
    /// </summary>
    public delegate int ItemDeletedEventHandler(object sender, GenericObject Object, dxArea.ObjectType Type);
    public delegate void ItemDoubleClickEventHandler(object sender, GenericObject Object);
    public delegate void ItemMouseDownEventHandler(object sender, GenericObject item);
    public delegate void Item_MouseUpEventHandler(object sender, MouseEventArgs e);
    public delegate void Item_RightMouseUpEventHandler(object sender, MouseEventArgs e);
    public delegate void LoadBackgroundEndEventHandler(object sender);
    public delegate void LoadBackgroundProgressEventHandler(object sender, int PercentPosition);
    /// <summary>
    /// The start event passes a maximum and the progress events pass a position, while the end
    /// event carries only the sender.
    /// </summary>
    public delegate void LoadBackgroundStartEventHandler(object sender, int Maximum);
    public delegate void MadPianistKeyPressed_EventHandler(object sender);
    public delegate void MapBackgrounLoadedEventHandler(object sender);
    public delegate void MapItemCreationRequestEventHandler(object sender, GenericObject mapObjectInfo);
    /// <summary>
    /// The only delegate here with no parameters, so handlers do not learn which area or item
    /// changed.
    /// </summary>
    public delegate void MapItemLocationChangedEventHandler();
    public delegate void MapItemsMovedEventHandler(object sender, List<GenericObject> items);
    public delegate void MapViewCreatedEventHandler(object sender, Vector3 centerPoint, RectangleF rectArea);
    public delegate void MapViewLoadedEventHandler(object sender, MapView mapView);
    public delegate void PerimeterNodeTypeChangedEventHandler(object sender, GenericObject Object, PerimeterNodeObject.PerimeterNodeType Type);
    public delegate void PerimeterTrackAddedEventHandler(object sender, int TrackNumber);
    public delegate void PointClickedLocationEventHandler(object sender, Vector3 Coordinate);
    public delegate void SelectionChangedEventHandler(object sender);
}
