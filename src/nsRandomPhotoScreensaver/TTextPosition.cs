/*
 * Holds a horizontal and a vertical text placement and converts it to and from integers, enum
 * values and words such as "Left" or "Top". The word setters compare case-insensitively and fall
 * back to None for anything they don't recognise. The integer setters shift by one, so 0 is the
 * first real position, and they leave the field untouched when the number is out of range.
 * getTextPositionXY writes the pair as "X Y", which setTextPositionXY splits at the first space,
 * so the string form reads back to the same values.
 */
using System;

// Holds text position for display during screensaver, image viewer and slideshow
namespace nsRandomPhotoScreensaver
{
   public class TTextPosition : IDisposable
   {
      #region Private definitions
      /// <summary>
      /// Members take the implicit values 0 to 4, which the integer setters rely on through their
      /// +1 shift.
      /// </summary>
      public enum THorizontal
      {
         tpXNone,
         tpXLeft,
         tpXMiddle,
         tpXRight,
         tpXRandom
      }
      public enum TVertical
      {
         tpYNone,
         tpYTop,
         tpYMiddle,
         tpYBottom,
         tpYRandom
      }

      /// <summary>
      /// Both fields start as the None member, and an integer constructor leaves them that way when
      /// its argument is out of range.
      /// </summary>
      private THorizontal x;
      private TVertical y;
      #endregion

      public TTextPosition(string x, string y)
      {
         setTextPositionX(x);
         setTextPositionY(y);
      }

      /// <summary>
      /// Example: (0, 2) gives Left and Bottom, and (-1, -1) gives None for both.
      /// </summary>
      public TTextPosition(int x, int y)
      {
         //this constructor follows the pattern of setPositionX etc
         setPositionX(x);
         setPositionY(y);
      }

      public TTextPosition(THorizontal x, TVertical y)
      {
         this.x = x;
         this.y = y;
      }

      public TTextPosition(string position)
      {
         setTextPositionXY(position);
      }

      #region Getters
      public string getTextPositionX()
      {
         // A value outside the enum, which is possible through a cast, is written as "None".
         switch (x)
         {
            case THorizontal.tpXNone:
               return "None";
            case THorizontal.tpXLeft:
               return "Left";
            case THorizontal.tpXMiddle:
               return "Middle";
            case THorizontal.tpXRight:
               return "Right";
            case THorizontal.tpXRandom:
               return "Random";
            default:
               return "None";
         }
      }
      public string getTextPositionY()
      {
         switch (y)
         {
            case TVertical.tpYNone:
               return "None";
            case TVertical.tpYTop:
               return "Top";
            case TVertical.tpYMiddle:
               return "Middle";
            case TVertical.tpYBottom:
               return "Bottom";
            case TVertical.tpYRandom:
               return "Random";
            default:
               return "None";
         }
      }
      public THorizontal getPositionX()
      {
         return (x);
      }
      public TVertical getPositionY()
      {
         return (y);
      }

      /// <summary>
      /// Uses the same word mapping as the two single-axis getters, joined with x first. Example:
      /// Right and None give "Right None".
      /// </summary>
      public string getTextPositionXY()
      {
         string xPos;
         string yPos;

         switch (y)
         {
            case TVertical.tpYNone:
               yPos = "None";
               break;
            case TVertical.tpYTop:
               yPos = "Top";
               break;
            case TVertical.tpYMiddle:
               yPos = "Middle";
               break;
            case TVertical.tpYBottom:
               yPos = "Bottom";
               break;
            case TVertical.tpYRandom:
               yPos = "Random";
               break;
            default:
               yPos = "None";
               break;
         }

         switch (x)
         {
            case THorizontal.tpXNone:
               xPos = "None";
               break;
            case THorizontal.tpXLeft:
               xPos = "Left";
               break;
            case THorizontal.tpXMiddle:
               xPos = "Middle";
               break;
            case THorizontal.tpXRight:
               xPos = "Right";
               break;
            case THorizontal.tpXRandom:
               xPos = "Random";
               break;
            default:
               xPos = "None";
               break;
         }

         // insert space so that "left top" or "middle top" is written and not "lefttop" or "middletop"
         return xPos + " " + yPos;
      }
      #endregion

      #region Setters
      public void setPositionX(int x)
      {
         // The +1 shift maps -1 to None, 0 to Left, 1 to Middle, 2 to Right and 3 to Random. Any
         // other number matches no case, and the current value stays.
         switch (x + 1)
         {
            case (int)THorizontal.tpXNone:
               this.x = THorizontal.tpXNone;
               break;
            case (int)THorizontal.tpXLeft:
               this.x = THorizontal.tpXLeft;
               break;
            case (int)THorizontal.tpXMiddle:
               this.x = THorizontal.tpXMiddle;
               break;
            case (int)THorizontal.tpXRight:
               this.x = THorizontal.tpXRight;
               break;
            case (int)THorizontal.tpXRandom:
               this.x = THorizontal.tpXRandom;
               break;
         }
      }

      public void setPositionX(THorizontal x)
      {
         this.x = x;
      }

      public void setPositionY(int y)
      {
         // Uses the same shift as setPositionX: -1 is None, 0 is Top, 1 is Middle, 2 is Bottom and
         // 3 is Random.
         switch (y + 1)
         {
            case (int)TVertical.tpYNone:
               this.y = TVertical.tpYNone;
               break;
            case (int)TVertical.tpYTop:
               this.y = TVertical.tpYTop;
               break;
            case (int)TVertical.tpYMiddle:
               this.y = TVertical.tpYMiddle;
               break;
            case (int)TVertical.tpYBottom:
               this.y = TVertical.tpYBottom;
               break;
            case (int)TVertical.tpYRandom:
               this.y = TVertical.tpYRandom;
               break;
         }
      }

      public void setPositionY(TVertical y)
      {
         this.y = y;
      }

      public void setPositionXY(int x, int y)
      {
         setPositionX(x);
         setPositionY(y);
      }

      public void setPositionXY(THorizontal x, TVertical y)
      {
         this.x = x;
         this.y = y;
      }

      public void setTextPositionX(string x)
      {
         // InvariantCultureIgnoreCase makes "left" and "LEFT" both match. Null, empty or any other
         // word falls through to None.
         if (String.Compare(x, "Left", StringComparison.InvariantCultureIgnoreCase) == 0)
         {
            this.x = THorizontal.tpXLeft;
         }
         else if (String.Compare(x, "Middle", StringComparison.InvariantCultureIgnoreCase) == 0)
         {
            this.x = THorizontal.tpXMiddle;
         }
         else if (String.Compare(x, "Right", StringComparison.InvariantCultureIgnoreCase) == 0)
         {
            this.x = THorizontal.tpXRight;
         }
         else if (String.Compare(x, "Random", StringComparison.InvariantCultureIgnoreCase) == 0)
         {
            this.x = THorizontal.tpXRandom;
         }
         else
         {
            this.x = THorizontal.tpXNone;
         }

      }

      public void setTextPositionY(string y)
      {
         // The same case-insensitive matching applies as for x, and unmatched input, including the
         // empty string passed by setTextPositionXY, becomes None.
         if (String.Compare(y, "Top", StringComparison.InvariantCultureIgnoreCase) == 0)
         {
            this.y = TVertical.tpYTop;
         }
         else if (String.Compare(y, "Middle", StringComparison.InvariantCultureIgnoreCase) == 0)
         {
            this.y = TVertical.tpYMiddle;
         }
         else if (String.Compare(y, "Bottom", StringComparison.InvariantCultureIgnoreCase) == 0)
         {
            this.y = TVertical.tpYBottom;
         }
         else if (String.Compare(y, "Random", StringComparison.InvariantCultureIgnoreCase) == 0)
         {
            this.y = TVertical.tpYRandom;
         }
         else
         {
            this.y = TVertical.tpYNone;
         }

      }

      public void setTextPositionXY(string xy)
      {
         // Outer spaces are trimmed first, so a leading space is not taken as the separator.
         xy = xy.Trim();
         int spc = xy.IndexOf(" ");
         // A single word sets only x, and y becomes None through the empty string.
         if (spc < 0)
         {
            this.setTextPositionX(xy);
            this.setTextPositionY("");
            return;
         }
         this.setTextPositionX(xy.Substring(0, spc));
         // The remainder starts with the separating space itself, and Trim also removes extra
         // spaces, so "Middle   Bottom" gives Middle and Bottom. With three words, "Left Top
         // Extra" makes y "Top Extra", which matches nothing and becomes None.
         this.setTextPositionY(xy.Substring(spc, xy.Length - spc).Trim());
      }
      #endregion


      #region IDisposable Members

      /// <summary>
      /// The class holds no resources, so Dispose does nothing beyond suppressing finalization.
      /// </summary>
      protected virtual void Dispose(bool disposing)
      {
      }

      public void Dispose()
      {
         this.Dispose(true);
         GC.SuppressFinalize(this);
      }

      #endregion
   }
}
