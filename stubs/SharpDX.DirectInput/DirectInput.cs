// Stand-in for SharpDX.DirectInput (keyboard and game controllers), which can't be had here.
// It reads no device: the keyboard reports no key held and the device list holds no game controller.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SharpDX.DirectInput
{
    [Flags]
    public enum CooperativeLevel
    {
        NonExclusive = 2,
        Background = 8
    }

    public enum DeviceClass
    {
        GameControl = 4
    }

    public enum DeviceEnumerationFlags
    {
        AttachedOnly = 1
    }

    public enum Key
    {
        Escape, Tab, Return, Delete, Slash, Add, Subtract, Multiply,
        A, B, C, D, E, G, J, Q, R, S, T, W, X,
        LeftControl, RightControl, LeftShift, RightShift,
        NumberPad1, NumberPad2, NumberPad3, NumberPad4, NumberPad5, NumberPad6, NumberPad7, NumberPad8, NumberPad9, NumberPadEnter
    }

    public class DeviceInstance
    {
        public Guid InstanceGuid { get; }
    }

    public class DirectInput : IDisposable
    {
        /// <summary>
        /// The attached devices of a class: none here.
        /// </summary>
        public IList<DeviceInstance> GetDevices(DeviceClass deviceClass, DeviceEnumerationFlags flags)
        {
            return new List<DeviceInstance>();
        }

        public void Dispose()
        {
        }
    }

    public class KeyboardState
    {
        public bool IsPressed(Key key)
        {
            return false;
        }
    }

    public class Keyboard : IDisposable
    {
        public Keyboard(DirectInput directInput)
        {
        }

        public void SetCooperativeLevel(Control control, CooperativeLevel level)
        {
        }

        public void Acquire()
        {
        }

        public void Unacquire()
        {
        }

        public KeyboardState GetCurrentState()
        {
            return new KeyboardState();
        }

        public void Dispose()
        {
        }
    }

    public class JoystickState
    {
        public int X { get; }
        public int Y { get; }
        public int RotationZ { get; }
        public bool[] Buttons { get; } = new bool[128];
    }

    public class Joystick : IDisposable
    {
        /// <summary>
        /// No game controller is attached, so no instance guid names one.
        /// </summary>
        public Joystick(DirectInput directInput, Guid instanceGuid)
        {
            throw new InvalidOperationException("No game controller " + instanceGuid + " is attached.");
        }

        public void SetCooperativeLevel(Control control, CooperativeLevel level)
        {
        }

        public void Acquire()
        {
        }

        public JoystickState GetCurrentState()
        {
            return new JoystickState();
        }

        public void Dispose()
        {
        }
    }
}
