/*
 * Declares a class whose only member is an empty constructor.
 */
using Galrono.Windows.Forms;
using System.Data.SqlServerCe;

namespace AlphaBetaAngles.Survey
{
    class DataReader
    {
        public DataReader()
        {
        }

    }
}
