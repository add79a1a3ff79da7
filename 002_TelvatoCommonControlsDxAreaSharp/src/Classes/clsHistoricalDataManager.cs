/*
 * Keeps a short, time-limited history of numeric samples and renders it as a line graph beside a
 * drawn object. Samples sit in a dictionary keyed by time and guarded by one lock; each add prunes
 * samples older than ViewField while keeping at least one. DrawGraph prunes, builds a GDI+ bitmap
 * with a 10x10 grid and the sample line through GetBitmap, uploads it as a Direct3D texture and
 * positions it around the object by GraphAlignment, so it must run between the caller's sprite
 * Begin and End. Colours and the window are serialized through string surrogate properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Telvato.CommonControls.DxAreaSharp;
using Telvato.CommonControls.DxAreaSharp.FixedResources;
using Telvato.CommonControls.ProgressRings;
using SharpDX;
using SharpDX.Direct3D9;
using SharpDX.Mathematics.Interop;
using RectangleF = System.Drawing.RectangleF;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;


namespace Telvato.CommonControls.DxAreaSharp.Classes
{
	public class clsHistoricalDataManager
	{
		public clsHistoricalDataManager()
		{
			GraphAlignment = ContentAlignment.MiddleRight;
			GraphSize = new Size(128, 64);
			Backcolor = Color.Transparent;
			LineColor = Color.FromArgb(150, Color.White);
			GridColor = Color.FromArgb(50, Color.White);
			// Defaults place a 128x64 graph to the right with a five-second window. Visible and
			// Margin keep false and 0, so no graph is drawn until Visible is set.
			ViewField = TimeSpan.FromSeconds(5);
		}

		public TimeSpan ViewField { get; set; }
		public double MinY { get; set; }
		public double MaxY { get; set; }

		[XmlIgnore]
		public Color Backcolor { get; set; }

		[XmlIgnore]
		public Color LineColor { get; set; }

		[XmlIgnore]
		public Color GridColor { get; set; }

        /// <summary>
        /// XmlIgnore keeps the Color properties out of XML; these surrogates store each as its
        /// signed ARGB integer, so the default line colour (alpha 150 white) is written as
        /// -1761607681.
        /// </summary>
        [Browsable(false)]
        [XmlElement(ElementName = "Backcolor")]
        public string Backcolor_XmlSurrogate
        {
            get => Backcolor.ToArgb().ToString();
		    set => Backcolor = Color.FromArgb(XmlConvert.ToInt32(value));
		}

        [Browsable(false)]
        [XmlElement(ElementName = "LineColor")]
        public string LineColor_XmlSurrogate
        {
            get => LineColor.ToArgb().ToString();
		    set => LineColor = Color.FromArgb(XmlConvert.ToInt32(value));
		}

        [Browsable(false)]
        [XmlElement(ElementName = "GridColor")]
        public string GridColor_XmlSurrogate
        {
            get => GridColor.ToArgb().ToString();
		    set => GridColor = Color.FromArgb(XmlConvert.ToInt32(value));
		}

        /// <summary>
        /// Stores the window as total milliseconds, so the default five seconds is written as 5000.
        /// </summary>
        [Browsable(false)]
        [XmlElement(ElementName = "ViewFieldValue")]
        public string ViewField_XmlSurrogate
        {
            get => ViewField.TotalMilliseconds.ToString();
		    set => ViewField = TimeSpan.FromMilliseconds(XmlConvert.ToDouble(value));
		}

		private Texture _tGraph;
		private object _lockValues = new object();
		/// <summary>
		/// Keyed by sample time; every read and write goes through _lockValues.
		/// </summary>
		private Dictionary<DateTime, double> _values = new Dictionary<DateTime, double>();

		public void AddValue(double value)
		{
			lock (_lockValues)
			{
				// A later value with the same DateTime.Now timestamp replaces the earlier one; the
				// timed overload skips duplicates instead.
				_values[DateTime.Now] = value;
				ClearOldValues();
			}
		}

		/// <summary>
		/// Sorts by time and returns the latest sample rather than the last inserted one; null when
		/// there are no samples.
		/// </summary>
		public double? GetLastValue()
		{
		    lock (_lockValues)
		    {
		        if (_values.Count() <= 0) return null;

		        KeyValuePair<DateTime, double> res =_values.OrderBy(o => o.Key).Last();
		        return res.Value;
		    }
		}

		public void AddValue(double value, DateTime time)
		{
			lock (_lockValues)
			{
				if (!_values.ContainsKey(time))
					_values.Add(time, value);

				ClearOldValues();
			}
		}

		/// <summary>
		/// Walks indices backwards so a removal does not shift entries not yet visited. An entry
		/// goes once its age reaches ViewField, but only while more than one remains, so the graph
		/// keeps a level to draw; with a 5 s window a 6 s old sample is removed unless it is alone.
		/// The lock is re-entrant, so AddValue can call this while holding it.
		/// </summary>
		public void ClearOldValues()
		{
			lock (_lockValues)
			{
				for (int i = _values.Count - 1; i >= 0; i--)
				{
					DateTime _now = DateTime.Now;

					if (_now.Subtract(_values.ElementAt(i).Key) >= ViewField &&
						_values.Count > 1)
						_values.Remove(_values.ElementAt(i).Key);
				}
			}
		}

        private PointF _lastPoint = PointF.Empty;
		/// <summary>
		/// Renders the samples into a GDI+ bitmap and pads it to the size from CorrectTextureSize,
		/// placing the plot by alignment; the caller owns and disposes the result.
		/// </summary>
		public Bitmap GetBitmap(ContentAlignment alignment)
		{
			Size _GraphSize = GraphSize;

			// Non-positive sizes fall back to the 128x64 default.
			if (_GraphSize.Height <= 0)
				_GraphSize.Height = 64;
			if (_GraphSize.Width <= 0)
				_GraphSize.Width = 128;

			Bitmap _plot = new Bitmap(_GraphSize.Width, _GraphSize.Height);
			Graphics _g = Graphics.FromImage(_plot);
			_g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

			// draw grid
			_g.Clear(Backcolor);

			PointF _pf;
			double x, y;

			double viewf = ViewField.TotalMilliseconds;
			TimeSpan _tSpan;
			DateTime _tStart = DateTime.Now.Subtract(ViewField);
			List<PointF> _boards = new List<PointF>();

			SizeF _frame;
			// A zero Y range or zero window would divide by zero below, so in that case only the
			// background is filled.
			if ((MaxY - MinY) != 0.0 && ViewField.TotalSeconds != 0.0)
			{
                lock (_lockValues)
                {
                    foreach (var item in _values.OrderBy(o => o.Key))
                    {
                        _tSpan = item.Key.Subtract(_tStart);

                        // Maps time to X and value to Y, with Y growing downward. With 128x64, a
                        // 5000 ms window and range 0..1, a value of 1 taken 2500 ms after the
                        // window start lands at (64, 0) and a value of 0 at y = 63. A sample older
                        // than the window, kept as the last one, gets a negative X.
                        x = _tSpan.TotalMilliseconds * _GraphSize.Width / viewf;
                        y = _GraphSize.Height - 1 - (item.Value - MinY) * (_GraphSize.Height - 1) / (MaxY - MinY);
                        _pf = new PointF((float) x, (float) y);
                        _boards.Add(_pf);
                    }
                }

				// draw
				Pen _pen_grid = new Pen(GridColor);
				Pen _pen_line = new Pen(LineColor);

				float rows = 10f;
                for (int i = 1; i < rows; i++)
					_g.DrawLine(_pen_grid, 0, (_plot.Height / rows) * i, (float)_plot.Width, (_plot.Height / rows) * i);

				float columns = 10f;
                for (int i = 1; i < columns; i++)
					_g.DrawLine(_pen_grid, (_plot.Width / columns) * i, 0, (_plot.Width / columns) * i, _plot.Height);

				if (_boards.Count != 0)
				{
					// The line starts at the left edge at the first sample's height, extending
					// that level back to x = 0.
					_lastPoint = new PointF(0, _boards[0].Y);
					var _Bs = _boards.ToArray();
                    foreach (var _p in _Bs)
					{
						_g.DrawLine(_pen_line, _lastPoint, _p);
						_lastPoint = _p;
					}
				}

				// Extends the last level flat to the right edge. _lastPoint is a field, so with no
				// samples this uses the point left by the previous call.
				_g.DrawLine(_pen_line, _lastPoint, new PointF(_plot.Width, (int)_lastPoint.Y));
				_g.DrawLine(_pen_grid, new PointF(0, 0), new PointF(_plot.Width, 0));
				_g.DrawRectangle(_pen_grid, new Rectangle(new Point(0, 0), new Size(_plot.Width - 1, _plot.Height - 1)));

				_pen_grid.Dispose();
				_pen_line.Dispose();
			}

			_g.Dispose();
			_frame = GenericObject.CorrectTextureSize(_plot.Size);

			// When the corrected size differs, the plot is copied into a bitmap of that size and
			// pushed toward the side facing the owning object: for MiddleRight the graph sits
			// right of the object, so the plot goes to the left edge, centred vertically.
			Size _clarifiedSize = Size.Round(_frame);
			if (_clarifiedSize != _plot.Size)
			{
				Bitmap _graph = new Bitmap(_clarifiedSize.Width, _clarifiedSize.Height);

				_g = Graphics.FromImage(_graph);
				switch (alignment)
				{
					case ContentAlignment.TopCenter:
						_g.DrawImage(_plot, new PointF((_graph.Width - _plot.Width) / 2, _graph.Height - _plot.Height));
						break;
					case ContentAlignment.MiddleLeft:
						_g.DrawImage(_plot, new PointF(_graph.Width - _plot.Width, (_graph.Height - _plot.Height) / 2));
						break;
					case ContentAlignment.MiddleRight:
						_g.DrawImage(_plot, new PointF(0, (_graph.Height - _plot.Height) / 2));
						break;
					case ContentAlignment.BottomCenter:
						_g.DrawImage(_plot, new PointF((_graph.Width - _plot.Width) / 2, 0));
						break;
					case ContentAlignment.TopRight:
						_g.DrawImage(_plot, new PointF(0, 0));
						break;
					case ContentAlignment.TopLeft:
						_g.DrawImage(_plot, new PointF(_graph.Width - _plot.Width, 0));
						break;
					case ContentAlignment.BottomRight:
						_g.DrawImage(_plot, new PointF(0, _graph.Height - _plot.Height));
						break;
					case ContentAlignment.BottomLeft:
						_g.DrawImage(_plot, new PointF(_graph.Width - _plot.Width, _graph.Height - _plot.Height));
						break;
					case ContentAlignment.MiddleCenter:
						_g.DrawImage(_plot, new PointF((_graph.Width - _plot.Width) / 2, (_graph.Height - _plot.Height) / 2));
						break;
				}

				_g.Dispose();
				_plot.Dispose();
				return _graph;
			}

			return _plot;
		}

        private object _lock_tGraph = new object();
		/// <summary>
		/// Rebuilds the bitmap and texture on every call and disposes the previous texture; calls
		/// are serialised by _lock_tGraph.
		/// </summary>
		public void DrawGraph(Sprite StaticSprite, Size2F Size, Device device, SharpDX.Vector2 p)
		{
            if (!Visible)
                return;

			lock(_lock_tGraph)
            {
                ClearOldValues();

                Bitmap _map = GetBitmap(GraphAlignment);
                if (_tGraph != null)
                    _tGraph.Dispose();

                _tGraph = dxArea.Bitmap2Texture(_map, device);

                // Each case places the graph outside the object's half-size box with a gap of 10
                // plus Margin. Example for MiddleRight with a 30-wide object and Margin 0: left
                // edge at p.X + 25, centred vertically on p.
                int _Margin = Margin;

                switch (GraphAlignment)
                {
                    case ContentAlignment.TopCenter:
                        StaticSprite.Transform = SharpDX.Matrix.Translation(-_map.Width / 2f, -Size.Height / 2 -_map.Height - 10 - _Margin, 0) * SharpDX.Matrix.Translation(new SharpDX.Vector3(p.X, p.Y, 0));
                        break;
                    case ContentAlignment.TopRight:
                        StaticSprite.Transform = SharpDX.Matrix.Translation(Size.Width / 2 + 10 +_Margin, -Size.Height / 2, 0) * SharpDX.Matrix.Translation(new SharpDX.Vector3(p.X, p.Y, 0));
                        break;
                    case ContentAlignment.TopLeft:
                        StaticSprite.Transform = SharpDX.Matrix.Translation(-Size.Width / 2 - 10 -_Margin-  _map.Width, -Size.Height / 2, 0) * SharpDX.Matrix.Translation(new SharpDX.Vector3(p.X, p.Y, 0));
                        break;
                    case ContentAlignment.MiddleLeft:
                        StaticSprite.Transform = SharpDX.Matrix.Translation(-Size.Width / 2 -_map.Width - 10 - _Margin, -_map.Height / 2f, 0) * SharpDX.Matrix.Translation(new SharpDX.Vector3(p.X, p.Y, 0));
                        break;
                    case ContentAlignment.MiddleCenter:
                        StaticSprite.Transform = SharpDX.Matrix.Translation(-_map.Width / 2f, -_map.Height / 2f, 0) * SharpDX.Matrix.Translation(new SharpDX.Vector3(p.X, p.Y, 0));
                        break;
                    case ContentAlignment.MiddleRight:
                        StaticSprite.Transform = SharpDX.Matrix.Translation(Size.Width / 2 + 10 + _Margin, -_map.Height / 2f, 0) * SharpDX.Matrix.Translation(new SharpDX.Vector3(p.X, p.Y, 0));
                        break;
                    case ContentAlignment.BottomLeft:
				    StaticSprite.Transform = SharpDX.Matrix.Translation(-Size.Width / 2 - 10 -_Margin- _map.Width, Size.Height / 2 - _map.Height, 0) * SharpDX.Matrix.Translation(new SharpDX.Vector3(p.X, p.Y, 0));
                        break;
                    case ContentAlignment.BottomCenter:
                        StaticSprite.Transform = SharpDX.Matrix.Translation(-_map.Width / 2f, Size.Height / 2 + 10 + _Margin, 0) * SharpDX.Matrix.Translation(new SharpDX.Vector3(p.X, p.Y, 0));
                        break;
                    case ContentAlignment.BottomRight:
                        StaticSprite.Transform = SharpDX.Matrix.Translation(Size.Width / 2 + 10 + _Margin, Size.Height / 2 - _map.Height, 0) * SharpDX.Matrix.Translation(new SharpDX.Vector3(p.X, p.Y, 0));
                        break;
                }

                StaticSprite.Draw(_tGraph, myGraphics.getBGRA(Color.White));
                // The bitmap is freed once uploaded; the texture is kept until the next call
                // replaces it.
                _map.Dispose();
            }
		}

		public bool Visible { get; set; }
		public ContentAlignment GraphAlignment { get; set; }
		public int Margin { get; set; }
		public Size GraphSize { get; set; }
	}
}
