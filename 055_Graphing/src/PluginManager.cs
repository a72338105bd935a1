/*
 * Loads plugin libraries from a Plugins folder under the application's startup directory, creates
 * each concrete IPlugIn type found there, initializes it and makes this object its host. Plugins
 * then call back through the host members. Register places a plugin's UI element on the main
 * form's ribbon, and Feedback hides named ribbon controls or items. CreateGraph builds graph
 * windows through GraphFactory, and the GetPoints methods read point collections from DataManager.
 * The _plugins list is the only state kept here; ribbon lookups and window creation go through the
 * GraphingForm.Instance singleton, which must exist before Register, Feedback or CreateGraph is
 * called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using Galrono.Graph.PointData;
using Galrono.Graph;
using System.Collections.Concurrent;
using Graphing.PlugIn;
using DevComponents.DotNetBar;

namespace Graphing
{
    public class PluginManager : IPlugInHost
    {
        /// <summary>
        /// Holds every plugin LoadPlugins created, in load order; UnLoadPlugins disposes and
        /// empties it, while Register neither reads nor changes it.
        /// </summary>
        private List<IPlugIn> _plugins = new List<IPlugIn>();

        public PluginManager()
        {
            InitMEF();

            // Plugins are loaded as soon as the manager is constructed, so no separate call is
            // needed before use.
            LoadPlugins();
        }

        private void InitMEF()
        {
        }

        public void LoadPlugins()
        {
            try
            {
                // The folder is the startup directory plus Graphing\Plugins; if it does not exist,
                // GetFiles throws and the outer catch swallows it, leaving no plugins loaded.
                string startupDir = Path.Combine(Application.StartupPath, "Graphing\\Plugins");
                string[] files = Directory.GetFiles(startupDir, "*.DLL");
                
                for (int i = 0; i < files.Length; i++)
                {
                    // Each file has its own try, so a library that fails to load, whose types
                    // cannot be read, or whose plugin constructor or Initialize throws is reported
                    // on the console and skipped while later files still load. Plugins from the
                    // same library that were added before the failure stay in the list.
                    try
                    {
                        Assembly dll = Assembly.LoadFile(files[i]);
                        if (dll != null)
                        {
                            Type[] types = dll.GetTypes();
                            foreach (Type type in types)
                            {
                                // Every concrete type in the library that can be assigned to
                                // IPlugIn is created; interfaces and abstract classes are skipped.
                                if (typeof(Graphing.PlugIn.IPlugIn).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface)
                                {
                                    // Activator.CreateInstance needs a public parameterless
                                    // constructor; a plugin type without one throws here and is
                                    // handled by the per-file catch.
                                    IPlugIn plugin = (IPlugIn)Activator.CreateInstance(type);
                                    // Initialize runs before Host is assigned, so a plugin cannot
                                    // reach the host from inside Initialize.
                                    plugin.Initialize();
                                    _plugins.Add(plugin);
                                    // The last list element is the plugin just added, so this sets
                                    // its Host to this manager.
                                    _plugins[_plugins.Count - 1].Host = this;
                                }
                            }
                        }
                    }
                    catch (Exception e1)
                    {
                        Console.WriteLine(e1.Message);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each Dispose is wrapped separately so one plugin throwing does not stop the rest from
        /// being disposed; the list is cleared afterwards in every case.
        /// </summary>
        public void UnLoadPlugins()
        {
            foreach (IPlugIn plugin in _plugins)
            {
                try
                {
                    plugin.Dispose();
                }
                catch
                {
                }
            }
            _plugins.Clear();
        }

        /// <summary>
        /// The parent is named by the UI element's Tag string, defaulting to ribbonBarOtherGraphs.
        /// Returns false, after alerting the user, only when no control of that name exists; a null
        /// MainInterface, an unsupported type, or a BaseItem whose parent is not a RibbonBar all
        /// return true without placing anything.
        /// </summary>
        public bool Register(IPlugIn plugin)
        {
            object uiInterface = plugin.MainInterface;
            if (uiInterface != null)
            {
                if (uiInterface is DevComponents.DotNetBar.BaseItem)
                {
                    DevComponents.DotNetBar.BaseItem baseItem = uiInterface as DevComponents.DotNetBar.BaseItem;
                    string parentName = baseItem.Tag as string;
                    if (parentName == null)
                    {
                        parentName = "ribbonBarOtherGraphs";
                    }
                    // Controls.Find with true searches every nested control of the ribbon, and the
                    // first match is used.
                    Control[] found = GraphingForm.Instance.Ribbon.Controls.Find(parentName, true);
                    Control c;
                    if (found.Length > 0)
                    {
                        c = found[0];
                    }
                    else
                    {
                        Util.AlertUser(string.Format(Resource.ErrorPluginParentMissing_0, parentName));
                        return false;
                    }
                    // A BaseItem can only go into a RibbonBar's item collection; any other parent
                    // control leaves it unplaced.
                    if (c is DevComponents.DotNetBar.RibbonBar)
                    {
                        (c as DevComponents.DotNetBar.RibbonBar).Items.Add(baseItem);
                    }
                }
                else if (uiInterface is Control)
                {
                    Control control = uiInterface as Control;
                    string parentName = control.Tag as string;
                    if (parentName == null)
                    {
                        parentName = "ribbonBarOtherGraphs";
                    }
                    Control c = FindControlByName(parentName);
                    if (c == null)
                    {
                        Util.AlertUser(string.Format(Resource.ErrorPluginParentMissing_0, parentName));
                        return false;
                    }
                    if (c is DevComponents.DotNetBar.RibbonBar)
                    {
                        // A plain Control cannot sit directly among ribbon items, so it is wrapped
                        // in a ControlContainerItem; Stretch false keeps its own width, and
                        // NeedRecalcSize with the following RecalcLayout makes the bar re-measure
                        // to fit it.
                        var item = new ControlContainerItem();
                        item.Control = control;
                        item.Stretch = false;
                        item.NeedRecalcSize = true;
                        (c as DevComponents.DotNetBar.RibbonBar).Items.Add(item);
                        (c as DevComponents.DotNetBar.RibbonBar).RecalcLayout();
                    }
                    else
                    {
                        // A parent that is not a RibbonBar simply takes the control as a child.
                        c.Controls.Add(control);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Feedback is a semicolon-separated command and argument, matched case-insensitively; for
        /// example "Hide;buttonScatter" hides the control or item named buttonScatter. Only hide is
        /// recognised and other commands are ignored. A hide with nothing after it makes actions[1]
        /// out of range.
        /// </summary>
        public void Feedback(string feedback, IPlugIn plugin)
        {
            string[] actions = feedback.Split(';');
            switch (actions[0].ToLower())
            {
                case "hide":
                    Hide(actions[1]);
                    break;
            }
        }

        /// <summary>
        /// Returns the first ribbon descendant with the given name, or null when none matches.
        /// </summary>
        private Control FindControlByName(string controlName)
        {
            Control[] controls = GraphingForm.Instance.Ribbon.Controls.Find(controlName, true);
            if (controls.Length > 0)
            {
                return controls[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// First asks the DotNetBarManager for ButtonItems with that name; if none are found, scans
        /// only the ribbon's top-level Items for a matching Name. Any exception yields null.
        /// </summary>
        private BaseItem FindBaseItemByName(string controlName)
        {
            try
            {
                ArrayList foundItems = GraphingForm.Instance.DotNetBarManager.GetItems(controlName,
                                                                                       typeof (ButtonItem), true, true);
                BaseItem bi = null;
                if (foundItems.Count > 0)
                {
                    bi = (BaseItem) foundItems[0];
                }
                else
                {
                    foreach (BaseItem baseItem in GraphingForm.Instance.Ribbon.Items)
                    {
                        if (baseItem.Name == controlName)
                        {
                            bi = baseItem;
                            break;
                        }
                    }
                }
                return bi;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Controls are tried before items, so a control and an item sharing a name results in only
        /// the control being hidden; no match does nothing.
        /// </summary>
        private void Hide(string controlName)
        {
            Control c = FindControlByName(controlName);
            if (c != null)
            {
                c.Hide();
            }
            else
            {
                BaseItem bi = FindBaseItemByName(controlName);
                if (bi != null)
                {
                    bi.Visible = false;
                }
            }
        }

        /// <summary>
        /// Passes the requirement flags straight to GraphFactory.GetFields and returns its result
        /// unchanged.
        /// </summary>
        public IGraphAxisAssignment[] SelectedFields(GraphType graphType, bool? requireXorY, bool? requireX, bool? requireY, bool? requireZ, bool? requireGroup, bool? requireFilter, bool? requireOrder, bool showErrorMessages, bool dipErrors)
        {
            return GraphFactory.GetFields(graphType, requireXorY,requireX,requireY,requireZ,requireGroup,requireFilter,requireOrder, showErrorMessages, dipErrors);
        }

        public bool CreateGraph(GraphType graphType, params IGraphAxisAssignment[] axisAssignments)
        {
            // An empty or null assignment list creates nothing and reports false.
            if (axisAssignments == null || axisAssignments.Length == 0)
            {
                return false;
            }
            
            // ConvertAll infers GraphAxisAssignment as its output type, so the new array is a
            // GraphAxisAssignment[]; that is what lets the (GraphAxisAssignment[]) casts below
            // succeed. An element of another IGraphAxisAssignment implementation throws
            // InvalidCastException here.
            axisAssignments = Array.ConvertAll(axisAssignments, a => (GraphAxisAssignment)a);
            var feedback = GraphingForm.Instance;
            // Tabs are used only when the form's setting is on and there is more than one
            // assignment; with the setting on, three assignments give true and one gives false.
            bool makeItInTabs = GraphingForm.Instance.CreateWindowsInTabs && axisAssignments.Length > 1;
            
            GraphDisplayForm[] forms = null;
            bool returnFormsCreated = false;
            switch (graphType)
            {
                case GraphType.Map:
                    // Map uses only the first assignment and ignores makeItInTabs.
                    forms = GraphFactory.NewMap((GraphAxisAssignment)axisAssignments[0], feedback);
                    break;
                case GraphType.Scatter:
                    forms = GraphFactory.NewScatter(feedback, makeItInTabs, (GraphAxisAssignment[])axisAssignments);
                    break;
                case GraphType.Line:
                    forms = GraphFactory.NewLine(feedback, makeItInTabs, (GraphAxisAssignment[])axisAssignments);
                    break;
                case GraphType.VerticalBar:
                    forms = GraphFactory.NewVerticalBar(feedback, makeItInTabs, (GraphAxisAssignment[])axisAssignments);
                    break;
                case GraphType.HorizontalBar:
                    forms = GraphFactory.NewHorizontalBar(feedback, makeItInTabs, (GraphAxisAssignment[])axisAssignments);
                    break;
                case GraphType.XYPoints:
                    // XYPoints is built by the same factory method as Scatter.
                    forms = GraphFactory.NewScatter(feedback, makeItInTabs, (GraphAxisAssignment[])axisAssignments);
                    break;
                case GraphType.Lines:
                    // Lines takes no tab flag.
                    forms = GraphFactory.NewLines(feedback, (GraphAxisAssignment[])axisAssignments);
                    break;
                case GraphType.VerticalHistogram:
                    forms = GraphFactory.NewVerticalHistogram(feedback, makeItInTabs, (GraphAxisAssignment[])axisAssignments);
                    break;
                case GraphType.HorizontalHistogram:
                    forms = GraphFactory.NewHorizontalHistogram(feedback, makeItInTabs, (GraphAxisAssignment[])axisAssignments);
                    break;
                case GraphType.Bubble:
                    forms = GraphFactory.NewBubble(feedback, makeItInTabs, (GraphAxisAssignment[])axisAssignments);
                    break;
                case GraphType.BoxAndWisker:
                    forms = GraphFactory.NewBoxAndWisker(feedback, makeItInTabs, (GraphAxisAssignment[])axisAssignments);
                    break;
                case GraphType.Pie:
                    forms = GraphFactory.NewPie(feedback, makeItInTabs, (GraphAxisAssignment[])axisAssignments);
                    break;
                case GraphType.Probability:
                    forms = GraphFactory.NewProbability(feedback, makeItInTabs, (GraphAxisAssignment[])axisAssignments);
                    break;
                case GraphType.Ternary:
                    forms = GraphFactory.NewTernary(feedback, makeItInTabs, (GraphAxisAssignment[])axisAssignments);
                    break;
                case GraphType.Stereo:
                    forms = GraphFactory.NewStero(feedback, makeItInTabs, (GraphAxisAssignment[])axisAssignments);
                    break;
                case GraphType.Rose:
                    forms = GraphFactory.NewRose(feedback, makeItInTabs, (GraphAxisAssignment[])axisAssignments);
                    break;
            }

            // Graph types with no case leave forms null, so the method returns false; otherwise
            // every returned form is added to the main window.
            if (forms != null && forms.Length > 0)
            {
                foreach (var form in forms)
                {
                    GraphingForm.Instance.WindowAdd(form);
                }
                returnFormsCreated = true;
            }

            return returnFormsCreated;
        }

        public bool CreateGraph(string graphType, params IGraphAxisAssignment[] axisAssignments)
        {
            // Uses no point creator type.
            return CreateGraph(graphType, null, axisAssignments);
        }

        /// <summary>
        /// Same input check and tab rule as the enum overload, but the graph type is passed by name
        /// to GraphFactory.NewGraph, and the returned forms are not passed to WindowAdd here; the
        /// result only reports whether any form came back.
        /// </summary>
        public bool CreateGraph(string graphType, string pointCreatorType, params IGraphAxisAssignment[] axisAssignments)
        {
            if (axisAssignments == null || axisAssignments.Length == 0)
            {
                return false;
            }

            axisAssignments = Array.ConvertAll(axisAssignments, a => (GraphAxisAssignment)a);
            var feedback = GraphingForm.Instance;
            bool makeItInTabs = GraphingForm.Instance.CreateWindowsInTabs && axisAssignments.Length > 1;

            GraphDisplayForm[] forms = null;
            bool returnFormsCreated = false;

            forms = GraphFactory.NewGraph(feedback, graphType, pointCreatorType, makeItInTabs, (GraphAxisAssignment[])axisAssignments);

            if (forms != null && forms.Length > 0)
            {
                returnFormsCreated = true;
            }

            return returnFormsCreated;
        }

        public Points GetPointsByName(string pointCollectionName)
        {
            // Looks the collection up by name in DataManager and returns its Points, or null when
            // there is no such entry.
            var item = DataManager.Instance[pointCollectionName];
            if (item != null)
            {
                return item.Points;
            }
            return null;
        }

        public Points GetPointsByIndex(int pointCollectionIndex)
        {
            // Same lookup by position instead of name, returning null when the indexer gives no
            // item.
            var item = DataManager.Instance[pointCollectionIndex];
            if (item != null)
            {
                return item.Points;
            }
            return null;
        }
    }
}
