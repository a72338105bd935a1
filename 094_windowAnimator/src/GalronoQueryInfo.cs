/*
 * Pairs a query string with a name; DisplayFrame keeps an array of these as its Queries.
 */
namespace windowAnimator
{
    using System;
    using System.Xml.Serialization;
    using Galrono;

    /// <summary>
    /// Класс содержащий в себе запрос для результата поиска
    /// и используемую запросом слоя
    /// </summary>
    [Serializable()]
    public class GalronoQueryInfo
    {
        private string _SqlString;
        private string _name;

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public string SqlString
        {
            get
            {
                return this._SqlString;
            }
            set
            {
                this._SqlString = value;
            }
        }

        /// <summary>
        /// Public parameterless constructor lets XmlSerializer create instances; the other
        /// constructor sets both fields at once.
        /// </summary>
        public GalronoQueryInfo()
        {
        }


        public GalronoQueryInfo(string strSql, string name)
        {
            _SqlString = strSql;
            _name = name;
        }

    }
}
