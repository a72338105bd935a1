/*
 * Process-wide flag, true by default. CalendarCell sets it false while writing a default into its
 * own Value.
 */
using System.Threading;

namespace TableValidator.General
{
    public static class Semaphore
    {
        static bool cando = true;
        public static bool CanDo
        {
            get
            {
                return cando;
            }
            set
            {
                cando = value;
            }
        }
    }


}
