using System.ComponentModel;
using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
	/// <summary>
	/// Text position rule
	/// </summary>
	public class TextPositionRule : INotifyPropertyChanged
	{
		/// <summary>
		/// TextFontSize
		/// </summary>
		public FontSizeEnumerationType TextFontSize
		{
			// Font size, placement and offset setters raise no PropertyChanged. Only the Btl
			// values below notify.
			get => _textFontSize;
			set { _textFontSize = value; }
		}

		private FontSizeEnumerationType _textFontSize = FontSizeEnumerationType.Small;

		/// <summary>
		/// Represents the position where to put the text related to element mark.
		/// </summary>
		public TextPositioningType TextPlacement
		{
			get => _textPlacement;
			set { _textPlacement = value; }
		}

		private TextPositioningType _textPlacement = TextPositioningType.End;

		/// <summary>
		/// Represents how big the text offset amount is from the end of the part length
		/// </summary>
		public double TextPositionOffset
		{
			get => _textPositionOffset;
			set { _textPositionOffset = value; }
		}

		/// <summary>
		/// Initial value for new rules, and for loaded files that omit this element.
		/// </summary>
		private double _textPositionOffset = 0.8202099737532808;

		#region Btl Marking

		/// <summary>
		/// The text yes no BTL
		/// </summary>
		public BtlMarkingTextYesNo _textYesNoBtl { get; set; } = BtlMarkingTextYesNo.No;
		/// <summary>
		/// Gets or sets the text yes no BTL.
		/// </summary>
		/// <value>The text yes no BTL.</value>
		public BtlMarkingTextYesNo TextYesNoBtl
		{
			// The underscore property is also public, so XmlSerializer writes both names. Both
			// hold one shared value.
			get { return _textYesNoBtl; }
			set
			{
				// Notifies by a string literal, which must be renamed along with the property.
				// TextCrossMeasOffset uses nameof instead.
				_textYesNoBtl = value;
				OnPropertyChanged("TextYesNoBtl");
			}
		}


		/// <summary>
		/// The vertical position BTL
		/// </summary>
		public BtlMarkingVerticalPosition _verticalPositionBtl { get; set; } = BtlMarkingVerticalPosition.Center;
		/// <summary>
		/// Gets or sets the vertical position BTL.
		/// </summary>
		/// <value>The vertical position BTL.</value>
		public BtlMarkingVerticalPosition VerticalPositionBtl
		{
			get { return _verticalPositionBtl; }
			set
			{
				_verticalPositionBtl = value;
				OnPropertyChanged("VerticalPositionBtl");
			}
		}

		/// <summary>
		/// The horizontal position BTL
		/// </summary>
		public BtlMarkingHorizontalPosition _horizontalPositionBtl { get; set; } = BtlMarkingHorizontalPosition.Right;

		/// <summary>
		/// Gets or sets the horizontal position BTL.
		/// </summary>
		/// <value>The horizontal position BTL.</value>
		public BtlMarkingHorizontalPosition HorizontalPositionBtl
		{
			get { return _horizontalPositionBtl; }
			set
			{
				_horizontalPositionBtl = value;
				OnPropertyChanged("HorizontalPositionBtl");
			}
		}

		/// <summary>
		/// The height of text
		/// </summary>
		public double _heightOfText { get; set; } = 0.03280839895013123;

		/// <summary>
		/// Gets or sets the height of text.
		/// </summary>
		/// <value>The height of text.</value>
		public double HeightOfText
		{
			get { return _heightOfText; }
			set
			{
				_heightOfText = value;
				OnPropertyChanged("HeightOfText");
			}
		}

		/// <summary>
		/// The text cross meas offset
		/// </summary>
		public double _textCrossMeasOffset { get; set; }

		/// <summary>
		/// TextCrossMeasOffset
		/// </summary>
		public double TextCrossMeasOffset
		{
			get { return _textCrossMeasOffset; }
			set
			{
				_textCrossMeasOffset = value;
				OnPropertyChanged(nameof(TextCrossMeasOffset));
			}
		}

		#endregion

		#region INotifyPropertyChanged impl
		/// <summary>
		/// Property changed
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Called when [property changed].
		/// </summary>
		/// <param name="name">The name.</param>
		protected void OnPropertyChanged(string name)
		{
			// The handler is copied so that an unsubscribe between the null check and the call
			// cannot leave it null.
			var handler = PropertyChanged;

			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(name));
			}
		}

		#endregion
	}
}
