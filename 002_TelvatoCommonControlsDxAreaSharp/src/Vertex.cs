/*
 * A Direct3D9 vertex is a position followed by a packed colour int, with its byte size and
 * matching flexible vertex format flags.
 */
using System;
using System.Runtime.InteropServices;
using SharpDX.Direct3D9;

namespace Telvato.CommonControls.DxAreaSharp
{
    [Serializable()]
    public struct Vertex
    {
        public SharpDX.Vector3 Position;  // Vertex position
        public int Color;  // Vertex color

        public static int SizeBytes => Marshal.SizeOf(typeof(Vertex));
        public static VertexFormat Format => VertexFormat.Diffuse | VertexFormat.Position;
    }

}
