/*
 * Provides a WinForms control that shows an unsigned value of up to 64 bits as a grid of cells,
 * one per bit, and lets the user toggle bits with the mouse or keyboard. Size, color and bit-count
 * changes go through RecalculateLayout, which picks a power-of-two line count and rebuilds the two
 * gradient brushes that OnPaint fills cells with. Mouse and key handlers move mSelectedIndex, a
 * position in drawing order, and call OnValueChanged to flip the bit there, which repaints and
 * raises ValueChanged. With BitMSBFirst, position 0 maps to the highest bit, so painting and
 * toggling both convert positions to masks that way.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace BitmaskCtrl
{
    /// <summary>
    /// 	Control that represents a bitmask. Normally 8 bits but could also be greater.
    /// </summary>
	public class BitmaskCtrl_t : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Shared text format for bit labels: no wrapping, centered horizontally and placed at the
		/// top of each cell.
		/// </summary>
		private StringFormat mSF;
		/// <summary>
		/// Set once a Ctrl/Shift arrow sequence has flipped its starting bit, so later steps flip
		/// only the newly reached bit; cleared by ReadOnly and recomputed on key release.
		/// </summary>
		private bool mMultiSelectOperationStart;
		private ulong mValue;

		/// <summary>
		/// Client area shrunk by one pixel on each side; all cell geometry in painting, hit testing
		/// and layout is derived from it.
		/// </summary>
		private Rectangle mBitsDrawRect;
		private Point mLastMousePos;
		/// <summary>
		/// Position of the focused cell in drawing order, not a bit number; with BitMSBFirst,
		/// position 0 is the highest bit.
		/// </summary>
		private int mSelectedIndex;

        private int mBitCount = 8;
        private int mBitStartValue = 0;

        private bool mBitMSBFirst = false;
        private bool mReadOnly = false;
        private Color	mBitNotSetColor = Color.Black;
		private Color	mBitSetColor = Color.DarkRed;

		/// <summary>
		/// Number of rows the cells are split into; RecalculateLayout keeps it a power of two no
		/// larger than the bit count.
		/// </summary>
		private int mCountLines = 1;
		private bool mAutoLayout = true;
		private bool mShowNumbering = true;

		/// <summary>
		/// Gradient brushes sized to one cell, rebuilt whenever colors, bit count or size change,
		/// and disposed in Dispose.
		/// </summary>
		private LinearGradientBrush	mBrSetBit;
		private LinearGradientBrush	mBrNotSetBit;

        /// <summary>
        /// Optional labels keyed by drawing position, shown instead of the number and cut to four
        /// characters.
        /// </summary>
        Dictionary<int, string> bit_names = new Dictionary<int, string>();

        /// <summary>
        /// Occurs whenever the bitmask's value has changed
        /// </summary>
        [Category("BitmaskCtrl"), Description("Occurs whenever the bitmask's value has changed")]
        public event EventHandler ValueChanged;

        /// <summary>
        /// Occurs whenever the bitmask's selection has changed
        /// </summary>
        [Category("BitmaskCtrl"), Description("Occurs whenever the bitmask's selection has changed")]
        public event EventHandler SelectedIndexChanged;

		public BitmaskCtrl_t()
		{
			// Double buffering plus the empty OnPaintBackground lets OnPaint repaint everything
			// without flicker; ResizeRedraw repaints on every resize.
			this.SetStyle(ControlStyles.UserPaint |
						  ControlStyles.ResizeRedraw |
						  ControlStyles.AllPaintingInWmPaint |
						  ControlStyles.OptimizedDoubleBuffer,
						  true);

			mSF = new StringFormat(StringFormatFlags.NoWrap);
			mSF.LineAlignment = StringAlignment.Near;
			mSF.Alignment = StringAlignment.Center;

			this.Font = new Font(this.Font.FontFamily, 6.75f, FontStyle.Regular);
			this.ForeColor = Color.LightGreen;

			InitializeComponent();

			// Runs the size handler once so the draw rectangle, line count and brushes exist
			// before the first paint.
			OnSizeChanged(EventArgs.Empty);
		}


		/// <summary>
		/// 	The font used to display the bit indizes
		/// </summary>
		[DefaultValue(typeof(Font), "Microsoft Sans Serif, 6.75pt")]
		public override Font Font
		{
			get { return base.Font; }
			set { base.Font = value; }
		}

		/// <summary>
		/// 	The font's color
		/// </summary>
		[DefaultValue(typeof(Color), "LightGreen")]
		public override Color ForeColor
		{
			get { return base.ForeColor; }
			set { base.ForeColor = value; }
		}

		/// <summary>
		/// 	The color of a bit that is not set.
		/// </summary>
		[DefaultValue(typeof(Color), "Black"), Category("BitmaskCtrl")]
		public Color BitNotSetColor
		{
			get { return this.mBitNotSetColor; }
			// Goes through RecalculateLayout because the brushes bake in the colors.
			set { this.mBitNotSetColor = value;RecalculateLayout(); }
		}

		/// <summary>
		/// 	The color of a bit that is set
		/// </summary>
		[DefaultValue(typeof(Color), "DarkRed"), Category("BitmaskCtrl")]
		public Color BitSetColor
		{
			get { return this.mBitSetColor; }
			set { this.mBitSetColor = value; RecalculateLayout(); }
		}

        /// <summary>
        /// Start bit numbering with this value
        /// </summary>
        [DefaultValue(0), Category("BitmaskCtrl"), Description("Start bit numbering with this value")]
        public int BitStartValue
        {
            get { return this.mBitStartValue; }
            // Affects only the label text, not masks or Value; start 1 with 8 bits, LSB first,
            // labels the cells 1 to 8.
            set { this.mBitStartValue = value; Invalidate(); }
        }

		/// <summary>
		/// 	true if the bits may be laid out on multiple lines to fit the width
		/// </summary>
		[DefaultValue(true), Category("BitmaskCtrl"), Description("true if the multiline layout should be disabled")]
		public bool AutoLayout
		{
			get { return this.mAutoLayout; }
			set { this.mAutoLayout = value;RecalculateLayout(); }
		}

        /// <summary>
        /// true if the most significant bit should be drawn first
        /// </summary>
        [DefaultValue(false), Category("BitmaskCtrl"), Description("true if the most significant bit should be drawn first")]
        public bool BitMSBFirst
        {
            get { return this.mBitMSBFirst; }
            set { this.mBitMSBFirst = value; Invalidate(); }
        }

        /// <summary>
        /// true if bitmask indizes should be displayed
        /// </summary>
        [DefaultValue(true), Category("BitmaskCtrl"), Description("true if bitmask indizes should be displayed")]
        public bool ShowNumbering
        {
            get { return this.mShowNumbering; }
            set { this.mShowNumbering = value; Invalidate(); }
        }

        /// <summary>
        /// Disable user's input
        /// </summary>
        [DefaultValue(false), Category("BitmaskCtrl"), Description("Disable user's input")]
        public bool ReadOnly
        {
            get { return this.mReadOnly; }
            set
            {
                this.mReadOnly = value;
                // Leaving or entering read-only starts with no multi-select sequence in progress.
                this.mMultiSelectOperationStart = false;
                Invalidate();
            }
        }

        /// <summary>
        /// The bit index  where the cursor is currently
        /// </summary>
        [Browsable(false)]
        public int SelectedIndex
        {
            get
            {
                // Converts the drawing position to a bit number: with 8 bits MSB first, position 0
                // reports 7.
                if (!this.mBitMSBFirst)
                    return this.mSelectedIndex;
                else
                    return this.mBitCount - 1 - this.mSelectedIndex;
            }
        }

        /// <summary>
        /// The count of bits displayed (The datatype).
        /// </summary>
        [DefaultValue(8), Category("BitmaskCtrl"), Description("The count of bits displayed (The datatype).")]
        public int BitCount
        {
            get { return this.mBitCount; }
            set
            {
                // The limit matches the 64 bits of the ulong value that the shift masks address.
                if (value < 0 || value > 64)
                    throw new System.NotSupportedException(string.Format("BitCounts between 0 and 64 are supported only!"));

                this.mBitCount = value;
                this.RecalculateLayout();
            }
        }

        /// <summary>
        /// The Bitmask's value itself.
        /// </summary>
        [DefaultValue(0), Category("BitmaskCtrl"), Description("The Bitmask's value itself.")]
        public ulong Value
        {
            get { return this.mValue; }
            set
            {
                // Setting Value does not raise ValueChanged; only user toggles do.
                this.mValue = value;
                Invalidate();
            }
        }

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);

			mBitsDrawRect = this.ClientRectangle;
			mBitsDrawRect.Inflate(-1, -1);
			RecalculateLayout();
		}

		protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
		{
			if (!mReadOnly)
			{
				// Either Ctrl or Shift held turns arrow movement into toggling.
				bool multiSelection = (Control.ModifierKeys & Keys.Control) > 0 || (Control.ModifierKeys & Keys.Shift) > 0;

			  	int selectIndex = mSelectedIndex;
				switch (keyData)
				{
					// Space flips the bit under the cursor.
					case Keys.Space:
						OnValueChanged();
						return true;
					case Keys.Left:
					// In the Keys enum, LButton, MButton and Space together give the Left key
					// code, so these cases are Shift+Left and Ctrl+Left.
					case Keys.LButton | Keys.MButton | Keys.Space | Keys.Shift:
					case Keys.LButton | Keys.MButton | Keys.Space | Keys.Control:
						selectIndex--;
						// Moving left from position 0 wraps to the last cell.
						if (selectIndex < 0)
							selectIndex = mBitCount - 1;

						if (multiSelection)
						{
							// The first step of a sequence also flips the starting bit, so
							// Shift+Left from position 3 flips 3, then 2; later steps flip only
							// the new position.
							if (!mMultiSelectOperationStart)
							{
								OnValueChanged();
								mMultiSelectOperationStart = true;
							}
							mSelectedIndex = selectIndex;
							OnValueChanged();
						}
						else
						{
							mSelectedIndex = selectIndex;
							Invalidate();
						}
						if (SelectedIndexChanged != null)
							SelectedIndexChanged(this, EventArgs.Empty);
						return true;
					case Keys.Right:
					// Same encoding: LButton, RButton, MButton and Space give the Right key code,
					// so these are Shift+Right and Ctrl+Right.
					case Keys.LButton | Keys.RButton | Keys.MButton | Keys.Space | Keys.Shift:
					case Keys.LButton | Keys.RButton | Keys.MButton | Keys.Space | Keys.Control:
						selectIndex++;
						// Moving right past the last cell wraps to position 0.
						if (selectIndex >= mBitCount)
							selectIndex = 0;

						if (multiSelection)
						{
							if (!mMultiSelectOperationStart)
							{
								OnValueChanged();
								mMultiSelectOperationStart = true;
							}
							mSelectedIndex = selectIndex;
							OnValueChanged();
						}
						else
						{
							mSelectedIndex = selectIndex;
							Invalidate();
						}
						if (SelectedIndexChanged != null)
							SelectedIndexChanged(this, EventArgs.Empty);
						return true;
				}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);

			// Keeps the sequence open while a modifier is still held, so the next arrow press
			// flips only the newly reached bit.
			mMultiSelectOperationStart = (Control.ModifierKeys & Keys.Shift) != 0 ||
										 (Control.ModifierKeys & Keys.Control) != 0;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (mReadOnly)
				return;
			// A press with either button flips the bit whose position the preceding mouse moves
			// selected.
			OnValueChanged();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// Ignores repeated move events at the same point.
			if (mLastMousePos == e.Location)
				return;

			int selectIndex = mSelectedIndex;

			int perLine = mBitCount / mCountLines;
			float w = (float)mBitsDrawRect.Width / perLine;
			float h = (float)mBitsDrawRect.Height / mCountLines;


			// Column from x plus row times cells per line; width 160, 8 bits and one line give w
			// 20, so x 45 maps to position 2.
			int xpos = (int)((e.Location.X - mBitsDrawRect.Left) / w);
			xpos += (int)((e.Location.Y - mBitsDrawRect.Top) / h) * perLine;

			mSelectedIndex = xpos;
			// Clamping puts positions outside the grid on the first or last cell.
			if (mSelectedIndex < 0)
				mSelectedIndex = 0;
			if (mSelectedIndex >= mBitCount)
				mSelectedIndex = mBitCount - 1;

			if (selectIndex != mSelectedIndex)
			{
				if (SelectedIndexChanged != null)
					SelectedIndexChanged(this, EventArgs.Empty);
				if (mReadOnly)
					return;
				// With a button held, each newly entered cell is flipped, so a drag toggles a
				// whole range.
				if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
					OnValueChanged();
				else
					Invalidate();
			}

			mLastMousePos = e.Location;
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			if (mReadOnly)
				return;
			Invalidate();
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			if (mReadOnly)
				return;
			Invalidate();
		}

		/// <summary>
		/// Left empty because OnPaint fills the whole client area itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e) { }

		protected override void OnPaint(PaintEventArgs e)
		{
			// Nothing to draw when the control has no area; RecalculateLayout also skips brush
			// creation then.
			if (mBitsDrawRect.Height == 0 || mBitsDrawRect.Width == 0)
				return;

			// draw empty background
			using (Brush bg = new SolidBrush(this.BackColor))
			{
				e.Graphics.FillRectangle(bg, this.ClientRectangle);
			}

			int perLine = mBitCount / mCountLines;
			float w = (float)mBitsDrawRect.Width / perLine;
			float h = (float)mBitsDrawRect.Height / mCountLines;
			SizeF bitSize = new SizeF(w, h);

			Point bitPaintPoint = mBitsDrawRect.Location;

			// Starts at bit 0, or at the top bit when MSB first, e.g. 0x80 for 8 bits, then shifts
			// one step per cell; for 64 bits the shift yields the sign bit, which the ulong cast
			// keeps as bit 63.
			ulong mask = (ulong)(this.mBitMSBFirst ? (1L << (this.mBitCount - 1)) : 1);

			for (int j = 0; j < mBitCount; j++)
			{
				Rectangle bitRect = new Rectangle(bitPaintPoint, bitSize.ToSize());
				bitRect.Inflate(-1, -1);
				e.Graphics.FillRectangle((mValue & mask) > 0 ? mBrSetBit : mBrNotSetBit, bitRect);

				if (mShowNumbering)
				{
					// Labels count down when MSB first: 8 bits with start 0 gives 7 at j 0.
					string bitIndex = mBitMSBFirst ?
                        (this.mBitCount - j + this.mBitStartValue - 1).ToString() : (j + this.mBitStartValue).ToString();

			        // Names are looked up by drawing position j, not bit number, so with MSB first
			        // key 0 labels the top bit.
			        if (bit_names != null && bit_names.ContainsKey(j))
			        {
			            string bit_name_in;
			            bit_names.TryGetValue(j, out bit_name_in);
                        if (bit_name_in.Length > 4)
                        {
                            bitIndex = bit_name_in.Substring(0, 4);
                        }
                        else
                        {
                            bitIndex = bit_name_in;
                        }
                    }


					using (Brush num = new SolidBrush(this.ForeColor))
					{
						e.Graphics.DrawString(bitIndex, this.Font, num, bitRect, mSF);
					}
				}

				// The focus rectangle appears only when editable and focused, matching the
				// invalidates in the focus handlers.
				if (!this.mReadOnly && this.Focused)
				{
					if (this.mSelectedIndex == j)
					{
						bitRect.Inflate(-2, -2);
						ControlPaint.DrawFocusRectangle(e.Graphics, bitRect);
					}
				}

				// After the last cell of a row, return to the left edge and drop one row: (j + 1)
				// * h / perLine is the row count times h, e.g. perLine 8 and j 7 give top + h.
				if ((j + 1) % perLine == 0)
				{
					bitPaintPoint.X = mBitsDrawRect.Left;
					bitPaintPoint.Y = mBitsDrawRect.Top + (int)(((j + 1) * h) / perLine);
				}
				else
				{
					// Each x is recomputed from Left with the float width, so integer rounding
					// does not accumulate across the row.
					bitPaintPoint.X = (int)(mBitsDrawRect.Left + ((j + 1) % perLine) * w);
				}

				if (this.mBitMSBFirst)
					mask >>= 1;
				else
					mask <<= 1;
			}

		}

		private void OnValueChanged()
		{
			// mSelectedIndex is a drawing position, so MSB first shifts the top bit right by it: 8
			// bits, position 2 gives 0x80 >> 2 = 0x20, bit 5.
			ulong mask = mBitMSBFirst ? ((ulong)(1L << (this.mBitCount - 1))) >> mSelectedIndex : (ulong)(1L << mSelectedIndex);

			if ((mValue & mask) > 0)
				mValue &= ~mask;
			else
				mValue |= mask;

			Invalidate();

			// Raised after every user toggle; the Value setter does not come here.
			if (ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);
		}

		private void RecalculateLayout()
		{
			int perLine;
			if (!mAutoLayout)
			{
				mCountLines = 1;
			}
			else
			{
				// The cell width is estimated as the bit count's text width plus 2 px.
				Size s = TextRenderer.MeasureText(mBitCount.ToString(), this.Font);
				s.Width += 2;
				mCountLines = 1;
				// Doubles the line count until cells fit or a further doubling would exceed the
				// bit count: 16 cells of 12 px need 192 px on one line and 96 on two, so a 100 px
				// area gets two lines.
				while (s.Width * mBitCount / mCountLines > mBitsDrawRect.Width && (mCountLines << 1) <= mBitCount)
					mCountLines <<= 1;
			}


			// The line count is still updated, but brushes are only built once there is an area to
			// size them.
			if (mBitsDrawRect.Width == 0 || mBitsDrawRect.Height == 0)
				return;

			if (mBrSetBit != null)
				mBrSetBit.Dispose();
			if (mBrNotSetBit != null)
				mBrNotSetBit.Dispose();

			perLine = mBitCount / mCountLines;
			float w = (float)mBitsDrawRect.Width / perLine;
			float h = (float)mBitsDrawRect.Height / mCountLines;
			SizeF bitSize = new SizeF(w, h);
			// The brush rectangle is one cell at the origin; the vertical gradient runs from the
			// bit color to the window color and tiles every cell height.
			RectangleF emptyRect = new RectangleF(Point.Empty, bitSize);
			mBrSetBit = new LinearGradientBrush(emptyRect, mBitSetColor, SystemColors.Window, LinearGradientMode.Vertical);
			mBrNotSetBit = new LinearGradientBrush(emptyRect, mBitNotSetColor, SystemColors.Window, LinearGradientMode.Vertical);

			Invalidate();
		}

	    public void AddToBitNameDict(int key, string val )
	    {
            // Dictionary.Add throws if the position already has a name; the key is a drawing
            // position, not a bit number.
            this.bit_names.Add(key, val);
	    }

		#region Component Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The brushes are not in the designer container, so they are released here.
				if (mBrSetBit != null)
					mBrSetBit.Dispose();
				if (mBrNotSetBit != null)
					mBrNotSetBit.Dispose();
			}
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		// Required by the Windows Form Designer
		private System.ComponentModel.IContainer components = null;


		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // BitmaskCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Name = "BitmaskCtrl";
            this.ResumeLayout(false);
    }
		#endregion
	}
}
