/*
 * Parses an ASCII DXF file into a flat list of coloured 2D segments and the drawing's extents,
 * either on the calling thread or on a worker task. SetFile stores the file name and calls Read,
 * which walks group-code/value pairs while tracking the current section and entity. Read flushes
 * the gathered vertices through AddEntity each time a new code-0 record begins. The extents are
 * set first and _lines is replaced at the end of Read. Synchronously, errors from Read reach the
 * caller; asynchronously, progress and completion are posted through the captured synchronization
 * context.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using SharpDX;
using SharpDX.Direct3D9;

namespace Telvato.CommonControls.DxAreaSharp.NativeCAD
{
    public delegate void LoadingProgressEventHandler(object sender, double percentPosition);

    /// <summary>
    /// Reads the lines of an ASCII DXF drawing: LINE and LWPOLYLINE entities, with colour numbers 1 to
    /// 7 mapped to their colours and white otherwise, and the extents from $EXTMIN/$EXTMAX or from
    /// the lines. A binary file (DWG or binary DXF) is refused.
    /// </summary>
    public class CadManager
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(CadManager));
        /// <summary>
        /// Colour numbers 1 to 7 index this array directly, for example 3 gives Lime. Index 0 is
        /// the fallback that AddEntity uses for any other number.
        /// </summary>
        private static readonly ColorBGRA[] _colors = { Color.White, Color.Red, Color.Yellow, Color.Lime, Color.Cyan, Color.Blue, Color.Magenta, Color.White };
        private List<sLine> _lines = new List<sLine>();
        private Vector3 _extMin;
        private Vector3 _extMax;
        private string _filename;

        /// <summary>
        /// Percent of the file read, 0 to 100.
        /// </summary>
        public event LoadingProgressEventHandler LoadingProgress;
        public event EventHandler LoadingCompleted;

        /// <summary>
        /// Loads the drawing. Asynchronously, it returns at once and raises LoadingProgress and
        /// LoadingCompleted on the caller's thread; a file that can't be read then completes with no
        /// lines.
        /// </summary>
        public void SetFile(string fileName, Device device, bool async = false)
        {
            _filename = fileName;
            if (!async)
            {
                Read(fileName, null);
                return;
            }
            // With no current context, a plain SynchronizationContext posts to the thread pool, so
            // the handlers then run off the caller's thread.
            var context = SynchronizationContext.Current ?? new SynchronizationContext();
            Task.Run(() =>
            {
                try
                {
                    // Progress is posted rather than invoked, so the worker never waits on the
                    // receiving thread.
                    Read(fileName, percent => context.Post(_ => LoadingProgress?.Invoke(this, percent), null));
                }
                catch (Exception ex)
                {
                    log.Error("Error reading " + fileName, ex);
                    // A failed load clears the lines and extents, so no earlier drawing is left
                    // behind.
                    _lines = new List<sLine>();
                    _extMin = _extMax = Vector3.Zero;
                }
                // Completion is posted after a success and after a failure alike.
                context.Post(_ => LoadingCompleted?.Invoke(this, EventArgs.Empty), null);
            });
        }

        public List<sLine> GetDraw_Lines()
        {
            return _lines;
        }

        public Vector3 GetExtMin()
        {
            return _extMin;
        }

        public Vector3 GetExtMax()
        {
            return _extMax;
        }

        public string GetFilename()
        {
            return _filename;
        }

        private void Read(string fileName, Action<double> progress)
        {
            var bytes = File.ReadAllBytes(fileName);
            // Only the first 512 bytes are checked. A zero byte there marks the file as binary.
            if (Array.IndexOf(bytes, (byte)0, 0, Math.Min(bytes.Length, 512)) >= 0)
                throw new NotSupportedException(fileName + " is not an ASCII DXF file.");
            // Splitting on '\n' leaves a '\r' on CRLF lines, and the Trim calls below remove it.
            var fileLines = Encoding.ASCII.GetString(bytes).Split('\n');

            var lines = new List<sLine>();
            var points = new List<Vector2>();
            Vector3? headerMin = null, headerMax = null;
            string section = null, entity = null, variable = null;
            float x = 0;
            int color = 7, flags = 0, lastPercent = -1;

            // The file is a list of pairs: a group code line, then its value line.
            for (int i = 0; i + 1 < fileLines.Length; i += 2)
            {
                // A code line that is not an integer throws FormatException, which ends the read.
                int code = int.Parse(fileLines[i].Trim(), CultureInfo.InvariantCulture);
                string value = fileLines[i + 1].Trim();
                if (code == 0)
                {
                    // The previous record's points are flushed before the new one starts. The last
                    // entity is therefore added only when a later code 0, such as ENDSEC, follows
                    // it.
                    AddEntity(lines, entity, points, (flags & 1) == 1, color);
                    if (value == "ENDSEC") section = null;
                    // Outside ENTITIES the entity stays null, so group values there are ignored.
                    entity = section == "ENTITIES" ? value : null;
                    points.Clear();
                    color = 7;
                    flags = 0;
                }
                else if (code == 2 && section == null)
                    section = value;
                else if (section == "HEADER")
                {
                    // A header point arrives as code 10 then code 20 under a code-9 name. X is
                    // held until its 20 arrives.
                    if (code == 9) variable = value;
                    else if (code == 10) x = Number(value);
                    else if (code == 20 && variable == "$EXTMIN") headerMin = new Vector3(x, Number(value), 0);
                    else if (code == 20 && variable == "$EXTMAX") headerMax = new Vector3(x, Number(value), 0);
                }
                else if (entity != null)
                {
                    if (code == 62) color = int.Parse(value, CultureInfo.InvariantCulture);
                    else if (code == 70) flags = int.Parse(value, CultureInfo.InvariantCulture);
                    else if (code == 10 || code == 11) x = Number(value);
                    else if (code == 20 || code == 21) points.Add(new Vector2(x, Number(value)));
                }

                // The 100L product avoids int overflow. For example, 1000 lines at i = 498 gives
                // 100·500/1000 = 50.
                int percent = (int)(100L * (i + 2) / fileLines.Length);
                if (progress != null && percent != lastPercent)
                {
                    lastPercent = percent;
                    progress(percent);
                }
            }

            // Header extents are used only when both are present and min X is not above max X.
            // Otherwise the extents are computed from the segments.
            if (headerMin.HasValue && headerMax.HasValue && headerMin.Value.X <= headerMax.Value.X)
            {
                _extMin = headerMin.Value;
                _extMax = headerMax.Value;
            }
            else
            {
                // The extents start at the float limits so the first segment replaces them. With
                // no segments both extents are zero.
                _extMin = lines.Count == 0 ? Vector3.Zero : new Vector3(float.MaxValue, float.MaxValue, 0);
                _extMax = lines.Count == 0 ? Vector3.Zero : new Vector3(float.MinValue, float.MinValue, 0);
                foreach (var line in lines)
                {
                    _extMin = Vector3.Min(_extMin, Vector3.Min(new Vector3(line.StartPoint, 0), new Vector3(line.EndPoint, 0)));
                    _extMax = Vector3.Max(_extMax, Vector3.Max(new Vector3(line.StartPoint, 0), new Vector3(line.EndPoint, 0)));
                }
            }
            _lines = lines;
        }

        /// <summary>
        /// A LINE gives one segment from its start to its end point, an LWPOLYLINE one segment per
        /// pair of vertices, and one more back to the first vertex when it is closed.
        /// </summary>
        private static void AddEntity(List<sLine> lines, string entity, List<Vector2> points, bool closed, int color)
        {
            // A colour outside 1 to 7, such as 0 or 256, falls back to index 0, which is white.
            var lineColor = _colors[color >= 1 && color <= 7 ? color : 0];
            // A LINE needs exactly two points, from its 10/20 and 11/21 pairs.
            if (entity == "LINE" && points.Count == 2)
                lines.Add(new sLine(points[0], points[1], lineColor));
            if (entity != "LWPOLYLINE")
                return;
            for (int p = 1; p < points.Count; p++)
                lines.Add(new sLine(points[p - 1], points[p], lineColor));
            // The closing segment needs at least three vertices, so a closed two-vertex polyline
            // is not doubled back.
            if (closed && points.Count > 2)
                lines.Add(new sLine(points[points.Count - 1], points[0], lineColor));
        }

        private static float Number(string value)
        {
            return float.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
