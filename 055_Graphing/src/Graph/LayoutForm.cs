using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Galrono.Graph.PointData;

namespace Graphing
{
    /// <summary>
    /// A window of the layout (the workspace's Layouts.xml): a graph window is written with its
    /// place and, per display, its graphs (type, table and fields); reading one back opens the
    /// window again on the tables open by then.
    /// </summary>
    public class LayoutForm : IXmlSerializable
    {
        public LayoutForm()
        {
        }

        public LayoutForm(Form form)
        {
            Form = form;
        }

        [XmlIgnore]
        public Form Form { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void WriteXml(XmlWriter writer)
        {
            // Only graph windows are written. Any other window writes an element with no
            // attributes and no displays.
            GraphDisplayForm form = Form as GraphDisplayForm;
            if (form == null)
                return;
            writer.WriteAttributeString("Title", form.Text);
            // Written in the invariant culture as left, top, width, height, the order SetBounds
            // takes when the layout is read back.
            writer.WriteAttributeString("Bounds", string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", form.Left, form.Top, form.Width, form.Height));
            foreach (IGraphDisplay display in form.GraphDisplayArray)
            {
                writer.WriteStartElement("Display");
                writer.WriteAttributeString("Title", display.Title ?? string.Empty);
                foreach (IGraph graph in display.Graphs)
                {
                    ITableStore table = graph.GetPointBackingStore();
                    // System graphs, graphs without a table and regression lines are left out. A
                    // regression line's fields are all empty, so it could not be rebuilt from a
                    // table.
                    if (graph.System || table == null || graph.PointCreator is RegressionLinePlot)
                        continue;
                    writer.WriteStartElement("Graph");
                    writer.WriteAttributeString("Type", graph.GetType().FullName);
                    writer.WriteAttributeString("Name", graph.Name ?? string.Empty);
                    writer.WriteAttributeString("Table", table.Name);
                    // The point creator's field name wins. Otherwise the column at the data member
                    // index is used, and an index out of range writes "".
                    writer.WriteAttributeString("X", ColumnName(table, graph.PointCreator != null ? graph.PointCreator.FieldX : null, graph.DataMemberX));
                    writer.WriteAttributeString("Y", ColumnName(table, graph.PointCreator != null ? graph.PointCreator.FieldY : null, graph.DataMemberY));
                    writer.WriteAttributeString("Z", ColumnName(table, null, graph.DataMemberZ));
                    writer.WriteAttributeString("Group", graph.PointCreator != null ? graph.PointCreator.FieldGroup : string.Empty);
                    // The colour is stored as its signed ARGB integer, parsed back with int.Parse
                    // in the invariant culture.
                    writer.WriteAttributeString("Color", graph.Color.ToArgb().ToString(CultureInfo.InvariantCulture));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        private static string ColumnName(ITableStore table, string field, short index)
        {
            if (!string.IsNullOrEmpty(field))
                return field;
            return index >= 0 && index < table.Columns.Count ? table.Columns[index].Name : string.Empty;
        }

        public void ReadXml(XmlReader reader)
        {
            string title = reader.GetAttribute("Title");
            string bounds = reader.GetAttribute("Bounds");
            List<KeyValuePair<string, List<Dictionary<string, string>>>> displays = new List<KeyValuePair<string, List<Dictionary<string, string>>>>();
            // An element with no content opens no window and leaves Form null.
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }
            reader.Read();
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                if (reader.NodeType == XmlNodeType.Element && reader.Name == "Display")
                {
                    List<Dictionary<string, string>> graphs = new List<Dictionary<string, string>>();
                    displays.Add(new KeyValuePair<string, List<Dictionary<string, string>>>(reader.GetAttribute("Title"), graphs));
                    bool empty = reader.IsEmptyElement;
                    reader.Read();
                    if (!empty)
                    {
                        while (reader.NodeType != XmlNodeType.EndElement)
                        {
                            if (reader.NodeType == XmlNodeType.Element && reader.Name == "Graph")
                            {
                                Dictionary<string, string> graph = new Dictionary<string, string>();
                                // Every attribute is copied by name. Open then reads Table, Type,
                                // X, Y, Z, Group, Name and Color, and any one missing throws
                                // KeyNotFoundException.
                                for (int i = 0; i < reader.AttributeCount; i++)
                                {
                                    reader.MoveToAttribute(i);
                                    graph[reader.Name] = reader.Value;
                                }
                                reader.MoveToElement();
                                graphs.Add(graph);
                            }
                            // Skip moves past the whole Graph element (or any other node), so the
                            // loop always advances.
                            reader.Skip();
                        }
                        // Consumes the Display end tag. An empty Display had no end tag and was
                        // already read past.
                        reader.ReadEndElement();
                    }
                }
                else
                    reader.Skip();
            }
            reader.ReadEndElement();

            // The window is created on the main form's thread. When reading happens on another
            // thread, the call is marshalled there with Invoke.
            if (GraphingForm.Instance != null && GraphingForm.Instance.InvokeRequired)
                GraphingForm.Instance.Invoke((MethodInvoker)delegate { Form = Open(title, bounds, displays); });
            else
                Form = Open(title, bounds, displays);
        }

        /// <summary>Opens a graph window like the one written.</summary>
        private static GraphDisplayForm Open(string title, string bounds, List<KeyValuePair<string, List<Dictionary<string, string>>>> displays)
        {
            GraphDisplayForm form = new GraphDisplayForm(title);
            foreach (KeyValuePair<string, List<Dictionary<string, string>>> entry in displays)
            {
                GraphDisplay display = form.AddDisplay(entry.Key);
                foreach (Dictionary<string, string> graph in entry.Value)
                {
                    // A graph is dropped if its table is not open now or its type is found in
                    // neither assembly.
                    DataManagerItem item = DataManager.Instance[graph["Table"]];
                    Type type = typeof(Graph).Assembly.GetType(graph["Type"]) ?? typeof(LayoutForm).Assembly.GetType(graph["Type"]);
                    if (item == null || type == null)
                        continue;
                    GraphAxisAssignment field = new GraphAxisAssignment(item.Table.Name, graph["X"], graph["Y"]) { Z = graph["Z"], Group = graph["Group"] };
                    IGraph created = GraphFactory.AddGraph(display, field, type);
                    created.Name = graph["Name"];
                    created.Color = Color.FromArgb(int.Parse(graph["Color"], CultureInfo.InvariantCulture));
                }
                // Bounds and camera are reset once all of the display's graphs are added.
                display.SetupBounds();
                display.ResetCamera();
            }
            // The window is added, and so shown (and tiled if auto tile is on), before the saved
            // bounds are applied, so those bounds are the ones kept.
            if (GraphingForm.Instance != null)
                GraphingForm.Instance.WindowAdd(form);
            if (!string.IsNullOrEmpty(bounds))
            {
                // Four comma-separated integers in the invariant culture are expected. Fewer than
                // four throws IndexOutOfRangeException.
                int[] b = bounds.Split(',').Select(v => int.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                form.SetBounds(b[0], b[1], b[2], b[3]);
            }
            return form;
        }
    }
}
