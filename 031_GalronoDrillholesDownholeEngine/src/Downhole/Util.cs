using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using Galrono.IO.Drillholes;

namespace Galrono.Drillholes.Downhole
{
    /// <summary>
    /// Saves and loads downhole settings as XML files, and a project's default depth annotation
    /// ("&lt;project&gt;.annotation.xml" in the project folder).
    /// </summary>
    public static class Util
    {
        public static bool SaveToXML(DownholeStore store, string filename)
        {
            try
            {
                using (StreamWriter writer = new StreamWriter(filename))
                {
                    new XmlSerializer(typeof(DownholeStore)).Serialize(writer, store);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Null when the file is missing or unreadable; showErrors tells the user why it could not be read.
        /// </summary>
        public static DownholeStore LoadFromXML(string filename, bool showErrors)
        {
            if (!File.Exists(filename))
            {
                return null;
            }
            try
            {
                using (StreamReader reader = new StreamReader(filename))
                {
                    return (DownholeStore)new XmlSerializer(typeof(DownholeStore)).Deserialize(reader);
                }
            }
            catch (Exception ex)
            {
                if (showErrors)
                {
                    MessageBox.Show(string.Format("{0}\n{1}", filename, ex.Message));
                }
                return null;
            }
        }

        public static bool SaveDefaultAnnotation(DownholeDepthDisplay display, IMapInfoDrillholeProject project, bool showErrors)
        {
            DownholeStore store = new DownholeStore(project.Name);
            store.Add(display);
            bool saved = SaveToXML(store, DefaultAnnotationPath(project));
            if (!saved && showErrors)
            {
                MessageBox.Show(DefaultAnnotationPath(project));
            }
            return saved;
        }

        /// <summary>
        /// Null when the project has no saved default annotation.
        /// </summary>
        public static DownholeDepthDisplay LoadDefaultAnnotation(IMapInfoDrillholeProject project, bool showErrors)
        {
            DownholeStore store = LoadFromXML(DefaultAnnotationPath(project), showErrors);
            if (store == null || store.Count == 0)
            {
                return null;
            }
            return store[0] as DownholeDepthDisplay;
        }

        private static string DefaultAnnotationPath(IMapInfoDrillholeProject project)
        {
            return Path.Combine(project.ProjectPath, project.Name + ".annotation.xml");
        }
    }
}
