/*
 * Reads and writes projection files in which each line holds a quoted description followed by
 * comma-separated parameters, the layout that ProjectionInfo.ToProjectionParamsString produces.
 * Both loaders take the text between the first two double quotes as the description and remove it
 * from the line. They then split the rest on commas, drop the first piece (the leftover quotes)
 * and pass the remaining pieces to a ProjectionInfo constructor. LoadMatchingProjections also
 * splits a trailing \p code off the description as the EPSG code and can filter by description.
 * SaveProjections writes one such line per projection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;

namespace Galrono.Projections
{
    public class ProjectionManager
    {

        /// <summary>
        /// Returns an empty array when the file does not exist. Lines with fewer than two double
        /// quotes are skipped. A \p suffix stays part of the description, because the two-argument
        /// constructor records no EPSG code. A parameter list the constructor cannot parse throws
        /// out of this method, since nothing here catches it.
        /// </summary>
        public static ProjectionInfo[] LoadProjections( string projectionFile )
        {
            List<ProjectionInfo> pil = new List<ProjectionInfo>();

            CultureInfo usCulture = MIConnection.US_CULTURE;

            ProjectionInfo pi;
            char[] splitComma = new [] { ',' };
            char[] splitQuote = new [] { '"' };

            if ( File.Exists( projectionFile ) )
            {
                string line;
                using ( System.IO.TextReader reader = new System.IO.StreamReader( projectionFile ) )
                {

                    while ( ( line = reader.ReadLine() ) != null )
                    {
                        string[] split1 = line.Split(splitQuote);
                        if (split1.Length > 2)
                        {
                            string description = split1[1];
                            // The description is removed before splitting so that commas inside it
                            // do not create extra pieces. Example: '"Longitude / Latitude", 1,
                            // 104' becomes '"", 1, 104', which splits into the empty quotes, ' 1'
                            // and ' 104'.
                            string temp = line.Replace(description, "");
                            string[] split2 = temp.Split(splitComma);
                            switch (split2.Length)
                            {
                                // Fewer than three pieces means fewer than two parameters, so the
                                // line has no room for both a type and a datum and is dropped.
                                case 1:
                                case 2:
                                    // not valid
                                    pi = null;
                                    break;

                                default:
                                    string[] projectionParams = new string[
                                        split2.Length - 1];
                                    Array.Copy(split2, 1, projectionParams, 0,
                                               projectionParams.Length);
                                    pi = new ProjectionInfo(description,
                                                            projectionParams);
                                    break;

                            }

                            if (pi != null)
                            {
                                pil.Add(pi);
                            }

                        }

                    }

                }

            }

            return pil.ToArray();

        }

        /// <summary>
        /// Returns false instead of throwing on any failure, including a null array or an element
        /// whose ToProjectionParamsString throws; lines written before the failure may already be
        /// in the file.
        /// </summary>
        public static bool SaveProjections( string projectionFile, ProjectionInfo[] projections )
        {
            bool success = false;

            try
            {
                StreamWriter sw = MIConnection.CreateText( projectionFile );
                foreach ( ProjectionInfo pi in projections )
                {
                    sw.Write( pi.ToProjectionParamsString() );
                    sw.Write( sw.NewLine );
                }
                sw.Close();
                success = true;
            }
            catch
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// A null strMatchDescription accepts every line; otherwise descriptions are compared
        /// case-insensitively after the \p code is removed.
        /// </summary>
        public static ProjectionInfo[] LoadMatchingProjections( string projectionFile, string strMatchDescription )
        {
            List<ProjectionInfo> pil = new List<ProjectionInfo>();

            CultureInfo usCulture = MIConnection.US_CULTURE;

            ProjectionInfo pi;
            char[] splitComma = new [] { ',' };
            char[] splitQuote = new [] { '"' };
            string description, tempDescription;
            int epsgVal = -1;

            if ( File.Exists( projectionFile ) )
            {
                string line;
                using ( System.IO.TextReader reader = new System.IO.StreamReader( projectionFile ) )
                {

                    while ( ( line = reader.ReadLine() ) != null )
                    {
                        string[] split1 = line.Split(splitQuote);
                        if (split1.Length > 2)
                        {
                            description = split1[ 1 ];
                            // Reset for every line, so a code from an earlier line is never
                            // carried over.
                            epsgVal = -1;
                            const string COMPARE_STRING = "\\p";
                            // Example: 'UTM\p32632' gives epsgIdx 3, parses '32632' and leaves
                            // 'UTM'. The test is index > 0, so a description that starts with \p
                            // keeps its full text and gets -1, as does one whose suffix is not an
                            // integer.
                            int epsgIdx = description.LastIndexOf(COMPARE_STRING);
                            if(epsgIdx > 0)
                            {

                                if(int.TryParse(description.Substring(epsgIdx+2),out epsgVal))
                                {
                                    description = description.Substring(0, epsgIdx);
                                }
                                else
                                {
                                    epsgVal = -1;
                                }
                            }
                            else
                            {
                                epsgVal = -1;
                            }
                            if ( strMatchDescription == null || string.Compare( description, strMatchDescription, true ) == 0 )
                            {
                                // Only the code-free description is removed, so the first piece
                                // after splitting holds the quotes and the \p code, and it is
                                // dropped with the rest of that piece.
                                tempDescription = line.Replace( description, "" );
                                string[] split2 = tempDescription.Split(splitComma);
                                switch (split2.Length)
                                {
                                    case 1:
                                    case 2:
                                        // not valid
                                        pi = null;
                                        break;

                                    default:
                                        string[] projectionParams = new string[
                                            split2.Length - 1];
                                        Array.Copy(split2, 1, projectionParams, 0,
                                                   projectionParams.Length);
                                        pi = new ProjectionInfo(description, epsgVal,
                                                                projectionParams);
                                        break;

                                }

                                if (pi != null)
                                {
                                    pil.Add(pi);
                                }
                            }

                        }

                    }

                }

            }

            return pil.ToArray();

        }

    }
}
