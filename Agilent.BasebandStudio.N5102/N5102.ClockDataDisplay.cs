/*
 * Draws a timing diagram for the N5102A on a Windows Forms control. On the left is a box named
 * N5102A with arrows or buses, pointing right or left to match the data direction. To their right
 * are clock, frame and data traces with labels. Everything is placed on a grid of 50 by 27 units,
 * scaled from the control's current size. Callers change the picture only through the public set
 * methods, which store a setting in a private field and call Refresh. The paint handler rereads
 * every field, picks a layout from the port configuration and the matching signal mapping, and
 * passes coordinates to an ItemDrawer for the figures.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace Agilent.BasebandStudio.N5102
{
	/// <summary>
	/// The fields below hold the whole diagram state. Nothing is cached between paints, so a field
	/// change shows only after a repaint.
	/// </summary>
	public class ClockDataDisplay : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Values of _portConfig. The paint handler tests for PARALLEL and sends every other value
		/// down the serial branches. The alignment figure instead tests for SERIAL.
		/// </summary>
		private const int PARALLEL = 0;
		private const int SERIAL = 1;

		/// <summary>
		/// Mapping codes share one numbering. Codes 1 to 4 are written only to
		/// _parallelSignalMapping and 5 and 6 only to _serialSignalMapping. IQTOIQ (0) is the one
		/// code written to both fields.
		/// </summary>
		private const int IQTOIQ = 0;
		private const int IQTOINTERLEAVEDIQ = 1;
		private const int IQTOINTERLEAVEDQI = 2;
		private const int IQTOCOMPLEXIF = 3;
		private const int REALIFTOREALIF = 4;
		private const int IQTOSAMPLEINTERLEAVEDIQ = 5;
		private const int IQTOBITINTERLEAVEDIQ = 6;

		private const int IQ = 0;
		private const int IF = 1;
		
		/// <summary>
		/// LSB and MSB serve both _wordAlignment and _bitOrder. The paint handler passes them on as
		/// the booleans _bitOrder == LSB and _wordAlignment == LSB.
		/// </summary>
		private const int LSB = 0;
		private const int MSB = 1;

		/// <summary>
		/// NEGATIVE and POSITIVE encode the IQ, clock and frame polarities. For clock and frame,
		/// POSITIVE becomes the true flag given to drawClock and drawFrame. For IQ, NEGATIVE only
		/// puts a slash in front of the data labels.
		/// </summary>
		private const int NEGATIVE = 0;
		private const int POSITIVE = 1;

		/// <summary>
		/// Read only as the product _clockSkew * _clockRate, which the paint handler scales exactly
		/// like the phase fraction _clockPhase / 360.
		/// </summary>
		private double _clockRate;
		/// <summary>
		/// Clock cycles drawn per sample in the parallel layouts. It divides the phase and skew
		/// offsets, so 0 gives an infinite or NaN float offset.
		/// </summary>
		private int _clocksPerSample;
		/// <summary>
		/// Phase in degrees, turned into a rightward shift of the clock trace at paint time.
		/// </summary>
		private int _clockPhase;
		private double _clockSkew;
		/// <summary>
		/// Sets the bus count passed to the parallel I/Q buses and to lmLocation, and the slot
		/// count of the serial layouts. From 9 upward, the interleaved serial layouts switch to a
		/// shortened 16-slot drawing.
		/// </summary>
		private int _wordSize;
		/// <summary>
		/// true draws right-pointing arrows and buses from the box, false left-pointing ones.
		/// </summary>
		private bool _directionOutput;
		private int _portConfig;
		/// <summary>
		/// The two mapping fields are kept apart, so switching _portConfig back restores the
		/// mapping last chosen for that port type.
		/// </summary>
		private int _parallelSignalMapping;
		private int _serialSignalMapping;
		private int _wordAlignment;
		private int _bitOrder;
		private int _IQPolarity;
		private int _clockPolarity;
		private bool _swapIQ;
		/// <summary>
		/// Not assigned in the constructor, so it starts at 0, which is NEGATIVE.
		/// </summary>
		private int _framePolarity;

		/// <summary>
		/// Each single-value setter stores the value and calls Refresh only when it differs, so
		/// repeating a value causes no repaint. Refresh repaints at once, rerunning
		/// UserControl1_Paint over all fields.
		/// </summary>
		public void setClockRate(double clockRate)
		{
			// Exact double comparison: any difference, however small, triggers a repaint.
			if (_clockRate != clockRate)
			{
				_clockRate = clockRate;
				Refresh();
			}
		}

		/// <summary>
		/// 0 is accepted here. The parallel paint paths then divide by zero in float and get
		/// infinite or NaN offsets.
		/// </summary>
		public void setClocksPerSample(int clocksPerSample)
		{
			if (_clocksPerSample != clocksPerSample)
			{
				_clocksPerSample = clocksPerSample;
				Refresh();
			}
		}

		public void setClockPhase(int clockPhase)
		{
			if (_clockPhase != clockPhase)
			{
				_clockPhase = clockPhase;
				Refresh();
			}
		}

		public void setClockSkew(double clockSkew)
		{
			if (_clockSkew != clockSkew)
			{
				_clockSkew = clockSkew;
				Refresh();
			}
		}

		/// <summary>
		/// Feeds the parallel buses, every serial slot count and lmLocation, so a change can alter
		/// most layouts.
		/// </summary>
		public void setWordSize(int wordSize)
		{
			if (_wordSize != wordSize)
			{
				_wordSize = wordSize;
				Refresh();
			}
		}

		/// <summary>
		/// Only switches the layout family. The mapping stored for each family is left untouched.
		/// </summary>
		public void setPortConfigParallel()
		{
			if (_portConfig != PARALLEL)
			{
				_portConfig = PARALLEL;
				Refresh();
			}
		}

		public void setPortConfigSerial()
		{
			if (_portConfig != SERIAL)
			{
				_portConfig = SERIAL;
				Refresh();
			}
		}

		/// <summary>
		/// Unlike the other mapping setters, there is no change check, so it always repaints. It
		/// writes both mapping fields because IQTOIQ is valid for either port type.
		/// </summary>
		public void setSignalMappingIQTOIQ()
		{
			_parallelSignalMapping = IQTOIQ;
			_serialSignalMapping = IQTOIQ;
			Refresh();
		}

		/// <summary>
		/// Parallel-only mapping. It writes _parallelSignalMapping, which the paint handler reads
		/// only while _portConfig is PARALLEL.
		/// </summary>
		public void setSignalMappingIQTOINTERLEAVEDIQ()
		{
			if (_parallelSignalMapping != IQTOINTERLEAVEDIQ)
			{
				_parallelSignalMapping = IQTOINTERLEAVEDIQ;
				Refresh();
			}
		}

		public void setSignalMappingIQTOINTERLEAVEDQI()
		{
			if (_parallelSignalMapping != IQTOINTERLEAVEDQI)
			{
				_parallelSignalMapping = IQTOINTERLEAVEDQI;
				Refresh();
			}
		}

		public void setSignalMappingIQTOCOMPLEXIF()
		{
			if (_parallelSignalMapping != IQTOCOMPLEXIF)
			{
				_parallelSignalMapping = IQTOCOMPLEXIF;
				Refresh();
			}
		}

		public void setSignalMappingREALIFTOREALIF()
		{
			if (_parallelSignalMapping != REALIFTOREALIF)
			{
				_parallelSignalMapping = REALIFTOREALIF;
				Refresh();
			}
		}

		/// <summary>
		/// Serial-only mapping. It writes _serialSignalMapping, which the paint handler reads only
		/// when _portConfig is not PARALLEL.
		/// </summary>
		public void setSignalMappingIQTOSAMPLEINTERLEAVEDIQ()
		{
			if (_serialSignalMapping != IQTOSAMPLEINTERLEAVEDIQ)
			{
				_serialSignalMapping = IQTOSAMPLEINTERLEAVEDIQ;
				Refresh();
			}
		}

		public void setSignalMappingIQTOBITINTERLEAVEDIQ()
		{
			if (_serialSignalMapping != IQTOBITINTERLEAVEDIQ)
			{
				_serialSignalMapping = IQTOBITINTERLEAVEDIQ;
				Refresh();
			}
		}

		/// <summary>
		/// Direction is one bool: input clears it, output sets it.
		/// </summary>
		public void setDirectionInput()
		{
			if (_directionOutput)
			{
				_directionOutput = false;
				Refresh();
			}
		}

		public void setDirectionOutput()
		{
			if (!_directionOutput)
			{
				_directionOutput = true;
				Refresh();
			}
		}

		/// <summary>
		/// Word alignment is read only by lmLocation for the bit-alignment figure, which is drawn
		/// only when _portConfig is not SERIAL.
		/// </summary>
		public void setWordAlignmentLSB()
		{
			if (_wordAlignment != LSB)
			{
				_wordAlignment = LSB;
				Refresh();
			}
		}

		public void setWordAlignmentMSB()
		{
			if (_wordAlignment != MSB)
			{
				_wordAlignment = MSB;
				Refresh();
			}
		}

		/// <summary>
		/// Bit order reaches drawData and lmLocation as a flag. In the short interleaved serial
		/// layout, it decides whether slot labels count up from bit 0 or down from bit _wordSize -
		/// 1.
		/// </summary>
		public void setBitOrderLSB()
		{
			if (_bitOrder != LSB)
			{
				_bitOrder = LSB;
				Refresh();
			}
		}

		public void setBitOrderMSB()
		{
			if (_bitOrder != MSB)
			{
				_bitOrder = MSB;
				Refresh();
			}
		}

		/// <summary>
		/// IQ polarity changes only the labels: NEGATIVE prefixes each data label with a slash.
		/// </summary>
		public void setIQPolarityNegative()
		{
			if (_IQPolarity != NEGATIVE)
			{
				_IQPolarity = NEGATIVE;
				Refresh();
			}
		}

		public void setIQPolarityPositive()
		{
			if (_IQPolarity != POSITIVE)
			{
				_IQPolarity = POSITIVE;
				Refresh();
			}
		}

		/// <summary>
		/// Clock polarity reaches drawClock as the boolean _clockPolarity == POSITIVE.
		/// </summary>
		public void setClockPolarityPositive()
		{
			if (_clockPolarity != POSITIVE)
			{
				_clockPolarity = POSITIVE;
				Refresh();
			}
		}

		public void setClockPolarityNegative()
		{
			if (_clockPolarity != NEGATIVE)
			{
				_clockPolarity = NEGATIVE;
				Refresh();
			}
		}

		/// <summary>
		/// Frame polarity is read only in the serial layouts, which are the ones that draw a frame
		/// trace.
		/// </summary>
		public void setFramePolarityNegative()
		{
			if (_framePolarity != NEGATIVE)
			{
				_framePolarity = NEGATIVE;
				Refresh();
			}
		}

		public void setFramePolarityPositive()
		{
			if (_framePolarity != POSITIVE)
			{
				_framePolarity = POSITIVE;
				Refresh();
			}
		}

		/// <summary>
		/// Swapping affects only the interleaved serial layouts, through their slot labels and the
		/// swap flag passed to drawSampleInterleavedData and drawBitInterleavedData.
		/// </summary>
		public void setSwapIQTrue()
		{
			if (!_swapIQ)
			{
				_swapIQ = true;
				Refresh();
			}
		}

		public void setSwapIQFalse()
		{
			if (_swapIQ)
			{
				_swapIQ = false;
				Refresh();
			}
		}

		/// <summary>
		/// Designer component container. Dispose releases it only when it is non-null.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent runs first so the Paint and SizeChanged handlers are attached. The
		/// defaults are then written straight to the fields, which, unlike the setters, calls no
		/// Refresh during construction. The defaults are serial output with sample-interleaved I/Q,
		/// 13-bit words and one clock per sample.
		/// </summary>
		public ClockDataDisplay()
		{
			InitializeComponent();
			_clockRate = 100000000;
			_clockPhase = 0;
			_clocksPerSample = 1;
			_clockSkew = 0;
			_wordSize = 13;
			_directionOutput = true;
			_portConfig = SERIAL;
			_parallelSignalMapping = IQTOIQ;
			_serialSignalMapping = IQTOSAMPLEINTERLEAVEDIQ;
			_wordAlignment = LSB;
			_bitOrder = MSB;
			_IQPolarity = POSITIVE;
			_clockPolarity = POSITIVE;
			_swapIQ = false;
		}

		/// <summary>
		/// Components are released only when disposing is true, not on the finalizer path, and the
		/// base control is disposed in both cases.
		/// </summary>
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
		
		/// <summary>
		/// Sets the default size of 696 by 264 pixels and attaches the resize and paint handlers.
		/// The handlers keep the UserControl1 names.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// UserControl1
			// 
			this.Name = "UserControl1";
			this.Size = new System.Drawing.Size(696, 264);
			this.SizeChanged += new System.EventHandler(this.UserControl1_SizeChanged);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.UserControl1_Paint);

		}

		/// <summary>
		/// Rebuilds the whole picture on every paint from the fields and this.Size. At the default
		/// 696 by 264, unitWidth = 13.92 and unitHeight ≈ 9.78 pixels. The box spans x 1 to 6 units
		/// and y 5 to 15 units. Each signal row is centred at an odd multiple of 5/n units below y
		/// 5 units, where n is the layout's row count of 2, 3 or 4, spreading the rows evenly over
		/// the box height. Data traces run over the 34 units from x 15 to 49.
		/// </summary>
		private void UserControl1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Pen blackPen  = new Pen(Color.Black, 1);
			Pen whitePen  = new Pen(Color.White, 1);
			Pen medblackPen = new Pen(Color.Black, 2);
			Size size = this.Size;
			// The monospace font gives each character the same width, so the fixed charWidth below
			// can be used as the assumed pixel width of one character when centring labels.
			Font font = new Font(FontFamily.GenericMonospace, 8);
			float height = size.Height;
			float width = size.Width;
			float unitHeight = height / 27;
			float unitWidth = width / 50;
			float charWidth = 7.0833F;
			float phaseDegrees, phaseSkew;
			// One ItemDrawer per paint draws the arrows, buses and traces from the explicit
			// coordinates passed to it. Labels are drawn directly with g.DrawString.
			ItemDrawer d = new ItemDrawer();

			//device rectangle
			drawRaisedRectangle(g, blackPen, medblackPen, whitePen, 
				unitWidth, 
				5 * unitHeight,
				5 * unitWidth,
				10 * unitHeight);
			// Centres the six-character name in the 5-unit-wide box. 42 is close to six times
			// charWidth.
			g.DrawString("N5102A", font, Brushes.Black,
				unitWidth + (5 * unitWidth - 42) / 2, 5 * unitHeight);

			// PARALLEL picks one of three layouts by _parallelSignalMapping. Any other port value
			// goes to the serial branches below, chosen by _serialSignalMapping.
			if (_portConfig == PARALLEL)
			{
				if (_parallelSignalMapping == IQTOIQ ||	_parallelSignalMapping == IQTOCOMPLEXIF)
				{
					//arrows
					if (_directionOutput)
					{
						// Rows sit at 5/3, 15/3 and 25/3 units below the box top, which are the
						// centres of its upper, middle and lower thirds.
						d.drawRightArrow(g, blackPen, 5 * unitWidth, unitHeight, 
							new PointF(
								6 * unitWidth, 
								5 * unitHeight + 5 * unitHeight / 3));
						d.drawRightBus(g, blackPen, font, _wordSize, 5 * unitWidth, unitHeight,
							new PointF(
								6 * unitWidth, 
								5 * unitHeight + 15 * unitHeight / 3));
						d.drawRightBus(g, blackPen, font, _wordSize, 5 * unitWidth, unitHeight,
							new PointF(
								6 * unitWidth, 
								5 * unitHeight + 25 * unitHeight / 3));
					}
					else
					{
						d.drawLeftArrow(g, blackPen, 5 * unitWidth, unitHeight, 
							new PointF(
								6 * unitWidth, 
								5 * unitHeight + 5 * unitHeight / 3));
						d.drawLeftBus(g, blackPen, font, _wordSize, 5 * unitWidth, unitHeight,
							new PointF(
								6 * unitWidth, 
								5 * unitHeight + 15 * unitHeight / 3));
						d.drawLeftBus(g, blackPen, font, _wordSize, 5 * unitWidth, unitHeight,
							new PointF(
								6 * unitWidth, 
								5 * unitHeight + 25 * unitHeight / 3));
					}

					//labels
					g.DrawString("Clock", font, Brushes.Black, new PointF(
						12 * unitWidth, 
						5 * unitHeight + 5 * unitHeight / 3 - font.GetHeight() / 2));
					// Phase and skew shift the clock trace right of its 2-unit start. The 31-unit
					// span is shared by _clocksPerSample cycles. For 90 degrees at one clock per
					// sample with unitWidth 13.92, the shift is 0.25 * 431.52 ≈ 107.9 pixels.
					phaseDegrees = ((float)_clockPhase) / 360 * 31 * unitWidth / _clocksPerSample;
					// The skew product _clockSkew * _clockRate is scaled the same way, so a
					// product of 0.25 shifts the trace as far as 90 degrees of phase.
					phaseSkew = (float)_clockSkew * (float)_clockRate * 31 * unitWidth / _clocksPerSample;
					// Every trace gets a band from one unit above its row centre to one unit
					// below, and x positions 2, 15 and 49 units.
					d.drawClock(g, blackPen, _clocksPerSample,
						2 * unitWidth + phaseDegrees + phaseSkew,
						2 * unitWidth, 15 * unitWidth, 49 * unitWidth,
						5 * unitHeight + 5 * unitHeight / 3 - unitHeight, 5 * unitHeight + 5 * unitHeight / 3 + unitHeight,
						(_clockPolarity == POSITIVE));
					if (_parallelSignalMapping == IQTOIQ)
					{
						if (_IQPolarity == POSITIVE)
						{
							g.DrawString("I data", font, Brushes.Black, new PointF(
								12 * unitWidth, 
								5 * unitHeight + 15 * unitHeight / 3 - font.GetHeight() / 2));
							g.DrawString("Q data", font, Brushes.Black, new PointF(
								12 * unitWidth, 
								5 * unitHeight + 25 * unitHeight / 3 - font.GetHeight() / 2));
						}
						else
						{
							g.DrawString("/I data", font, Brushes.Black, new PointF(
								12 * unitWidth, 
								5 * unitHeight + 15 * unitHeight / 3 - font.GetHeight() / 2));
							g.DrawString("/Q data", font, Brushes.Black, new PointF(
								12 * unitWidth, 
								5 * unitHeight + 25 * unitHeight / 3 - font.GetHeight() / 2));
						}
					}
					else
					{
						if (_IQPolarity == POSITIVE)
						{
							g.DrawString("Re{IF}", font, Brushes.Black, new PointF(
								12 * unitWidth, 
								5 * unitHeight + 15 * unitHeight / 3 - font.GetHeight() / 2));
							g.DrawString("Im{IF}", font, Brushes.Black, new PointF(
								12 * unitWidth, 
								5 * unitHeight + 25 * unitHeight / 3 - font.GetHeight() / 2));
						}
						else
						{
							g.DrawString("/Re{IF}", font, Brushes.Black, new PointF(
								12 * unitWidth, 
								5 * unitHeight + 15 * unitHeight / 3 - font.GetHeight() / 2));
							g.DrawString("/Im{IF}", font, Brushes.Black, new PointF(
								12 * unitWidth, 
								5 * unitHeight + 25 * unitHeight / 3 - font.GetHeight() / 2));
						}
					}
					//items
					d.drawData(g, blackPen, font, 1, 1.5F * unitWidth, 1.5F * unitWidth, 
						15 * unitWidth, 34 * unitWidth, unitWidth,
						5 * unitHeight + 15 * unitHeight / 3 - unitHeight, 5 * unitHeight + 15 * unitHeight / 3 + unitHeight,
						false, (_bitOrder == LSB));
					// Both data rows get one item over the same 15-to-49-unit span and differ only
					// in row centre, so the two words are drawn one above the other.
					d.drawData(g, blackPen, font, 1, 1.5F * unitWidth, 1.5F * unitWidth, 
						15 * unitWidth, 34 * unitWidth, unitWidth,
						5 * unitHeight + 25 * unitHeight / 3 - unitHeight, 5 * unitHeight + 25 * unitHeight / 3 + unitHeight,
						false, (_bitOrder == LSB));
				}
				else if (_parallelSignalMapping == IQTOINTERLEAVEDIQ ||	_parallelSignalMapping == IQTOINTERLEAVEDQI)
				{
					//arrows
					if (_directionOutput)
					{
						// The interleaved mappings use two rows, at the box's quarter points 5/2
						// and 15/2 units down: a clock arrow and one _wordSize bus whose data row
						// is split into two labelled halves.
						d.drawRightArrow(g, blackPen, 5 * unitWidth, unitHeight, 
							new PointF(
							6 * unitWidth, 
							5 * unitHeight + 5 * unitHeight / 2));
						d.drawRightBus(g, blackPen, font, _wordSize, 5 * unitWidth, unitHeight,
							new PointF(
							6 * unitWidth, 
							5 * unitHeight + 15 * unitHeight / 2));
					}
					else
					{
						d.drawLeftArrow(g, blackPen, 5 * unitWidth, unitHeight, 
							new PointF(
							6 * unitWidth, 
							5 * unitHeight + 5 * unitHeight / 2));
						d.drawLeftBus(g, blackPen, font, _wordSize, 5 * unitWidth, unitHeight,
							new PointF(
							6 * unitWidth, 
							5 * unitHeight + 15 * unitHeight / 2));
					}

					//labels
					g.DrawString("Clock", font, Brushes.Black, new PointF(
						12 * unitWidth, 
						5 * unitHeight + 5 * unitHeight / 2 - font.GetHeight() / 2));
					// Same phase and skew formula as the three-row layout, with the band moved to
					// the two-row clock centre.
					phaseDegrees = ((float)_clockPhase) / 360 * 31 * unitWidth / _clocksPerSample;
					phaseSkew = (float)_clockSkew * (float)_clockRate * 31 * unitWidth / _clocksPerSample;
					d.drawClock(g, blackPen, _clocksPerSample,
						2 * unitWidth + phaseDegrees + phaseSkew,
						2 * unitWidth, 15 * unitWidth, 49 * unitWidth,
						5 * unitHeight + 5 * unitHeight / 2 - unitHeight, 5 * unitHeight + 5 * unitHeight / 2 + unitHeight,
						(_clockPolarity == POSITIVE));
					if (_IQPolarity == POSITIVE)
					{
						g.DrawString("Data", font, Brushes.Black, new PointF(
							12 * unitWidth, 
							5 * unitHeight + 15 * unitHeight / 2 - font.GetHeight() / 2));
					}
					else
					{
						g.DrawString("/Data", font, Brushes.Black, new PointF(
							12 * unitWidth, 
							5 * unitHeight + 15 * unitHeight / 2 - font.GetHeight() / 2));
					}
					//items
					d.drawData(g, blackPen, font, 2, 1.5F * unitWidth, 1.5F * unitWidth, 
						15 * unitWidth, 34 * unitWidth, unitWidth,
						5 * unitHeight + 15 * unitHeight / 2 - unitHeight, 5 * unitHeight + 15 * unitHeight / 2 + unitHeight,
						false, (_bitOrder == LSB));
					if (_parallelSignalMapping == IQTOINTERLEAVEDIQ)
					{
						g.DrawString("I", font, Brushes.Black, new PointF(
							15 * unitWidth + 34 * unitWidth / 4, 
							5 * unitHeight + 15 * unitHeight / 2 - unitHeight + (2 * unitHeight - font.GetHeight()) / 2));
						g.DrawString("Q", font, Brushes.Black, new PointF(
							15 * unitWidth + 102 * unitWidth / 4, 
							5 * unitHeight + 15 * unitHeight / 2 - unitHeight + (2 * unitHeight - font.GetHeight()) / 2));
					}
					else
					{
						g.DrawString("Q", font, Brushes.Black, new PointF(
							15 * unitWidth + 34 * unitWidth / 4, 
							5 * unitHeight + 15 * unitHeight / 2 - unitHeight + (2 * unitHeight - font.GetHeight()) / 2));
						g.DrawString("I", font, Brushes.Black, new PointF(
							15 * unitWidth + 102 * unitWidth / 4, 
							5 * unitHeight + 15 * unitHeight / 2 - unitHeight + (2 * unitHeight - font.GetHeight()) / 2));
					}
				}
				else
				{
					//arrows
					if (_directionOutput)
					{
						// REALIFTOREALIF draws its one bus with a fixed 16 in place of _wordSize
						// and labels a single real IF data row.
						d.drawRightArrow(g, blackPen, 5 * unitWidth, unitHeight, 
							new PointF(
							6 * unitWidth, 
							5 * unitHeight + 5 * unitHeight / 2));
						d.drawRightBus(g, blackPen, font, 16, 5 * unitWidth, unitHeight,
							new PointF(
							6 * unitWidth, 
							5 * unitHeight + 15 * unitHeight / 2));
					}
					else
					{
						d.drawLeftArrow(g, blackPen, 5 * unitWidth, unitHeight, 
							new PointF(
							6 * unitWidth, 
							5 * unitHeight + 5 * unitHeight / 2));
						d.drawLeftBus(g, blackPen, font, 16, 5 * unitWidth, unitHeight,
							new PointF(
							6 * unitWidth, 
							5 * unitHeight + 15 * unitHeight / 2));
					}

					//labels
					g.DrawString("Clock", font, Brushes.Black, new PointF(
						12 * unitWidth, 
						5 * unitHeight + 5 * unitHeight / 2 - font.GetHeight() / 2));
					phaseDegrees = ((float)_clockPhase) / 360 * 31 * unitWidth / _clocksPerSample;
					phaseSkew = (float)_clockSkew * (float)_clockRate * 31 * unitWidth / _clocksPerSample;
					d.drawClock(g, blackPen, _clocksPerSample, 
						2 * unitWidth + phaseDegrees + phaseSkew,
						2 * unitWidth, 15 * unitWidth, 49 * unitWidth,
						5 * unitHeight + 5 * unitHeight / 2 - unitHeight, 5 * unitHeight + 5 * unitHeight / 2 + unitHeight,
						(_clockPolarity == POSITIVE));
					if (_IQPolarity == POSITIVE)
					{
						g.DrawString("Re{IF}", font, Brushes.Black, new PointF(
							12 * unitWidth, 
							5 * unitHeight + 15 * unitHeight / 2 - font.GetHeight() / 2));
					}
					else
					{
						g.DrawString("/Re{IF}", font, Brushes.Black, new PointF(
							12 * unitWidth, 
							5 * unitHeight + 15 * unitHeight / 2 - font.GetHeight() / 2));
					}
					//items
					d.drawData(g, blackPen, font, 1, 1.5F * unitWidth, 1.5F * unitWidth, 
						15 * unitWidth, 34 * unitWidth, unitWidth,
						5 * unitHeight + 15 * unitHeight / 2 - unitHeight, 5 * unitHeight + 15 * unitHeight / 2 + unitHeight,
						false, (_bitOrder == LSB));
				}
			}
			else if (_serialSignalMapping == IQTOIQ)
			{
				//arrows
				if (_directionOutput)
				{
					d.drawRightArrow(g, blackPen, 5 * unitWidth, unitHeight, 
						new PointF(
						6 * unitWidth, 
						5 * unitHeight + 5 * unitHeight / 4));
					d.drawRightArrow(g, blackPen, 5 * unitWidth, unitHeight, 
						new PointF(
						6 * unitWidth, 
						5 * unitHeight + 15 * unitHeight / 4));
					d.drawRightBus(g, blackPen, font, 1, 5 * unitWidth, unitHeight, 
						new PointF(
						6 * unitWidth, 
						5 * unitHeight + 25 * unitHeight / 4));
					d.drawRightBus(g, blackPen, font, 1, 5 * unitWidth, unitHeight, 
						new PointF(
						6 * unitWidth,
						5 * unitHeight + 35 * unitHeight / 4));
				}
				else
				{
					d.drawLeftArrow(g, blackPen, 5 * unitWidth, unitHeight, 
						new PointF(
						6 * unitWidth, 
						5 * unitHeight + 5 * unitHeight / 4));
					d.drawLeftArrow(g, blackPen, 5 * unitWidth, unitHeight, 
						new PointF(
						6 * unitWidth, 
						5 * unitHeight + 15 * unitHeight / 4));
					d.drawLeftBus(g, blackPen, font, 1, 5 * unitWidth, unitHeight, 
						new PointF(
						6 * unitWidth,
						5 * unitHeight + 25 * unitHeight / 4));
					d.drawLeftBus(g, blackPen, font, 1, 5 * unitWidth, unitHeight, 
						new PointF(
						6 * unitWidth,
						5 * unitHeight + 35 * unitHeight / 4));
				}

				//labels
				g.DrawString("Clock", font, Brushes.Black, new PointF(
					12 * unitWidth, 
					5 * unitHeight + 5 * unitHeight / 4 - font.GetHeight() / 2));
				// Serial clocks run one cycle per bit, so the offsets divide the 31-unit span by
				// _wordSize rather than _clocksPerSample. With 13 bits, one cycle is 31/13 ≈ 2.38
				// units, and a _wordSize of 0 yields an infinite or NaN offset.
				phaseDegrees = ((float)_clockPhase) / 360 * 31 * unitWidth / _wordSize;
				phaseSkew = (float)_clockSkew * (float)_clockRate * 31 * unitWidth / _wordSize;
				d.drawClock(g, blackPen, _wordSize,
					2 * unitWidth + phaseDegrees + phaseSkew,
					2 * unitWidth, 15 * unitWidth, 49 * unitWidth,
					5 * unitHeight + 5 * unitHeight / 4 - unitHeight, 5 * unitHeight + 5 * unitHeight / 4 + unitHeight,
					(_clockPolarity == POSITIVE));

				g.DrawString("Frame", font, Brushes.Black, new PointF(
					12 * unitWidth, 
					5 * unitHeight + 15 * unitHeight / 4 - font.GetHeight() / 2));
				// drawFrame gets the same slot count, x positions and band height as the clock,
				// one row lower.
				d.drawFrame(g, blackPen, _wordSize,
					2 * unitWidth, 15 * unitWidth, 49 * unitWidth,
					5 * unitHeight + 15 * unitHeight / 4 - unitHeight, 5 * unitHeight + 15 * unitHeight / 4 + unitHeight,
					(_framePolarity == POSITIVE));

				if (_IQPolarity == POSITIVE)
				{
					g.DrawString("I Data", font, Brushes.Black, new PointF(
						12 * unitWidth, 
						5 * unitHeight + 25 * unitHeight / 4 - font.GetHeight() / 2));
					g.DrawString("Q Data", font, Brushes.Black, new PointF(
						12 * unitWidth, 
						5 * unitHeight + 35 * unitHeight / 4 - font.GetHeight() / 2));
				}
				else
				{
					g.DrawString("/I Data", font, Brushes.Black, new PointF(
						12 * unitWidth, 
						5 * unitHeight + 25 * unitHeight / 4 - font.GetHeight() / 2));
					g.DrawString("/Q Data", font, Brushes.Black, new PointF(
						12 * unitWidth, 
						5 * unitHeight + 35 * unitHeight / 4 - font.GetHeight() / 2));
				}
				//items
				d.drawData(g, blackPen, font, _wordSize, 1.5F * unitWidth, 1.5F * unitWidth, 
					15 * unitWidth, 34 * unitWidth, unitWidth,
					5 * unitHeight + 25 * unitHeight / 4 - unitHeight, 5 * unitHeight + 25 * unitHeight / 4 + unitHeight,
					true, (_bitOrder == LSB));
				// Serial data rows pass _wordSize items and true for the flag that every other
				// drawData call here passes as false.
				d.drawData(g, blackPen, font, _wordSize, 1.5F * unitWidth, 1.5F * unitWidth, 
					15 * unitWidth, 34 * unitWidth, unitWidth,
					5 * unitHeight + 35 * unitHeight / 4 - unitHeight, 5 * unitHeight + 35 * unitHeight / 4 + unitHeight,
					true, (_bitOrder == LSB));
			}
			else
			{
				//arrows
				if (_directionOutput)
				{
					d.drawRightArrow(g, blackPen, 5 * unitWidth, unitHeight, 
						new PointF(6 * unitWidth, 5 * unitHeight + 5 * unitHeight / 3));
					d.drawRightArrow(g, blackPen, 5 * unitWidth, unitHeight,
						new PointF(6 * unitWidth, 5 * unitHeight + 15 * unitHeight / 3));
					d.drawRightBus(g, blackPen, font, 1, 5 * unitWidth, unitHeight,
						new PointF(6 * unitWidth, 5 * unitHeight + 25 * unitHeight / 3));
				}
				else
				{
					d.drawLeftArrow(g, blackPen, 5 * unitWidth, unitHeight, 
						new PointF(6 * unitWidth, 5 * unitHeight + 5 * unitHeight / 3));
					d.drawLeftArrow(g, blackPen, 5 * unitWidth, unitHeight,
						new PointF(6 * unitWidth, 5 * unitHeight + 15 * unitHeight / 3));
					d.drawLeftBus(g, blackPen, font, 1, 5 * unitWidth, unitHeight,
						new PointF(6 * unitWidth, 5 * unitHeight + 25 * unitHeight / 3));
				}

				//labels
				g.DrawString("Clock", font, Brushes.Black, new PointF(
					12 * unitWidth, 
					5 * unitHeight + 5 * unitHeight / 3 - font.GetHeight() / 2));
				g.DrawString("Frame", font, Brushes.Black, new PointF(
					12 * unitWidth, 
					5 * unitHeight + 15 * unitHeight / 3 - font.GetHeight() / 2));
				if (_IQPolarity == POSITIVE)
				{
					g.DrawString("Data", font, Brushes.Black, new PointF(
						12 * unitWidth, 
						5 * unitHeight + 25 * unitHeight / 3 - font.GetHeight() / 2));
				}
				else
				{
					g.DrawString("/Data", font, Brushes.Black, new PointF(
						12 * unitWidth, 
						5 * unitHeight + 25 * unitHeight / 3 - font.GetHeight() / 2));
				}
				//items
				if (_wordSize < 9)
				{
					phaseDegrees = ((float)_clockPhase) / 360 * 31 * unitWidth / (2 * _wordSize);
					phaseSkew = (float)_clockSkew * (float)_clockRate * 31 * unitWidth / (2 * _wordSize);
					d.drawClock(g, blackPen, 2 * _wordSize,
						2 * unitWidth + phaseDegrees + phaseSkew,
						2 * unitWidth, 15 * unitWidth, 49 * unitWidth,
						5 * unitHeight + 5 * unitHeight / 3 - unitHeight, 5 * unitHeight + 5 * unitHeight / 3 + unitHeight,
						(_clockPolarity == POSITIVE));
					d.drawFrame(g, blackPen, 2 * _wordSize,
						2 * unitWidth, 15 * unitWidth, 49 * unitWidth,
						5 * unitHeight + 15 * unitHeight / 3 - unitHeight, 5 * unitHeight + 15 * unitHeight / 3 + unitHeight,
						(_framePolarity == POSITIVE));
					d.drawData(g, blackPen, font, 2 * _wordSize, 1.5F * unitWidth, 1.5F * unitWidth, 
						15 * unitWidth, 34 * unitWidth, unitWidth,
						5 * unitHeight + 25 * unitHeight / 3 - unitHeight, 5 * unitHeight + 25 * unitHeight / 3 + unitHeight,
						false, (_bitOrder == LSB));
					// sep is each slot's width once 2 * _wordSize + 1 one-unit spacings are taken
					// from the 31-unit span. Slots start every sep + unitWidth from x 17.5 units.
					// For 4 bits, sep = (31 - 9) / 8 = 2.75 units and the pitch is 3.75, so 8
					// pitches plus one unit make 31.
					float sep = ((float)31 * unitWidth - (2 * _wordSize + 1) * unitWidth) / (2 * _wordSize);
					if (_serialSignalMapping == IQTOSAMPLEINTERLEAVEDIQ)
					{
						// With LSB order, slot i shows bit i. The MSB branch shows bit _wordSize -
						// i - 1, so for 4 bits the first slot reads I3.
						if (_bitOrder == LSB)
						{
							if (_swapIQ)
							{
								for (int i = 0; i < _wordSize; i++)
								{
									// The label x is the slot start plus (sep - 2 * charWidth) /
									// 2, which centres a two-character label such as Q3 in the
									// slot. Indices stay one digit because _wordSize is below 9
									// here.
									g.DrawString("Q" + i.ToString(), font, Brushes.Black, new PointF(
										i * (sep + unitWidth) + unitWidth + 1.5F * unitWidth + 
										15 * unitWidth + (sep - 2 * charWidth) / 2, 
										5 * unitHeight + 25 * unitHeight / 3 - unitHeight + (2 * unitHeight - font.GetHeight()) / 2));
									g.DrawString("I" + i.ToString(), font, Brushes.Black, new PointF(
										(i + _wordSize) * (sep + unitWidth) + unitWidth + 1.5F * unitWidth + 
										15 * unitWidth + (sep - 2 * charWidth) / 2, 
										5 * unitHeight + 25 * unitHeight / 3 - unitHeight + (2 * unitHeight - font.GetHeight()) / 2));
								}
							}
							else
							{
								for (int i = 0; i < _wordSize; i++)
								{
									g.DrawString("I" + i.ToString(), font, Brushes.Black, new PointF(
										i * (sep + unitWidth) + unitWidth + 1.5F * unitWidth + 
										15 * unitWidth + (sep - 2 * charWidth) / 2, 
										5 * unitHeight + 25 * unitHeight / 3 - unitHeight + (2 * unitHeight - font.GetHeight()) / 2));
									g.DrawString("Q" + i.ToString(), font, Brushes.Black, new PointF(
										(i + _wordSize) * (sep + unitWidth) + unitWidth + 1.5F * unitWidth + 
										15 * unitWidth + (sep - 2 * charWidth) / 2, 
										5 * unitHeight + 25 * unitHeight / 3 - unitHeight + (2 * unitHeight - font.GetHeight()) / 2));
								}
							}
						}
						else
						{
							if (_swapIQ)
							{
								for (int i = 0; i < _wordSize; i++)
								{
									g.DrawString("Q" + (_wordSize - i - 1).ToString(), font, Brushes.Black, new PointF(
										i * (sep + unitWidth) + unitWidth + 1.5F * unitWidth + 
										15 * unitWidth + (sep - 2 * charWidth) / 2, 
										5 * unitHeight + 25 * unitHeight / 3 - unitHeight + (2 * unitHeight - font.GetHeight()) / 2));
									g.DrawString("I" + (_wordSize - i - 1).ToString(), font, Brushes.Black, new PointF(
										(i + _wordSize) * (sep + unitWidth) + unitWidth + 1.5F * unitWidth + 
										15 * unitWidth + (sep - 2 * charWidth) / 2, 
										5 * unitHeight + 25 * unitHeight / 3 - unitHeight + (2 * unitHeight - font.GetHeight()) / 2));
								}
							}
							else
							{
								for (int i = 0; i < _wordSize; i++)
								{
									g.DrawString("I" + (_wordSize - i - 1).ToString(), font, Brushes.Black, new PointF(
										i * (sep + unitWidth) + unitWidth + 1.5F * unitWidth + 
										15 * unitWidth + (sep - 2 * charWidth) / 2, 
										5 * unitHeight + 25 * unitHeight / 3 - unitHeight + (2 * unitHeight - font.GetHeight()) / 2));
									g.DrawString("Q" + (_wordSize - i - 1).ToString(), font, Brushes.Black, new PointF(
										(i + _wordSize) * (sep + unitWidth) + unitWidth + 1.5F * unitWidth + 
										15 * unitWidth + (sep - 2 * charWidth) / 2, 
										5 * unitHeight + 25 * unitHeight / 3 - unitHeight + (2 * unitHeight - font.GetHeight()) / 2));
								}
							}
						}
					}
					else
					{
						// Bit interleaving alternates the components: bit i of the first goes to
						// slot 2i and of the second to slot 2i + 1. For 3 bits in LSB order
						// without swap, the row reads I0 Q0 I1 Q1 I2 Q2.
						if (_bitOrder == LSB)
						{
							if (_swapIQ)
							{
								for (int i = 0; i < _wordSize; i++)
								{
									g.DrawString("Q" + i.ToString(), font, Brushes.Black, new PointF(
										2 * i * (sep + unitWidth) + unitWidth + 1.5F * unitWidth + 
										15 * unitWidth + (sep - 2 * charWidth) / 2, 
										5 * unitHeight + 25 * unitHeight / 3 - unitHeight + (2 * unitHeight - font.GetHeight()) / 2));
									g.DrawString("I" + i.ToString(), font, Brushes.Black, new PointF(
										(2 * i + 1) * (sep + unitWidth) + unitWidth + 1.5F * unitWidth + 
										15 * unitWidth + (sep - 2 * charWidth) / 2, 
										5 * unitHeight + 25 * unitHeight / 3 - unitHeight + (2 * unitHeight - font.GetHeight()) / 2));
								}
							}
							else
							{
								for (int i = 0; i < _wordSize; i++)
								{
									g.DrawString("I" + i.ToString(), font, Brushes.Black, new PointF(
										2 * i * (sep + unitWidth) + unitWidth + 1.5F * unitWidth + 
										15 * unitWidth + (sep - 2 * charWidth) / 2, 
										5 * unitHeight + 25 * unitHeight / 3 - unitHeight + (2 * unitHeight - font.GetHeight()) / 2));
									g.DrawString("Q" + i.ToString(), font, Brushes.Black, new PointF(
										(2 * i + 1) * (sep + unitWidth) + unitWidth + 1.5F * unitWidth + 
										15 * unitWidth + (sep - 2 * charWidth) / 2, 
										5 * unitHeight + 25 * unitHeight / 3 - unitHeight + (2 * unitHeight - font.GetHeight()) / 2));
								}
							}
						}
						else
						{
							if (_swapIQ)
							{
								for (int i = 0; i < _wordSize; i++)
								{
									g.DrawString("Q" + (_wordSize - i - 1).ToString(), font, Brushes.Black, new PointF(
										2 * i * (sep + unitWidth) + unitWidth + 1.5F * unitWidth + 
										15 * unitWidth + (sep - 2 * charWidth) / 2, 
										5 * unitHeight + 25 * unitHeight / 3 - unitHeight + (2 * unitHeight - font.GetHeight()) / 2));
									g.DrawString("I" + (_wordSize - i - 1).ToString(), font, Brushes.Black, new PointF(
										(2 * i + 1) * (sep + unitWidth) + unitWidth + 1.5F * unitWidth + 
										15 * unitWidth + (sep - 2 * charWidth) / 2, 
										5 * unitHeight + 25 * unitHeight / 3 - unitHeight + (2 * unitHeight - font.GetHeight()) / 2));
								}
							}
							else
							{
								for (int i = 0; i < _wordSize; i++)
								{
									g.DrawString("I" + (_wordSize - i - 1).ToString(), font, Brushes.Black, new PointF(
										2 * i * (sep + unitWidth) + unitWidth + 1.5F * unitWidth + 
										15 * unitWidth + (sep - 2 * charWidth) / 2, 
										5 * unitHeight + 25 * unitHeight / 3 - unitHeight + (2 * unitHeight - font.GetHeight()) / 2));
									g.DrawString("Q" + (_wordSize - i - 1).ToString(), font, Brushes.Black, new PointF(
										(2 * i + 1) * (sep + unitWidth) + unitWidth + 1.5F * unitWidth + 
										15 * unitWidth + (sep - 2 * charWidth) / 2, 
										5 * unitHeight + 25 * unitHeight / 3 - unitHeight + (2 * unitHeight - font.GetHeight()) / 2));
								}
							}
						}
					}
				}
				else
				{
					// From 9 bits up, clock, frame and data are drawn with a fixed 16 slots. Parts
					// of the data and clock rows are then covered with the background colour and
					// an ellipsis.
					phaseDegrees = ((float)_clockPhase) / 360 * 31 * unitWidth / 16;
					phaseSkew = (float)_clockSkew * (float)_clockRate * 31 * unitWidth / (2 * _wordSize);
					d.drawClock(g, blackPen, 16,
						2 * unitWidth + phaseDegrees + phaseSkew,
						2 * unitWidth, 15 * unitWidth, 49 * unitWidth,
						5 * unitHeight + 5 * unitHeight / 3 - unitHeight, 5 * unitHeight + 5 * unitHeight / 3 + unitHeight,
						(_clockPolarity == POSITIVE));
					d.drawFrame(g, blackPen, 16,
						2 * unitWidth, 15 * unitWidth, 49 * unitWidth,
						5 * unitHeight + 15 * unitHeight / 3 - unitHeight, 5 * unitHeight + 15 * unitHeight / 3 + unitHeight,
						(_framePolarity == POSITIVE));
					d.drawData(g, blackPen, font, 16, 1.5F * unitWidth, 1.5F * unitWidth, 
						15 * unitWidth, 34 * unitWidth, unitWidth,
						5 * unitHeight + 25 * unitHeight / 3 - unitHeight, 5 * unitHeight + 25 * unitHeight / 3 + unitHeight,
						false, (_bitOrder == LSB));
					// sepUnit equals sep for 16 slots: (31 - 17) / 16 = 14/16 units. Slot k
					// therefore starts at 17.5 + k * (sepUnit + 1) units and is sepUnit wide.
					float sepUnit = 14 * unitWidth / 16;
					Color backColor = this.BackColor;
					// Covers are filled with the control's BackColor, so they blend into the
					// background rather than showing as boxes.
					SolidBrush backBrush = new System.Drawing.SolidBrush(backColor);
					if (_serialSignalMapping == IQTOSAMPLEINTERLEAVEDIQ)
					{
						// Unlike the fixed 16-slot drawData above, this call receives the real
						// _wordSize together with the bit-order and swap flags.
						d.drawSampleInterleavedData(g, blackPen, font, _wordSize, 1.5F * unitWidth, 1.5F * unitWidth, 
							15 * unitWidth, 34 * unitWidth, unitWidth,
							5 * unitHeight + 25 * unitHeight / 3 - unitHeight, 5 * unitHeight + 25 * unitHeight / 3 + unitHeight,
							(_bitOrder == LSB), _swapIQ);
						// Covers slots 2 to 5: it starts at 17.5 + 2 * (sepUnit + 1) units and is
						// 4 sepUnit + 3 units wide. The next rectangle covers slots 10 to 13,
						// leaving 0, 1, 6, 7 and 8, 9, 14, 15 in view. Each cover reaches
						// unitHeight / 8 beyond its two-unit band.
						g.FillRectangle(backBrush,
							15 * unitWidth + 1.5F * unitWidth + 3 * unitWidth + 2 * sepUnit,
							5 * unitHeight + 25 * unitHeight / 3 - unitHeight - unitHeight / 8,
							4 * sepUnit + 3 * unitWidth,
							2 * unitHeight + unitHeight / 4);
						g.FillRectangle(backBrush,
							15 * unitWidth + 1.5F * unitWidth + 11 * unitWidth + 10 * sepUnit,
							5 * unitHeight + 25 * unitHeight / 3 - unitHeight - unitHeight / 8,
							4 * sepUnit + 3 * unitWidth,
							2 * unitHeight + unitHeight / 4);
						// The same two spans are covered on the clock row. The frame row is left
						// whole.
						g.FillRectangle(backBrush,
							15 * unitWidth + 1.5F * unitWidth + 3 * unitWidth + 2 * sepUnit,
							5 * unitHeight + 5 * unitHeight / 3 - unitHeight - unitHeight / 8,
							4 * sepUnit + 3 * unitWidth,
							2 * unitHeight + unitHeight / 4);
						g.FillRectangle(backBrush,
							15 * unitWidth + 1.5F * unitWidth + 11 * unitWidth + 10 * sepUnit,
							5 * unitHeight + 5 * unitHeight / 3 - unitHeight - unitHeight / 8,
							4 * sepUnit + 3 * unitWidth,
							2 * unitHeight + unitHeight / 4);
						// Each ellipsis is placed at its cover's middle minus half the width of
						// three charWidth, and vertically centred in the cover.
						g.DrawString("...", font, Brushes.Black,
							15 * unitWidth + 1.5F * unitWidth + 3 * unitWidth + 2 * sepUnit + (4 * sepUnit + 3 * unitWidth) / 2 - 3 * charWidth / 2,
							5 * unitHeight + 25 * unitHeight / 3 - unitHeight - unitHeight / 8 + (2 * unitHeight + unitHeight / 4) / 2 - font.GetHeight() / 2);
						g.DrawString("...", font, Brushes.Black,
							15 * unitWidth + 1.5F * unitWidth + 11 * unitWidth + 10 * sepUnit + (4 * sepUnit + 3 * unitWidth) / 2 - 3 * charWidth / 2,
							5 * unitHeight + 25 * unitHeight / 3 - unitHeight - unitHeight / 8 + (2 * unitHeight + unitHeight / 4) / 2 - font.GetHeight() / 2);
						g.DrawString("...", font, Brushes.Black,
							15 * unitWidth + 1.5F * unitWidth + 3 * unitWidth + 2 * sepUnit + (4 * sepUnit + 3 * unitWidth) / 2 - 3 * charWidth / 2,
							5 * unitHeight + 5 * unitHeight / 3 - unitHeight - unitHeight / 8 + (2 * unitHeight + unitHeight / 4) / 2 - font.GetHeight() / 2);
						g.DrawString("...", font, Brushes.Black,
							15 * unitWidth + 1.5F * unitWidth + 11 * unitWidth + 10 * sepUnit + (4 * sepUnit + 3 * unitWidth) / 2 - 3 * charWidth / 2,
							5 * unitHeight + 5 * unitHeight / 3 - unitHeight - unitHeight / 8 + (2 * unitHeight + unitHeight / 4) / 2 - font.GetHeight() / 2);
					}
					else
					{
						// Bit interleaving uses one cover from the start of slot 4, 8 units plus 7
						// sepUnit wide. It reaches one eighth of a unit past slot 11 but stops
						// short of slot 12, so slots 0 to 3 and 12 to 15 stay visible.
						d.drawBitInterleavedData(g, blackPen, font, _wordSize, 1.5F * unitWidth, 1.5F * unitWidth, 
							15 * unitWidth, 34 * unitWidth, unitWidth,
							5 * unitHeight + 25 * unitHeight / 3 - unitHeight, 5 * unitHeight + 25 * unitHeight / 3 + unitHeight,
							(_bitOrder == LSB), _swapIQ);
						g.FillRectangle(backBrush,
							15 * unitWidth + 1.5F * unitWidth + 5 * unitWidth + 4 * sepUnit,
							5 * unitHeight + 25 * unitHeight / 3 - unitHeight - unitHeight / 8,
							8 * unitWidth + 7 * sepUnit,
							2 * unitHeight + unitHeight / 4);
						// As in the sample-interleaved case, the clock row gets the same cover and
						// the frame row does not.
						g.FillRectangle(backBrush,
							15 * unitWidth + 1.5F * unitWidth + 5 * unitWidth + 4 * sepUnit,
							5 * unitHeight + 5 * unitHeight / 3 - unitHeight - unitHeight / 8,
							8 * unitWidth + 7 * sepUnit,
							2 * unitHeight + unitHeight / 4);
						g.DrawString("...", font, Brushes.Black,
							15 * unitWidth + 1.5F * unitWidth + 5 * unitWidth + 4 * sepUnit + (8 * unitWidth + 7 * sepUnit) / 2 - 3 * charWidth / 2,
							5 * unitHeight + 25 * unitHeight / 3 - unitHeight - unitHeight / 8 + (2 * unitHeight + unitHeight / 4) / 2 - font.GetHeight() / 2);
						g.DrawString("...", font, Brushes.Black,
							15 * unitWidth + 1.5F * unitWidth + 5 * unitWidth + 4 * sepUnit + (8 * unitWidth + 7 * sepUnit) / 2 - 3 * charWidth / 2,
							5 * unitHeight + 5 * unitHeight / 3 - unitHeight - unitHeight / 8 + (2 * unitHeight + unitHeight / 4) / 2 - font.GetHeight() / 2);
					}
				}
			}
			//alignment
			if (_portConfig != SERIAL)
			{
				// Only non-serial layouts draw the alignment figure. lmLocation turns the word
				// size, bit order and alignment into an int array, which drawBitAlign places from
				// x 19 units in the band y 20 to 22 units.
				int[] loc = d.lmLocation(_wordSize, (_bitOrder == LSB), (_wordAlignment == LSB));
				d.drawBitAlign(g, blackPen, font, unitWidth, 
					19 * unitWidth, 
					20 * unitHeight, 22 * unitHeight, loc);
			}
		}

		/// <summary>
		/// Draws the box: a one-pixel black outline, white lines one pixel inside the top and left
		/// edges, two-pixel black lines on the right and bottom edges, then an AliceBlue fill.
		/// </summary>
		private void drawRaisedRectangle(Graphics g, Pen blackPen, Pen medblackPen, 
			Pen whitePen, float x, float y, float width, float height)
		{
			g.DrawRectangle(blackPen, x, y, width, height);
			g.DrawLine(whitePen, x + 1, y + 1, x + width - 1, y + 1);
			g.DrawLine(whitePen, x + 1, y + 1, x + 1, y + height - 1);
			// GDI+ centres a two-pixel pen on the line, so these lines thicken the right and
			// bottom edges across the outline.
			g.DrawLine(medblackPen, x + width, y, x + width, y + height);
			g.DrawLine(medblackPen, x, y + height, x + width, y + height);
			// The fill is drawn last and starts at x + 2, so the white line at x + 1 and the
			// outline on the left stay uncovered.
			g.FillRectangle(Brushes.AliceBlue, x + 2, y + 1, width - 3, height - 2);
		}

		/// <summary>
		/// unitWidth and unitHeight come from Size at paint time, so a resize needs a full redraw
		/// to rescale the layout.
		/// </summary>
		private void UserControl1_SizeChanged(object sender, System.EventArgs e)
		{
			this.Refresh();
		}
	}
}
