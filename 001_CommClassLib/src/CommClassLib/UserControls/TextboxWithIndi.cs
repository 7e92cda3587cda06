/*
 * Shows a caption with a number, a bordered value and a coloured status lamp in one row. lbName
 * holds the caption, lbValue mirrors Text, and lbIndi is coloured by IndiState. SetTextLb stores
 * the caption and lays the three labels out left to right, then fixes the control's size to fit
 * them.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace CommClassLib.UserControls
{
	/// <summary>
	/// Класс контрола "Поле ввода с индикацией"
	/// </summary>
	public class TextboxWithIndi : UserControl
	{
		private Label lbValue;
		private Label lbIndi;
		private Boolean indi_state;
		private int num_val;
		private Label lbName;
		private Color OK_color = Color.LawnGreen;
		private Color BAD_color = Color.DarkRed;
		private string text = "";
		private string name = "";
		private const int NUMERATION_WIDTH = 30;		//Ширина метки с порядковым номером
		private const int CONTROL_SPACES = 2;			//Расстояния между контролами по умолчанию
		private System.ComponentModel.IContainer components = null;
        
		public TextboxWithIndi()
		{
			InitializeComponent();
		}
		public override string Text
		{
			get{return text;}
			set
			{
				text = value;
				this.lbValue.Text = text;
			}
		}
		public bool IndiState
		{
			get{return indi_state;}
			set
			{
				indi_state = value;
				// true shows DarkRed and false shows LawnGreen.
				lbIndi.BackColor = indi_state ? BAD_color : OK_color;
			}
		}
		public int Num_val
		{
			get {return num_val;}
			set
			{
				num_val = value;
				// The caption comes from the name saved by SetTextLb, which does not update this
				// label, so after calling SetTextLb the label only changes when Num_val is set
				// again.
				lbName.Text = name + "№"+ num_val.ToString();
			}
		}
		public void SetTextLb(string _text)
		{
			name = _text;
			Size size = TextRenderer.MeasureText(_text, this.Font);
			// Example: a caption 40 px wide makes lbName 70 px, lbValue x=75 (3+70+2), lbIndi
			// x=131 (75+54+2), and a minimum and actual size of 156x27 (131+23+2 by 2*2+23).
			this.lbName.Width = size.Width + NUMERATION_WIDTH;
			lbValue.Location = new Point(lbName.Width + lbName.Location.X + CONTROL_SPACES, lbValue.Location.Y);
			lbIndi.Location = new Point(lbValue.Width + lbValue.Location.X + CONTROL_SPACES, lbValue.Location.Y);
			this.MinimumSize = 
				new Size(lbIndi.Location.X + lbIndi.Width + CONTROL_SPACES, (2 * lbIndi.Location.Y + lbIndi.Height));
			this.Size = this.MinimumSize;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lbValue = new System.Windows.Forms.Label();
			this.lbIndi = new System.Windows.Forms.Label();
			this.lbName = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lbValue
			// 
			this.lbValue.BackColor = System.Drawing.Color.White;
			this.lbValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lbValue.Location = new System.Drawing.Point(94, 2);
			this.lbValue.Name = "lbValue";
			this.lbValue.Size = new System.Drawing.Size(54, 23);
			this.lbValue.TabIndex = 0;
			// 
			// lbIndi
			// 
			this.lbIndi.BackColor = System.Drawing.Color.White;
			this.lbIndi.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lbIndi.Location = new System.Drawing.Point(154, 2);
			this.lbIndi.Name = "lbIndi";
			this.lbIndi.Size = new System.Drawing.Size(23, 23);
			this.lbIndi.TabIndex = 1;
			// 
			// lbName
			// 
			this.lbName.BackColor = System.Drawing.Color.Transparent;
			this.lbName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lbName.Location = new System.Drawing.Point(3, 0);
			this.lbName.Name = "lbName";
			this.lbName.Size = new System.Drawing.Size(54, 23);
			this.lbName.TabIndex = 2;
			// 
			// TextboxWithIndi
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lbName);
			this.Controls.Add(this.lbIndi);
			this.Controls.Add(this.lbValue);
			this.Name = "TextboxWithIndi";
			this.Size = new System.Drawing.Size(180, 25);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
