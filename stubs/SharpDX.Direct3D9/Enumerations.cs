// Stand-in for SharpDX.Direct3D9 (the Direct3D 9 renderer), which can't be had here: the enumerations the map control names.
using System;

namespace SharpDX.Direct3D9
{
    /// <summary>
    /// Each enum here holds only some of the members of its SharpDX counterpart, so a value such as
    /// Cull.Counterclockwise or Format.A8R8G8B8 does not exist in this stub.
    /// </summary>
    public enum Blend { SourceAlpha = 5, InverseSourceAlpha = 6 }

    public enum BlendOperation { Add = 1, Subtract = 2 }

    [Flags]
    public enum ClearFlags { Target = 1 }

    [Flags]
    public enum CreateFlags
    {
        None = 0,
        FpuPreserve = 2,
        SoftwareVertexProcessing = 0x20,
        HardwareVertexProcessing = 0x40,
        MixedVertexProcessing = 0x80
    }

    public enum Cull { None = 1, Clockwise = 2 }

    [Flags]
    public enum DeviceCaps { HWTransformAndLight = 0x10000 }

    public enum DeviceType { Hardware = 1 }

    public enum FillMode { Solid = 3 }

    public enum FontCharacterSet { Default = 1 }

    [Flags]
    public enum FontDrawFlags { Top = 0, Left = 0, Center = 1, Right = 2, VerticalCenter = 4, Bottom = 8 }

    public enum FontPitchAndFamily { Script = 0x40 }

    public enum FontPrecision { TrueType = 4, Raster = 6 }

    public enum FontQuality { Draft = 1, Antialiased = 4 }

    public enum FontWeight { Normal = 400 }

    public enum Format { X8R8G8B8 = 22, D24X8 = 77 }

    public enum ImageFileFormat { Jpg = 1 }

    [Flags]
    public enum LockFlags { Discard = 0x2000 }

    public enum MultisampleType { None = 0 }

    public enum Pool { Managed = 1, SystemMemory = 2 }

    [Flags]
    public enum PresentFlags { LockableBackBuffer = 1, DiscardDepthStencil = 2 }

    public enum PresentInterval { Immediate = int.MinValue }

    public enum PrimitiveType { LineList = 2, LineStrip = 3, TriangleList = 4, TriangleStrip = 5, TriangleFan = 6 }

    public enum RenderState
    {
        ZEnable = 7,
        FillMode = 8,
        SourceBlend = 19,
        DestinationBlend = 20,
        CullMode = 22,
        AlphaBlendEnable = 27,
        Lighting = 137,
        BlendOperation = 171
    }

    [Flags]
    public enum SpriteFlags { DoNotModifyRenderState = 2, ObjectSpace = 4, AlphaBlend = 16 }

    public enum SwapEffect { Discard = 1 }

    public enum TextAlignment { }

    public enum TransformState { View = 2, Projection = 3, World = 256 }

    public enum Usage { None = 0 }

    [Flags]
    public enum VertexFormat { None = 0, Position = 2, Diffuse = 0x40 }
}
