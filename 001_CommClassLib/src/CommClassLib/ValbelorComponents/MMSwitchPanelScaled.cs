using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace CommClassLib.ValbelorComponents
{
    //************************
    //this is one implementation of Siemens MMSwitch Panel for Visualisation of IL ARS 
    //===FULLY SCALABLE
    //===4 color-schemes implemented (switchable from controlling class)
    //===repaints as BITMAP
    //******************
    //***IMPLEMENTED***
    //label, rectangular, red&green diodes, round button, key condition symbol
    //******************
    //implemented: MMSwitch.1
    //====================================

    public class MMSwitchPanelScaled : System.Windows.Forms.UserControl
    {
        //color schema for the IL panels
        //sharp reading
        //Active - Normal color schema 
        private static Color ColorBodyNActive = Color.FromArgb(119,119,119);
        private static Color ColorRedDiodeNActive = Color.FromArgb(29, 29, 29);
        private static Color ColorGreenDiodeNActive = Color.FromArgb(86, 86, 86);
        /// <summary>
        /// In this scheme the ON diode colors equal the off colors, so the LED states cannot be
        /// told apart.
        /// </summary>
        private static Color ColorRedDiodeONNActive = Color.FromArgb(29, 29, 29);
        private static Color ColorGreenDiodeONNActive = Color.FromArgb(86, 86, 86);
        private static Color ColorDiodeBevelNActive = Color.FromArgb(145,145,145);
        /// <summary>
        /// Static fields are initialized in textual order, so an alias like this must stay below
        /// the field it copies; placed above it, it would receive the default Color.
        /// </summary>
        private static Color ColorLabelNActive = ColorDiodeBevelNActive;
        private static Color ColorButtonOnNActive = Color.FromArgb(22, 22, 22);
        private static Color ColorButtonOffNActive = Color.FromArgb(38, 38, 38);
        private static Color ColorKrausHandBodyNActive = Color.FromArgb(54, 54, 54);
        private static Color ColorKrausHandStrokeNActive = Color.FromArgb(36, 36, 36);
        private static Color ColorKrausHandLineNActive = ColorDiodeBevelNActive;
        private static Color ColorKrausHandFrameNActive = Color.DarkGray;
        //Active
        private static Color ColorBodyActive = Color.FromArgb(210, 210, 210);
        private static Color ColorRedDiodeActive = Color.FromArgb(137, 0, 0);
        private static Color ColorGreenDiodeActive = Color.FromArgb(27, 110, 27);
        private static Color ColorRedDiodeONActive = Color.FromArgb(241, 0, 0);
        private static Color ColorGreenDiodeONActive = Color.FromArgb(47, 194, 47);
        private static Color ColorDiodeBevelActive = Color.FromArgb(255, 255, 255);
        private static Color ColorLabelActive = ColorDiodeBevelActive;
        private static Color ColorButtonOnActive = Color.FromArgb(36, 36, 36);
        private static Color ColorButtonOffActive = Color.FromArgb(54, 54, 54);
        private static Color ColorKrausHandBodyActive = Color.FromArgb(54, 54, 54);
        private static Color ColorKrausHandStrokeActive = Color.FromArgb(36, 36, 36);
        private static Color ColorKrausHandLineActive = ColorDiodeBevelActive;
        private static Color ColorKrausHandFrameActive = Color.Gray;
        //Semi-Shadow
        private static Color ColorBodySemiShadow = Color.FromArgb(183, 183, 183);
        private static Color ColorRedDiodeSemiShadow = Color.FromArgb(121, 0, 0);
        private static Color ColorGreenDiodeSemiShadow = Color.FromArgb(13 , 67, 13);
        /// <summary>
        /// In both shadow schemes the ON colors alias the off colors, so the LED states are not
        /// shown there either.
        /// </summary>
        private static Color ColorRedDiodeONSemiShadow = ColorRedDiodeSemiShadow;
        private static Color ColorGreenDiodeONSemiShadow = ColorGreenDiodeSemiShadow;
        private static Color ColorDiodeBevelSemiShadow = Color.FromArgb(193, 193, 193);
        private static Color ColorLabelSemiShadow = ColorDiodeBevelSemiShadow ;
        private static Color ColorButtonOnSemiShadow = Color.FromArgb(22, 22 , 22);
        private static Color ColorButtonOffSemiShadow = Color.FromArgb(38, 38, 38);
        private static Color ColorKrausHandBodySemiShadow = Color.FromArgb(54, 54, 54);
        private static Color ColorKrausHandStrokeSemiShadow = Color.FromArgb(36, 36, 36);
        private static Color ColorKrausHandLineSemiShadow = ColorDiodeBevelSemiShadow;
        private static Color ColorKrausHandFrameSemiShadow = Color.DarkGray;
        ////Shadow
        private static Color ColorBodyShadow = Color.FromArgb(119 , 119 , 119);
        private static Color ColorRedDiodeShadow = Color.FromArgb(121, 0, 0);
        private static Color ColorGreenDiodeShadow = Color.FromArgb(13, 67, 13);
        private static Color ColorRedDiodeONShadow = ColorRedDiodeShadow;
        private static Color ColorGreenDiodeONShadow = ColorGreenDiodeShadow;
        private static Color ColorDiodeBevelShadow = Color.FromArgb(145, 145, 145);
        private static Color ColorLabelShadow = ColorDiodeBevelShadow;
        private static Color ColorButtonOnShadow = Color.FromArgb(22, 22, 22);
        private static Color ColorButtonOffShadow = Color.FromArgb(38, 38, 38);
        private static Color ColorKrausHandBodyShadow = Color.FromArgb(54, 54, 54);
        private static Color ColorKrausHandStrokeShadow = Color.FromArgb(36, 36, 36);
        private static Color ColorKrausHandLineShadow = ColorDiodeBevelShadow;
        private static Color ColorKrausHandFrameShadow = Color.DarkGray;

        //***rectangles***
        //keep program relativ "human" understandable.

        //main area - p(0/0)
        private Rectangle MMSwitchPanelArea;

        //===LABEL
        //textfield area
        private Rectangle TextArea;
        private Rectangle TextBevelArea;

        //===DIODES===
        private Rectangle GreenLedArea;
        private Rectangle RedLedArea;

        private Rectangle GreenLedAreaBevel;
        private Rectangle RedLedAreaBevel;

        //===ROUND BUTTON
        //area:  
        private Rectangle RoundButton;
        //area:
        private Rectangle RoundButtonCenter;

        private float TextAreaRadius;
        private float TextBevelAreaRadius;

        private string ShortText;
        private string LongText;

        private Font FontLbl;

        //GENERAL SCALING RATIOs
        private const double BASE_HEIGHT = 46893;  // wh
        private const double BASE_WIDTH = 42000;   // ww
        /// <summary>
        /// The width is about 0.8957 of the height. Every layout ratio below is a fraction of the
        /// height, not of the width.
        /// </summary>
        private const double RATIO_WIDTH_SWPAN = (double)(BASE_WIDTH / BASE_HEIGHT); //!! NEED DOUBLE CAST not int division!!

        //TextAreas
        private const double RATIO_yPOS_TEXTBOX = 0.04900518201010812;   // yt
        private const double RATIO_xPOS_TEXTBOX = 0.02923677307913761;   // xt
        /// <summary>
        /// BASE_HEIGHT is a double, so this is a floating division of about 0.6398; at height 100
        /// the label is 64 px wide.
        /// </summary>
        private const double RATIO_WIDTH_TEXTBOX = 30000 / BASE_HEIGHT; //ws
        private const double RATIO_HEIGHT_TEXTBOX = 0.39651973642121424; //wt

        //TextBevel
        private const double RATIO_yPOS_TBBEVEL = 0.038939713816561104;  // yt
        private const double RATIO_xPOS_TBBEVEL = 0.021325144477853837;  // xt
        private const double RATIO_WIDTH_TBBEVEL = 0.8530057791141535;   // width
        private const double RATIO_HEIGHT_TBBEVEL = 0.41850596037788157; // height

        //DiodeAreas
        //LED 
        private const double RATIO_yPOS_GLED = 0.4890708634550999;    //yg
        private const double RATIO_xPOS_GLED = 0.10662572238926919;   //xg
        private const double RATIO_WIDTH_GLED = 0.21325144477853838;  //wg
        private const double RATIO_HEIGHT_GLED = 0.1706011558228307;  //hg
        private const double RATIO_WIDTH_GLED_BEVEL = 0.013328215298658649;

        private const double RATIO_yPOS_RLED = 0.4890708634550999;    //yr
        private const double RATIO_xPOS_RLED = 0.5757789009020536;    //xr
        private const double RATIO_WIDTH_RLED = 0.21325144477853838;  //wr
        private const double RATIO_HEIGHT_RLED = 0.1706011558228307;  //hr
        private const double RATIO_WIDTH_RLED_BEVEL = 0.013328215298658649;

        //RoundButtonArea
        private const double RATIO_yPOS_BUTTON = 0.627662977416672;   //ybr
        private const double RATIO_xPOS_BUTTON = 0.2772268782120999;  //xbr
        private const double RATIO_WIDTH_BUTTON = 0.29855202268995373; //wbr //!!squared
        private const double RATIO_HEIGHT_BUTTON = 0.29855202268995373; //hbr  //!!squared
        private const double RATIO_SPACE_CENTER_BUTTON = 0.03198771671678076; //spcbr
        private const double RATIO_SPACE_TEXTBOX = 0.021325144477853837; //spacetb
        private const double RATIO_RADIUS_TEXTBOX = 0.014927601134497686; //radtb
        private const double RATIO_RADIUS_TBBEVEL = 0.010662572238926919; //radtbb

        private double BevelLineWidth;

        private const double RATIO_KHCIRCLE = (double)17 / 31;            //KhCircle.Width/KhRect.Width
        private const double RATIO_KHHAND_WIDTH = (double)47 / 62;
        private const double RATIO_KHHAND_HEIGHT = (double)13 / 62;
        private const double RATIO_KHLINE_WIDTH = (double)13 / 62;     //KhLine.Width/KhRect.Width
        private const double RATIO_KHLINE_HEIGHT = (double)1 / 31;     //KhLine.Height/KhRect.Width
        private const double RATIO_KHHAND_POSX = (double)19 / 62;

        //control is dynamic and that's why also rectangles are going to be rescaled
        //>>> OnResize - Event

        //***general output switches***
        private bool GreenLedON;
        /// <summary>
        /// These flags start false: both LEDs off, button off and no bevel until a setter runs.
        /// </summary>
        private bool RedLedON;
        private bool ButtonOn;
        private bool BevelOn;

        //State of the Interlocking key Switch
        private State MyState = State.Active;
        //display condition of key
        private KeyCondition MyCondition = KeyCondition.On;
        //display condition visible? key blinking for no key condition in field  
        private bool ConditionVisible = false;

        //the PaintColor for Bevels. Fixed by a constant in the code for the moment.
        //nice yellow that is used in white color schema
        private Color BevelColor = Color.FromArgb(240, 200, 53);

        //structure for colors
        private struct ColorSchema
        {
            //body=background
            public Color Body;
            public Color RedDiode;
            public Color GreenDiode;
            public Color RedDiodeON;
            public Color GreenDiodeON;
            public Color DiodeBevel;
            //label text
            public Color Label;
            public Color ButtonOn;
            public Color ButtonOff;
            public Color KrausHandBody;
            public Color KrausHandStroke;
            public Color KrausHandLine;
            public Color KrausHandFrame;
        }

        //a Class-Var of that structure
        private ColorSchema ColSch_NA;
        private ColorSchema ColSch_A;
        private ColorSchema ColSch_Sdw;
        private ColorSchema ColSch_SemiSdw;
        /// <summary>
        /// A struct copy of one of the four schemes, chosen from MyState on every paint. Changing
        /// UsedSch never alters the stored schemes, and the value set in MMPanelInit lasts only
        /// until the first paint.
        /// </summary>
        private ColorSchema UsedSch;


        /// <summary>
        /// Starting at 0 means the first resize to any positive height builds the layout; until
        /// then all rectangles and connector points are empty.
        /// </summary>
        private int ComponentHeight = 0;
        private int ComponentWidth = 0;

        //resizeting flag
        private bool IsSizeChg = false;

        /// <summary>
        /// Relative to the panel's own top-left corner and recalculated on every height change;
        /// they stay (0,0) until the first layout.
        /// </summary>
        public Point LocIn1Point;
        public Point LocIn2Point;
        public Point LocOut1Point;
        public Point LocOut2Point;
        public Point InfoLeftPoint;
        public Point InfoRightPoint;

        //StopSign
        private Rectangle StopSignCircle;
        private Rectangle StopSignBrick;
        //Kraus Hand
        private Rectangle KrausHandRect;
        private Rectangle KrausHandCircle;
        private Rectangle KrausHand;
        private Rectangle KrausHandLine;
        private Rectangle KrausHandTxt1;
        private Rectangle KrausHandTxt0;

        #region Dekl
        /// <summary>
        /// Owned by this control. Every repaint disposes the previous image and replaces it; it
        /// stays null until the first repaint at a positive size.
        /// </summary>
        public Bitmap ControlImg = null;
        #endregion

        #region SetMethodes
        /// <summary>
        /// Sets the SChalterfeldkürzel (1. und 2. Teil) , wird gebraucht für die Beschriftung in der Animation
        /// </summary>
        /// <param name="short_name">1. Teil des Schalterfelds i.e. ST-Nummer oder KO oder RR oder whatsoever</param>
        /// <param name="long_name">2.Kürzel too , i.e. Ausb oder Elemnummer oder Gleisnummer oder whatever necessary details</param>
        /// <returns>NIX</returns> 
        public void SetKeyName(string short_name, string long_name)
        {
            // No repaint here either; the new text shows after the next repaint.
            ShortText = short_name;
            LongText = long_name;
        }
        /// <summary>
        /// Getter of the short name of the Schalterfeld
        /// </summary>
        /// <returns>1. Teil des Schalterfelds</returns>
        public string GetKeyShortName()
        {
            return ShortText;
        }
        /// <summary>
        /// State Setter
        /// Setter of the current key state an repainting (i.e. from background actualisation)
        /// </summary>
        /// <param name="my_state">State(Logic.State at the moment)</param>
        /// <param name="update">repaint the bitmap</param>
        /// <returns>Void</returns> 
        public void StateChange(State my_state, bool update)
        {
            MyState = my_state;

            // Passing false lets several changes be collected and drawn by one later repaint.
            if (update)
            {
                this.PaintToBitmap();
            }
        }
        /// <summary>
        /// Condition Setter
        ///  Setter of the current key condition (displayed on KHand)
        /// </summary>
        /// <param name="my_cond">KeyCondition(Logic.KeyCondition at the moment)</param>
        /// <returns>Void</returns> 
        public void ConditionChange(KeyCondition my_cond)
        {
            // Like ShowCondition and HideCondition, this does not repaint; the change appears with
            // the next PaintToBitmap, for instance through Repaint.
            MyCondition = my_cond;
        }
        public void ShowCondition()
        {
            ConditionVisible = true;
        }
        public void HideCondition()
        {
            ConditionVisible = false;
        }
        /// <summary>
        /// State Setter of Schalter
        /// Setter of the current switch state and repainting
        /// </summary>
        /// <param name="state">Schalter ist ON oder OFF</param>
        /// <returns>Void</returns> 
        public void ButtonStatusChange(bool state)
        {
            //state =  true if on and false if off
            ButtonOn = state;
            // Each status setter rebuilds the whole bitmap, even when the value did not change.
            PaintToBitmap();
        }
        /// <summary>
        /// State Getter of Schalter
        /// Getter / Convenience function for phrasing
        /// </summary>
        /// <returns>bool - Schalter ist ON oder OFF</returns> 
        public bool ButtonStatusRead()
        {
            return ButtonOn;
        }
        /// <summary>
        /// State Setter of red Diode
        /// </summary>
        /// <param name="state">Diode an oder aus</param>
        public void RedDiodeStatusChange(bool state)
        {
            RedLedON = state;
            PaintToBitmap();
        }
        /// <summary>
        /// State Setter of green Diode
        /// </summary>
        /// <param name="state">Diode an oder aus</param>
        public void GreenDiodeStatusChange(bool state)
        {
            GreenLedON = state;
            PaintToBitmap();
        }
        /// <summary>
        /// State Setter of Bevel of Control
        /// </summary>
        /// <param name="state">Bevel On oder Off</param>
        public void BevelVisibleChange(bool state)
        {
            //ON or OFF - Service Ankuendigung
            BevelOn = state;
            PaintToBitmap();
        }
        #endregion

        #region OverrideDispals
        /// <summary>
        /// Override of Site
        /// </summary>
        public override ISite Site
        {
            get
            {
                return base.Site;
            }
            set
            {
                base.Site = value;
            }
        }
        #endregion

//************************************************************
        #region publicMethods

        /// <summary>
        /// Height-based Size calculation (help for embedding while panel design)
        /// </summary>
        /// <param name="hght">requested height</param>
        /// <returns>Width that fits with the height to keep the balance of the composition</returns>
        public static int GetWidthFromHeight(int hght)
        {
            // Example: height 100 gives 100 * 42000 / 46893 = 89.57, rounded to 90. Adding 0.5
            // rounds to nearest only for non-negative heights.
            return (int)(hght * RATIO_WIDTH_SWPAN + 0.5);  
        }

        /// <summary>
        /// width-based Size calculation (help for embedding while panel design)
        /// </summary>
        /// <param name="wdth">requested width</param>
        /// <returns>Height that fits with the width to keep the balance of the composition</returns>
        public static int GetHeightFromWidth(int wdth)
        {
            // Example: width 90 gives 90 / 0.8957 = 100.48, rounded to 100, so both methods
            // round-trip at this size.
            return (int)(wdth / RATIO_WIDTH_SWPAN + 0.5);    
        }

        /// <summary>
        /// Getter for the POINT in the Middle of the left Point
        /// to establish connecting lines from other controls left IN
        /// </summary>
        /// <returns>1st. IN-Point in Window coordinates, raw middle point of the left edge</returns>
        public Point GetLocInPoint1()
        {
            // Connector points are stored relative to the panel; adding Location gives coordinates
            // in the parent's client area.
            return new Point(LocIn1Point.X + this.Location.X, LocIn1Point.Y + this.Location.Y);
        }

        /// <summary>
        /// Getter for the IN-POINT in the Middle of the top Point
        /// to establish connecting lines from other controls top IN
        /// </summary>
        /// <returns>2nd. IN-Point in Window coordinates, raw middle point of the top edge</returns>
        public Point GetLocInPoint2()
        {
            return new Point(LocIn2Point.X + this.Location.X, LocIn2Point.Y + this.Location.Y);
        }

        /// <summary>
        /// Getter for the OUT-POINT in the Middle of the right Point
        /// to establish connecting lines from other controls right OUT
        /// </summary>
        /// <returns>1st. OUT-Point in Window coordinates, raw middle point of the right edge</returns>
        public Point GetLocOutPoint1()
        {
            return new Point(LocOut1Point.X + this.Location.X, LocOut1Point.Y + this.Location.Y);
        }

        /// <summary>
        /// Getter for the IN-POINT in the Middle of the bottom Point
        /// to establish connecting lines from other controls bottom OUT
        /// </summary>
        /// <returns>2nd. OUT-Point in Window coordinates, raw middle point of the bottom edge</returns>
        public Point GetLocOutPoint2()
        {
            return new Point(LocOut2Point.X + this.Location.X, LocOut2Point.Y + this.Location.Y);
        }

        #endregion publicMethods
        //************************************************************

        #region WokingMethods
        //################################################
        //initializes internally used color schemata
        //
        //################################################
        private void MMPanelInit()
        {
            //IMPORTANT initializes Widgets added by Visual Studio Design Process
            InitializeComponent();

            //the active color schema
            ColSch_A.Body = ColorBodyActive;
            ColSch_A.ButtonOff = ColorButtonOffActive;
            ColSch_A.ButtonOn = ColorButtonOnActive;
            ColSch_A.DiodeBevel = ColorDiodeBevelActive;
            ColSch_A.GreenDiode = ColorGreenDiodeActive;
            ColSch_A.GreenDiodeON = ColorGreenDiodeONActive;
            ColSch_A.Label = ColorLabelActive;
            ColSch_A.RedDiode = ColorRedDiodeActive;
            ColSch_A.RedDiodeON = ColorRedDiodeONActive;
            ColSch_A.KrausHandBody = ColorKrausHandBodyActive;
            ColSch_A.KrausHandFrame = ColorKrausHandFrameActive;
            ColSch_A.KrausHandLine = ColorKrausHandLineActive;
            ColSch_A.KrausHandStroke = ColorKrausHandStrokeActive;
            //the normal color schema
            ColSch_NA.Body = ColorBodyNActive;
            ColSch_NA.ButtonOff = ColorButtonOffNActive;
            ColSch_NA.ButtonOn = ColorButtonOnNActive;
            ColSch_NA.DiodeBevel = ColorDiodeBevelNActive;
            ColSch_NA.GreenDiode = ColorGreenDiodeNActive;
            ColSch_NA.GreenDiodeON = ColorGreenDiodeONNActive;
            ColSch_NA.Label = ColorLabelNActive;
            ColSch_NA.RedDiode = ColorRedDiodeNActive;
            ColSch_NA.RedDiodeON = ColorRedDiodeONNActive;
            ColSch_NA.KrausHandBody = ColorKrausHandBodyNActive;
            ColSch_NA.KrausHandFrame = ColorKrausHandFrameNActive;
            ColSch_NA.KrausHandLine = ColorKrausHandLineNActive;
            ColSch_NA.KrausHandStroke = ColorKrausHandStrokeNActive;
            //normal shadow of background Schema
            ColSch_Sdw.Body = ColorBodyShadow;
            ColSch_Sdw.ButtonOff = ColorButtonOffShadow;
            ColSch_Sdw.ButtonOn = ColorButtonOnShadow;
            ColSch_Sdw.DiodeBevel = ColorDiodeBevelShadow;
            ColSch_Sdw.GreenDiode = ColorGreenDiodeShadow;
            ColSch_Sdw.GreenDiodeON = ColorGreenDiodeONShadow;
            ColSch_Sdw.Label = ColorLabelShadow;
            ColSch_Sdw.RedDiode = ColorRedDiodeShadow;
            ColSch_Sdw.RedDiodeON = ColorRedDiodeONShadow;
            ColSch_Sdw.KrausHandBody = ColorKrausHandBodyShadow;
            ColSch_Sdw.KrausHandFrame = ColorKrausHandFrameShadow;
            ColSch_Sdw.KrausHandLine = ColorKrausHandLineShadow;
            ColSch_Sdw.KrausHandStroke = ColorKrausHandStrokeShadow;
            //semi-shadow of background Schema
            ColSch_SemiSdw.Body = ColorBodySemiShadow;
            ColSch_SemiSdw.ButtonOff = ColorButtonOffSemiShadow;
            ColSch_SemiSdw.ButtonOn = ColorButtonOnSemiShadow;
            ColSch_SemiSdw.DiodeBevel = ColorDiodeBevelSemiShadow;
            ColSch_SemiSdw.GreenDiode = ColorGreenDiodeSemiShadow;
            ColSch_SemiSdw.GreenDiodeON = ColorGreenDiodeONSemiShadow;
            ColSch_SemiSdw.Label = ColorLabelSemiShadow;
            ColSch_SemiSdw.RedDiode = ColorRedDiodeSemiShadow;
            ColSch_SemiSdw.RedDiodeON = ColorRedDiodeONSemiShadow;
            ColSch_SemiSdw.KrausHandBody = ColorKrausHandBodySemiShadow;
            ColSch_SemiSdw.KrausHandFrame = ColorKrausHandFrameSemiShadow;
            ColSch_SemiSdw.KrausHandLine = ColorKrausHandLineSemiShadow;
            ColSch_SemiSdw.KrausHandStroke = ColorKrausHandStrokeSemiShadow;

            UsedSch = ColSch_A;

            //Fonts
            FontLbl = new Font("Arial",7);
        }

        //Constructors_______________________________________

        /// <summary>
        /// Constructor of the switch panel
        /// </summary>
        /// <param name="">none</param>
        /// <returns>void</returns>
        public MMSwitchPanelScaled()
        {
            MMPanelInit();
        }
        /// <summary>
        /// Repaint (Jump trough to clean "non class vars" dependent method name from main-part
        /// </summary>
        /// <param name="">none</param>
        /// <returns>void</returns>
        public void Repaint()
        {
            this.PaintToBitmap();
        }
        /// <summary>
        /// Constructor of the switch panel scalable
        /// </summary>
        /// <param name="_height">sets the height, the width is calculated from it</param>
        /// <param name="loc">sets the location</param>
        /// <returns>void</returns>
        public MMSwitchPanelScaled(int _height, Point loc)
        {
            MMPanelInit();
            // Setting Size runs OnResize, which derives the same width from the height and builds
            // the layout.
            this.Size = new System.Drawing.Size((int)(_height * RATIO_WIDTH_SWPAN + 0.5), _height);
            this.Location = loc;
        }

        //helper method to rescale the control
        public int SizeAndLocChange(int _height, Point loc)
        {
            //CHANGE SIZE AND LOCATION
            //Set the size of the control
            this.Size = new System.Drawing.Size((int)(_height * RATIO_WIDTH_SWPAN + 0.5), _height);

            //Set The Location
            this.Location = loc;

            // The width is derived again from the Height actually applied, so the return value
            // matches the width OnResize sets.
            return (int)(this.Height * RATIO_WIDTH_SWPAN + 0.5);
        }
        #endregion WokingMethods
        //***************************
        //*Helper for drawing stuff
        //***************************
        #region DrawingMethods
        //_________________________________-
        /// <summary>
        /// Painting of a rounded Rectangle
        /// </summary>
        /// <param name="g">graph object</param>
        /// <param name="p">pen object</param>
        /// <param name="rect">rectangle as key parameter</param>
        /// <param name="radius">radius of rounding</param>
        /// <returns>void</returns>
        private void DrawRoundRect(Graphics g, Pen p, Rectangle rect, float radius, bool fill, Brush b)
        {

            System.Drawing.Drawing2D.GraphicsPath roundRectPath =
                                       new System.Drawing.Drawing2D.GraphicsPath();

            // This mode stays set on g after the call returns.
            g.SmoothingMode = SmoothingMode.AntiAlias;
            //Im Uhrzeigersinn(x,y)
            //obere Linie
            roundRectPath.AddLine(rect.X + radius, rect.Y, (float)(rect.X + rect.Width - radius * 2), rect.Y);
            //Die rund runden beiden rechten Ecken
            roundRectPath.AddArc(rect.X + rect.Width - radius * 2, rect.Y, radius * 2, radius * 2, 270, 90);
            //nach rechts runter zur 1.Ecke
            roundRectPath.AddLine(rect.X + rect.Width, rect.Y + radius, rect.X + rect.Width, rect.Y + rect.Height - radius * 2);
            //2Ecke rund nach links unten
            roundRectPath.AddArc(rect.X + rect.Width - radius * 2, rect.Y + rect.Height - radius * 2, radius * 2, radius * 2, 0, 90);
            //untere Linie nach links wo auch links unten Ecke rund anfängt
            roundRectPath.AddLine(rect.X + rect.Width - radius * 2, rect.Y + rect.Height, rect.X + radius, rect.Y + rect.Height);
            //3rd. Ecke links unten rund
            roundRectPath.AddArc(rect.X, rect.Y + rect.Height - radius * 2, radius * 2, radius * 2, 90, 90);
            //nahc links hoch bis wo oben Ecke rund anfängt
            roundRectPath.AddLine(rect.X, rect.Y + rect.Height - radius * 2, rect.X, rect.Y + radius);
            //rund runden der 4.ten rund Ecke
            roundRectPath.AddArc(rect.X, rect.Y, radius * 2, radius * 2, 180, 90);
            //das ganze abgeschlossen so das er die Flaeche ausfuellt
            roundRectPath.CloseFigure();
            //draw border
            g.DrawPath(p, roundRectPath);
            //optional Flaeche
            if (fill == true)
            {
                // The fill comes after the outline and covers its inner half.
                g.FillPath(b, roundRectPath);
            }
            roundRectPath.Dispose();
        }
        //_________________________________-

        //resize method
        //size dependent calculations done on size changes
        //at resize do not calculate absolute size, the parent container already sets absolute size in h&w on resize
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Setting Width below raises Resize again from inside this handler; IsSizeChg turns
            // that nested call into a no-op, so the layout is built once per change.
            if (!this.IsSizeChg)
            {
                // Only a change of height rebuilds the layout. A change of width alone is left as
                // the parent set it until the height changes again.
                if (ComponentHeight != this.Height)
                {
                    //save height to avoid unneccessary loops
                    ComponentHeight = this.Height;

                    //locks the size-function logic
                    IsSizeChg = true;

                    //this is the most important control size   
                    this.Width = (int)(this.Height * RATIO_WIDTH_SWPAN + 0.5);
                    
                    //Main-Area, shortcut for effectiv height and width
                    MMSwitchPanelArea = new Rectangle(0, 0, this.Width, this.Height);

                    //TextArea
                    TextArea = new Rectangle(new Point((int)(this.Height * RATIO_xPOS_TEXTBOX + 0.5), (int)(this.Height * RATIO_yPOS_TEXTBOX + 0.5)),
                                                       new Size((int)(this.Height * RATIO_WIDTH_TEXTBOX + 0.5), (int)(this.Height * RATIO_HEIGHT_TEXTBOX + 0.5)));

                    TextBevelArea = new Rectangle(new Point((int)(this.Height * RATIO_xPOS_TBBEVEL + 0.5), (int)(this.Height * RATIO_yPOS_TBBEVEL + 0.5)),
                                                              new Size((int)(this.Height * RATIO_WIDTH_TBBEVEL + 0.5), (int)(this.Height * RATIO_HEIGHT_TBBEVEL + 0.5)));

                    TextAreaRadius = (float)(this.Height * RATIO_RADIUS_TEXTBOX);
                    // Example: height 100 gives a corner radius of about 1.07 px.
                    TextBevelAreaRadius = (float)(this.Height * RATIO_RADIUS_TBBEVEL);

                    //Diodes
                    GreenLedArea = new Rectangle((int)(this.Height * (RATIO_xPOS_GLED + RATIO_WIDTH_GLED_BEVEL) + 0.5), (int)(this.Height * (RATIO_yPOS_GLED + RATIO_WIDTH_GLED_BEVEL) + 0.5),
                                                    (int)(this.Height * (RATIO_WIDTH_GLED - 2 * RATIO_WIDTH_GLED_BEVEL)), (int)(this.Height * (RATIO_HEIGHT_GLED - 2 * RATIO_WIDTH_GLED_BEVEL)));
                    // Red and green share y, size and inset and differ only in x, so both LEDs sit
                    // on one row.
                    RedLedArea = new Rectangle((int)(this.Height * (RATIO_xPOS_RLED + RATIO_WIDTH_RLED_BEVEL) + 0.5), (int)(this.Height * (RATIO_yPOS_RLED + RATIO_WIDTH_RLED_BEVEL) + 0.5),
                                                    (int)(this.Height * (RATIO_WIDTH_RLED - 2 * RATIO_WIDTH_RLED_BEVEL)), (int)(this.Height * (RATIO_HEIGHT_RLED - 2 * RATIO_WIDTH_RLED_BEVEL)));
                    // The bevel rectangles are truncated while the LED insets are rounded. At
                    // height 100 the green bevel is (10, 48, 21, 17) and its LED (12, 50, 18, 14).
                    GreenLedAreaBevel = new Rectangle((int)(this.Height * RATIO_xPOS_GLED), (int)(this.Height * RATIO_yPOS_GLED),
                                                    (int)(this.Height * RATIO_WIDTH_GLED), (int)(this.Height * RATIO_HEIGHT_GLED));
                    RedLedAreaBevel = new Rectangle((int)(this.Height * RATIO_xPOS_RLED), (int)(this.Height * RATIO_yPOS_RLED),
                                                    (int)(this.Height * RATIO_WIDTH_RLED), (int)(this.Height * RATIO_HEIGHT_RLED));

                    //RoundButton
                    RoundButton = new Rectangle((int)(this.Height * RATIO_xPOS_BUTTON + 0.5), (int)(this.Height * RATIO_yPOS_BUTTON + 0.5),
                                                                (int)(this.Height * RATIO_WIDTH_BUTTON), (int)(this.Height * RATIO_HEIGHT_BUTTON));
                    // The centre is inset by about 3.2 % of the height on every side. At height
                    // 100 the button is (28, 63, 29, 29) and its centre (31, 66, 23, 23).
                    RoundButtonCenter = new Rectangle((int)(this.Height * (RATIO_xPOS_BUTTON + RATIO_SPACE_CENTER_BUTTON) + 0.5),
                                                                (int)(this.Height * (RATIO_yPOS_BUTTON + RATIO_SPACE_CENTER_BUTTON) + 0.5),
                                                                (int)(this.Height * (RATIO_WIDTH_BUTTON - 2 * RATIO_SPACE_CENTER_BUTTON)),
                                                                (int)(this.Height * (RATIO_HEIGHT_BUTTON - 2 * RATIO_SPACE_CENTER_BUTTON)));


                    //Location of in&out-Points (connector points)
                    LocIn1Point = new Point(0, this.Height / 2);
                    // Connector points sit at the middle of each edge; at 90 by 100 they are
                    // (0,50), (45,0), (90,50) and (45,100).
                    LocIn2Point = new Point(this.Width / 2, 0);
                    LocOut1Point = new Point(this.Width, this.Height / 2);
                    LocOut2Point = new Point(this.Width / 2, this.Height);
                    // The info points are a quarter of the height down the left and right edges.
                    InfoLeftPoint = new Point(0, this.Height / 4);
                    InfoRightPoint = new Point(this.Width, this.Height / 4);

                    //StopSign
                    StopSignCircle = new Rectangle(2, this.Height / 2 - (this.Width - 4) / 2, this.Width - 4, this.Width - 4);
                    StopSignBrick = new Rectangle(StopSignCircle.X + StopSignCircle.Width / 2 - StopSignCircle.Width / 6,
                                                  StopSignCircle.Y + StopSignCircle.Height / 2 - StopSignCircle.Width / 12,
                                                  StopSignCircle.Width / 3, StopSignCircle.Width / 6);

                    //KrausHand
                    int spacer = this.Width / 10 + 1;
                    // Example: width 90 gives spacer 10 and a 70 by 70 square at (10, 15), centred
                    // on the panel.
                    KrausHandRect = new Rectangle(spacer, this.Height / 2 - (this.Width / 2 - spacer), this.Width - 2 * spacer, this.Width - 2 * spacer);

                    // Example: 17/31 of 70 is 38.4, giving a 38 px circle at (26, 31) around the
                    // panel centre.
                    KrausHandCircle = new Rectangle(this.Width / 2 - (int)(RATIO_KHCIRCLE * KrausHandRect.Width + 0.5) / 2,
                                                    this.Height / 2 - (int)(RATIO_KHCIRCLE * KrausHandRect.Width + 0.5) / 2,
                                                    (int)(RATIO_KHCIRCLE * KrausHandRect.Width + 0.5), (int)(RATIO_KHCIRCLE * KrausHandRect.Width + 0.5));

                    int hand_h = (int)(RATIO_KHHAND_HEIGHT * KrausHandRect.Width + 0.5);
                    int hand_x = (int)(RATIO_KHHAND_POSX * KrausHandRect.Width + 0.5);
                    // The hand is placed relative to the pivot at (0,0). At a KrausHandRect width
                    // of 70 it spans x -21 to 32 and y -7 to 8, so it turns about a point 21 px
                    // from its left end.
                    KrausHand = new Rectangle(-hand_x, -hand_h / 2, (int)(RATIO_KHHAND_WIDTH * KrausHandRect.Width + 0.5), hand_h);

                    int line_h = (int)(RATIO_KHLINE_HEIGHT * KrausHandRect.Width + 0.5);
                    // The line starts line_h px inside the hand's left end and is centred on the
                    // hand's axis; at width 70 it is (-19, -1, 15, 2).
                    KrausHandLine = new Rectangle(line_h - hand_x, -line_h / 2, (int)(RATIO_KHLINE_WIDTH * KrausHandRect.Width + 0.5), line_h);

                    //unlock the size-function logic (AFTER new size calculation only:-) )
                    IsSizeChg = false;

                }
            }
        }
        //_____________________________________
        /// <summary>
        /// Creation of a fading in circle (in the sense of destination color with fading)
        /// </summary>
        /// <param name="">g = Graph object, brushstart = brush of center, brushstop = brush of outer border
        /// rectCenter = area of colors from ... to, rectOuter = area of colors from ... to,
        /// steps = quality of the gradient in the circle</param>
        /// <returns>void</returns>
        private void GradientEllipse(Graphics g, SolidBrush brushStart, SolidBrush brushStop, Rectangle rectCenter, Rectangle rectOuter, byte steps)
        {
            double iStepWidth;
            double iStepHeight;
            double i_WidthRatio;
            double i_HeightRatio;
            double dRed;
            double dBlue;
            double dGreen;

            double dRedTo;
            double dGreenTo;
            double dBlueTo;

            double dRedLeft;
            double dGreenLeft;
            double dBlueLeft;

            double dLeft;
            double dTop;
            double dWidth;
            double dHeight;

            // Both locals refer to brushStart, so every recoloring in the loop changes the
            // caller's brush. A brush from Brushes cannot take a new color, so callers pass a
            // fresh SolidBrush.
            Brush currentBrush = brushStart;
            SolidBrush CurrentSolidBrush = brushStart;

            Rectangle rectCurrent = rectOuter;

            // steps is a byte, so at most 255 rings are drawn. With 0 nothing is drawn and the
            // brushes stay unchanged.
            if (steps > 0)
            {
                //calc the steps in relative size
                iStepWidth = (double)(rectOuter.Width - rectCenter.Width) / ((double)2 * (double)steps);
                // Example: outer 29 px wide, centre 23 px wide, 6 steps. Each ellipse is 1 px
                // narrower and 0.5 px further right, so the rings stay centred and the last one
                // matches the centre rectangle.
                iStepHeight = ((double)(rectOuter.Height - rectCenter.Height) / ((double)2 * (double)steps));

                //
                i_WidthRatio = (double)(rectOuter.Width - rectCenter.Width) / (double)steps;
                i_HeightRatio = (double)(rectOuter.Height - rectCenter.Height) / (double)steps;


                //delta values (change of the 256 colors Bit)
                dRedTo = (double)(brushStop.Color.R - brushStart.Color.R) / (double)steps;
                dBlueTo = (double)(brushStop.Color.B - brushStart.Color.B) / (double)steps;
                dGreenTo = (double)(brushStop.Color.G - brushStart.Color.G) / (double)steps;

                // The start channels here and the deltas above are read before the loop because
                // the loop recolors brushStart itself; read later, they would see an already
                // shifted color.
                dRedLeft = (double)brushStart.Color.R;
                dGreenLeft = (double)brushStart.Color.G;
                dBlueLeft = (double)brushStart.Color.B;

                //rectangle
                dLeft = rectOuter.X;
                dTop = rectOuter.Y;
                dWidth = rectOuter.Width;
                dHeight = rectOuter.Height;

                //background to paint
                for (int i = 0; i < steps; i++)
                {
                    //add colour bit difference :-)
                    dRedLeft = dRedLeft + dRedTo;
                    // Example: going from black to a stop channel of 54 in 6 steps adds 9 per
                    // step, giving 9, 18, ..., 54. The last ellipse gets the stop color and the
                    // start color itself is never filled.
                    dGreenLeft = dGreenLeft + dGreenTo;
                    dBlueLeft = dBlueLeft + dBlueTo;

                    //do the stuff .....:-)
                    CurrentSolidBrush.Color = Color.FromArgb((int)dRedLeft, (int)dGreenLeft, (int)dBlueLeft);

                    //decrement width and height (all directions left up right down) and increment left and top
                    dWidth = dWidth - i_WidthRatio;
                    dHeight = dHeight - i_HeightRatio;
                    dLeft = dLeft + iStepWidth;
                    dTop = dTop + iStepHeight;

                    //to get it the rounding much better after casting ....
                    rectCurrent.Width = (int)(dWidth + 0.5);
                    rectCurrent.Height = (int)(dHeight + 0.5);
                    // The position rounds up only from a fraction of .75, while sizes round from
                    // .5, so a half-pixel offset such as 28.5 becomes 28.
                    rectCurrent.X = (int)(dLeft + 0.25);
                    rectCurrent.Y = (int)(dTop + 0.25);

                    //Fill the graph with (uh..) new ellipsen
                    g.FillEllipse(currentBrush, rectCurrent);
                }
            }
        }
        //working method implementation of the non-dependend component-class paint procedure
        //************************************
        //* Paint Statics
        private void PaintProc(Graphics g)
        {
            //take the color schema from external state
            switch (MyState)
            {
                // A state outside these four cases keeps whatever scheme the previous paint used.
                case State.Active: UsedSch = ColSch_A;
                    break;
                case State.NActive: UsedSch = ColSch_NA;
                    break;
                case State.Shadowed: UsedSch = ColSch_Sdw;
                    break;
                case State.SemiShadowed: UsedSch = ColSch_SemiSdw;
                    break;
            }

            //prepare switches for scalable printing context
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;

            //Pen and Brushes
            Pen myPen;
            // This one brush is recolored before each fill, so every Color assignment must stay
            // directly ahead of the fill it belongs to.
            SolidBrush myBrush = new SolidBrush(UsedSch.Body);

            //physical drawers
            g.FillRectangle(myBrush, MMSwitchPanelArea);

            if (ConditionVisible)
            {
                myPen = new Pen(new SolidBrush(UsedSch.KrausHandFrame), (float)0.1);
                // myBrush still holds the body color here, so the rounded frame is filled with the
                // background and only its outline stands out. The brush must be recolored after
                // this call, not before.
                DrawRoundRect(g, myPen, KrausHandRect, KrausHandRect.Width / 10 + 1, true, myBrush);
                //order of paint is important
                myBrush.Color = UsedSch.KrausHandBody;
                g.FillEllipse(myBrush, KrausHandCircle);

                // KrausHand and KrausHandLine are laid out around (0,0), so the origin is moved to
                // the panel centre first. The rotation below then turns them about that centre.
                g.TranslateTransform(this.Width / 2f, this.Height / 2f);

                if (MyCondition == KeyCondition.On)
                {
                    // KeyCondition.On turns the horizontal hand by 90 degrees into an upright
                    // position; every other condition leaves it horizontal.
                    g.RotateTransform(90);
                }

                DrawRoundRect(g, myPen, KrausHand, KrausHandRect.Width / 50 + 1, true, myBrush);
                myBrush.Color = UsedSch.KrausHandLine;
                g.FillRectangle(myBrush, KrausHandLine);
                // Clears the translation and rotation, so the bevel below is drawn in panel
                // coordinates.
                g.ResetTransform();
            }
            else
            {
                //Bevel of Text
                myPen = new Pen(Brushes.Gray, (float)0.1);
                DrawRoundRect(g, myPen, TextBevelArea, TextBevelAreaRadius, true, Brushes.Gray);
                myBrush.Color = UsedSch.Label;
                myPen = new Pen(myBrush, (float)0.1);
                DrawRoundRect(g, myPen, TextArea, TextBevelAreaRadius, true, myBrush);
                // DrawString wraps the text inside TextArea and clips whatever does not fit.
                g.DrawString(ShortText, FontLbl, new SolidBrush(Color.FromArgb(73, 73, 73)), TextArea);

                //diodes
                myBrush.Color = UsedSch.DiodeBevel;
                // The bevel rectangles are filled first; the LED rectangles, inset on every side,
                // then cover their inside and leave a frame of bevel color.
                g.FillRectangle(myBrush, GreenLedAreaBevel);
                g.FillRectangle(myBrush, RedLedAreaBevel);

                myPen = new Pen(Brushes.Black, (float)0.1);
                //LEDS
                if (GreenLedON)
                {
                    myBrush.Color = UsedSch.GreenDiodeON;
                }
                else
                {
                    myBrush.Color = UsedSch.GreenDiode;
                }
                g.FillRectangle(myBrush, GreenLedArea);

                if (RedLedON)
                {
                    myBrush.Color = UsedSch.RedDiodeON;
                }
                else
                {
                    myBrush.Color = UsedSch.RedDiode;
                }
                g.FillRectangle(myBrush, RedLedArea);

                //RoundButton
                myBrush.Color = UsedSch.ButtonOff;

                // Order matters: black disc at full size, then the centre in the off color, then
                // the rings from black to that color in between. The rings cover the black disc
                // except at its rim.
                g.FillEllipse(Brushes.Black, RoundButton);
                g.FillEllipse(myBrush, RoundButtonCenter);
                GradientEllipse(g, new SolidBrush(Color.Black), myBrush, RoundButtonCenter, RoundButton, 6);
            }
            //Bevel around the whole panel
            if (BevelOn)
            {
                // Drawn last, so the frame lies above whatever either branch painted.
                myPen = new Pen(BevelColor, (float)3);
                g.DrawRectangle(myPen, MMSwitchPanelArea);
            }
        }
        private void PaintToBitmap()
        {
            // The previous image is disposed before anything else, so any reference to it taken
            // earlier becomes unusable.
            if (ControlImg != null) ControlImg.Dispose();

            // Bitmap needs a positive width and height; with either at 0 no new image is created.
            if (this.Width > 0 && this.Height > 0)
            {
                Bitmap m_Graph = new Bitmap(this.Width, this.Height);

                Graphics g = Graphics.FromImage(m_Graph);

                PaintProc(g);

                // ControlImg is assigned only after painting is complete, so it never holds a
                // half-drawn image.
                ControlImg = m_Graph;

                g.Dispose();
            }
        }

        /// <summary>
        /// Paint-Event Implementation (overridden), paints directly only in design mode
        /// </summary>
        /// <param name="e">paint event arguments</param>
        /// <returns>void</returns>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Only the designer gets direct painting. At run time this method adds nothing to the
            // base painting; the image is kept in ControlImg.
            if (this.Site != null && this.Site.DesignMode == true)
            {
                Graphics g = e.Graphics;
                PaintProc(g);
            }
        }

        /// <summary>
        /// Override of Disposal (Framework Dependent)
        /// </summary>
        /// <param "OPTIONAL"></param>
        /// <returns>void</returns>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        //designer stuff
        #region WinForms Designerstuff

        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion WinForms Designerstuff

        #region Komponenten-Designer generierter Code
        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // MMSwitchPanelScaled
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "MMSwitchPanelScaled";
            this.Size = new System.Drawing.Size(118, 118);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
