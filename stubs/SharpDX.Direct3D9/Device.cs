// Stand-in for SharpDX.Direct3D9 (the Direct3D 9 renderer), which can't be had here: the adapter and the device.
// The device draws nothing; it keeps the transforms set on it, and is never lost.
using System;
using System.Collections.Generic;
using System.Threading;

namespace SharpDX.Direct3D9
{
    public class Capabilities
    {
        /// <summary>
        /// These caps are fixed in this stub, whatever the adapter; SharpDX reports what the driver
        /// gives.
        /// </summary>
        public DeviceCaps DeviceCaps { get; } = DeviceCaps.HWTransformAndLight;
        public int MaxTextureWidth { get; } = 8192;
        public int MaxTextureHeight { get; } = 8192;
        public int MaxPrimitiveCount { get; } = 0xFFFFF;
    }

    /// <summary>
    /// One adapter, number 0.
    /// </summary>
    public class Direct3D : IDisposable
    {
        public Capabilities GetDeviceCaps(int adapter, DeviceType deviceType)
        {
            if (adapter != 0)
                throw new ArgumentOutOfRangeException(nameof(adapter), "No display adapter " + adapter + ".");
            return new Capabilities();
        }

        public void Dispose()
        {
        }
    }

    public class PresentParameters
    {
        public int BackBufferWidth { get; set; }
        public int BackBufferHeight { get; set; }
        public IntPtr DeviceWindowHandle { get; set; }
        public PresentFlags PresentFlags { get; set; }
        public SwapEffect SwapEffect { get; set; }
        public Format AutoDepthStencilFormat { get; set; }
        public int BackBufferCount { get; set; }
        public Format BackBufferFormat { get; set; }
        public bool EnableAutoDepthStencil { get; set; }
        public int FullScreenRefreshRateInHz { get; set; }
        public MultisampleType MultiSampleType { get; set; }
        public int MultiSampleQuality { get; set; }
        public PresentInterval PresentationInterval { get; set; }
        public bool Windowed { get; set; }
    }

    public static class ResultCode
    {
        public static readonly Result DeviceLost = new Result(unchecked((int)0x88760868));
        public static readonly Result DeviceNotReset = new Result(unchecked((int)0x88760869));
    }

    public class Device : IDisposable
    {
        private static long _lastPointer;
        private readonly Dictionary<TransformState, Matrix> _transforms = new Dictionary<TransformState, Matrix>();

        public Device(Direct3D direct3D, int adapter, DeviceType deviceType, IntPtr controlHandle, CreateFlags createFlags, params PresentParameters[] presentParameters)
        {
            Capabilities = direct3D.GetDeviceCaps(adapter, deviceType);
            // A counter, not the address of a native object as in SharpDX; it only keeps each
            // device's pointer distinct.
            NativePointer = new IntPtr(Interlocked.Increment(ref _lastPointer));
        }

        public Capabilities Capabilities { get; }
        public IntPtr NativePointer { get; }
        public VertexFormat VertexFormat { get; set; }
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// SharpDX returns DeviceLost or DeviceNotReset here once the device is lost; this stub
        /// never does.
        /// </summary>
        public Result TestCooperativeLevel()
        {
            return Result.Ok;
        }

        /// <summary>
        /// Empty here, while SharpDX resets the device with the new parameters.
        /// </summary>
        public void Reset(params PresentParameters[] presentParameters)
        {
        }

        public void SetTransform(TransformState state, Matrix matrix)
        {
            _transforms[state] = matrix;
        }

        /// <summary>
        /// The matrix last set for the state, identity before any.
        /// </summary>
        public Matrix GetTransform(TransformState state)
        {
            Matrix matrix;
            return _transforms.TryGetValue(state, out matrix) ? matrix : Matrix.Identity;
        }

        public void SetRenderState(RenderState state, bool value)
        {
        }

        public void SetRenderState<T>(RenderState state, T value) where T : struct
        {
        }

        public void Clear(ClearFlags flags, Mathematics.Interop.RawColorBGRA color, float z, int stencil)
        {
        }

        public void BeginScene()
        {
        }

        public void EndScene()
        {
        }

        public void Present()
        {
        }

        public void SetStreamSource(int streamNumber, VertexBuffer streamData, int offsetInBytes, int stride)
        {
        }

        public void DrawPrimitives(PrimitiveType primitiveType, int startVertex, int primitiveCount)
        {
        }

        public void DrawUserPrimitives<T>(PrimitiveType primitiveType, int startIndex, int primitiveCount, T[] data) where T : struct
        {
        }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }
}
