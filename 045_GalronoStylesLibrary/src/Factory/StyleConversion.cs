/*
 * Returns the style cast to the requested type, or null when the style is null or of another type.
 */
using Galrono.StylesLibrary.BaseLibrary;

namespace Galrono.StylesLibrary.Factory
{
    public class StyleConversion
    {
        public static T GetStyle<T>(StyleBase style)where T : StyleBase{
            T retVal = default(T);
            if(style is T){
                retVal = (T)style;
            }
            return retVal;
        }
    }
}
