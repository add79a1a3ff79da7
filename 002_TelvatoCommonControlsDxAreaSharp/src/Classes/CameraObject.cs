/*
 * Draws a camera marker on the area's shared sprite: a status ring, a camera or dome icon and a
 * warning icon, with the ring greyed when the link is not online. The device constructor sets
 * defaults, then loads the font and the ring, camera and dome textures from the container's
 * texture manager, which Draw relies on. Draw begins and ends the container's StaticSprite batch
 * itself, drawing the ring, icon, warning and description inside it. For type 0 cameras it adds
 * the rotation grabber afterwards. XML round-trips only the common object fields, and a
 * description change refreshes the container's tooltip.
 */
using System;
using System.Drawing;
using System.Xml.Linq;
using System.Xml.Serialization;
using Telvato.CommonControls.DxAreaSharp.FixedResources;
using SharpDX;
using SharpDX.Direct3D9;
using SharpDX.Mathematics.Interop;


namespace Telvato.CommonControls.DxAreaSharp.Classes
{
	[Serializable]
	public class CameraObject : GenericObject
	{
		public static string getObjectStringType()
		{
			return GenericObject.getObjectStringType(dxArea.ObjectType.Camera);
		}

		private System.Drawing.Color m_Backcolor = System.Drawing.Color.Green;
		private System.Drawing.Color m_TransparentColor;
		private bool m_AutoTransparency;
		private SizeF m_InnerMargins = new SizeF(0.0f, 0.0f);
		private float m_AlarmRadiusStep;
		private int m_CameraType = 0;

		private SharpDX.Direct3D9.Mesh SensorMesh;

		public enum CameraState
		{
			OnLine,
			OffLine,
			Connecting,
			ConnectTimeOut,
			LinkLoss
		}

		private string m_Description;
		private CameraState m_LinkStatus;
		private string m_TooltipText;
		private SharpDX.Direct3D9.Texture _tCircle;
		private SharpDX.Direct3D9.Texture _tNormal;
		private SharpDX.Direct3D9.Texture _tDome;
		private SharpDX.Direct3D9.Texture _tRotation;

		/// <summary>
		/// Sets only the object type and loads no font or textures, unlike the device constructor
		/// below.
		/// </summary>
		public CameraObject()
		{
			this.ObjectType = dxArea.ObjectType.Camera;
		}

		/// <summary>
		/// InitTexture reads ContainerDxArea and device, so both are assigned before it runs at the
		/// end.
		/// </summary>
		public CameraObject(SharpDX.Direct3D9.Device device, SharpDX.Vector3 CenterPoint, dxArea Container) : base(device)
		{
			this.ContainerDxArea = Container;
			this.m_Scale = 1.0f;

			this.CenterPoint = CenterPoint;
			this.device = device;
			this.Size = new SharpDX.Size2F(32, 32);

			ObjectType = dxArea.ObjectType.Camera;
			this.CanRotate = true;
			this.HoverRotationGrab = false;
			this.Rotation = 0.0f;
			this.CanShowFocusRect = true;
			this.BaseColor = System.Drawing.Color.White;

			InitFont();
			InitTexture();
		}

		/// <summary>
		/// Only the fields common to all objects are written; camera state such as LinkStatus and
		/// CameraType is not part of the XML.
		/// </summary>
		public override string ToXml()
		{
			XDocument doc = new XDocument();
			XDocument _commons = GetXDocument_Commons();

			doc.Add(_commons.Root);

			return doc.ToString();
		}

		/// <summary>
		/// Any parse or apply exception is swallowed, so malformed XML raises no error to the
		/// caller.
		/// </summary>
		public override void ParseXml(string xml)
		{
			try
			{
				XDocument doc = XDocument.Parse(xml);

				SetXDocument_Commons(doc);
			}
			catch (Exception)
			{
			}
		}

		public override void InitTexture()
		{
			base.InitTexture();
			_tCircle = ContainerDxArea.TexturesManager.getTexture("Circle32");
			_tNormal = ContainerDxArea.TexturesManager.getTexture("CameraNormal32w", device);
			_tDome = ContainerDxArea.TexturesManager.getTexture("CameraDome32w");
		}

		public CameraState LinkStatus
		{
			get
			{
				return m_LinkStatus;
			}

			set
			{
				m_LinkStatus = value;
			}
		}

		public int CameraType { get; set; }

		public bool ShowRotateGrabberIfSelected { get; set; }

		public override void Draw(SharpDX.Vector3 overrideCenterPoint)
		{
			base.Draw(overrideCenterPoint);

			System.Drawing.Color statusColor = BaseColor;

			// Any state other than OnLine greys the status ring in run mode.
			if (m_LinkStatus != CameraState.OnLine)
            {
                statusColor = System.Drawing.Color.Gray;
            }

			// Only type 0 cameras rotate; any other type is drawn with the dome texture and no
			// rotation.
			float angle = 0;
			if (CameraType == 0)
            {
                angle = this.Rotation;
            }

            SharpDX.Direct3D9.Texture _t;
			if (CameraType == 0)
            {
                _t = _tNormal;
            }
            else
            {
                _t = _tDome;
            }

			if (this.ContainerDxArea != null)
			{
				SharpDX.Direct3D9.Sprite StaticSprite = ContainerDxArea.StaticSprite;

				StaticSprite.Begin(SpriteFlags.AlphaBlend);

				if (Animated && ContainerDxArea.ActualMode == dxArea.ActiveMode.RunMode)
				{
					DrawHalo(p);
				}

				// Half sizes centre the texture on p: a 32x32 texture gives w = h = 16, so it is
				// drawn from (p.X - 16, p.Y - 16).
				float w = _t.GetLevelDescription(0).Width / 2f;
				float h = _t.GetLevelDescription(0).Height / 2f;
				StaticSprite.Transform = SharpDX.Matrix.Translation(-w, -h, 0) * SharpDX.Matrix.Translation(new SharpDX.Vector3(p.X, p.Y, 0));

				if (_tCircle != null)
				{
					// The status colour shows only in run mode; in any other mode the ring is
					// grey.
					if (ContainerDxArea.ActualMode == dxArea.ActiveMode.RunMode)
                    {
                        StaticSprite.Draw(_tCircle, myGraphics.getBGRA(Opacity, statusColor));
                    }
                    else
                    {
                        StaticSprite.Draw(_tCircle, myGraphics.getBGRA(Opacity, System.Drawing.Color.Gray));
                    }
				}

				if (CameraType == 0)
                {
                    // Centre first, rotate by -Rotation around the texture centre, then move to p;
                    // another order would swing the icon around its corner.
                    StaticSprite.Transform = SharpDX.Matrix.Translation(-w, -h, 0) * SharpDX.Matrix.RotationZ(-angle) * SharpDX.Matrix.Translation(new SharpDX.Vector3(p.X, p.Y, 0));
                }
                else
                {
                    StaticSprite.Transform = SharpDX.Matrix.Translation(-w, -h, 0) * SharpDX.Matrix.Translation(new SharpDX.Vector3(p.X, p.Y, 0));
                }

				if (StaticSprite != null)
                {
                    StaticSprite.Draw(_t, myGraphics.getBGRA(Opacity, System.Drawing.Color.White));
                }

				if (m_LinkStatus != CameraState.OnLine || ShowWarning)
				{
					if (ErrorTexture != null)
					{
						// Centres the warning icon on the camera texture's bottom-right corner:
						// with w = 16 and a 16-pixel-wide icon the X offset is p.X + 16 - 8 = p.X
						// + 8.
						StaticSprite.Transform = SharpDX.Matrix.Translation((float)(p.X + w - ErrorTexture.GetLevelDescription(0).Width / 2f), (float)(p.Y + h - ErrorTexture.GetLevelDescription(0).Height / 2f), 0);
						StaticSprite.Draw(ErrorTexture, myGraphics.getBGRA(System.Drawing.Color.White));
					}
				}

				DrawDescription();

				StaticSprite.End();
			}

			// The rotation grabber is drawn after the sprite batch has ended, and only for type 0
			// cameras.
			if (CameraType == 0)
            {
                DrawRotationGrab();
            }
		}

		public override string Description
		{
			get
			{
				return base.Description;
			}
			set
			{
				base.Description = value;
				// Each description change also refreshes the tooltip in the container, once there
				// is one.
				ContainerDxArea?.SetCameraTooltip(this);
			}
		}
	}
}
