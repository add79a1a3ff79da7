/*
 * Draws flat shapes on a Direct3D 9 device by filling small Vertex arrays, each vertex holding a
 * position and a packed colour, and passing them straight to DrawUserPrimitives. It also converts
 * colours between System.Drawing.Color, SharpDX ColorBGRA, Color4 and packed ints. Circles,
 * rectangles, a link arrow and a layered button come from fixed vertex layouts built around a
 * centre point. DrawPlaneMultiline turns a node path into a thick ribbon made of two triangle
 * strips, one on each side of the path. StartAlphaBlending or StartNegativeAlphaBlending switches
 * blending on for every draw that follows until EndAlphaBlending switches it off.
 */
using SharpDX;
using SharpDX.Direct3D9;
using SharpDX.Mathematics.Interop;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using Point = System.Drawing.Point;
using Color = System.Drawing.Color;

namespace Telvato.CommonControls.DxAreaSharp
{
    /// <summary>
    /// ToRectangleF is an extension method, which C# allows only in a non-nested static class such
    /// as this one.
    /// </summary>
    public static class myGraphics
    {
        private static Mesh g_text_mesh;

        #region [ Shapes ]

        /// <summary>
        /// Narrows the double fields of a WPF Rect to float, so very large values lose digits;
        /// 16777217.0, for example, becomes 16777216.
        /// </summary>
        public static SharpDX.RectangleF ToRectangleF( this Rect rect)
        {            
            return new SharpDX.RectangleF((float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height);
        }

        /// <summary>
        /// Copies an integer SharpDX Rectangle into the float form field by field; X, Y, Width and
        /// Height keep their meaning and only the type changes.
        /// </summary>
        public static SharpDX.RectangleF ToRectangleF(this SharpDX.Rectangle rect)
        {
            return new SharpDX.RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
        }

        /// <summary>
        /// Fills a disc as a triangle fan of 32 slices. Vertex 0 is the centre and vertices 1 to 33
        /// lie on the rim, so the array holds Segments + 2 entries. A fan of 34 vertices yields 32
        /// triangles, which matches the primitive count passed to the device.
        /// </summary>
        public static void FillCircle(Device device, Vector3 CenterPoint, float Radius, Color FillColor)
        {
            const int Segments = 32;
            Vertex[] vertices = new Vertex[Segments+2];
            vertices[0].Position = CenterPoint;
            vertices[0].Color = FillColor.ToArgb();
            double theta = 0;
            double x, y;
            var r = Radius;           
            // Runs Segments + 1 times so that the rim point at i = 32 (theta = 2π) lands back on
            // the start point and closes the fan. For Radius 10 at centre (0, 0), i = 8 gives
            // theta = π/2 and a point at about (0, 10).
            for (int i = 0; i <= Segments; i++)
            {
                theta = 2.0 * Math.PI * i / Segments; //get the current angle

                y = r * Math.Sin(theta);//calculate the y component
                x = r * Math.Cos(theta);//calculate the x component

                // Rim vertices are shifted up by one index because slot 0 holds the centre.
                vertices[i+1].Position = new Vector3((float)(CenterPoint.X + x), (float)(CenterPoint.Y + y), CenterPoint.Z); //output vertex 
                vertices[i+1].Color = FillColor.ToArgb();
            }
            device.DrawUserPrimitives(PrimitiveType.TriangleFan, 0, Segments, vertices);
        }

        /// <summary>
        /// Outlines a circle as a line strip of 33 points. A strip needs one more point than
        /// segments, and the last point (theta = 2π) meets the first so the outline closes. There
        /// is no centre vertex here, so the indices are not shifted as they are in FillCircle.
        /// </summary>
        public static void DrawCircle(Device device, Vector3 CenterPoint, float Radius, Color BorderColor)
        {
            const int Segments = 32;
            Vertex[] vertices = new Vertex[Segments+1];
            double theta = 0;
            double x, y;
            var r = Radius;
            for (int i = 0; i <= Segments; i++)
            {
                theta = 2.0 * Math.PI * i / Segments; //get the current angle

                y = r * Math.Sin(theta);//calculate the y component
                x = r * Math.Cos(theta);//calculate the x component

                vertices[i].Position = new Vector3((float)(CenterPoint.X + x), (float)(CenterPoint.Y + y), CenterPoint.Z); //output vertex 
                vertices[i].Color = BorderColor.ToArgb();
            }
            device.DrawUserPrimitives(PrimitiveType.LineStrip, 0, Segments, vertices);
        }

        /// <summary>
        /// Builds an arrow around the origin, scaled by scaleFactor. The head triangle has its tip
        /// at (4, 0) and its base from (0, -4) to (0, 4); the shaft is a rectangle from x = -3 to 0
        /// and y = -1 to 1, split into two triangles. The shape is turned by π/4 and moved to
        /// center, and then a square outline 9·scaleFactor wide is drawn around the same centre.
        /// With scaleFactor 2 the tip sits 8 units from the centre and the square is 18 by 18.
        /// </summary>
        public static void DrawLinkArrow(Device device, Vector3 center, Color color, float scaleFactor)
        {
            Vertex[] vertices = new Vertex[9];

            float z = center.Z;
            float scale = scaleFactor;

            // Vertices 0 to 2 form the head, and 3 to 5 and 6 to 8 form the two halves of the
            // shaft. Vertices 3 and 8, and also 5 and 6, repeat the same points because a
            // TriangleList takes three separate vertices for each triangle.
            vertices[0].Position = new Vector3(0 * scale, -4 * scale, z);
            vertices[1].Position = new Vector3(4 * scale, 0 * scale, z);
            vertices[2].Position = new Vector3(0 * scale, 4 * scale, z);
            vertices[3].Position = new Vector3(0 * scale, 1 * scale, z);
            vertices[4].Position = new Vector3(0 * scale, -1 * scale, z);
            vertices[5].Position = new Vector3(-3 * scale, -1 * scale, z);
            vertices[6].Position = new Vector3(-3 * scale, -1 * scale, z);
            vertices[7].Position = new Vector3(-3 * scale, 1 * scale, z);
            vertices[8].Position = new Vector3(0 * scale, 1 * scale, z);

            for (int i = 0; i < 9; i++)
            {
                vertices[i].Color = color.ToArgb();
            }
            // The incoming world transform is read for two reasons: its translation (M41, M42) is
            // added to the arrow's offset, and it is put back after drawing. Any rotation or scale
            // it holds is not applied to the arrow.
            Matrix savedWorld = device.GetTransform(TransformState.World);
            // In SharpDX's row-vector order the rotation acts first, about the origin the vertices
            // were built around, and the translation then moves the result. The Z translation is 0
            // because each vertex already carries center.Z.
            var m = Matrix.RotationZ((float)(Math.PI / 4)) * Matrix.Translation(center.X + savedWorld.M41, center.Y + savedWorld.M42, 0);
            device.SetTransform(TransformState.World, m);

            device.DrawUserPrimitives(PrimitiveType.TriangleList, 0, 3, vertices);

            // The world matrix must be restored before DrawRect runs. DrawRect builds its corners
            // at center directly and relies on the caller's world transform, not on the arrow
            // matrix.
            device.SetTransform(TransformState.World, savedWorld);
            DrawRect(device, color, center, 9 * scaleFactor, 9 * scaleFactor);
        }

        /// <summary>
        /// Outlines an axis-aligned rectangle centred on center as a line list. A line list joins
        /// vertices in independent pairs, so each corner appears twice; the pairs are the -Y edge,
        /// the +X edge, the +Y edge and the -X edge. Eight vertices give the four lines passed as
        /// the primitive count. Width 10 and height 4 at (0, 0) give corners at (±5, ±2).
        /// </summary>
        public static void DrawRect(Device device, Color color, Vector3 center, float width, float height)
        {
            Vertex[] vertices = new Vertex[8];
            vertices[0].Position = new Vector3(center.X - width / 2, center.Y - height / 2, center.Z);
            vertices[1].Position = new Vector3(center.X + width / 2, center.Y - height / 2, center.Z);
            vertices[2].Position = new Vector3(center.X + width / 2, center.Y - height / 2, center.Z);
            vertices[3].Position = new Vector3(center.X + width / 2, center.Y + height / 2, center.Z);
            vertices[4].Position = new Vector3(center.X + width / 2, center.Y + height / 2, center.Z);
            vertices[5].Position = new Vector3(center.X - width / 2, center.Y + height / 2, center.Z);
            vertices[6].Position = new Vector3(center.X - width / 2, center.Y + height / 2, center.Z);
            vertices[7].Position = new Vector3(center.X - width / 2, center.Y - height / 2, center.Z);
            for (int i = 0; i < 8; i++)
            {
                vertices[i].Color = color.ToArgb();
            }
            device.DrawUserPrimitives(PrimitiveType.LineList, 0, 4, vertices);
        }

        /// <summary>
        /// Fills the same axis-aligned rectangle as two list triangles that share the diagonal from
        /// the (-X, -Y) corner to the (+X, +Y) corner. Those two corners are stored twice because a
        /// list does not reuse vertices. Both triangles wind in the same order, so culling treats
        /// them alike.
        /// </summary>
        public static void FillRect(Device device, Color color, Vector3 center, float width, float height)
        {
            Vertex[] vertices = new Vertex[6];
            vertices[0].Position = new Vector3(center.X - width / 2, center.Y - height / 2, center.Z);
            vertices[1].Position = new Vector3(center.X + width / 2, center.Y - height / 2, center.Z);
            vertices[2].Position = new Vector3(center.X + width / 2, center.Y + height / 2, center.Z);
            vertices[3].Position = new Vector3(center.X + width / 2, center.Y + height / 2, center.Z);
            vertices[4].Position = new Vector3(center.X - width / 2, center.Y + height / 2, center.Z);
            vertices[5].Position = new Vector3(center.X - width / 2, center.Y - height / 2, center.Z);
            for (int i = 0; i < 6; i++)
            {
                vertices[i].Color = color.ToArgb();
            }
            device.DrawUserPrimitives(PrimitiveType.TriangleList, 0, 2, vertices);
        }

        /// <summary>
        /// Paints a button from seven layers drawn one after another at the same Z, each inset from
        /// the full size by multiples of k, using grey shades fixed in the code. Per-vertex colours
        /// give vertical fades in the upper layers and left-to-right fades in the lower two. For
        /// width 100, height 40 and k 2, the layers are 100×40, 96×36, then 94×17 and 88×15 on the
        /// +Y half, an 88×3 band above the centre line, an 86×14 pair centred 10 below it, and a
        /// 90×2.8 strip centred 16 below it. Width must exceed 7k and height 6k for every layer to
        /// keep a positive size.
        /// </summary>
        public static void DrawGlassButton(Device device, Color color, Vector3 center, float width, float height, float k)
        {
            Vertex[] vertices;
            var outerWidth = width;
            var outerHeight = height;
            // outerWidth, outerHeight and outerCenter keep the original values, because width,
            // height and center are overwritten layer by layer below.
            var outerCenter = center;
            //Outline------  
            vertices = new Vertex[6];
            // Layer 1 is the full-size quad in one dark grey. The next layer is inset by k on each
            // side, so a ring k wide of this layer stays visible around it.
            vertices[0].Position = new Vector3(center.X - width / 2, center.Y - height / 2, center.Z);
            vertices[1].Position = new Vector3(center.X + width / 2, center.Y - height / 2, center.Z);
            vertices[2].Position = new Vector3(center.X + width / 2, center.Y + height / 2, center.Z);
            vertices[3].Position = new Vector3(center.X + width / 2, center.Y + height / 2, center.Z);
            vertices[4].Position = new Vector3(center.X - width / 2, center.Y + height / 2, center.Z);
            vertices[5].Position = new Vector3(center.X - width / 2, center.Y - height / 2, center.Z);
            for (int i = 0; i < 6; i++)
            {
                vertices[i].Color = System.Drawing.Color.FromArgb(66, 66, 66).ToArgb();
            }
            device.DrawUserPrimitives(PrimitiveType.TriangleList, 0, 2, vertices);

            // Layer 2 is inset by k on every side and fades from 82 at the +Y edge to 40 at the -Y
            // edge.
            vertices = new Vertex[6];
            width = outerWidth - 2 * k;
            height = outerHeight - 2 * k;
            vertices[0].Position = new Vector3(center.X - width / 2, center.Y + height / 2, center.Z);
            vertices[0].Color = System.Drawing.Color.FromArgb(82, 82, 82).ToArgb();
            vertices[1].Position = new Vector3(center.X + width / 2, center.Y + height / 2, center.Z);
            vertices[1].Color = System.Drawing.Color.FromArgb(82, 82, 82).ToArgb();
            vertices[2].Position = new Vector3(center.X + width / 2, center.Y - height / 2, center.Z);
            vertices[2].Color = System.Drawing.Color.FromArgb(40, 40, 40).ToArgb();
            vertices[3].Position = new Vector3(center.X + width / 2, center.Y - height / 2, center.Z);
            vertices[3].Color = System.Drawing.Color.FromArgb(40, 40, 40).ToArgb();
            vertices[4].Position = new Vector3(center.X - width / 2, center.Y - height / 2, center.Z);
            vertices[4].Color = System.Drawing.Color.FromArgb(40, 40, 40).ToArgb();
            vertices[5].Position = new Vector3(center.X - width / 2, center.Y + height / 2, center.Z);
            vertices[5].Color = System.Drawing.Color.FromArgb(82, 82, 82).ToArgb();
            device.DrawUserPrimitives(PrimitiveType.TriangleList, 0, 2, vertices);

            // Layer 3 covers only the +Y half: its lower edge is the centre line itself, not
            // center.Y - height / 2. It fades from 219 at the outer edge to 120 at the middle.
            vertices = new Vertex[6];
            width = outerWidth - 3 * k;
            height = outerHeight - 3 * k;
            vertices[0].Position = new Vector3(center.X - width / 2, center.Y + height / 2, center.Z);
            vertices[0].Color = System.Drawing.Color.FromArgb(219, 219, 219).ToArgb();
            vertices[1].Position = new Vector3(center.X + width / 2, center.Y + height / 2, center.Z);
            vertices[1].Color = System.Drawing.Color.FromArgb(219, 219, 219).ToArgb();
            vertices[2].Position = new Vector3(center.X + width / 2, center.Y, center.Z);
            vertices[2].Color = System.Drawing.Color.FromArgb(120, 120, 120).ToArgb();
            vertices[3].Position = new Vector3(center.X + width / 2, center.Y, center.Z);
            vertices[3].Color = System.Drawing.Color.FromArgb(120, 120, 120).ToArgb();
            vertices[4].Position = new Vector3(center.X - width / 2, center.Y, center.Z);
            vertices[4].Color = System.Drawing.Color.FromArgb(120, 120, 120).ToArgb();
            vertices[5].Position = new Vector3(center.X - width / 2, center.Y + height / 2, center.Z);
            vertices[5].Color = System.Drawing.Color.FromArgb(219, 219, 219).ToArgb();
            device.DrawUserPrimitives(PrimitiveType.TriangleList, 0, 2, vertices);

            // Layer 4 repeats that half-quad, narrower by 6k and shorter by 5k, with a softer fade
            // from 152 to 120. A lighter rim of layer 3 stays visible around it.
            vertices = new Vertex[6];
            width = outerWidth - 6 * k;
            height = outerHeight - 5 * k;
            vertices[0].Position = new Vector3(center.X - width / 2, center.Y + height / 2, center.Z);
            vertices[0].Color = System.Drawing.Color.FromArgb(152, 152, 152).ToArgb();
            vertices[1].Position = new Vector3(center.X + width / 2, center.Y + height / 2, center.Z);
            vertices[1].Color = System.Drawing.Color.FromArgb(152, 152, 152).ToArgb();
            vertices[2].Position = new Vector3(center.X + width / 2, center.Y, center.Z);
            vertices[2].Color = System.Drawing.Color.FromArgb(120, 120, 120).ToArgb();
            vertices[3].Position = new Vector3(center.X + width / 2, center.Y, center.Z);
            vertices[3].Color = System.Drawing.Color.FromArgb(120, 120, 120).ToArgb();
            vertices[4].Position = new Vector3(center.X - width / 2, center.Y, center.Z);
            vertices[4].Color = System.Drawing.Color.FromArgb(120, 120, 120).ToArgb();
            vertices[5].Position = new Vector3(center.X - width / 2, center.Y + height / 2, center.Z);
            vertices[5].Color = System.Drawing.Color.FromArgb(152, 152, 152).ToArgb();
            device.DrawUserPrimitives(PrimitiveType.TriangleList, 0, 2, vertices);


            // Layer 5 is a solid band from the centre line up to 1.5k, because only half of the 3k
            // height is used above center.Y.
            vertices = new Vertex[6];
            width = outerWidth - 6 * k;
            height = 3 * k;
            vertices[0].Position = new Vector3(center.X - width / 2, center.Y + height / 2, center.Z);
            vertices[1].Position = new Vector3(center.X + width / 2, center.Y + height / 2, center.Z);
            vertices[2].Position = new Vector3(center.X + width / 2, center.Y, center.Z);
            vertices[3].Position = new Vector3(center.X + width / 2, center.Y, center.Z);
            vertices[4].Position = new Vector3(center.X - width / 2, center.Y, center.Z);
            vertices[5].Position = new Vector3(center.X - width / 2, center.Y + height / 2, center.Z);
            for (int i = 0; i < 6; i++)
            {
                vertices[i].Color = System.Drawing.Color.FromArgb(83, 83, 83).ToArgb();
            }
            device.DrawUserPrimitives(PrimitiveType.TriangleList, 0, 2, vertices);

            //inner
            vertices = new Vertex[12];
            // Layer 6 fills the -Y half. Its centre moves a quarter of the height below the
            // middle, and it is split at center.X into two quads. The 55 shade on the shared
            // middle column and 40 on the outer sides give a horizontal fade that is brighter in
            // the middle. Twelve vertices make four triangles.
            width = outerWidth - 7 * k;
            height = outerHeight / 2 - 3 * k;
            center = new Vector3(outerCenter.X, outerCenter.Y - outerHeight / 4, outerCenter.Z);
            vertices[0].Position = new Vector3(center.X - width / 2, center.Y + height / 2, center.Z);   //1
            vertices[0].Color = System.Drawing.Color.FromArgb(40, 40, 40).ToArgb();
            vertices[1].Position = new Vector3(center.X, center.Y + height / 2, center.Z);  //1.5
            vertices[1].Color = System.Drawing.Color.FromArgb(55, 55, 55).ToArgb();
            vertices[2].Position = new Vector3(center.X - width / 2, center.Y - height / 2, center.Z);  //2
            vertices[2].Color = System.Drawing.Color.FromArgb(40, 40, 40).ToArgb();
            vertices[3].Position = new Vector3(center.X - width / 2, center.Y - height / 2, center.Z);  //2
            vertices[3].Color = System.Drawing.Color.FromArgb(40, 40, 40).ToArgb();
            vertices[4].Position = new Vector3(center.X, center.Y - height / 2, center.Z);  //2.5
            vertices[4].Color = System.Drawing.Color.FromArgb(55, 55, 55).ToArgb();
            vertices[5].Position = new Vector3(center.X, center.Y + height / 2, center.Z);  //1.5
            vertices[5].Color = System.Drawing.Color.FromArgb(55, 55, 55).ToArgb();

            vertices[6].Position = new Vector3(center.X, center.Y + height / 2, center.Z);  //1.5
            vertices[6].Color = System.Drawing.Color.FromArgb(55, 55, 55).ToArgb();
            vertices[7].Position = new Vector3(center.X + width / 2, center.Y + height / 2, center.Z);  //3
            vertices[7].Color = System.Drawing.Color.FromArgb(40, 40, 40).ToArgb();
            vertices[8].Position = new Vector3(center.X + width / 2, center.Y - height / 2, center.Z);  //4
            vertices[8].Color = System.Drawing.Color.FromArgb(40, 40, 40).ToArgb();
            vertices[9].Position = new Vector3(center.X + width / 2, center.Y - height / 2, center.Z);  //4
            vertices[9].Color = System.Drawing.Color.FromArgb(40, 40, 40).ToArgb();
            vertices[10].Position = new Vector3(center.X, center.Y - height / 2, center.Z);  //2.5
            vertices[10].Color = System.Drawing.Color.FromArgb(55, 55, 55).ToArgb();
            vertices[11].Position = new Vector3(center.X, center.Y + height / 2, center.Z);  //1.5
            vertices[11].Color = System.Drawing.Color.FromArgb(55, 55, 55).ToArgb();
            device.DrawUserPrimitives(PrimitiveType.TriangleList, 0, 4, vertices);

            vertices = new Vertex[12];
            // Layer 7 is a thin strip 1.4k tall whose centre sits 2k inside the -Y edge. It is
            // again split at center.X, peaking at 184 in the middle and fading to 40 at both ends.
            width = outerWidth - 5 * k;
            height = 1.4f * k;
            center = new Vector3(outerCenter.X, outerCenter.Y - outerHeight / 2 + 2 * k, outerCenter.Z);
            vertices[0].Position = new Vector3(center.X - width / 2, center.Y + height / 2, center.Z);
            vertices[0].Color = System.Drawing.Color.FromArgb(40, 40, 40).ToArgb();
            vertices[1].Position = new Vector3(center.X, center.Y + height / 2, center.Z);
            vertices[1].Color = System.Drawing.Color.FromArgb(184, 184, 184).ToArgb();
            vertices[2].Position = new Vector3(center.X, center.Y - height / 2, center.Z);
            vertices[2].Color = System.Drawing.Color.FromArgb(184, 184, 184).ToArgb();
            vertices[3].Position = new Vector3(center.X, center.Y - height / 2, center.Z);
            vertices[3].Color = System.Drawing.Color.FromArgb(184, 184, 184).ToArgb();
            vertices[4].Position = new Vector3(center.X - width / 2, center.Y - height / 2, center.Z);
            vertices[4].Color = System.Drawing.Color.FromArgb(40, 40, 40).ToArgb();
            vertices[5].Position = new Vector3(center.X - width / 2, center.Y + height / 2, center.Z);
            vertices[5].Color = System.Drawing.Color.FromArgb(40, 40, 40).ToArgb();

            vertices[6].Position = new Vector3(center.X, center.Y + height / 2, center.Z);
            vertices[6].Color = System.Drawing.Color.FromArgb(184, 184, 184).ToArgb();
            vertices[7].Position = new Vector3(center.X + width / 2, center.Y + height / 2, center.Z);
            vertices[7].Color = System.Drawing.Color.FromArgb(40, 40, 40).ToArgb();
            vertices[8].Position = new Vector3(center.X + width / 2, center.Y - height / 2, center.Z);
            vertices[8].Color = System.Drawing.Color.FromArgb(40, 40, 40).ToArgb();
            vertices[9].Position = new Vector3(center.X + width / 2, center.Y - height / 2, center.Z);
            vertices[9].Color = System.Drawing.Color.FromArgb(40, 40, 40).ToArgb();
            vertices[10].Position = new Vector3(center.X, center.Y - height / 2, center.Z);
            vertices[10].Color = System.Drawing.Color.FromArgb(184, 184, 184).ToArgb();
            vertices[11].Position = new Vector3(center.X, center.Y + height / 2, center.Z);
            vertices[11].Color = System.Drawing.Color.FromArgb(184, 184, 184).ToArgb();

            device.DrawUserPrimitives(PrimitiveType.TriangleList, 0, 4, vertices);
        }

        /// <summary>
        /// Wraps plain positions as vertices and delegates to the Vertex overload. Their colour
        /// stays default here because that overload sets every output vertex to color anyway.
        /// </summary>
        public static void DrawPlaneMultiline(Device device, Vector3[] nodes, float width, int color)
        {
            var vertices = new Vertex[nodes.Length];

            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i].Position = nodes[i];
            }

            DrawPlaneMultiline(device, vertices, width, color);
        }

        /// <summary>
        /// Thickens a path into a ribbon that extends width on each side of the nodes, so the total
        /// thickness is 2·width. Each node adds an offset vertex and the node itself to linesUp on
        /// one side and to linesDown on the other, and each list is drawn as its own triangle strip
        /// between the path and that side. End nodes get an offset square to their single segment,
        /// while inner nodes get a mitred offset along the corner's bisector or the extra vertices
        /// of the sharp-corner branch. A path whose first and last positions match is also joined
        /// at its last node.
        /// </summary>
        public static void DrawPlaneMultiline(Device device, Vertex[] nodes, float width, int color)
        {
            // linesUp and linesDown hold alternating offset and node vertices, which is the layout
            // a triangle strip needs to span the band between them.
            var linesUp = new List<Vertex>();
            var linesDown = new List<Vertex>();
            int count = 0;
            Vertex nextNode, lastNode, edgeVertex;
            float a, b, r, angle, bearing, nextBearing, nodeInterval;

            // Fewer than two nodes give no segment, so nothing is drawn and render state is left
            // untouched.
            if (nodes.Length <= 1)
            {
                return;
            }
            bool done = false;
            // down and up each grow by 2 when a sharp corner adds two extra vertices to one list.
            // down tracks extras in linesUp and up tracks extras in linesDown, and each is added
            // to that strip's primitive count at the end.
            int up = 0;
            int down = 0;
            int sign = 1;

            foreach (var node in nodes)
            {
                done = false;
                // count is the 1-based position of node, so nodes[count] is the following node and
                // count == nodes.Length marks the last one. Past the end, nextNode is a default
                // vertex at the origin, and the code that handles the last node never reads it.
                count++;
                if (count < nodes.Length)
                {
                    nextNode = nodes[count];
                }
                else
                {
                    nextNode = new Vertex();
                }
                if (count > 1)
                {
                    // Joins are computed for interior nodes and, when the path is closed (first
                    // and last positions equal), for the last node as well. The first node always
                    // falls through to the start cap below.
                    if ((count < nodes.Length && count != 1) ||
                        (count == nodes.Length && nodes[0].Position == nodes[count - 1].Position) ||
                        (count == 1 && nodes[0].Position == nodes[nodes.Length - 1].Position))
                    {
                        if (count < nodes.Length && count != 1)
                        {
                            nextNode = nodes[count];
                            lastNode = nodes[count - 2];
                        }
                        else
                        {
                            // On a closed path the last node pairs with nodes[1] rather than
                            // nodes[0], because nodes[0] sits on the same position and would give
                            // a zero-length segment.
                            if (count != 1)
                            {
                                nextNode = nodes[1];
                                lastNode = nodes[count - 2];
                            }
                            else
                            {
                                nextNode = nodes[1];
                                lastNode = nodes[nodes.Length - 2];
                            }
                        }

                        // Atan2 is called as (dx, dy) here, giving the bearing measured from the Y
                        // axis. bearing points back to the previous node and nextBearing forward to
                        // the next.
                        a = node.Position.X - lastNode.Position.X;
                        b = node.Position.Y - lastNode.Position.Y;
                        bearing = (float)Math.Atan2(a, b);

                        a = node.Position.X - nextNode.Position.X;
                        b = node.Position.Y - nextNode.Position.Y;
                        nextBearing = (float)Math.Atan2(a, b);


                        // Half the turn between the two bearings gives the bisector. The difference
                        // is wrapped into (-π, π], so a path doubling back across the ±π bearing
                        // still gives a small half-angle. On a straight run the bearings differ by
                        // π, so the half-angle is ±π/2 and sin = ±1.
                        angle = bearing - nextBearing;
                        if (angle > Math.PI)
                        {
                            angle -= (float)(2 * Math.PI);
                        }
                        else if (angle <= -Math.PI)
                        {
                            angle += (float)(2 * Math.PI);
                        }
                        angle = angle / 2;

                        // A half-angle beyond 0.5 rad is a gentle enough turn for a plain miter.
                        // At that limit the miter reaches width / sin(0.5), about 2.09·width, from
                        // the node.
                        if (Math.Abs(angle) > 0.5)
                        {
                            // r is the miter length and bearing - angle is the bisector's bearing.
                            // Worked example with width 1: last (0, 0), node (10, 0) and next (10,
                            // 10) give bearing π/2, nextBearing π, half-angle -π/4, r = -√2 and
                            // bisector 3π/4, so a = -1 and b = 1. linesUp then gets (11, -1) and
                            // linesDown gets (9, 1), each √2 from the corner and 1 from both
                            // segments.
                            r = (float)(width / Math.Sin(angle));
                            angle = bearing - angle;
                            a = (float)(r * Math.Sin(angle));
                            b = (float)(r * Math.Cos(angle));

                            // On a straight run along +X the same steps give a = 0 and b = width,
                            // so the up vertex sits width below the node in Y and the down vertex
                            // width above it. Adding the struct to a list stores a copy, so
                            // rewriting its Position for linesDown leaves the linesUp entry as it
                            // was.
                            edgeVertex = new Vertex();
                            edgeVertex.Position = new Vector3(node.Position.X - a, node.Position.Y - b, node.Position.Z);
                            edgeVertex.Color = color;
                            linesUp.Add(edgeVertex);
                            linesUp.Add(node);

                            edgeVertex.Position = new Vector3(node.Position.X + a, node.Position.Y + b, node.Position.Z);
                            edgeVertex.Color = color;
                            linesDown.Add(edgeVertex);
                            linesDown.Add(node);
                            done = true;
                        }
                        else
                        {
                            // Sharp corner. The inner side gets one clamped vertex. The outer side
                            // gets two extra vertex pairs, square to the incoming and the outgoing
                            // segment, so the strip wraps round the corner instead of spiking out.
                            // The sign of the half-angle decides which side is inner. lastNode
                            // here becomes the previous offset vertex on that side (Count - 2),
                            // not a path node. Every earlier node has already added at least two
                            // entries to each list.
                            if (angle < 0)
                            {
                                lastNode = linesDown[linesDown.Count - 2];
                                sign = 1;
                            }
                            else
                            {
                                lastNode = linesUp[linesUp.Count - 2];
                                sign = -1;
                            }
                            // r is the miter length, as in the gentle case, but a sharp corner
                            // makes it long, so it is capped by the distance from the node to the
                            // previous inner offset vertex. When the cap applies, a and b still
                            // hold that vertex minus the node, so the new inner vertex lands
                            // exactly on the previous one instead of past it. A path that doubles
                            // straight back gives a half-angle of exactly 0, which makes r
                            // infinite for a non-zero width and so always takes the capped branch.
                            r = (float)(width / Math.Sin(angle));
                            angle = bearing - angle;
                            a = lastNode.Position.X - node.Position.X;
                            b = lastNode.Position.Y - node.Position.Y;

                            nodeInterval = (float)Math.Sqrt((a * a) + (b * b));
                            if (Math.Abs(r) > nodeInterval)
                            {
                                r = nodeInterval;
                            }
                            else
                            {
                                a = (float)(r * Math.Sin(angle)) * sign;
                                b = (float)(r * Math.Cos(angle)) * sign;
                            }

                            edgeVertex = new Vertex();
                            edgeVertex.Position = new Vector3(node.Position.X + a, node.Position.Y + b, node.Position.Z);
                            edgeVertex.Color = color;
                            if (sign == 1)
                            {
                                linesDown.Add(edgeVertex);
                                linesDown.Add(node);
                            }
                            else
                            {
                                linesUp.Add(edgeVertex);
                                linesUp.Add(node);
                            }

                            // The outer side then gets two more offsets, each width from the node.
                            // The first is square to the direction from the previous inner offset
                            // vertex to the node, and the second is square to the segment towards
                            // nextNode. Atan2 now takes (dy, dx), the usual angle from +X, and the
                            // offset (sin, -cos)·width·sign is perpendicular to that direction,
                            // with sign choosing the outer side.
                            a = node.Position.X - lastNode.Position.X;
                            b = node.Position.Y - lastNode.Position.Y;
                            nodeInterval = (float)Math.Sqrt((a * a) + (b * b));
                            angle = (float)Math.Atan2(b, a);
                            a = (float)(width * Math.Sin(angle)) * sign;
                            b = (float)(width * Math.Cos(angle)) * sign;

                            edgeVertex.Position = new Vector3(node.Position.X + a, node.Position.Y - b, node.Position.Z);
                            edgeVertex.Color = color;
                            if (sign == 1)
                            {
                                linesUp.Add(edgeVertex);
                                linesUp.Add(node);
                            }
                            else
                            {
                                linesDown.Add(edgeVertex);
                                linesDown.Add(node);
                            }
                            a = nextNode.Position.X - node.Position.X;
                            b = nextNode.Position.Y - node.Position.Y;
                            nodeInterval = (float)Math.Sqrt((a * a) + (b * b));
                            angle = (float)Math.Atan2(b, a);
                            a = (float)(width * Math.Sin(angle)) * sign;
                            b = (float)(width * Math.Cos(angle)) * sign;

                            edgeVertex.Position = new Vector3(node.Position.X + a, node.Position.Y - b, lastNode.Position.Z);
                            edgeVertex.Color = color;
                            if (sign == 1)
                            {
                                linesUp.Add(edgeVertex);
                                linesUp.Add(node);
                            }
                            else
                            {
                                linesDown.Add(edgeVertex);
                                linesDown.Add(node);
                            }

                            if (sign == 1)
                            {
                                down += 2;
                            }
                            else
                            {
                                up += 2;
                            }

                            done = true;
                        }
                    }
                }

                // Start cap for the first node: Atan2(dy, dx) is the segment's angle from +X, and
                // bearing = π/2 - angle makes a = width·sin(angle) and b = width·cos(angle), an
                // offset square to the first segment. For nodes (0, 0) then (10, 0), angle 0 puts
                // the up vertex at (0, -width) and the down vertex at (0, width). These are on the
                // same sides as the miter vertices of later nodes.
                if (count == 1)
                {
                    if (!done)
                    {
                        a = nextNode.Position.X - node.Position.X;
                        b = nextNode.Position.Y - node.Position.Y;
                        nodeInterval = (float)Math.Sqrt((a * a) + (b * b));
                        angle = (float)Math.Atan2(b, a);
                        bearing = (float)(Math.PI / 2 - angle);
                        a = (float)(width * Math.Cos(bearing));
                        b = (float)(width * Math.Sin(bearing));

                        edgeVertex = new Vertex();
                        edgeVertex.Position = new Vector3(node.Position.X + a, node.Position.Y - b, node.Position.Z);
                        edgeVertex.Color = color;
                        linesUp.Add(edgeVertex);
                        linesUp.Add(node);

                        edgeVertex.Position = new Vector3(node.Position.X - a, node.Position.Y + b, node.Position.Z);
                        edgeVertex.Color = color;
                        linesDown.Add(edgeVertex);
                        linesDown.Add(node);
                        done = true;
                    }
                }

                // End cap for the last node, square to its final segment. For a path ending with
                // (0, 0) to (10, 0), a = -10 and b = 0 give bearing -π/2, so the up vertex is (10,
                // -width) and the down vertex is (10, width).
                if (count == nodes.Length)
                {
                    lastNode = nodes[count - 2];
                    a = lastNode.Position.X - node.Position.X;
                    b = lastNode.Position.Y - node.Position.Y;
                    bearing = (float)Math.Atan2(a, b);
                    nodeInterval = (float)Math.Sqrt((a * a) + (b * b));
                    b = (float)(width * Math.Sin(bearing));
                    a = (float)(width * Math.Cos(bearing));

                    edgeVertex = new Vertex();
                    edgeVertex.Position = new Vector3(node.Position.X - a, node.Position.Y + b, node.Position.Z);
                    edgeVertex.Color = color;
                    linesUp.Add(edgeVertex);
                    linesUp.Add(node);

                    edgeVertex.Position = new Vector3(node.Position.X + a, node.Position.Y - b, node.Position.Z);
                    edgeVertex.Color = color;
                    linesDown.Add(edgeVertex);
                    linesDown.Add(node);

                    done = true;
                }
            }

            // Solid fill and no culling stay set after this method returns. With culling off both
            // strips show, even though they lie on opposite sides of the path and so wind in
            // opposite directions.
            device.SetRenderState(RenderState.FillMode, SharpDX.Direct3D9.FillMode.Solid);
            device.SetRenderState(RenderState.CullMode, Cull.None);
            // Copying into arrays also overwrites every colour, including the node copies that
            // came in with the caller's colour, so the whole ribbon is one colour.
            var upVertices = new Vertex[linesUp.Count];
            for (int i = 0; i < linesUp.Count; i++)
            {
                upVertices[i] = linesUp[i];
                upVertices[i].Color = color;
            }
            // A strip of n vertices makes n - 2 triangles, so two vertices per node give
            // (nodes.Length - 1)·2 triangles. The extra triangles that sharp corners add to this
            // side are counted in down and added on top. For three nodes and no sharp corner, that
            // is 6 vertices and 4 triangles.
            device.DrawUserPrimitives(PrimitiveType.TriangleStrip, 0, (((nodes.Length - 1) * 2) + down), upVertices);

            var downVertices = new Vertex[linesDown.Count];
            for (int i = 0; i < linesDown.Count; i++)
            {
                downVertices[i] = linesDown[i];
                downVertices[i].Color = color;
            }
            device.DrawUserPrimitives(PrimitiveType.TriangleStrip, 0, (((nodes.Length - 1) * 2) + up), downVertices);
        }

        /// <summary>
        /// With blendOperation Add this gives standard over blending: result = source·srcAlpha +
        /// destination·(1 - srcAlpha). A black source with alpha 0.25 drawn over a white pixel
        /// leaves 0.75 of the white.
        /// </summary>
        public static void StartAlphaBlending(Device device, BlendOperation blendOperation)
        {
            device.SetRenderState(RenderState.AlphaBlendEnable, true);
            device.SetRenderState(RenderState.SourceBlend, Blend.SourceAlpha);
            device.SetRenderState(RenderState.DestinationBlend, Blend.InverseSourceAlpha);
            device.SetRenderState(RenderState.BlendOperation, blendOperation);
        }

        /// <summary>
        /// Weights both source and destination by the source alpha, so result = (source·srcAlpha)
        /// op (destination·srcAlpha). With ReverseSubtract and alpha 1, the drawn colour is taken
        /// away from what is already there.
        /// </summary>
        public static void StartNegativeAlphaBlending(Device device, BlendOperation blendOperation)
        {
            device.SetRenderState(RenderState.AlphaBlendEnable, true);
            device.SetRenderState(RenderState.SourceBlend, Blend.SourceAlpha);
            device.SetRenderState(RenderState.DestinationBlend, Blend.SourceAlpha);
            device.SetRenderState(RenderState.BlendOperation, blendOperation);
        }

        /// <summary>
        /// Only turns blending off. The blend factors and operation set by the Start methods stay
        /// on the device for the next time blending is enabled.
        /// </summary>
        public static void EndAlphaBlending(Device device) => device.SetRenderState(RenderState.AlphaBlendEnable, false);

        #endregion

        #region [ Functions ]      

        /// <summary>
        /// Takes alpha from the Color itself. The call chain ends in the byte overload, which
        /// copies R, G and B.
        /// </summary>
        public static SharpDX.ColorBGRA getBGRA(Color color)
        {
            return getBGRA(color.A, color);
        }

        /// <summary>
        /// The int is cast to byte, keeping only its low 8 bits in an unchecked context, so 256
        /// gives alpha 0 and -1 gives 255.
        /// </summary>
        public static SharpDX.ColorBGRA getBGRA(int alpha, Color color)
        {
            return getBGRA((byte)alpha, color);
        }

        /// <summary>
        /// ColorBGRA is a struct, so color is a copy. Setting its alpha here does not touch the
        /// caller's value, and the changed copy is returned.
        /// </summary>
        public static SharpDX.ColorBGRA getBGRA(int alpha, SharpDX.ColorBGRA color)
        {
            color.A = (byte)alpha;
            return color;
        }

        /// <summary>
        /// Scales each float channel by 255 and truncates, so 1.0 gives 255 and 0.5 gives 127.
        /// Channels above 1.0 wrap in the byte cast; 1.1, for example, gives 280 and then 24.
        /// </summary>
        public static SharpDX.ColorBGRA getBGRA(Color4 color)
        {
            SharpDX.ColorBGRA temp = new SharpDX.ColorBGRA
            {
                A = (byte)floatToInt255(color.Alpha),
                R = (byte)floatToInt255(color.Red)
            };
            temp.G = (byte)floatToInt255(color.Green);
            temp.B = (byte)floatToInt255(color.Blue);
            return temp;
        }
        public static SharpDX.ColorBGRA getBGRA(byte Alpha, Color color)
        {
            SharpDX.ColorBGRA temp = new SharpDX.ColorBGRA();
            temp.A = Alpha;
            temp.R = color.R;
            temp.G = color.G;
            temp.B = color.B;
            return temp;
        }
        /// <summary>
        /// Alpha is fixed at 255, so the result is always opaque.
        /// </summary>
        public static SharpDX.ColorBGRA getBGRA(byte R, byte G, byte B)
        {
            SharpDX.ColorBGRA temp = new SharpDX.ColorBGRA();
            temp.A = 255;
            temp.R = R;
            temp.G = G;
            temp.B = B;
            return temp;
        }
        public static SharpDX.ColorBGRA getBGRA(byte A, byte R, byte G, byte B)
        {
            SharpDX.ColorBGRA temp = new SharpDX.ColorBGRA();
            temp.A = A;
            temp.R = R;
            temp.G = G;
            temp.B = B;
            return temp;
        }

        /// <summary>
        /// Replaces only the alpha of a copy of color; alpha 255 maps to 1.0 and 128 maps to about
        /// 0.502.
        /// </summary>
        public static Color4 getColor4(int alpha, Color4 color)
        {
            color.Alpha = int255toFloat(alpha);
            return color;
        }
        /// <summary>
        /// Maps each 0–255 channel to the range 0.0–1.0 by dividing by 255, the inverse of
        /// floatToInt255 apart from the truncation there.
        /// </summary>
        public static Color4 getColor4(SharpDX.ColorBGRA color)
        {
            Color4 temp = new Color4();
            temp.Alpha = int255toFloat(color.A);
            temp.Red = int255toFloat(color.R);
            temp.Green = int255toFloat(color.G);
            temp.Blue = int255toFloat(color.B);
            return temp;
        }
        public static Color4 getColor4(Color color)
        {
            Color4 temp = new Color4();
            temp.Alpha = int255toFloat(color.A);
            temp.Red = int255toFloat(color.R);
            temp.Green = int255toFloat(color.G);
            temp.Blue = int255toFloat(color.B);
            return temp;
        }

        /// <summary>
        /// Truncates toward zero rather than rounding, so 0.999 gives 254. There is no clamping, so
        /// inputs outside 0–1 give values outside 0–255.
        /// </summary>
        public static int floatToInt255(float value)
        {
            return (int)(value * 255);
        }
        /// <summary>
        /// Float division keeps the fraction: 51 gives 0.2.
        /// </summary>
        public static float int255toFloat(int value)
        {
            return value / 255f;
        }
        /// <summary>
        /// Both getColorInt overloads pack as 0xAARRGGBB, the order of a vertex's diffuse colour.
        /// </summary>
        public static int getColorInt(SharpDX.ColorBGRA color)
        {
            return color.ToBgra();
        }
        /// <summary>
        /// Gives the same packed form that the drawing methods store in Vertex.Color through
        /// ToArgb.
        /// </summary>
        public static int getColorInt(Color color)
        {
            return color.ToArgb();
        }
        #endregion
    }
}
