/*
 * Draws the parts of timing-diagram pictures with GDI+ onto a Graphics that the caller supplies:
 * bus symbols with a line-count label, plain arrows, rows of data slots separated by X-shaped
 * transitions, clock and frame waveforms, and a 16-cell bit-alignment strip. The class holds no
 * state, so every position comes from the arguments, and screen y grows downward. Text is centered
 * between highPoint and lowPoint when lowPoint is the larger y. The three data methods share one
 * layout: a flat stub at each side, then alternating X transitions and equal-width slots, with
 * labels centered using a fixed estimate of one character's width. lmLocation computes the two
 * cell indices that drawBitAlign takes as its last argument, so a caller computes first and draws
 * second.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.N5102
{
    /// <summary>
    /// This class provides methods to draw various items in headers and elements of timing diagrams
    /// </summary>
    public class ItemDrawer
    {        
        /// <summary>
        /// No fields are set or kept, so one instance can serve every drawing call in any order,
        /// and each method touches only the Graphics and pens it is given.
        /// </summary>
        public ItemDrawer()
        {
        }

        /// <summary>
        /// Draws the horizontal bus with numberOfLines lines starting at startingPoint and ending at startingPoint + (width,0). Width must be greater than height.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="blackPen">Pen to draw horizontal bus with</param>
        /// <param name="font">Font to write lines with</param>
        /// <param name="numberOfLines">Number of lines in the bus</param>
        /// <param name="width">Width of the bus from the starting point</param>
        /// <param name="height">Height of the bus end</param>
        /// <param name="startingPoint">Starting point for the bus from left side</param>
        public void drawLeftBus(Graphics g,Pen blackPen,Font font,int numberOfLines,float width,float height,PointF startingPoint)
        {            
            // The bus geometry is built from these two coordinates only; the pen is the caller's,
            // so its width and color set the look of every stroke below.
            float x = startingPoint.X;
            float y = startingPoint.Y;
            // The shaft runs rightward from startingPoint by width, while the head is drawn at
            // startingPoint itself, so the bus points to the left.
            PointF endingPoint = new PointF(x + width, y);
            g.DrawLine(blackPen, startingPoint, endingPoint);
            // Each head stroke leaves the tip at 45 degrees, reaching height/2 along the shaft and
            // height/2 up or down, so the whole head spans height vertically.
            g.DrawLine(blackPen, startingPoint, new PointF(x + height / 2, y - height / 2));
            g.DrawLine(blackPen, startingPoint, new PointF(x + height / 2, y + height / 2));
            // The slash across the middle marks the line as a multi-line bus; it runs from upper
            // left to lower right across a height-by-height square centered on the shaft's
            // midpoint. Example: x 0, width 60, height 10 puts it from (25, y-5) to (35, y+5).
            // Width greater than height keeps the slash's left end, width/2 - height/2, to the
            // right of the tip.
            g.DrawLine(blackPen, new PointF(x + width / 2 - height / 2, y - height / 2), new PointF(x + width / 2 + height / 2, y + height / 2));
            // The count is drawn with its top-left corner at the shaft's midpoint and one font
            // height above the shaft, so it sits over the slash. A count of one digit gets a
            // leading space, moving it right by one space width: 9 prints as " 9", 16 prints as
            // "16".
            if (numberOfLines > 9)
                g.DrawString(numberOfLines.ToString(), font, Brushes.Black, new PointF(x + width / 2, y - font.GetHeight()));
            else
                g.DrawString(" " + numberOfLines.ToString(), font, Brushes.Black, new PointF(x + width / 2, y - font.GetHeight()));
        }

        /// <summary>
        /// Draws the horizontal bus with numberOfLines lines ending at startingPoint and starting at startingPoint - (width,0). Width must be greater than height.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="blackPen">Pen to draw horizontal bus with</param>
        /// <param name="font">Font to write lines with</param>
        /// <param name="numberOfLines">Number of lines in the bus</param>
        /// <param name="width">Width of the bus from the starting point</param>
        /// <param name="height">Height of the bus end</param>
        /// <param name="startingPoint">Starting Point for the bus to end at from left side</param>
        public void drawRightBus(Graphics g, Pen blackPen, Font font, int numberOfLines, float width, float height, PointF startingPoint)
        {
            // Same inputs as drawLeftBus, mirrored: the shaft covers the same span, from
            // startingPoint rightward by width, but the head and label placement differ.
            float x = startingPoint.X;
            float y = startingPoint.Y;
            // The shaft ends at x + width, which is the tip of the head drawn by the next two
            // strokes.
            g.DrawLine(blackPen, startingPoint, new PointF(x + width, y));
            // Head strokes go back from the right tip by height/2 and up or down by height/2, so
            // the arrow points right.
            g.DrawLine(blackPen, new PointF(x + width, y), new PointF(x + width - height / 2, y - height / 2));
            g.DrawLine(blackPen, new PointF(x + width, y), new PointF(x + width - height / 2, y + height / 2));
            // The slash is mirrored from drawLeftBus: it rises from lower left to upper right
            // across the midpoint. Example: x 0, width 60, height 10 gives (25, y+5) to (35, y-5).
            g.DrawLine(blackPen, new PointF(x + (width - height) / 2, y + height / 2), new PointF(x + (width + height) / 2, y - height / 2));
            // The label's left edge sits one font height left of the midpoint, not at it as in
            // drawLeftBus, and is one font height above the shaft; one-digit counts get the same
            // leading space.
            if (numberOfLines > 9)
                g.DrawString(numberOfLines.ToString(), font, Brushes.Black, new PointF(x + width / 2 - font.GetHeight(), y - font.GetHeight()));
            else
                g.DrawString(" " + numberOfLines.ToString(), font, Brushes.Black, new PointF(x + width / 2 - font.GetHeight(), y - font.GetHeight()));
        }

        /// <summary>
        /// Draws a horizontal arrow pointing left. Width must be greater than height.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="blackPen">Pen to draw the arrow with</param>
        /// <param name="width">Width of the arrow from the starting point</param>
        /// <param name="height">Height of the arrow head</param>
        /// <param name="startingPoint">Starting point of the tip of the arrow</param>
        public void drawLeftArrow(Graphics g, Pen blackPen, float width, float height, PointF startingPoint)
        {
            // Same head geometry as drawLeftBus but without the slash and count, giving a bare
            // arrow.
            float x = startingPoint.X;
            float y = startingPoint.Y;
            PointF endingPoint = new PointF(x + width, y);
            // The shaft extends rightward by width from the tip, so startingPoint is the leftmost
            // point of the drawing.
            g.DrawLine(blackPen, startingPoint, endingPoint);
            // Both head strokes start at the tip and open to the right, each height/2 along and
            // height/2 off the shaft.
            g.DrawLine(blackPen, startingPoint, new PointF(x + height / 2, y - height / 2));
            g.DrawLine(blackPen, startingPoint, new PointF(x + height / 2, y + height / 2));
        }

        /// <summary>
        /// Draws a horizontal arrow pointing right. Width must be greater than height.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="blackPen">Pen to draw the arrow with</param>
        /// <param name="width">Width of the arrow to the starting point</param>
        /// <param name="height">Height of the arrow head</param>
        /// <param name="startingPoint">Starting point of the tail of the arrow</param>
        public void drawRightArrow(Graphics g, Pen blackPen, float width, float height, PointF startingPoint)
        {
            // Here startingPoint is the tail, and the tip is computed as startingPoint + (width,
            // 0).
            float x = startingPoint.X;
            float y = startingPoint.Y;
            PointF endingPoint = new PointF(x + width, y);
            // Shaft from tail to tip; the tip then anchors both head strokes.
            g.DrawLine(blackPen, startingPoint, endingPoint);
            // Head strokes go back left from the tip by height/2 and up or down by height/2, so
            // the head spans height vertically.
            g.DrawLine(blackPen, endingPoint, new PointF(x + width - height / 2, y - height / 2));
            g.DrawLine(blackPen, endingPoint, new PointF(x + width - height / 2, y + height / 2));
        }

        /// <summary>
        /// Draws a vertical up arrow. Height must be greater than width.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="blackPen">Pen to draw the arrow with</param>
        /// <param name="width">Width of the arrow head</param>
        /// <param name="height">Height of the arrow from the starting point</param>
        /// <param name="startingPoint">Starting point of the tail of the arrow</param>
        public void drawUpArrow(Graphics g, Pen blackPen, float width, float height, PointF startingPoint)
        {
            // Vertical arrow whose tail is startingPoint; because screen y grows downward,
            // subtracting height moves the tip up.
            float x = startingPoint.X;
            float y = startingPoint.Y;
            // Tip at height above the tail; example: tail (50, 100) with height 30 puts the tip at
            // (50, 70).
            PointF endingPoint = new PointF(x, y - height);
            g.DrawLine(blackPen, startingPoint, endingPoint);
            // Head strokes go from the tip down by width/2 and sideways by width/2 each way, so
            // the head spans width horizontally; continuing the example with width 8, they end at
            // (46, 74) and (54, 74).
            g.DrawLine(blackPen, endingPoint,new PointF(x - width / 2, y - height + width / 2));
            g.DrawLine(blackPen, endingPoint, new PointF(x + width / 2, y - height + width / 2));
        }

        /// <summary>
        /// Draws a vertical down arrow. Height must be greater than width.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="blackPen">Pen to draw the arrow with</param>
        /// <param name="width">Width of the arrow head</param>
        /// <param name="height">Height of the arrow to the starting point</param>
        /// <param name="startingPoint">Starting point of the tail of the arrow</param>
        public void drawDownArrow(Graphics g, Pen blackPen, float width, float height, PointF startingPoint)
        {
            // Mirror of drawUpArrow: adding height moves the tip downward on screen.
            float x = startingPoint.X;
            float y = startingPoint.Y;
            // Tip at height below the tail; example: tail (50, 100) with height 30 gives a tip at
            // (50, 130).
            PointF endingPoint = new PointF(x, y + height);
            g.DrawLine(blackPen, startingPoint, endingPoint);
            // Head strokes go from the tip back up by width/2 and out by width/2 each side, so
            // they point down.
            g.DrawLine(blackPen, endingPoint, new PointF(x - width / 2, y + height - width / 2));
            g.DrawLine(blackPen, endingPoint, new PointF(x + width / 2, y + height - width / 2));
        }

        /// <summary>
        /// Draws the data between two levels, high point and low point, with dots representing the transition.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="blackPen">Pen to draw with</param>
        /// <param name="font">Used if numbers are drawn</param>
        /// <param name="numOfThings">Number of dots</param>
        /// <param name="initialOffset">Initial horizontal offset from the starting point</param>
        /// <param name="endingOffset">Ending horizontal offset from the ending point</param>
        /// <param name="startingPoint">Initial starting point</param>
        /// <param name="width">Width of the plot</param>
        /// <param name="xwidth">Width of the x-shaped transitions</param>
        /// <param name="highPoint">High level</param>
        /// <param name="lowPoint">Low level</param>
        /// <param name="drawNums">Whether to draw boxes and number the data in or not</param>
        /// <param name="lsb">Whether the bit order is lsb or msb</param>
        public void drawData(Graphics g, Pen blackPen, Font font, int numOfThings,
                             float initialOffset, float endingOffset, float startingPoint, float width, float xwidth, float highPoint,
                             float lowPoint, bool drawNums, bool lsb)
        {
            // The width left after both offsets and numOfThings + 1 X transitions is split equally
            // among numOfThings slots. Example: width 400, offsets 20 and 20, xwidth 10,
            // numOfThings 4 gives (400 - 50 - 40) / 4 = 77.5. numOfThings must be positive; at
            // zero the float division yields an infinite or NaN width rather than throwing, and
            // neither loop runs.
            float rectangleWidth = (width - (numOfThings + 1) * xwidth - initialOffset - endingOffset) / numOfThings; //don't draw boxes for x transitions
            // Right edge of the whole row, the anchor for the right-hand stubs.
            float endingPoint = startingPoint + width;
            // Flat stubs at both levels from the left edge to the first transition, so the row
            // begins as two parallel lines.
            g.DrawLine(blackPen, new PointF(startingPoint,highPoint), new PointF(startingPoint + initialOffset,highPoint));
            g.DrawLine(blackPen, new PointF(startingPoint, lowPoint), new PointF(startingPoint + initialOffset, lowPoint));
            // Matching stubs run back from the right edge by endingOffset; the last X drawn in the
            // loop below ends exactly where they begin.
            g.DrawLine(blackPen, new PointF(endingPoint, highPoint), new PointF(endingPoint - endingOffset,highPoint));
            g.DrawLine(blackPen, new PointF(endingPoint, lowPoint), new PointF(endingPoint - endingOffset, lowPoint));
            // First X transition, spanning xwidth right after the left stub; the loop adds one
            // more after each slot, for numOfThings + 1 in all.
            g.DrawLine(blackPen, new PointF(startingPoint + initialOffset, highPoint), new PointF(startingPoint + initialOffset + xwidth, lowPoint));
            g.DrawLine(blackPen, new PointF(startingPoint + initialOffset, lowPoint), new PointF(startingPoint + initialOffset + xwidth, highPoint));
            // The X after slot i starts where slot i ends, at initialOffset + (i+1)*xwidth +
            // (i+1)*rectangleWidth past startingPoint. For the last slot this is startingPoint +
            // width - endingOffset - xwidth, so the final X meets the right stub. With the example
            // above and startingPoint 0, i = 3 gives 20 + 40 + 310 = 370 to 380, and the stub
            // covers 380 to 400.
            for (int i = 0; i < numOfThings; i++)
            {
                // One stroke of the X goes from high to low and the next from low to high over the
                // same xwidth, crossing at mid-height.
                g.DrawLine(blackPen, new PointF(startingPoint + initialOffset + (i + 1) * xwidth + (i + 1) * rectangleWidth,highPoint), new PointF(startingPoint + initialOffset + (i +2) * xwidth + (i + 1) * rectangleWidth,lowPoint));
                g.DrawLine(blackPen, new PointF(startingPoint + initialOffset + (i + 1) * xwidth + (i + 1) * rectangleWidth,lowPoint),new PointF(startingPoint + initialOffset + (i + 2) * xwidth + (i + 1) * rectangleWidth, highPoint));
            }
            // Top and bottom edges of slot j span from the end of the X before it to the start of
            // the X after it; with the X strokes they close each slot into a six-sided cell.
            for (int j = 0; j < numOfThings; j++)
            {
                // Slot j's left edge is startingPoint + initialOffset + (j+1)*xwidth +
                // j*rectangleWidth; with the example, j = 2 gives 20 + 30 + 155 = 205.
                g.DrawLine(blackPen, new PointF(startingPoint + initialOffset + (j + 1) * xwidth + j * rectangleWidth,highPoint), new PointF(startingPoint + initialOffset + (j + 1) * xwidth + (j + 1) * rectangleWidth, highPoint));
                g.DrawLine(blackPen, new PointF(startingPoint + initialOffset + (j + 1) * xwidth + j * rectangleWidth,lowPoint), new PointF(startingPoint + initialOffset + (j + 1) * xwidth + (j + 1) * rectangleWidth, lowPoint));
            }
            
            // Labels are optional; when drawNums is false only the outline is drawn and the font
            // is not used.
            if (drawNums)
            {
                // stringWidth acts as the estimated width of one character: each label's left edge
                // is placed (rectangleWidth - k * stringWidth) / 2 into its slot, with k the
                // label's character count, which centers it.
                float stringWidth = 7.0833f; //determined by some trial and error
                // With lsb the slots are numbered 0 to numOfThings - 1 from left to right;
                // otherwise the numbering runs downward so the highest index is at the left.
                if (lsb)
                {
                    // i * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint
                    // equals the slot's left edge from the loop above, and the y term, highPoint +
                    // (lowPoint - highPoint - font height) / 2, centers one text line between the
                    // two levels.
                    for (int i = 0; i < numOfThings; i++)
                    {
                        // Indices below 10 have one character and use k = 1; from 10 up they have
                        // two and use k = 2, so two-digit labels shift left by half a character to
                        // stay centered.
                        if (i < 10)
                            g.DrawString(i.ToString(), font, Brushes.Black, new PointF(i * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        else
                            g.DrawString(i.ToString(), font, Brushes.Black, new PointF(i * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                }
                else
                {
                    // Slot i shows numOfThings - i - 1. Example: numOfThings 12 labels slot 0 with
                    // 11 (two characters, k = 2) and slot 2 with 9 (one character, k = 1); the
                    // test uses the printed value, not i, to pick k.
                    for (int i = 0; i < numOfThings; i++)
                    {
                        // Positions stay those of slot i; only the printed number is reversed, so
                        // the boxes themselves do not move between the two orders.
                        if ((numOfThings - i - 1) < 10)
                            g.DrawString((numOfThings - i - 1).ToString(), font, Brushes.Black, new PointF(i * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2)); //1st value of PointF is x coordinate of leftmost point of string
                        else
                            g.DrawString((numOfThings - i - 1).ToString(), font, Brushes.Black, new PointF(i * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2)); //1st value of PointF is x coordinate of leftmost point of string
                    }
                }
            }
        }

        /// <summary>
        /// Draws the sample interleaved data between two levels, high point and low point, with dots representing the transition.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="blackPen">Pen to draw with</param>
        /// <param name="font">Used if numbers are drawn</param>
        /// <param name="wordSize">Number of dots</param>
        /// <param name="initialOffset">Initial horizontal offset from the starting point</param>
        /// <param name="endingOffset">Ending horizontal offset from the ending point</param>
        /// <param name="startingPoint">Initial starting point</param>
        /// <param name="width">Width of the plot</param>
        /// <param name="xwidth">Width of the x-shaped transitions</param>
        /// <param name="highPoint">High level</param>
        /// <param name="lowPoint">Low level</param>
        /// <param name="lsb">Whether the bit order is lsb or msb</param>
        /// <param name="swapIQ">Whether the IQ order is Q-I or I-Q</param>
        public void drawSampleInterleavedData(Graphics g, Pen blackPen, Font font, int wordSize,
                                              float initialOffset, float endingOffset, float startingPoint, float width, float xwidth, float highPoint,
                                              float lowPoint, bool lsb, bool swapIQ)
        {
            int numOfThings = 16; //sample interleaved data is always 16-bits
            // Same slot budget as drawData with 16 slots; example: width 400, offsets 10 and 10,
            // xwidth 5 gives (400 - 85 - 20) / 16 = 18.4375. wordSize only changes the labels,
            // never the outline.
            float rectangleWidth = (width - (numOfThings + 1) * xwidth - initialOffset - endingOffset) / numOfThings; //don't draw boxes for x transitions
            // Right edge of the row for the closing stubs.
            float endingPoint = startingPoint + width;
            // Outline stubs and first X are built exactly as in drawData; labels below are always
            // drawn, since this method has no drawNums switch.
            g.DrawLine(blackPen, new PointF(startingPoint, highPoint), new PointF(startingPoint + initialOffset, highPoint));
            g.DrawLine(blackPen, new PointF(startingPoint, lowPoint), new PointF(startingPoint + initialOffset, lowPoint));
            g.DrawLine(blackPen, new PointF(endingPoint, highPoint), new PointF(endingPoint - endingOffset, highPoint));
            g.DrawLine(blackPen, new PointF(endingPoint, lowPoint), new PointF(endingPoint - endingOffset, lowPoint));
            g.DrawLine(blackPen, new PointF(startingPoint + initialOffset, highPoint), new PointF(startingPoint + initialOffset + xwidth, lowPoint));
            g.DrawLine(blackPen, new PointF(startingPoint + initialOffset, lowPoint), new PointF(startingPoint + initialOffset + xwidth, highPoint));
            int i;
            // An X after each of the 16 slots, the last meeting the right stubs at startingPoint +
            // width - endingOffset.
            for (i = 0; i < numOfThings; i++)
            {
                g.DrawLine(blackPen, new PointF(startingPoint + initialOffset + (i + 1) * xwidth + (i + 1) * rectangleWidth, highPoint), new PointF(startingPoint + initialOffset + (i + 2) * xwidth + (i + 1) * rectangleWidth, lowPoint));
                g.DrawLine(blackPen, new PointF(startingPoint + initialOffset + (i + 1) * xwidth + (i + 1) * rectangleWidth, lowPoint), new PointF(startingPoint + initialOffset + (i + 2) * xwidth + (i + 1) * rectangleWidth, highPoint));
            }
            int j;
            // Top and bottom edges of each of the 16 slots, between adjacent X transitions.
            for (j = 0; j < numOfThings; j++)
            {
                g.DrawLine(blackPen, new PointF(startingPoint + initialOffset + (j + 1) * xwidth + j * rectangleWidth, highPoint), new PointF(startingPoint + initialOffset + (j + 1) * xwidth + (j + 1) * rectangleWidth, highPoint));
                g.DrawLine(blackPen, new PointF(startingPoint + initialOffset + (j + 1) * xwidth + j * rectangleWidth, lowPoint), new PointF(startingPoint + initialOffset + (j + 1) * xwidth + (j + 1) * rectangleWidth, lowPoint));
            }
            // Same per-character centering estimate and formula as drawData; labels such as "Q0"
            // count as two characters and "Q10" as three.
            float stringWidth = 7.0833f; //determined by some trial and error
            // Slots 0-7 hold one component and slots 8-15 the other. Only the two lowest and two
            // highest bits of each half are labeled, in slots 0, 1, 6, 7 and 8, 9, 14, 15; slots
            // 2-5 and 10-13 stay empty. In this lsb branch bit 0 is leftmost in each half.
            if (lsb)
            {
                if (swapIQ)
                {
                    // The first two slots always read Q0 and Q1, two characters each, so k is 2.
                    g.DrawString("Q0", font, Brushes.Black, new PointF(0 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    g.DrawString("Q1", font, Brushes.Black, new PointF(1 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    // The wordSize tests choose k from the digit counts of wordSize - 2 and
                    // wordSize - 1: above 11 both have two digits (12 gives Q10 and Q11, k = 3
                    // each); exactly 11 gives Q9 and Q10, k = 2 and 3; 10 or less gives one-digit
                    // indices and k = 2.
                    if (wordSize > 11)
                    {
                        // Slots 6 and 7 carry the two highest bits whatever wordSize is, so the
                        // label text changes but the position stays fixed.
                        g.DrawString("Q" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(6 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("Q" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(7 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                    else if (wordSize > 10)
                    {
                        // Only wordSize 11 reaches this branch, giving Q9 (k = 2) and Q10 (k = 3).
                        g.DrawString("Q" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(6 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("Q" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(7 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                    else
                    {
                        // wordSize of 10 or less: both indices have one digit, e.g. 8 gives Q6 and
                        // Q7.
                        g.DrawString("Q" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(6 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("Q" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(7 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                    // The second half starts at slot 8 with the other component's lowest two bits.
                    g.DrawString("I0", font, Brushes.Black, new PointF(8 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    g.DrawString("I1", font, Brushes.Black, new PointF(9 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    if (wordSize > 11)
                    {
                        g.DrawString("I" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(14 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("I" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(15 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                    else if (wordSize > 10)
                    {
                        g.DrawString("I" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(14 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("I" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(15 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                    else
                    {
                        g.DrawString("I" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(14 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("I" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(15 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                }
                else
                {
                    g.DrawString("I0", font, Brushes.Black, new PointF(0 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    g.DrawString("I1", font, Brushes.Black, new PointF(1 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    if (wordSize > 11)
                    {
                        g.DrawString("I" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(6 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("I" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(7 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                    else if (wordSize > 10)
                    {
                        g.DrawString("I" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(6 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("I" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(7 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                    else
                    {
                        g.DrawString("I" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(6 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("I" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(7 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                    // Q takes the second half, with Q0 and Q1 at slots 8 and 9.
                    g.DrawString("Q0", font, Brushes.Black, new PointF(8 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    g.DrawString("Q1", font, Brushes.Black, new PointF(9 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    // Highest two Q bits in slots 14 and 15, same digit-count rule.
                    if (wordSize > 11)
                    {
                        g.DrawString("Q" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(14 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("Q" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(15 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                    else if (wordSize > 10)
                    {
                        g.DrawString("Q" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(14 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("Q" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(15 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                    else
                    {
                        g.DrawString("Q" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(14 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("Q" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(15 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                }
            }
            else
            {
                // msb order reverses each half: the leftmost slot shows bit wordSize - 1, the next
                // wordSize - 2, and slots 6, 7 (and 14, 15) show bits 1 and 0.
                if (swapIQ)
                {
                    // Here slot 0 holds the larger index, so in the wordSize 11 case slot 0 reads
                    // Q10 (k = 3) and slot 1 reads Q9 (k = 2), the reverse of the lsb branch.
                    if (wordSize > 11)
                    {
                        g.DrawString("Q" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(0 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("Q" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(1 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                    else if (wordSize > 10)
                    {
                        // wordSize exactly 11: Q10 needs k = 3, Q9 k = 2.
                        g.DrawString("Q" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(0 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("Q" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(1 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                    else
                    {
                        // wordSize 10 or less: one-digit indices, e.g. 10 gives Q9 then Q8.
                        g.DrawString("Q" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(0 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("Q" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(1 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                    // The lowest two Q bits end the first half, bit 1 before bit 0.
                    g.DrawString("Q1", font, Brushes.Black, new PointF(6 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    g.DrawString("Q0", font, Brushes.Black, new PointF(7 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    // The other component starts at slot 8 with its highest bit, same digit-count
                    // rule.
                    if (wordSize > 11)
                    {
                        g.DrawString("I" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(8 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("I" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(9 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                    else if (wordSize > 10)
                    {
                        g.DrawString("I" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(8 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("I" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(9 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                    else
                    {
                        g.DrawString("I" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(8 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("I" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(9 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                    g.DrawString("I1", font, Brushes.Black, new PointF(14 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    g.DrawString("I0", font, Brushes.Black, new PointF(15 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                }
                else
                {
                    if (wordSize > 11)
                    {
                        g.DrawString("I" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(0 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("I" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(1 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                    else if (wordSize > 10)
                    {
                        g.DrawString("I" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(0 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("I" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(1 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                    else
                    {
                        g.DrawString("I" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(0 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("I" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(1 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                    // I1 and I0 end the first half.
                    g.DrawString("I1", font, Brushes.Black, new PointF(6 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    g.DrawString("I0", font, Brushes.Black, new PointF(7 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    // Q's highest two bits open the second half at slots 8 and 9.
                    if (wordSize > 11)
                    {
                        g.DrawString("Q" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(8 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("Q" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(9 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                    else if (wordSize > 10)
                    {
                        g.DrawString("Q" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(8 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("Q" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(9 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                    else
                    {
                        g.DrawString("Q" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(8 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("Q" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(9 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                    // Q1 and Q0 end the row in slots 14 and 15.
                    g.DrawString("Q1", font, Brushes.Black, new PointF(14 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    g.DrawString("Q0", font, Brushes.Black, new PointF(15 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                }
            }
        }

        /// <summary>
        /// Draws the bit interleaved data between two levels, high point and low point, with dots representing the transition.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="blackPen">Pen to draw with</param>
        /// <param name="font">Used if numbers are drawn</param>
        /// <param name="wordSize">Number of dots</param>
        /// <param name="initialOffset">Initial horizontal offset from the starting point</param>
        /// <param name="endingOffset">Ending horizontal offset from the ending point</param>
        /// <param name="startingPoint">Initial starting point</param>
        /// <param name="width">Width of the plot</param>
        /// <param name="xwidth">Width of the x-shaped transitions</param>
        /// <param name="highPoint">High level</param>
        /// <param name="lowPoint">Low level</param>
        /// <param name="lsb">Whether the bit order is lsb or msb</param>
        /// <param name="swapIQ">Whether the IQ order is Q-I or I-Q</param>
        public void drawBitInterleavedData(Graphics g, Pen blackPen, Font font, int wordSize,
                                              float initialOffset, float endingOffset, float startingPoint, float width, float xwidth, float highPoint,
                                              float lowPoint, bool lsb, bool swapIQ)
        {
            int numOfThings = 16; //bit interleaved data is always 16-bits
            // Same 16-slot budget and outline as drawSampleInterleavedData; only the labeling
            // differs.
            float rectangleWidth = (width - (numOfThings + 1) * xwidth - initialOffset - endingOffset) / numOfThings; //don't draw boxes for x transitions
            // Right edge used by the closing stubs.
            float endingPoint = startingPoint + width;
            // Stubs and first X as in drawData, framing the row at both levels.
            g.DrawLine(blackPen, new PointF(startingPoint, highPoint), new PointF(startingPoint + initialOffset, highPoint));
            g.DrawLine(blackPen, new PointF(startingPoint, lowPoint), new PointF(startingPoint + initialOffset, lowPoint));
            g.DrawLine(blackPen, new PointF(endingPoint, highPoint), new PointF(endingPoint - endingOffset, highPoint));
            g.DrawLine(blackPen, new PointF(endingPoint, lowPoint), new PointF(endingPoint - endingOffset, lowPoint));
            g.DrawLine(blackPen, new PointF(startingPoint + initialOffset, highPoint), new PointF(startingPoint + initialOffset + xwidth, lowPoint));
            g.DrawLine(blackPen, new PointF(startingPoint + initialOffset, lowPoint), new PointF(startingPoint + initialOffset + xwidth, highPoint));
            int i;
            // One X after each slot; the 16th meets the right stubs.
            for (i = 0; i < numOfThings; i++)
            {
                g.DrawLine(blackPen, new PointF(startingPoint + initialOffset + (i + 1) * xwidth + (i + 1) * rectangleWidth, highPoint), new PointF(startingPoint + initialOffset + (i + 2) * xwidth + (i + 1) * rectangleWidth, lowPoint));
                g.DrawLine(blackPen, new PointF(startingPoint + initialOffset + (i + 1) * xwidth + (i + 1) * rectangleWidth, lowPoint), new PointF(startingPoint + initialOffset + (i + 2) * xwidth + (i + 1) * rectangleWidth, highPoint));
            }
            int j;
            // Slot edges at both levels between neighboring X transitions.
            for (j = 0; j < numOfThings; j++)
            {
                g.DrawLine(blackPen, new PointF(startingPoint + initialOffset + (j + 1) * xwidth + j * rectangleWidth, highPoint), new PointF(startingPoint + initialOffset + (j + 1) * xwidth + (j + 1) * rectangleWidth, highPoint));
                g.DrawLine(blackPen, new PointF(startingPoint + initialOffset + (j + 1) * xwidth + j * rectangleWidth, lowPoint), new PointF(startingPoint + initialOffset + (j + 1) * xwidth + (j + 1) * rectangleWidth, lowPoint));
            }
            // The same per-character centering formula, with a somewhat larger character estimate
            // than the other two data methods use.
            float stringWidth = 7.5f; //determined by some trial and error
            // Components alternate slot by slot: slots 2b and 2b + 1 carry bit b of both. Only
            // bits 0, 1, wordSize - 2 and wordSize - 1 are labeled, in slots 0-3 and 12-15; slots
            // 4-11 stay empty. In this lsb branch bit 0 is leftmost.
            if (lsb)
            {
                if (swapIQ)
                {
                    // Bits 0 and 1 of both components fill slots 0-3, Q before I.
                    g.DrawString("Q0", font, Brushes.Black, new PointF(0 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    g.DrawString("I0", font, Brushes.Black, new PointF(1 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    g.DrawString("Q1", font, Brushes.Black, new PointF(2 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    g.DrawString("I1", font, Brushes.Black, new PointF(3 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    // k comes from digit counts as in drawSampleInterleavedData: above 11 all four
                    // high labels need k = 3; exactly 11 splits into bit 9 (k = 2) and bit 10 (k =
                    // 3); otherwise k = 2.
                    if (wordSize > 11)
                    {
                        // The two highest bits sit in slots 12-15, bit wordSize - 2 pair before
                        // bit wordSize - 1 pair; example: wordSize 14 gives Q12, I12, Q13, I13.
                        g.DrawString("Q" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(12 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("I" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(13 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("Q" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(14 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("I" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(15 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                    else if (wordSize > 10)
                    {
                        // wordSize 11: Q9 and I9 use k = 2, Q10 and I10 use k = 3.
                        g.DrawString("Q" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(12 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("I" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(13 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("Q" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(14 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("I" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(15 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                    else
                    {
                        // wordSize 10 or less: all four labels have one-digit indices.
                        g.DrawString("Q" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(12 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("I" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(13 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("Q" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(14 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("I" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(15 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                }
                else
                {
                    // Unswapped lsb: I0, Q0, I1, Q1 in slots 0-3.
                    g.DrawString("I0", font, Brushes.Black, new PointF(0 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    g.DrawString("Q0", font, Brushes.Black, new PointF(1 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    g.DrawString("I1", font, Brushes.Black, new PointF(2 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    g.DrawString("Q1", font, Brushes.Black, new PointF(3 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    if (wordSize > 11)
                    {
                        g.DrawString("I" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(12 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("Q" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(13 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("I" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(14 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("Q" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(15 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                    else if (wordSize > 10)
                    {
                        g.DrawString("I" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(12 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("Q" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(13 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("I" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(14 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("Q" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(15 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                    else
                    {
                        g.DrawString("I" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(12 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("Q" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(13 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("I" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(14 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("Q" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(15 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                }
            }
            else
            {
                // msb mirrors the bit order by pairs rather than by slot: bits 0 and 1 move to
                // slots 14-15 and 12-13, and bits wordSize - 1 and wordSize - 2 take slots 0-1 and
                // 2-3, while each pair keeps its component order. Calls are not in slot order;
                // only the computed positions matter.
                if (swapIQ)
                {
                    // Bit 0 pair lands at slots 14 and 15, bit 1 pair at 12 and 13.
                    g.DrawString("Q0", font, Brushes.Black, new PointF(14 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    g.DrawString("I0", font, Brushes.Black, new PointF(15 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    g.DrawString("Q1", font, Brushes.Black, new PointF(12 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    g.DrawString("I1", font, Brushes.Black, new PointF(13 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    // The same digit-count choice of k, applied to labels now placed in slots 0-3.
                    if (wordSize > 11)
                    {
                        // Bit wordSize - 2 goes to slots 2-3 and bit wordSize - 1 to slots 0-1;
                        // example: wordSize 16 gives Q15, I15, Q14, I14 from the left.
                        g.DrawString("Q" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(2 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("I" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(3 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("Q" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(0 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("I" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(1 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                    else if (wordSize > 10)
                    {
                        // wordSize 11: slots 2-3 show bit 9 with k = 2, slots 0-1 show bit 10 with
                        // k = 3.
                        g.DrawString("Q" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(2 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("I" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(3 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("Q" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(0 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("I" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(1 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                    else
                    {
                        // wordSize 10 or less: one-digit indices throughout.
                        g.DrawString("Q" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(2 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("I" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(3 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("Q" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(0 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("I" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(1 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                }
                else
                {
                    // Unswapped msb: I0, Q0 at slots 14-15 and I1, Q1 at 12-13.
                    g.DrawString("I0", font, Brushes.Black, new PointF(14 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    g.DrawString("Q0", font, Brushes.Black, new PointF(15 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    g.DrawString("I1", font, Brushes.Black, new PointF(12 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    g.DrawString("Q1", font, Brushes.Black, new PointF(13 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    if (wordSize > 11)
                    {
                        g.DrawString("I" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(2 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("Q" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(3 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("I" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(0 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("Q" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(1 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                    else if (wordSize > 10)
                    {
                        g.DrawString("I" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(2 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("Q" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(3 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("I" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(0 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("Q" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(1 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 3 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                    else
                    {
                        g.DrawString("I" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(2 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("Q" + (wordSize - 2).ToString(), font, Brushes.Black, new PointF(3 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("I" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(0 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                        g.DrawString("Q" + (wordSize - 1).ToString(), font, Brushes.Black, new PointF(1 * (rectangleWidth + xwidth) + xwidth + initialOffset + startingPoint + (rectangleWidth - 2 * stringWidth) / 2, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
                    }
                }
            }
        }

        /// <summary>
        /// Draws the level-triggered clock with the specified number of clock cycles starting high or low.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="blackPen">Pen to draw with</param>
        /// <param name="numCycles">Number of clock cycles</param>
        /// <param name="initialOffset">Initial horizontal offset from the starting point</param>
        /// <param name="endingOffset">Ending horizontal offset to the ending point</param>
        /// <param name="startingPoint">Initial starting point</param>
        /// <param name="endingPoint">Ending point</param>
        /// <param name="highPoint">High level</param>
        /// <param name="lowPoint">Low level</param>
        /// <param name="startHigh">Whether the clock starts high or low</param>
        public void drawClock(Graphics g, Pen blackPen, int numCycles, float initialOffset, float endingOffset, float startingPoint, float endingPoint, float highPoint, float lowPoint, bool startHigh)
        {
            // The waveform's first edge sits initialOffset right of startingPoint; the stretch
            // before it is filled by the second loop.
            float x = startingPoint + initialOffset;
            // periodWidth is half a clock period, since 2 * numCycles half-periods share the span
            // minus twice endingOffset. Example: startingPoint 0, endingPoint 200, endingOffset
            // 20, numCycles 4 gives (200 - 40) / 8 = 20. numCycles must be positive; zero gives an
            // infinite step.
            float periodWidth = (endingPoint - startingPoint - 2 * endingOffset) / (2 * numCycles);
            // Two separate level flags: startPositve drives the rightward pass and endPositive the
            // leftward pass, and both begin at startHigh.
            bool startPositve = startHigh;
            bool endPositive = startHigh;
            float i;

            // Walks right from x one half-period per step while i is at or before endingPoint,
            // drawing the level for the half-period that starts at i. With the example and
            // initialOffset 10, i takes 10, 30, ..., 190 and stops at 210.
            for (i = x; i <= endingPoint; i += periodWidth)
            {
                //if the position is past the starting point
                if ((i + periodWidth) >= startingPoint)
                {
                    // When the current half-period is high, the segment is drawn at highPoint
                    // followed by a falling edge at its right end.
                    if (startPositve)
                    {
                        // This branch handles a half-period that begins left of startingPoint,
                        // clipping it to start there; with a non-negative initialOffset, i starts
                        // at or beyond startingPoint and the branch is not taken.
                        if (i < startingPoint && (i + periodWidth) >= startingPoint) //if the next positive transition is past the starting point
                        {
                            g.DrawLine(blackPen, new PointF(startingPoint, highPoint), new PointF(i + periodWidth, highPoint));
                            g.DrawLine(blackPen, new PointF(i + periodWidth, highPoint), new PointF(i + periodWidth, lowPoint));
                        }
                        else if (i <= endingPoint && (i + periodWidth) > endingPoint) //if the final post transition is past the endingpoint
                        {
                            // The last half-period reaching past endingPoint is clipped there and
                            // gets no edge, so the trace ends flat; in the example i = 190 draws
                            // 190 to 200 only.
                            g.DrawLine(blackPen, new PointF(i, highPoint), new PointF(endingPoint, highPoint));
                        }
                        else
                        {
                            // A whole half-period: the level from i to i + periodWidth, then the
                            // edge at its right end that leads into the next level.
                            g.DrawLine(blackPen, new PointF(i, highPoint), new PointF(i + periodWidth, highPoint));
                            g.DrawLine(blackPen, new PointF(i + periodWidth, highPoint), new PointF(i + periodWidth, lowPoint));
                        }
                    }
                    else
                    {
                        // The low half-period cases follow the high ones: clipped start, clipped
                        // end, or a whole half-period with its edge.
                        if (i < startingPoint && (i + periodWidth) > startingPoint)
                        {
                            g.DrawLine(blackPen, new PointF(startingPoint, 55), new PointF(i + periodWidth, 55));
                            g.DrawLine(blackPen, new PointF(i + periodWidth, 40), new PointF(i + periodWidth, 55));
                        }
                        else if (i < endingPoint && (i + periodWidth) > endingPoint)
                        {
                            // Low level clipped at endingPoint with no trailing edge.
                            g.DrawLine(blackPen, new PointF(i, lowPoint), new PointF(endingPoint, lowPoint));
                        }
                        else
                        {
                            // Low segment over the whole half-period, then the rising edge at its
                            // right end, drawn between the same two levels.
                            g.DrawLine(blackPen, new PointF(i, lowPoint), new PointF(i + periodWidth, lowPoint));
                            g.DrawLine(blackPen, new PointF(i + periodWidth, highPoint), new PointF(i + periodWidth, lowPoint));
                        }
                    }
                }

                // The level flips every step, including steps that drew nothing, so the
                // alternation stays tied to position rather than to what was drawn.
                startPositve = !startPositve;
            }

            // Fills the lead-in between startingPoint and x by walking left from x one half-period
            // at a time. In this pass a true flag draws low to the left of i, so the lead-in
            // starts at the level opposite the first rightward half-period and the edge at x joins
            // the two.
            for (i = x; i >= startingPoint; i -= periodWidth)
            {
                // Only half-periods whose left end is at or before endingPoint are drawn; the
                // first branch below covers an x lying beyond endingPoint.
                if ((i - periodWidth) <= endingPoint)
                {
                    if (endPositive)
                    {
                        // When i lies past endingPoint, only the part from endingPoint leftward is
                        // drawn, with no edge.
                        if (i > endingPoint && (i - periodWidth) <= endingPoint)
                        {
                            g.DrawLine(blackPen, new PointF(endingPoint, lowPoint), new PointF(i - periodWidth, lowPoint));
                        }
                        else if (i >= startingPoint && (i - periodWidth) < startingPoint)
                        {
                            // The half-period that crosses startingPoint: edge at i and the level
                            // clipped at startingPoint. Example: x 10 with periodWidth 20 gives 10
                            // - 20 below 0, so this draws the edge at 10 and low from 10 to 0, and
                            // the loop ends at i = -10.
                            g.DrawLine(blackPen, new PointF(i, highPoint), new PointF(i, lowPoint));
                            g.DrawLine(blackPen, new PointF(i, lowPoint), new PointF(startingPoint, lowPoint));
                        }
                        else
                        {
                            // A whole lead-in half-period: edge at i, then the low level from i
                            // back to i - periodWidth.
                            g.DrawLine(blackPen, new PointF(i, highPoint), new PointF(i, lowPoint));
                            g.DrawLine(blackPen, new PointF(i, lowPoint), new PointF(i - periodWidth, lowPoint));
                        }
                    }
                    else
                    {
                        // With the flag false the lead-in half-period is at highPoint, in the same
                        // three cases.
                        if (i > endingPoint && (i - periodWidth) <= endingPoint)
                        {
                            g.DrawLine(blackPen, new PointF(endingPoint, highPoint), new PointF(i - periodWidth, highPoint));
                        }
                        else if (i >= startingPoint && (i - periodWidth) < startingPoint)
                        {
                            // Edge at i, then high from i back to startingPoint, ending the
                            // lead-in at the left border.
                            g.DrawLine(blackPen, new PointF(i, highPoint), new PointF(i, lowPoint));
                            g.DrawLine(blackPen, new PointF(i, highPoint), new PointF(startingPoint, highPoint));
                        }
                        else
                        {
                            // Edge at i and a full high half-period to its left.
                            g.DrawLine(blackPen, new PointF(i, highPoint), new PointF(i, lowPoint));
                            g.DrawLine(blackPen, new PointF(i, highPoint), new PointF(i - periodWidth, highPoint));
                        }
                    }
                }

                // Flip each step so lead-in half-periods alternate, mirroring the rightward pass.
                endPositive = !endPositive;
            }
        }

        /// <summary>
        /// Draws the level-triggered frame
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="blackPen">Pen to draw with</param>
        /// <param name="numClockCycles">Number of clock cycles</param>
        /// <param name="initialOffset">Horizontal offset from the starting point and to the ending point</param>
        /// <param name="startingPoint">Initial starting point</param>
        /// <param name="endingPoint">Ending point</param>
        /// <param name="highPoint">High level</param>
        /// <param name="lowPoint">Low level</param>
        /// <param name="startHigh">Whether the frame starts high or low</param>
        public void drawFrame(Graphics g, Pen blackPen, int numClockCycles, float initialOffset, float startingPoint, float endingPoint, float highPoint, float lowPoint, bool startHigh)
        {
            // periodWidth is half a clock period, from the span minus initialOffset at both ends
            // over 2 * numClockCycles; so x + 2 * numClockCycles * periodWidth equals endingPoint
            // - initialOffset. Example: startingPoint 0, endingPoint 200, initialOffset 20,
            // numClockCycles 4 gives periodWidth 20.
            float periodWidth = (endingPoint - startingPoint - 2 * initialOffset) / (2 * numClockCycles);
            // x marks the start of the frame pulse, initialOffset right of startingPoint.
            float x = startingPoint + initialOffset;
            
            // startHigh draws a high pulse on a low background, otherwise a low pulse on a high
            // background; either way the line changes level again at endingPoint - initialOffset.
            if (startHigh)
            {
                // Low lead-in to x, then a rising edge; with the example, low from 0 to 20.
                g.DrawLine(blackPen, new PointF(startingPoint, lowPoint), new PointF(x, lowPoint));
                g.DrawLine(blackPen, new PointF(x, lowPoint), new PointF(x, highPoint));
                // The pulse lasts one full clock cycle, two half-periods: 20 to 60 in the example.
                g.DrawLine(blackPen, new PointF(x, highPoint), new PointF(x + 2 * periodWidth, highPoint));
                g.DrawLine(blackPen, new PointF(x + 2 * periodWidth, highPoint), new PointF(x + 2 * periodWidth, lowPoint));
                // Low until endingPoint - initialOffset (180 in the example), where a rising edge
                // returns the line high for the rest of the span.
                g.DrawLine(blackPen, new PointF(x + 2 * periodWidth, lowPoint), new PointF(x + 2 * numClockCycles * periodWidth, lowPoint));
                g.DrawLine(blackPen, new PointF(x + 2 * numClockCycles * periodWidth, lowPoint), new PointF(x + 2 * numClockCycles * periodWidth, highPoint));
                // Ends at the pulse level, high from 180 to 200 in the example.
                g.DrawLine(blackPen, new PointF(x + 2 * numClockCycles * periodWidth, highPoint), new PointF(endingPoint, highPoint));
            }
            else
            {
                // Inverted form: high lead-in, falling edge at x, low for one cycle.
                g.DrawLine(blackPen, new PointF(startingPoint, highPoint), new PointF(x, highPoint));
                g.DrawLine(blackPen, new PointF(x, highPoint), new PointF(x, lowPoint));
                g.DrawLine(blackPen, new PointF(x, lowPoint), new PointF(x + 2 * periodWidth, lowPoint));
                g.DrawLine(blackPen, new PointF(x + 2 * periodWidth, lowPoint), new PointF(x + 2 * periodWidth, highPoint));
                // High from the end of the pulse to endingPoint - initialOffset, then a falling
                // edge and low to endingPoint.
                g.DrawLine(blackPen, new PointF(x + 2 * periodWidth, highPoint), new PointF(x + 2 * numClockCycles * periodWidth, highPoint));
                g.DrawLine(blackPen, new PointF(x + 2 * numClockCycles * periodWidth, highPoint), new PointF(x + 2 * numClockCycles * periodWidth, lowPoint));
                g.DrawLine(blackPen, new PointF(x + 2 * numClockCycles * periodWidth, lowPoint), new PointF(endingPoint, lowPoint));
            }
        }

        /// <summary>
        /// Returns the bit locations of the LSB and the MSB within a 16-bit field
        /// </summary>
        /// <param name="wordSize">The wordSize</param>
        /// <param name="lsbBitOrder">true if the word order is lsb first, false if lsb last</param>
        /// <param name="lsbAlign">true if lsb is aligned at 0, false if lsb aligned at 15</param>
        /// <returns>An int array with the lsb bit location as the first element and msb bit location as the second element</returns>
        public int[] lmLocation(int wordSize, bool lsbBitOrder, bool lsbAlign)
        {
            // Returns two cell indices in 0..15, LSB first and MSB second, in the shape
            // drawBitAlign reads.
            int lsbLocation, msbLocation;
            int[] locationArray = new int[2];
            // wordSize is clamped into 4..16 before use, so any integer input yields indices
            // inside the 16-cell field; 20 acts as 16 and 2 acts as 4.
            int effSize = wordSize;

            if (wordSize > 16)
                effSize = 16;
            else if (wordSize < 4)
                effSize = 4;

            // lsbBitOrder picks whether bit significance rises with cell index (true) or falls
            // with it (false); lsbAlign picks which end of the field the word is packed against.
            if (lsbBitOrder)
                if (lsbAlign)
                {
                    // Rising order packed at cell 0: LSB at 0, MSB at effSize - 1; wordSize 12
                    // gives {0, 11}.
                    lsbLocation = 0;
                    msbLocation = lsbLocation + effSize - 1;
                }
                else
                {
                    // Rising order packed at cell 15: MSB at 15, LSB at 16 - effSize; wordSize 12
                    // gives {4, 15}.
                    msbLocation = 15;
                    lsbLocation = msbLocation - effSize + 1;
                }
            else
                if (lsbAlign)
                {
                    // Falling order with the LSB at cell 15 and the MSB effSize - 1 cells to its
                    // left; wordSize 12 gives {15, 4}.
                    lsbLocation = 15;
                    msbLocation = lsbLocation - effSize + 1;
                }
                else
                {
                    // Falling order with the MSB at cell 0 and the LSB at effSize - 1; wordSize 12
                    // gives {11, 0}.
                    msbLocation = 0;
                    lsbLocation = msbLocation + effSize - 1;
                }
            // Element 0 is always the LSB cell and element 1 the MSB cell, whatever order the
            // branches assigned them in.
            locationArray[0] = lsbLocation;
            locationArray[1] = msbLocation;
            return locationArray;
        }

        /// <summary>
        /// Draws the bit align boxes with magnitude order on the LSB and MSB in the specified locations
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="blackPen">Pen to draw with</param>
        /// <param name="font">Font for the numbers</param>
        /// <param name="initialPoint">Leftmost x coordinates</param>
        /// <param name="width">Total width</param>
        /// <param name="highPoint">Highmost y coordinate</param>
        /// <param name="lowPoint">Lowmost y coordinate</param>
        /// <param name="lmLocation">lm Location stored in an int array</param>
        public void drawBitAlign(Graphics g, Pen blackPen, Font font, float initialPoint, float width, float highPoint, float lowPoint, int[] lmLocation)
        {
            // Pens for the bevel of the raised border: a 2-wide black for the bottom and right
            // edges, a 1-wide white for the inner top and left.
            Pen medblackPen = new Pen(Color.Black,2);
            Pen whitePen = new Pen(Color.White,1);
            // The border goes first so the dividers and labels are drawn over it.
            drawRaisedRectangle(g, blackPen, medblackPen, whitePen, initialPoint, highPoint, width, lowPoint - highPoint);
            // 17 vertical lines at multiples of width/16 divide the box into 16 equal cells, the
            // first and last lying on the border.
            for (int i = 0; i < 17; i++)
            {
                g.DrawLine(blackPen, new PointF(initialPoint + i * width / 16, highPoint), new PointF(initialPoint + i * width / 16, lowPoint));
            }
            // Cell numbers 0 to 15 go above the box, one font height above highPoint. Each starts
            // at the cell center (width/32 into the cell) minus 3/8 of a font height for one digit
            // or 3/4 of one for two, centering the digits by estimate.
            for (int i = 0; i < 16; i++)
            {
                if (i < 10)
                    g.DrawString(i.ToString(), font, Brushes.Black, new PointF(initialPoint + i * width / 16 + width / 32 - 3 * font.GetHeight() / 8, highPoint - font.GetHeight()));
                else
                    g.DrawString(i.ToString(), font, Brushes.Black, new PointF(initialPoint + i * width / 16 + width / 32 - 3 * font.GetHeight() / 4, highPoint - font.GetHeight()));
            }
            // "L" and "M" are drawn in the cells named by lmLocation[0] and [1], using the
            // one-character centering; lmLocation needs at least two elements, and values outside
            // 0..15 place the letters outside the strip. When both indices are equal, as with a
            // one-bit span, the letters overprint.
            g.DrawString("L", font, Brushes.Black, new PointF(initialPoint + (width / 32) + lmLocation[0] * width / 16 - 3 * font.GetHeight() / 8, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
            g.DrawString("M", font, Brushes.Black, new PointF(initialPoint + (width / 32) + lmLocation[1] * width / 16 - 3 * font.GetHeight() / 8, highPoint + (lowPoint - highPoint - font.GetHeight()) / 2));
        }

        /// <summary>
        /// Draws a rectangle with the specifed pens.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="blackPen">Pen to draw the border with</param>
        /// <param name="medblackPen">Pen for the east and south edges</param>
        /// <param name="whitePen">Pen for the north and west edges</param>
        /// <param name="x">x coord of upper left starting point</param>
        /// <param name="y">y coord of upper left starting point</param>
        /// <param name="width">width of the rectangle</param>
        /// <param name="height">height of the rectangle</param>
        private void drawRaisedRectangle(Graphics g, Pen blackPen, Pen medblackPen, Pen whitePen, float x, float y, float width, float height)
        {
            // Outline first, at the given rectangle, using the caller's pen.
            g.DrawRectangle(blackPen, x, y, width, height);
            // White lines one pixel inside the top and left edges give the highlight side of a
            // raised look.
            g.DrawLine(whitePen, x + 1, y + 1, x + width - 1, y + 1);
            g.DrawLine(whitePen, x + 1, y + 1, x + 1, y + height - 1);
            // Heavier black lines on the right and bottom edges give the shadow side; drawn last,
            // they overlay the outline there.
            g.DrawLine(medblackPen, x + width, y, x + width, y + height);
            g.DrawLine(medblackPen, x, y + height, x + width, y + height);
        }
    }
}
