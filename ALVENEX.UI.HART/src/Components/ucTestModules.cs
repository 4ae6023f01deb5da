/*
 * A WinForms control shows one channel's reading, range, unit and set point, plus the controller
 * entity's reading in lblTemperature. Assigning Channel fills the labels from the channel. When
 * that channel can neither measure nor source, a text box replaces the value label, and the
 * numbers typed into it are written back to the channel. RegisterEvents must run after Channel is
 * assigned, because it subscribes to _channel and Controller.Entity and replays their current
 * state. ClearAllEvents, also run from Dispose, removes those handlers. Once DisplayUnit is set,
 * range, set point and readings are converted into it before display.
 */
using ALVENEX.Core;
using ALVENEX.Core.Module;
using ALVENEX.FieldBus.HART;
using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.OS;
using ImagesManager = ALVENEX.Resources.ImagesManager;
using ThemesManager = ALVENEX.Resources.ThemesManager;

namespace ALVENEX.UI.HART.Components
{
	public class ucTestModules : ucUserControl
	{
		private IContainer components;

		public ucLabel btnRange;

		public ucLabel lblUnit;

		public ucNumericLabel lblValue;

		public ucLabel lblSetPoint;

		public ucLabel lblSetPointIndicator;

		public ucNumericLabel lblTemperature;

		private IChannel _channel;
		private Unit _DisplayUnit;


		public ucTextBox textBox;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			// Runs on every dispose so the channel and controller entity stop calling handlers of
			// a disposed control.
			ClearAllEvents();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.btnRange = new ucLabel();
			this.lblUnit = new ucLabel();
			this.lblValue = new ucNumericLabel();
			this.lblSetPoint = new ucLabel();
			this.lblSetPointIndicator = new ucLabel();
			this.lblTemperature = new ucNumericLabel();
			base.SuspendLayout();
			this.btnRange.Alignment = Alignment.MiddleCenter;
			this.btnRange.Font = new System.Drawing.Font("Lucida Sans Unicode", 12f);
			this.btnRange.Location = new System.Drawing.Point(4, 2);
			this.btnRange.Name = "btnRange";
			this.btnRange.Size = new System.Drawing.Size(230, 40);
			this.btnRange.TabIndex = 0;
			this.btnRange.TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText;
			this.lblUnit.Alignment = Alignment.TopCenter;
			this.lblUnit.Font = new System.Drawing.Font("Lucida Sans Unicode", 14f);
			this.lblUnit.Location = new System.Drawing.Point(25, 55);
			this.lblUnit.Name = "lblUnit";
			this.lblUnit.Size = new System.Drawing.Size(205, 40);
			this.lblUnit.TabIndex = 1;
			this.lblUnit.Text = "mA";
			this.lblUnit.TextImageRelationStyle = TextImageRelationStyle.Overlay;
			this.lblUnit.Transparent = true;
			this.lblValue.Font = new System.Drawing.Font("Arial Narrow", 36f, System.Drawing.FontStyle.Bold);
			this.lblValue.Location = new System.Drawing.Point(4, 116);
			this.lblValue.Name = "lblValue";
			this.lblValue.Size = new System.Drawing.Size(230, 55);
			this.lblValue.TabIndex = 2;
			this.lblValue.Text = "0.0000";
			this.lblValue.TextImageRelationStyle = TextImageRelationStyle.Overlay;
			this.lblValue.Transparent = true;
			this.lblSetPoint.Alignment = Alignment.MiddleCenter;
			this.lblSetPoint.Font = new System.Drawing.Font("Lucida Sans Unicode", 14f);
			this.lblSetPoint.Location = new System.Drawing.Point(57, 175);
			this.lblSetPoint.Name = "lblSetPoint";
			this.lblSetPoint.Size = new System.Drawing.Size(120, 27);
			this.lblSetPoint.TabIndex = 10;
			this.lblSetPoint.Text = "???";
			this.lblSetPoint.TextImageRelationStyle = TextImageRelationStyle.Overlay;
			this.lblSetPointIndicator.Location = new System.Drawing.Point(4, 173);
			this.lblSetPointIndicator.Name = "lblSetPointIndicator";
			this.lblSetPointIndicator.Size = new System.Drawing.Size(48, 32);
			this.lblSetPointIndicator.TabIndex = 9;
			this.lblSetPointIndicator.TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText;
			this.lblSetPointIndicator.Transparent = true;
			this.lblTemperature.Font = new System.Drawing.Font("Arial Narrow", 28f, System.Drawing.FontStyle.Bold);
			this.lblTemperature.Location = new System.Drawing.Point(92, 204);
			this.lblTemperature.Name = "lblPressure";
			this.lblTemperature.Size = new System.Drawing.Size(143, 35);
			this.lblTemperature.TabIndex = 11;
			this.lblTemperature.Text = "0.0000";
			this.lblTemperature.TextImageRelationStyle = TextImageRelationStyle.Overlay;
			this.lblTemperature.Transparent = true;
			base.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			base.AutoScaleMode = AutoScaleMode.Dpi;
			base.Controls.Add(this.lblValue);
			base.Controls.Add(this.lblUnit);
			base.Controls.Add(this.btnRange);
			base.Controls.Add(this.lblSetPoint);
			base.Controls.Add(this.lblSetPointIndicator);
			base.Controls.Add(this.lblTemperature);
			base.Name = "ucTestModules";
			base.Size = new System.Drawing.Size(240, 245);
			base.ResumeLayout(false);
		}


		[DefaultValue(null)]
		public IChannel Channel
		{
			get
			{
				return (this._channel);
			}
			set
			{
				if(value != null)
				{
					this._channel = value;
					lblSetPointIndicator.Image = ImagesManager.MainScreen_SetPoint;
					btnRange.Text = this._channel.RangeTextWithoutUnit;
					// For an ElectricalHartChannel the base range text overwrites the range text
					// set just above.
					if (_channel is ElectricalHartChannel)
						btnRange.Text = (_channel as ElectricalHartChannel).BaseRangeText;
					lblSetPoint.Text = TextConverter.Format(this._channel.TargetValue, this._channel.Decimals);
					lblUnit.Text = this._channel.UnitName;
					// Any earlier text box is disposed first, so reassigning Channel leaves one
					// box. The box takes lblValue's font, width and top, and is centred
					// horizontally: for a 240-wide control and a 230-wide box, left is (240 - 230)
					// / 2 = 5.
					if (!_channel.IsCanMeasure && !_channel.IsCanSource)
					{
						if (textBox != null)
						{
							textBox.Dispose();
							textBox = null;
						}
						textBox = new ucTextBox();
						this.textBox.Font = lblValue.Font;
						textBox.Size = new System.Drawing.Size(lblValue.Size.Width, lblValue.Height + 8);
						this.textBox.Location = new System.Drawing.Point((Width - textBox.Width) / 2, lblValue.Top);
						this.textBox.TextSelected = true;
						this.textBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
						this.textBox.Parent = this;
						// Setting Parent adds the box to this control; the label is hidden because
						// the box covers the same spot.
						this.lblValue.Visible = false;
					}
				}
				else
				{
					throw new ArgumentNullException("Channel not be null.");
				}
			}
		}

		[DefaultValue(null)]
		public Unit DisplayUnit
		{
			get
			{
				return this._DisplayUnit;
			}
			set
			{
				// A null or unchanged unit returns early. A new unit reads _channel, so Channel
				// must be set before DisplayUnit.
				if (value == null || this._DisplayUnit == value)
					return;

				this._DisplayUnit = value;
				// LRV and URV are converted from the channel's unit into the display unit, trimmed
				// to the channel's decimals, and shown as "(lrv ~ urv)".
				double lrv = Unit.Convert(this._channel.LRV, this._channel.Unit, this._DisplayUnit);
				double urv = Unit.Convert(this._channel.URV, this._channel.Unit, this._DisplayUnit);
				this.btnRange.Text = string.Format("({0} ~ {1})", BaseChannel.TrimF(lrv, this._channel.Decimals), BaseChannel.TrimF(urv, this._channel.Decimals));
				this.lblUnit.Text = this._DisplayUnit.Name;
			}
		}

		/// <summary>
		/// Returning false keeps the designer from writing Channel into generated code.
		/// </summary>
		private bool ShouldSerializeChannel()
		{
			return false;
		}

		private void textBox_TextChanged(object sender, EventArgs e)
		{
			ucTextBox box = (ucTextBox)sender;
			// Empty text is skipped, and any parse or channel failure is swallowed, so partial
			// entries such as "-" change nothing. A parsed number becomes both the target and the
			// PV.
			if (!String.IsNullOrEmpty(box.Text))
			{
				try
				{
					float value = float.Parse(box.Text);
					this._channel.SetTargetValue(value);
					this._channel.SetPVValue(value);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// These write-only setters overwrite label text directly; later channel or entity events
		/// can replace it.
		/// </summary>
		public string SetPointT
		{
			set
			{
				lblSetPoint.Text = value;
			}
		}

		public string RangeT
		{
			set
			{
				btnRange.Text = value;
			}
		}

		public string UnitT
		{
			set
			{
				lblUnit.Text = value;
			}
		}

		private bool ShouldSerializeRange()
		{
			return false;
		}

		public ucTestModules()
		{
			InitializeComponent();
			base.SuspendLayout();
			this.BackColor = ThemesManager.Theme.BackColor;
			base.ResumeLayout(false);
		}

		/// <summary>
		/// Needs Channel set first, since _channel is used without a null check. Each subscription
		/// is followed by a direct handler call with the current value, so labels show the present
		/// state before any event arrives. Calling this twice adds the handlers twice.
		/// </summary>
		public void RegisterEvents()
		{
			{
				this._channel.OnPVStabledChanged += new OnPVStabledChangedEventHandler(_channel_OnPVStabledChanged);
				this._channel.OnPVUnitChanged += new OnPVUnitChangedEventHandler(_channel_OnPVUnitChanged);
				this._channel.OnPVValueChanged += new OnPVValueChangedEventHandler(_channel_OnPVValueChanged);
				_channel_OnPVStabledChanged(this._channel, this._channel.PVStabled);
				_channel_OnPVValueChanged(this._channel, this._channel.PV);
			}

			Controller.Entity.OnPVValueChanged += new OnPVValueChangedEventHandler(Controller_Entity_OnPVValueChanged);
			Controller.Entity.OnPVStabledChanged += new OnPVStabledChangedEventHandler(Controller_Entity_OnPVStabledChanged);
			Controller.Entity.OnTargetValueChanged += new OnTargerValueChangedEventHandler(Entity_OnTargetPressureChanged);
			Controller_Entity_OnPVValueChanged(Controller.Entity, Controller.Entity.PV);
			Controller_Entity_OnPVStabledChanged(Controller.Entity, Controller.Entity.IsStabled);
			Entity_OnTargetPressureChanged(Controller.Entity, Controller.Entity.TargetValue); 

		}

		public void ClearAllEvents()
		{
			if (_channel != null)
			{
				{
					this._channel.OnPVStabledChanged -= new OnPVStabledChangedEventHandler(_channel_OnPVStabledChanged);
					this._channel.OnPVUnitChanged -= new OnPVUnitChangedEventHandler(_channel_OnPVUnitChanged);
					this._channel.OnPVValueChanged -= new OnPVValueChangedEventHandler(_channel_OnPVValueChanged);
				}
			}
			// Removing a new delegate instance works because delegates compare equal by target and
			// method.
			Controller.Entity.OnPVValueChanged -= new OnPVValueChangedEventHandler(Controller_Entity_OnPVValueChanged);
			Controller.Entity.OnPVStabledChanged -= new OnPVStabledChangedEventHandler(Controller_Entity_OnPVStabledChanged);
			Controller.Entity.OnTargetValueChanged -= new OnTargerValueChangedEventHandler(Entity_OnTargetPressureChanged);
		}

		private void Entity_OnTargetPressureChanged(IChannel sender, double value)
		{
			UIHelper.UIThreadSafe(this, delegate
			{
				// The entity's set point is converted from the entity's unit, but formatted with
				// the entity's decimals either way.
				if(DisplayUnit == null)
					lblSetPoint.Text = TextConverter.Format(value, Controller.Entity.Decimals);
				else
				lblSetPoint.Text = TextConverter.Format(Unit.Convert(value, Controller.Entity.Unit, this.DisplayUnit), Controller.Entity.Decimals);
			});
		}

		/// <summary>
		/// The value array is ignored; the handler reads Channel.PV again inside the UI callback.
		/// </summary>
		private void _channel_OnPVValueChanged(IChannel sender, params double[] value)
		{
			UIHelper.UIThreadSafe(this, delegate()
			{
				if (DisplayUnit == null)
					lblValue.Text = TextConverter.Format(Channel.PV, Channel.Decimals);
				else
					lblValue.Text = TextConverter.Format(Unit.Convert(Channel.PV, Channel.Unit, this.DisplayUnit), Channel.Decimals);
			});
			
		}

		/// <summary>
		/// The sender's PV goes to lblTemperature, converted into DisplayUnit when one is set.
		/// </summary>
		private void Controller_Entity_OnPVValueChanged(IChannel ch, params double[] value)
		{
			UIHelper.UIThreadSafe(this, () =>
			{
				if (DisplayUnit == null)
					lblTemperature.Text = TextConverter.Format(ch.PV, ch.Decimals);
				else
				lblTemperature.Text = TextConverter.Format(Unit.Convert(ch.PV, ch.Unit, this.DisplayUnit), ch.Decimals);
			});
		}

		private void Controller_Entity_OnPVStabledChanged(IChannel ch, bool bStabled)
		{
			UIHelper.UIThreadSafe(this, () =>
			{
				// Stable readings use the theme's stable colour; unstable ones use the highlight
				// colour.
				lblTemperature.ForeColor = bStabled ? ThemesManager.Theme.StabledTextClr : ThemesManager.Theme.HighlightTextClr;	
			});
		}

		private void _channel_OnPVStabledChanged(IChannel ch, bool bStabled)
		{
			UIHelper.UIThreadSafe(this, () =>
			{
				if (lblValue != null)
					lblValue.ForeColor = bStabled ? ThemesManager.Theme.StabledTextClr : ThemesManager.Theme.HighlightTextClr;			
			});
		}

		private void _channel_OnPVUnitChanged(IChannel ch, Unit unit)
		{
			UIHelper.UIThreadSafe(this, () =>
			{
				// With a display unit set, the unit argument is ignored and the range is
				// recomputed in the display unit. Without one, the new unit's name is shown with
				// the channel's RangeText.
				if (this.DisplayUnit != null)
				{
					double lrv = Unit.Convert(Channel.LRV, Channel.Unit, this.DisplayUnit);
					double urv = Unit.Convert(Channel.URV, Channel.Unit, this.DisplayUnit);
					this.btnRange.Text = string.Format("({0} ~ {1})", BaseChannel.TrimF(lrv, Channel.Decimals), BaseChannel.TrimF(urv, Channel.Decimals));
					this.lblUnit.Text = this.DisplayUnit.Name;
					return;
				}
				this.lblUnit.Text = unit.Name;
				this.btnRange.Text = Channel.RangeText;
			});
		}
	}
}
