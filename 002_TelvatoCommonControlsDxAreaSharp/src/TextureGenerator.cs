/*
 * Keeps one shared Direct3D 9 device and a fixed set of static textures for buttons, an empty icon
 * and sensor states. It returns the button texture that matches a mouse state and edit mode. All
 * state is static, so every caller shares the same device and texture set. A private helper paints
 * selection grab handles around a rectangle with GDI+.
 */
using SharpDX;
using SharpDX.Direct3D9;
using System.Drawing;
using System.Windows.Forms;
namespace Telvato.CommonControls.DxAreaSharp
{
	public static class TextureGenerator
	{
		public enum MouseState
		{
			Normal,
			Hover,
			Down
		}
		/// <summary>
		/// Set by GenerateTextures; because it is static, a later call replaces it for every user
		/// of the class.
		/// </summary>
		private static SharpDX.Direct3D9.Device m_Device;
		private static Texture Texture_Button_Down = null;
		private static Texture Texture_Button_DownEditMode = null;
		private static Texture Texture_Button_Hover = null;
		private static Texture Texture_Button_HoverEditMode = null;
		private static Texture Texture_Button_Normal = null;
		private static Texture Texture_Button_NormalEditMode = null;
		private static Texture Texture_EmptyIcon = null;
		private static Texture Texture_Sensor_Alarm = null;
		private static Texture Texture_Sensor_Delayed = null;
		private static Texture Texture_Sensor_Maintenance = null;
		private static Texture Texture_Sensor_Off = null;
		private static Texture Texture_Sensor_On = null;
		private static Texture Texture_Sensor_Tamper = null;
		private static Texture Texture_SensorEditMode = null;
		public static void GenerateTextures(SharpDX.Direct3D9.Device device)
		{
			TextureGenerator.m_Device = device;
		}
		public static Texture getButtonTexture(TextureGenerator.MouseState State, bool EditMode)
		{
			// Edit mode takes precedence over the mouse state: with EditMode true, Normal, Hover
			// and Down all yield the normal edit-mode texture.
			if (EditMode)
			{
				return TextureGenerator.Texture_Button_NormalEditMode;
			}
			switch (State)
			{
			case TextureGenerator.MouseState.Normal:
				return TextureGenerator.Texture_Button_Normal;
			case TextureGenerator.MouseState.Hover:
				return TextureGenerator.Texture_Button_Hover;
			case TextureGenerator.MouseState.Down:
				return TextureGenerator.Texture_Button_Down;
			// Reached only for a value outside the three named members, such as (MouseState)5,
			// which falls back to the normal texture.
			default:
				return TextureGenerator.Texture_Button_Normal;
			}
		}
		public static Texture getEmptyIconTexture()
		{
			return TextureGenerator.Texture_EmptyIcon;
		}
		/// <summary>
		/// Draws eight 6-pixel handles just outside rect: the four corners and the midpoints of the
		/// four edges, each touching the rectangle without covering it.
		/// </summary>
		private static void DrawGrabRectangles(Graphics g, SharpDX.Rectangle rect)
		{
			int height = 6;
			bool dark = false;
			// For Left 10 and Top 20, this handle spans x 4 to 10 and y 14 to 20, diagonally
			// above-left of the corner.
			System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(rect.Left - height, rect.Top - height, height, height);
			// The fourth argument is DrawGrabHandle's enabled flag, so passing dark (false) paints
			// the handles in their disabled style.
			ControlPaint.DrawGrabHandle(g, rectangle, true, dark);
			rectangle = new System.Drawing.Rectangle(rect.Right, rect.Top - height, height, height);
			ControlPaint.DrawGrabHandle(g, rectangle, true, dark);
			rectangle = new System.Drawing.Rectangle(rect.Right, rect.Bottom, height, height);
			ControlPaint.DrawGrabHandle(g, rectangle, true, dark);
			rectangle = new System.Drawing.Rectangle(rect.Left - height, rect.Bottom, height, height);
			ControlPaint.DrawGrabHandle(g, rectangle, true, dark);
			// Centred handles subtract height / 2 (3) from the midpoint; for Left 10 and Width 50
			// this gives x 32. Odd widths round down through integer division.
			rectangle = new System.Drawing.Rectangle(rect.Left + rect.Width / 2 - height / 2, rect.Top - height, height, height);
			ControlPaint.DrawGrabHandle(g, rectangle, true, dark);
			rectangle = new System.Drawing.Rectangle(rect.Left + rect.Width / 2 - height / 2, rect.Bottom, height, height);
			ControlPaint.DrawGrabHandle(g, rectangle, true, dark);
			rectangle = new System.Drawing.Rectangle(rect.Right, rect.Top + rect.Height / 2 - height / 2, height, height);
			ControlPaint.DrawGrabHandle(g, rectangle, true, dark);
			rectangle = new System.Drawing.Rectangle(rect.Left - height, rect.Top + rect.Height / 2 - height / 2, height, height);
			ControlPaint.DrawGrabHandle(g, rectangle, true, dark);
		}
	}
}
