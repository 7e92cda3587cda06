/*
 * Two-state toggle: a bordered value label (lbVal) that shows nam_val[0] when checked and
 * nam_val[1] when not, next to a caption label (lbNum) holding Text. Clicking the value label
 * flips Checked when AutoCheck is on and then raises this class's Click event. Name_Width and
 * Value_Width resize a label, reposition the other one depending on String_Location, and reset the
 * control width and MinimumSize.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
namespace CommClassLib.UserControls
{
	public class TwoPosCntrl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// This event hides the inherited Click and is raised only from lbVal_Click.
		/// </summary>
		public event EventHandler Click;

		/// <summary>
		/// Расположение текста
		/// </summary>
		public enum TPC_String_Location : int {Right, Left};
		private TPC_String_Location string_Location;

		public const int X_SPACE = 3;
		public const int Y_PADDING = 4;

		//Внутренние переменны состояния
		private bool b_checked = false;
		private string[] nam_val = {"A","B"};
		private string text = "";

		private System.Windows.Forms.Label lbVal;
		private System.Windows.Forms.Label lbNum;
		public bool AutoCheck = true;

		public bool edit_ena = true;
		/// <summary> 
		/// Требуется переменная конструктора.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		// Кофигуратор объекта по умолчанию
		// Создает объект с размером по умолчанию - как для Change_Over
		public TwoPosCntrl()
		{
			InitializeComponent();

			// MinimumSize is pinned to the designer size of 48x20, so the control is not made
			// smaller than that.
			this.MinimumSize = this.Size;	//Мин. размер равен размеру, вычисленному для Change_Over в InitializeComponent
			this.lbNum.AutoSize = false;	// Для радуж-чек. кнопок по умолчанию
		}
		// Конфигуратор для создания объекта с новыми значениями кнопки
		// Используется длиной массива передаваемых значений
		public TwoPosCntrl(string[] _nam_val)
		{
			InitializeComponent();
			this.MinimumSize = this.Size;	//Мин. размер равен размеру, вычисленному для Change_Over в InitializeComponent
			// Arrays shorter than two keep the default {"A","B"}; the label is set again because
			// InitializeComponent already showed the default second value.
			if (_nam_val.Length >= 2) nam_val = _nam_val;
			this.lbVal.Text = nam_val[1];
			this.lbNum.AutoSize = false;	// Для радуж-чек. кнопок по умолчанию
		}

		/// <summary>
		/// Only the width setters read this, so changing it does not move the labels by itself. The
		/// default is Right, the enum's first value.
		/// </summary>
		public TPC_String_Location String_Location
		{
			get{return string_Location;}
			set{string_Location = value;}
		}
		// Ширина метки с названием
		public int Name_Width
		{
			get{return this.lbNum.Width;}
			set
			{
				lbNum.Width = value;
				if (string_Location == TPC_String_Location.Left)
				{
					this.lbVal.Location = 
						new System.Drawing.Point(lbNum.Location.X + lbNum.Width + X_SPACE, 0);
				}
				// The width is the sum of both label widths plus the gap, and MinimumSize follows
				// it so the control is not shrunk below the new width.
				this.Width = lbNum.Width + lbVal.Width + X_SPACE;
				this.MinimumSize = this.Size;

			}
		}
		// Ширина метки со значением
		public int Value_Width
		{
			get{return this.lbVal.Width;}
			set
			{
				lbVal.Width = value; 
				if (string_Location == TPC_String_Location.Right)
				{
					// Example: lbVal at x=0 with width 20 puts lbNum at x=23, y=4, and a 13 px
					// caption then gives a control width of 39 (23+13+3).
					lbNum.Location = 
						new System.Drawing.Point(lbVal.Location.X + lbVal.Width + X_SPACE, Y_PADDING);

					this.Width = lbNum.Location.X + lbNum.Width + X_SPACE;
				}
				else
				{
					this.Width = lbVal.Location.X + lbVal.Width + X_SPACE;
				}
				this.MinimumSize = this.Size;
			}
		}

		// Для совместимости с предыдущей версией компонента
		public bool Checked
		{
			get{return b_checked;}
			set
			{
				// With edit_ena false the assignment is ignored, so clicks do not toggle the
				// value, though Click is still raised.
				if (this.edit_ena)
				{
					b_checked = value;
					if (b_checked)
					{lbVal.Text = nam_val[0];}
					else
					{lbVal.Text = nam_val[1];}
				}
			}
		}

		public override string Text
		{
			get{return text;}
			set
			{
				text = value;
				lbNum.Text = text;
			}
		}

		private void lbVal_Click(object sender, System.EventArgs e)
		{
			// Toggling goes through Checked so that edit_ena is honoured; Click is raised whether
			// or not the state changed.
			if (AutoCheck) Checked = !b_checked;

			if (Click != null)
			{
				Click(this, e);
			}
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
		private void InitializeComponent()
		{
			this.lbVal = new System.Windows.Forms.Label();
			this.lbNum = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lbVal
			// 
			this.lbVal.BackColor = System.Drawing.Color.White;
			this.lbVal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lbVal.Location = new System.Drawing.Point(0, 0);
			this.lbVal.Name = "lbVal";
			this.lbVal.Size = new System.Drawing.Size(20, 20);
			this.lbVal.TabIndex = 0;
			this.lbVal.Text = nam_val[1];
			this.lbVal.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lbVal.Click += new System.EventHandler(this.lbVal_Click);
			// 
			// lbNum
			// 
			this.lbNum.AutoSize = true;
			this.lbNum.Location = new System.Drawing.Point(23, 4);
			this.lbNum.Name = "lbNum";
			this.lbNum.Size = new System.Drawing.Size(13, 13);
			this.lbNum.TabIndex = 1;
			this.lbNum.Text = "0";
			// 
			// TwoPosCntrl
			// 
			this.Controls.Add(this.lbNum);
			this.Controls.Add(this.lbVal);
			this.Name = "TwoPosCntrl";
			this.Size = new System.Drawing.Size(48, 20);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
