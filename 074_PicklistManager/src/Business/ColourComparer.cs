/*
 * Orders colours for sorting by hue, then saturation, then brightness, and treats colours equal by
 * Equals as the same. Alpha plays no part, so colours that differ only in alpha compare as 0.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace PicklistManager.Business
{
    class ColourComparer : IComparer<Color>
    {
        //Called by FX to compare objects
        public int Compare(Color colourX, Color colourY)
        {
            int returnResult = 0; // don't sort will not execute on the right hand

            // Hue runs from 0 to 360 degrees, and saturation and brightness from 0 to 1. For
            // example, red (hue 0) sorts before blue (hue 240) at the first test.
            float hueX = colourX.GetHue();
            float hueY = colourY.GetHue();

            float saturationX = colourX.GetSaturation();
            float saturationY = colourY.GetSaturation();

            float brightenessX = colourX.GetBrightness();
            float brightenessY = colourY.GetBrightness();
            
            // if equal, don't sort
            if (colourX.Equals(colourY))
            {
                returnResult = 0;
            }
            // compare on hue first, then on saturation, and if that fails on brightness.
            else
            {
                if (hueX < hueY)
                {
                    returnResult = -1;
                }
                else if (hueX > hueY)
                {
                    returnResult = 1;
                }
                else
                {
                    if (saturationX < saturationY)
                    {
                        returnResult = -1;
                    }
                    else if (saturationX > saturationY)
                    {
                        returnResult = 1;
                    }
                    else
                    {
                        if (brightenessX < brightenessY)
                        {
                            returnResult = -1;
                        }
                        else if (brightenessX > brightenessY)
                        {
                            returnResult = 1;
                        }
                        else
                        {
                            // Reached when all three components tie, for example two colours with
                            // the same RGB but different names or alpha that Equals treats as
                            // different.
                            returnResult = 0;
                        } 
                    }
                }
            }
            
            return returnResult;
        }
    }
}
