/*
 * Shows a binary LED gauge whose on/off state is drawn with three layered textures and logged to a
 * history graph. The Value setter reduces any number to on or off and, on each change, adds a step
 * to the clsHistoricalDataManager. Draw renders that graph next to the LED inside the same sprite
 * batch. Textures come from bitmap resources and are rebuilt whenever InitTexture runs or
 * AccentColor changes.
 */
using System;
using Telvato.CommonControls.DxAreaSharp.FixedResources;
using SharpDX.Direct3D9;
using System.Drawing;
using SharpDX;


namespace Telvato.CommonControls.DxAreaSharp.Classes
{
	[Serializable]
	public class GaugeLedObject : GaugeObject, IGauge
	{
		public static new string getObjectStringType()
		{
			return GenericObject.getObjectStringType(dxArea.ObjectType.GaugeLed);
		}


		public GaugeLedObject() : base(GaugeHelper.enumGaugeType.Led)
		{
			this.ObjectType = dxArea.ObjectType.GaugeLed;
		}

		private Texture _tLedFixed;
		private Texture _tLedVariable;
		private Texture _tLedHalo;
		private bool _value;

		/// <summary>
		/// The container's accent colour is copied first; the AccentColor setter rebuilds the LED
		/// textures.
		/// </summary>
		public GaugeLedObject(SharpDX.Direct3D9.Device device, SharpDX.Vector3 CenterPoint, dxArea Container) :
			base(device, GaugeHelper.enumGaugeType.Led)
		{
			this.ContainerDxArea = Container;
			this.AccentColor = Container.AccentColor;
			this.m_Scale = 1.0f;

			this.CenterPoint = CenterPoint;
			this.device = device;
			this.Size = new SharpDX.Size2F(30, 30);

			ObjectType = dxArea.ObjectType.GaugeLed;
			this.CanRotate = false;
			this.HoverRotationGrab = false;
			this.Rotation = 0.0f;
			this.CanShowFocusRect = true;
			this.BaseColor = System.Drawing.Color.White;

			// MaxY = 1 fits the graph to the 0/1 LED states, with MinY left at its default of 0.
			HistoricalDataManager = new clsHistoricalDataManager()
			{
				MaxY = 1
			};

			InitFont();
			InitTexture();
			// Runs after the history manager exists because the Value setter writes into it; on
			// the empty history this first call records a step from 1 to 0.
			Value = 0;
		}

		public override void InitTexture()
		{
			base.InitTexture();

			UpdateTextures();
		}

		/// <summary>
		/// Once disposed, the LED textures come back only through InitTexture or an AccentColor
		/// change, both of which call UpdateTextures.
		/// </summary>
		public override void DisposeDxObjects()
		{
			base.DisposeDxObjects();

			_tLedFixed.Dispose();
			_tLedHalo.Dispose();
			_tLedVariable.Dispose();
		}

		public override System.Drawing.Color AccentColor
		{
			get
			{
				return base.AccentColor;
			}
			set
			{
				base.AccentColor = value;
				UpdateTextures();
			}
		}

		public double Value {
			get
			{
				// Reading gives only 1 or 0; any non-zero value written, such as 5, reads back as
				// 1.
				return _value ? 1 : 0;
			}
			set
			{
				_value = value != 0;

				DateTime now = DateTime.Now;
				double? lastValue = HistoricalDataManager.GetLastValue();

				bool oldValue = false;
				if (lastValue.HasValue)
				{
					oldValue = Convert.ToInt32((lastValue.Value)) != 0;
				}

				// Samples are added only on the first value or on a change of state, as a pair:
				// the old state 50 ms ago and the new state now, so the graph draws a sharp step.
				// Example: last sample 0, Value = 3 adds 0 at now - 50 ms and 1 at now.
				if (!lastValue.HasValue || (_value !=oldValue ))
				{
                    HistoricalDataManager.AddValue(Convert.ToInt32(!_value), now.Subtract(TimeSpan.FromMilliseconds(50)));
                    HistoricalDataManager.AddValue(Convert.ToInt32(_value), now);
                }
			}
		}

		/// <summary>
		/// Disposes any existing textures before rebuilding all three from the bitmap resources, so
		/// repeated calls leave no earlier textures undisposed.
		/// </summary>
		private void UpdateTextures()
		{
			if (_tLedVariable != null)
			{
				_tLedVariable.Dispose();
			}

			if (_tLedFixed != null)
			{
				_tLedFixed.Dispose();
			}

			if (_tLedHalo != null)
			{
				_tLedHalo.Dispose();
			}

			_tLedFixed = dxArea.Bitmap2Texture(resTextures.Led_Fixed, device);
			_tLedVariable = dxArea.Bitmap2Texture(resTextures.Led_Variable, device);
			_tLedHalo = dxArea.Bitmap2Texture(resTextures.Led_Halo, device);
		}

		public override void Draw(SharpDX.Vector3 overrideCenterPoint)
		{
			base.Draw(overrideCenterPoint);

			if (this.ContainerDxArea != null)
			{
				float width = 0;
				float height = 0;

				width = _tLedFixed.GetLevelDescription(0).Width / 2f;
				height = _tLedFixed.GetLevelDescription(0).Height / 2f;


				SharpDX.Direct3D9.Sprite StaticSprite = ContainerDxArea.StaticSprite;

				StaticSprite.Begin(SpriteFlags.AlphaBlend);


				if (Animated && ContainerDxArea.ActualMode == dxArea.ActiveMode.RunMode)
				{
					DrawHalo(p);
				}

				StaticSprite.Transform = SharpDX.Matrix.Translation(-width, -height, 0) * SharpDX.Matrix.Translation(new SharpDX.Vector3(p.X, p.Y, 0));
				// When on, the halo is centred on p by its own size and the variable layer is
				// tinted with the accent colour; when off, the variable layer is grey. The fixed
				// layer is drawn white on top in both cases.
				if (_value)
				{
					StaticSprite.Transform = SharpDX.Matrix.Translation(-_tLedHalo.GetLevelDescription(0).Width / 2f, -_tLedHalo.GetLevelDescription(0).Height / 2f, 0) * SharpDX.Matrix.Translation(new SharpDX.Vector3(p.X, p.Y, 0));
					StaticSprite.Draw(_tLedHalo, myGraphics.getBGRA(this.AccentColor));

					StaticSprite.Transform = SharpDX.Matrix.Translation(-width, -height, 0) * SharpDX.Matrix.Translation(new SharpDX.Vector3(p.X, p.Y, 0));
					StaticSprite.Draw(_tLedVariable, myGraphics.getBGRA(this.AccentColor));
					StaticSprite.Draw(_tLedFixed, myGraphics.getBGRA(System.Drawing.Color.White));
				}
				else
				{
					StaticSprite.Draw(_tLedVariable, myGraphics.getBGRA(System.Drawing.Color.Gray));
					StaticSprite.Draw(_tLedFixed, myGraphics.getBGRA(System.Drawing.Color.White));
				}

				DrawDescription();

				// The history graph is drawn within the same sprite batch, placed around the LED
				// by the manager's GraphAlignment.
				HistoricalDataManager.DrawGraph(StaticSprite, Size, device, p);

				StaticSprite.End();
			}
		}
	}
}
