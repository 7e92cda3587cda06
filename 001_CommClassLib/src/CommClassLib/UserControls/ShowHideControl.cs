/*
 * Collapsible panel: a clickable header strip (pan_Hider) with a chevron and a
 * "Развернуть"/"Свернуть" caption above a content panel (panControls) whose children are shown or
 * hidden. Clicking the header toggles between Open and Close while CanChangeState is true. Open
 * resizes the control to MaxHeight, and Close shrinks it to the header height. The OpenCloseState
 * setter drives the same Open and Close methods, and AlwaysOpen also collapses the header so the
 * content starts at the top.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CommClassLib.UserControls
{
	public class ShowHideControl : UserControl
	{
		public enum enumOpenCloseState:int {Open = 0, AlwaysOpen = 1, Close = 2};
		private enumOpenCloseState openCloseState = enumOpenCloseState.Close;
		private bool canChangeState = true;

		
		protected const int PADDING_LINE = 9;
		private const float WIDTH_LINE = 1f;

		private RectangleF hrect1;
		private RectangleF hrect2;
		private RectangleF vrect1;
		private RectangleF vrect2;

		private const string STRING_TO_OPEN = "Развернуть";
		private const string STRING_TO_CLOSE = "Свернуть";
		
		/// <summary> 
		/// Требуется переменная конструктора.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		public System.Windows.Forms.Panel pan_Hider;
		public System.Windows.Forms.Panel panControls;

		public enumOpenCloseState OpenCloseState {
			get {return openCloseState;}
			set {
				this.openCloseState = value;
				switch(this.openCloseState){
					case enumOpenCloseState.Open:
						this.Open();
						break;
					// Moves the content to the top and sets the header height to 0 before opening,
					// so Open gives panControls the whole MaxHeight.
					case enumOpenCloseState.AlwaysOpen:
						this.panControls.Location = new Point(0,0);
						this.pan_Hider.Height =0;
						this.Open();
						break;
					case enumOpenCloseState.Close:
						this.Close();
						break;
				}
				pan_Hider.Invalidate();
				}
		}

		public bool CanChangeState {
			get {return canChangeState;}
			set {
				this.canChangeState = value;
				this.pan_Hider.Invalidate();
			}
		}
		/// <summary>
		/// Open sizes the whole control to this value and panControls to this value minus the
		/// header height; only this class and derived ones can set it.
		/// </summary>
		protected int MaxHeight { get; set;}

		private void InitializeComponent()
		{
			this.pan_Hider = new System.Windows.Forms.Panel();
			this.panControls = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// pan_Hider
			// 
			this.pan_Hider.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right));
			this.pan_Hider.Location = new System.Drawing.Point(0, 0);
			this.pan_Hider.Name = "pan_Hider";
			this.pan_Hider.Size = new System.Drawing.Size(150, 25);
			this.pan_Hider.TabIndex = 0;
			this.pan_Hider.Click += new System.EventHandler(this.panel1_Click);
			this.pan_Hider.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
			// 
			// panControls
			// 
			this.panControls.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right);
			this.panControls.Location = new System.Drawing.Point(0, 25);
			this.panControls.Name = "panControls";
			this.panControls.Size = new System.Drawing.Size(150, 135);
			this.panControls.TabIndex = 1;
			// 
			// ShowHideControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panControls);
			this.Controls.Add(this.pan_Hider);
			this.Name = "ShowHideControl";
			this.ResumeLayout(false);
			this.ResizeRedraw = false;

		}
		
		public ShowHideControl()
		{
			InitializeComponent();

			// Chevron geometry for the 25 px header and 9 px padding: hrect1 is (9,9) 7x3.5 and
			// hrect2 is (9,12.5) 7x3.5, giving the closed '>' strokes (9,9)-(16,12.5)-(9,16); the
			// v rects swap width and height, giving the open 'V' strokes (9,9)-(12.5,16)-(16,9).
			// These rectangles are computed once here from the header height.
			hrect1 = new RectangleF(new PointF(PADDING_LINE, PADDING_LINE),
								new SizeF(pan_Hider.Height-PADDING_LINE*2, (pan_Hider.Height-PADDING_LINE*2) /2 ));
			
			hrect2 = new RectangleF(new PointF(PADDING_LINE, hrect1.Y + hrect1.Height), 
				hrect1.Size);

			vrect1 = new RectangleF(new PointF(PADDING_LINE, PADDING_LINE),
				new SizeF(hrect1.Size.Height, hrect1.Size.Width));

			vrect2 = new RectangleF(new PointF(vrect1.X + vrect1.Width, PADDING_LINE),
				vrect1.Size);

			// Starts collapsed: Close hides every child of panControls and shrinks the control to
			// the header height.
			this.OpenCloseState = enumOpenCloseState.Close;
			this.pan_Hider.Invalidate();
		}
		
		private void panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			using (Brush b = new SolidBrush( Color.DarkSlateGray)){
				using (Pen p = new Pen(b, 1.0f)){
					SizeF cSize = g.MeasureString(STRING_TO_OPEN, this.pan_Hider.Font);
					// With CanChangeState false nothing is drawn on the header, neither chevron
					// nor caption.
					if (this.CanChangeState){
						if (this.openCloseState == enumOpenCloseState.Close){
							g.DrawLine(p, hrect1.X,hrect1.Y, hrect1.Width+hrect1.X, hrect1.Height+hrect1.Y);
							g.DrawLine(p, hrect2.Width+hrect2.X,hrect2.Y, hrect2.X, hrect2.Height+hrect2.Y);
							// The caption starts at x=25 (the chevron's right edge at 16, plus 9)
							// and is centred vertically using the height measured for
							// STRING_TO_OPEN, which is reused for STRING_TO_CLOSE.
							g.DrawString(STRING_TO_OPEN, pan_Hider.Font, b, new PointF(hrect1.Width+hrect1.X+PADDING_LINE,(pan_Hider.Height-(int)cSize.Height) / 2));
						} else {
							g.DrawLine(p, vrect1.X,vrect1.Y, vrect1.Width+vrect1.X, vrect1.Height+vrect1.Y);
							g.DrawLine(p, vrect2.Width+vrect2.X,vrect2.Y, vrect2.X, vrect2.Height+vrect2.Y);
							g.DrawString(STRING_TO_CLOSE, pan_Hider.Font, b, new PointF(hrect1.Width+hrect1.X+PADDING_LINE,(pan_Hider.Height-(int)cSize.Height) / 2));
						}

					}
				}
			}
		}

		private void panel1_Click(object sender, System.EventArgs e)
		{
			if (this.CanChangeState){
				// Any state other than Close, including AlwaysOpen, toggles to Close.
				if (this.openCloseState == enumOpenCloseState.Close){
					this.openCloseState = enumOpenCloseState.Open;
					this.Open();
				}else {
					this.openCloseState = enumOpenCloseState.Close;
					this.Close();
				}
				pan_Hider.Invalidate();
			}
		}
		protected void Close()
		{
			foreach (Control ctr in this.panControls.Controls)
					ctr.Visible = false;
			this.panControls.Height = 0;
			this.Height = this.pan_Hider.Height;
		}
		private void Open()
		{
			foreach (Control ctr in this.panControls.Controls)
				ctr.Visible = true;
			// Height is set first, so that panControls receives whatever remains under the header.
			this.Height = this.MaxHeight;
			panControls.Height = this.Height - this.pan_Hider.Height;
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// 
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	}
}
