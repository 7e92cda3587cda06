/*
 * Holds the per-state back and border colors, the outline shape, corner smoothing, rotation and
 * image inset that CustomButton paints with. Each setter stores a new value only when it differs
 * from the old one, then raises ParameterChanged, which the owning button turns into a repaint.
 * GetBackBrush and GetBorderBrush map a CustomButton.States value to a new SolidBrush on each
 * call. The attached TypeConverter exposes every property so the designer can edit an instance as
 * a nested object.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using CommClassLib.Utils;

namespace CommClassLib.Controls
{
    /// <summary>
    /// The converter below lists this class's properties, so the property grid shows an Appearance
    /// as an expandable node.
    /// </summary>
    [TypeConverter(typeof(CustomButtonAppearanceTypeConverter))]
    public class CustomButtonAppearance
    {
        /// <summary>
        /// Each color setter compares with Color's equality, which also compares names, so a named
        /// color and an identical ARGB value count as different and still raise ParameterChanged.
        /// </summary>
        Color _BackColorIdle = SystemColors.Control;


        [Browsable(true)]
        [Category("Фон")]
        [DefaultValue(typeof(Color), @"Control")]
        public Color BackColorIdle
        {
            get { return _BackColorIdle; }
            set
            {
                if (Color.Equals(_BackColorIdle, value) == false)
                {
                    _BackColorIdle = value;
                    OnParameterChanged();
                }
            }
        }

        Color _BackColorFocus = SystemColors.Control;

        [Browsable(true)]
        [Category("Фон")]
        [DefaultValue(typeof(Color), @"Control")]
        public Color BackColorFocus
        {
            get { return _BackColorFocus; }
            set
            {
                if (Color.Equals(_BackColorFocus, value) == false)
                {
                    _BackColorFocus = value;
                    OnParameterChanged();
                }
            }
        }

        Color _BackColorPushed = SystemColors.InactiveCaption;

        [Browsable(true)]
        [Category("Фон")]
        [DefaultValue(typeof(Color), @"InactiveCaption")]
        public Color BackColorPushed
        {
            get { return _BackColorPushed; }
            set
            {
                if (Color.Equals(_BackColorPushed, value) == false)
                {
                    _BackColorPushed = value;
                    OnParameterChanged();
                }
            }
        }

        Color _BackColorBlocked = SystemColors.ControlLight;
        [Browsable(true)]
        [Category("Фон")]
        [DefaultValue(typeof(Color), @"ControlLight")]
        public Color BackColorBlocked
        {
            get { return _BackColorBlocked; }
            set
            {
                if (Color.Equals(_BackColorBlocked, value) == false)
                {
                    _BackColorBlocked = value;
                    OnParameterChanged();
                }
            }
        }

        /// <summary>
        /// Picks the back color for the state and wraps it in a new SolidBrush on every call, so
        /// the caller owns the brush. A value outside the four states falls back to black.
        /// </summary>
        public Brush GetBackBrush(CustomButton.States state)
        {
            Brush br = null;
            Color c = Color.Black;
            switch (state)
            {
                case CustomButton.States.Idle: c = BackColorIdle; break;
                case CustomButton.States.Focus: c = BackColorFocus; break;
                case CustomButton.States.Pushed: c = BackColorPushed; break;
                case CustomButton.States.Blocked: c = BackColorBlocked; break;
            }
            br = new SolidBrush(c);
            return br;
        }


        /// <summary>
        /// Border colors follow the same pattern; CustomButton strokes its outline with a 1-pixel
        /// pen built from the brush that GetBorderBrush returns.
        /// </summary>
        Color _BorderColorIdle = SystemColors.ActiveBorder;

        [Browsable(true)]
        [Category("Граница")]
        [DefaultValue(typeof(Color), @"Control")]
        public Color BorderColorIdle
        {
            get { return _BorderColorIdle; }
            set
            {
                if (Color.Equals(_BorderColorIdle, value) == false)
                {
                    _BorderColorIdle = value;
                    OnParameterChanged();
                }
            }
        }

        Color _BorderColorFocus = SystemColors.HotTrack;

        [Browsable(true)]
        [Category("Граница")]
        [DefaultValue(typeof(Color), @"HotTrack")]
        public Color BorderColorFocus
        {
            get { return _BorderColorFocus; }
            set
            {
                if (Color.Equals(_BorderColorFocus, value) == false)
                {
                    _BorderColorFocus = value;
                    OnParameterChanged();
                }
            }
        }

        Color _BorderColorPushed = SystemColors.HotTrack;

        [Browsable(true)]
        [Category("Граница")]
        [DefaultValue(typeof(Color), @"HotTrack")]
        public Color BorderColorPushed
        {
            get { return _BorderColorPushed; }
            set
            {
                if (Color.Equals(_BorderColorPushed, value) == false)
                {
                    _BorderColorPushed = value;
                    OnParameterChanged();
                }
            }
        }

        Color _BorderColorBlocked = SystemColors.ActiveBorder;
        [Browsable(true)]
        [Category("Граница")]
        [DefaultValue(typeof(Color), @"ControlLight")]
        public Color BorderColorBlocked
        {
            get { return _BorderColorBlocked; }
            set
            {
                if (Color.Equals(_BorderColorBlocked, value) == false)
                {
                    _BorderColorBlocked = value;
                    OnParameterChanged();
                }
            }
        }

        /// <summary>
        /// Same mapping as GetBackBrush, but for border colors; it returns a new brush each call
        /// and uses black for an unknown state.
        /// </summary>
        public Brush GetBorderBrush(CustomButton.States state)
        {
            Brush br = null;
            Color c = Color.Black;
            switch (state)
            {
                case CustomButton.States.Idle: c = BorderColorIdle; break;
                case CustomButton.States.Focus: c = BorderColorFocus; break;
                case CustomButton.States.Pushed: c = BorderColorPushed; break;
                case CustomButton.States.Blocked: c = BorderColorBlocked; break;
            }
            br = new SolidBrush(c);
            return br;
        }


        /// <summary>
        /// Passed together with Smoothing and SmoothingDirection to ViewUtils.AddShape inside
        /// CustomButton.GetGraphicsPath.
        /// </summary>
        Shapes _Shape = Shapes.Rectangle;
        [Browsable(true)]
        [Category("Прочее")]
        [DefaultValue(Shapes.Rectangle)]
        public Shapes Shape
        {
            get { return _Shape; }
            set
            {
                Shapes o = _Shape, n = value;
                if (o != n)
                {
                    _Shape = n;
                    OnParameterChanged();
                }
            }
        }

        /// <summary>
        /// Uses an exact float comparison, so any different value, however small, raises
        /// ParameterChanged.
        /// </summary>
        protected float _Smoothing = 0;
        [Browsable(true)]
        [Category("Прочее")]
        [DefaultValue(0)]
        [Description("Насколько закруглена форма кнопки.")]
        public float Smoothing
        {
            get { return _Smoothing; }
            set
            {

                if (this._Smoothing != value)
                {
                    this._Smoothing = value;
                    OnParameterChanged();
                }
            }
        }

        Direction8 _SmoothingDirection = Direction8.All;
        [Browsable(true)]
        [Category("Прочее")]
        [DefaultValue(Direction8.All)]
        public Direction8 SmoothingDirection
        {
            get { return _SmoothingDirection; }
            set
            {
                Direction8 o = _SmoothingDirection, n = value;
                if (o != n)
                {
                    _SmoothingDirection = n;
                    OnParameterChanged();
                }
            }
        }

        /// <summary>
        /// Degrees, applied by CustomButton about the top-left corner of the shape bounds; the
        /// rotated shape also becomes the button's hit region.
        /// </summary>
        float _Rotation = 0;
        [Browsable(true)]
        [Category("Прочее")]
        [DefaultValue(3)]
        public float Rotation
        {
            get { return _Rotation; }
            set
            {
                float o = _Rotation, n = value;
                if (o != n)
                {
                    _Rotation = n;
                    OnParameterChanged();
                }
            }
        }

        /// <summary>
        /// Pixels added to the 1-pixel border on every side between the control edge and the drawn
        /// image; a negative value makes the image rect larger.
        /// </summary>
        int _ImageCrop = 3;
        [Browsable(true)]
        [Category("Прочее")]
        [DefaultValue(3)]
        public int ImageCrop
        {
            get { return _ImageCrop; }
            set
            {
                int o = _ImageCrop, n = value;
                if (o != n)
                {
                    _ImageCrop = n;
                    OnParameterChanged();
                }
            }
        }




        /// <summary>
        /// Raised after any setter stores a new value, with empty args, so listeners learn only
        /// that something changed. CustomButton subscribes to it in its Appearance setter to
        /// repaint.
        /// </summary>
        public event EventHandler ParameterChanged;
        protected void OnParameterChanged()
        {
            EventArgs e = new EventArgs();
            if (ParameterChanged != null)
                ParameterChanged(this, e);
        }
    }
    /// <summary>
    /// Lets the designer expand CustomButtonAppearance and edit its properties in place.
    /// </summary>
    public class CustomButtonAppearanceTypeConverter : TypeConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }


        /// <summary>
        /// Ignores context, value and the attribute filter and returns every property of
        /// CustomButtonAppearance.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            return TypeDescriptor.GetProperties(typeof(CustomButtonAppearance));
        }
    }
}
