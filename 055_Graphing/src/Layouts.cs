/*
 * Keeps a list of LayoutForm objects and round-trips it through an XML file as a LayoutForm array.
 * SaveTo writes the current items and LoadFrom replaces them with the file's contents; exceptions
 * raised inside their try blocks are shown to the user through Util.AlertUser and turn into a
 * false return.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Galrono.Graph;

namespace Graphing
{
    // for some reason, the standard XML file serializer cannot serialize a Dictionary, hence this class
    public class Layouts : List<LayoutForm>
    {
        public Layouts() : base()
        {
        }

        public bool SaveTo(string filename)
        {
            bool retVal = false;
            // The writer is created before the try, so an error opening the file propagates to the
            // caller; once opened, the finally block always closes it.
            TextWriter writer = new StreamWriter(filename);
            try
            {
                System.Xml.Serialization.XmlSerializer x 
                    = new System.Xml.Serialization.XmlSerializer(typeof(LayoutForm[]));
                x.Serialize(writer, this.ToArray());
                retVal = true;
            }
            catch (Exception ex)
            {
                Util.AlertUser(ex.Message);
                retVal = false;
            }
            finally
            {
                writer.Close();
            }
            return retVal;
        }

        public bool LoadFrom(string filename)
        {
            bool retVal = false;
            // FileMode.Open needs an existing file; a missing one throws here, outside the try.
            FileStream stream = new FileStream(filename, FileMode.Open);
            try
            {
                System.Xml.Serialization.XmlSerializer x
                    = new System.Xml.Serialization.XmlSerializer(typeof(LayoutForm[]));
                XmlReaderSettings settings = new XmlReaderSettings();
                // Prohibiting DTDs and clearing the resolver stops the reader from processing DTDs
                // or fetching external resources.
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(stream, settings))
                {
                    LayoutForm[] loaded = (LayoutForm[])x.Deserialize(reader);
                    // Clearing only after Deserialize succeeds means a malformed file leaves the
                    // existing items untouched.
                    this.Clear();
                    if (loaded != null)
                        this.AddRange(loaded);
                }
                retVal = true;
            }
            catch (Exception ex)
            {
                Util.AlertUser(ex.Message);
                retVal = false;
            }
            finally
            {
                stream.Close();
            }
            return retVal;
        }
    }
}
