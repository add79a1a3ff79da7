/*
 * Base UserControl for plugin configuration panels whose content is exchanged as XML. Subclasses
 * override setXml, getXml, ClearFields, getValidationValue and the save hooks. The base versions
 * do nothing, return an empty string or report validation success. The Raise methods forward
 * requests to the hosting form through events, and each one first checks that the event has
 * subscribers. The device interface id is one field, shared by the DeviceInterfaceId property and
 * setDeviceInterfaceId.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Drawing;
using Telvato.Extensibility.DeviceCommands;


namespace Telvato.Extensibility.Ui
{
	/// <summary>
	/// Classe base per la creazione dei pannelli di tipo xml
	/// I plugins dovrebbero ereditare da questa classe
	/// per creare le proprie pagine di configurazione
	/// </summary>
	public class pnlPropsPanel : UserControl, IXmlPanel
	{
		private Guid _deviceInterfaceId;

		private System.ComponentModel.IContainer components;

		public Guid DeviceInterfaceId
		{
			get
			{
				return _deviceInterfaceId;
			}
			set
			{
				_deviceInterfaceId = value;
			}
		}

		/// <summary>
		/// Empty hooks that subclasses may override; this class never calls them itself.
		/// </summary>
		public virtual void BeforeSaving()
		{
		}
		#region ovveride me

		public virtual void AfterSaving()
		{
		}

		/// <summary>
		/// Defines Vertical separator for Left/Right layout panel
		/// </summary>
		/// <param name="position"></param>
		/// <returns></returns>
		public virtual int SetVerticalSeparatorPosition(int position)
		{
			return position;
		}


		/// <summary>
		/// Reads the current width of the column holding refControl and widens the layout if it is
		/// narrower than separatorPosition. For example, a width of 120 with separator 150 sets
		/// column 0 to 150 and returns 150. A width of 200 leaves the styles alone and returns 200.
		/// </summary>
		protected int ArrangeVerticalSeparator(TableLayoutPanel tlp, Control refControl, int separatorPosition)
		{
			var controlPosition = tlp.GetCellPosition(refControl);
			var colWidth = tlp.GetColumnWidths()[controlPosition.Column];
			var rowHeight = tlp.GetRowHeights()[controlPosition.Row];
			if (colWidth < separatorPosition)
			{
				// Needs at least two column styles: column 0 becomes a fixed width and column 1
				// takes all remaining width at 100 percent.
				tlp.ColumnStyles[0].SizeType = SizeType.Absolute;
				tlp.ColumnStyles[0].Width = separatorPosition;
				tlp.ColumnStyles[1].SizeType = SizeType.Percent;
				tlp.ColumnStyles[1].Width = 100;
				return separatorPosition;
			}

			return colWidth;
		}

		#endregion

		private IPlugin _pluginInstance;

		public pnlPropsPanel(IPlugin pluginInstance)
		{
			this._pluginInstance = pluginInstance;
			InitializeComponent();
		}

		public pnlPropsPanel()
			: this(null)
		{
			this._pluginInstance = null;
			InitializeComponent();
		}

		public IPlugin PluginInstance
		{
			get { return _pluginInstance; }
		}

		public virtual void setXml(string xmlData, enumXmlSourceType sourceType)
		{
		}

		public virtual string getXml()
		{
			return "";
		}

		public virtual void ClearFields()
		{

		}

		public virtual void setDeviceInterfaceId(Guid deviceInterfaceId)
		{
			this._deviceInterfaceId = deviceInterfaceId;
		}

		/// <summary>
		/// Da chiamare nelle property textbox in caso di perdita del focus.
		/// </summary>
		/// <param name="sender"></param>
		public void RaiseValueChanged(object sender)
		{
			// The event fires only while the sender, cast to Control, still holds focus; a sender
			// that is not a Control throws InvalidCastException.
			if (((Control)sender).ContainsFocus)
				if (ValueChanged != null) ValueChanged(this, new EventArgs());
		}

		public virtual event AlarmZoneSelectionRequestEventHandler AlarmZoneSelectionRequest;

		public virtual event AlarmSensorsNameSelectedEventHandler AlarmSensorsNameSelected;

		public virtual event AlarmSensorsNumberSelectedEventHandler AlarmSensorsNumberSelected;

		public virtual event EventHandler RefreshListRequest;

		public virtual event EventHandler ValueChanged;

        public virtual event SetValueRequestEventHandler SetValuesRequest;
		
		public void RaiseSetValuesRequest(Dictionary<String, object> values)
		{
			if (SetValuesRequest != null)
				SetValuesRequest(this,values);
		}        

		public void RaiseAlarmZoneSelectionRequest(object sender, Guid AlarmZoneId, int ZoneType)
		{
			if (AlarmZoneSelectionRequest != null)
				AlarmZoneSelectionRequest(sender, AlarmZoneId, ZoneType);

		}

		public void RaiseAlarmSensorsNameSelectionRequest(object sender, string value)
		{
			if (AlarmSensorsNameSelected != null)
				AlarmSensorsNameSelected(sender, value);
		}

		public void RaiseAlarmSensorNumberSelectionRequest(object sender, int value)
		{
			if (AlarmSensorsNumberSelected != null)
				AlarmSensorsNumberSelected(sender, value);
		}
		

		
		public void RaiseRefreshListRequest(object sender)
		{
			// The event is raised with the panel itself as sender; the sender argument is ignored.
			if (RefreshListRequest != null)
				RefreshListRequest(this,new EventArgs());
		}

		public virtual ValidationResult getValidationValue()
		{
			// By default every state is accepted; subclasses override this to report invalid
			// fields.
			return ValidationResult.GenerateValidationOk();
		}

		#region disable/enable host

		public virtual event EventHandler DisableHostRequest;
		
		public virtual event EventHandler EnableHostRequest;

		public void RaiseDisableHostRequest()
		{
			if (DisableHostRequest != null)
				DisableHostRequest(this, new EventArgs());
		}
		public void RaiseEnableHostRequest()
		{
			if (EnableHostRequest != null)
				EnableHostRequest(this, new EventArgs());
		}

		#endregion

		#region IXmlParams members
		public XDocument getParamXml()
		{
            // Always returns null, and the method is not virtual.
            return null;
        }

		#region override me

		public virtual DockStyle DefaultDockMode
		{
			get
			{
				return DockStyle.Top;
			}
		}

		#endregion
		
		#endregion

		protected override void Dispose(bool disposing)
		{
			// Designer components are released only on an explicit Dispose, not during
			// finalization.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Name = "pnlPropsPanel";
			this.Size = new Size(405, 280);
			this.ResumeLayout(false);
		}

	}
}
