/*
 * Models one searchable command, built from an XML command element, a dispatch pair, or another
 * instance, and runs it against the MIConnection singleton. Execute checks the command's condition
 * list, then routes on Assembly and Expression to reflection, a process start, menu or program
 * commands, raw command strings, or calls to a named target. A success raises OnExecuted. Keywords
 * and conditions are kept sorted and round-trip as semicolon-joined strings, which SaveTo writes
 * into a table shaped by CreateTable. When USE_THREAD is set, several dispatchers queue the final
 * menu call through BeginInvoke, so their true result only means the call was queued.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;
using System.IO;
using System.Windows;
using System.Reflection;
using System.Data;
using System.Threading;
using System.Diagnostics;

namespace Galrono.Commands
{
  /// <summary>
  /// Implements ISearchableCommand, including its Name and explicit ICloneable.Clone members at the
  /// end of the class.
  /// </summary>
  public class ProxyCommand : ISearchableCommand
  {
    /// <summary>
    /// Backing delegate for OnExecuted; Execute reads it directly to raise the event after a
    /// successful dispatch.
    /// </summary>
    private EventHandler m_OnExecuted;

    private string[] _keyWords;
    private string[] _conditions;
    private string _subCommandDefinitionFile;
    private string _imageLargePath;
    private string _imageSmallPath;

    private string _category;

    /// <summary>
    /// Add and remove use a compare-exchange loop instead of a lock. Each pass combines against the
    /// value last read and retries if another thread swapped the field meanwhile, so concurrent
    /// subscribers are not lost.
    /// </summary>
    public event EventHandler OnExecuted
    {
      add
      {
        EventHandler onexecute = m_OnExecuted;
        EventHandler prev;
        do
        {
          prev = onexecute;
          EventHandler next = (EventHandler)Delegate.Combine(prev, value);
          onexecute = System.Threading.Interlocked.CompareExchange<EventHandler>(ref m_OnExecuted, next, prev);
        } while (onexecute != prev);
      }
      remove
      {
        EventHandler onexecute = m_OnExecuted;
        EventHandler prev;
        do
        {
          prev = onexecute;
          EventHandler next = (EventHandler)Delegate.Remove(prev, value);
          onexecute = System.Threading.Interlocked.CompareExchange<EventHandler>(ref m_OnExecuted, next, prev);
        } while (onexecute != prev);
      }
    }

    #region Properties

    /// <summary>
    /// The setter sorts the given array in place, so the caller's array is reordered too; a null
    /// value makes Array.Sort throw.
    /// </summary>
    public string[] KeyWords
    {
      get
      {
        return _keyWords;
      }
      set
      {
        _keyWords = value;
        Array.Sort(_keyWords);
      }
    }

    /// <summary>
    /// The getter joins the sorted keywords with ';', giving an empty string for null or empty. The
    /// setter splits on space, comma and semicolon, so "b a;c" is stored as a,b,c. Adjacent
    /// separators leave empty entries that sort first: "a, b" becomes "", a, b and reads back as
    /// ";a;b".
    /// </summary>
    public string KeyWordsSingleLine
    {
      get
      {
        StringBuilder sb = new StringBuilder();
        if (_keyWords != null && _keyWords.Length> 0)
        {
          sb.Append(_keyWords[0]);
          for (int i = 1; i < _keyWords.Length; i++)
          {
            sb.AppendFormat(";{0}", _keyWords[i]);
          }
        }
        return sb.ToString();
      }
      set
      {
        _keyWords = value.Split(new char[] { ' ', ',', ';' });
        Array.Sort(_keyWords);
      }
    }

    /// <summary>
    /// Same in-place sort as KeyWords; PassConditionCheck matches these entries case-insensitively.
    /// </summary>
    public string[] Conditions
    {
      get
      {
        return _conditions;
      }
      set
      {
        _conditions = value;
        Array.Sort(_conditions);
      }
    }

    /// <summary>
    /// Same join and split rules as KeyWordsSingleLine; empty entries produced by the split reach
    /// PassConditionCheck's default case and are ignored.
    /// </summary>
    public string ConditionsSingleLine
    {
      get
      {
        StringBuilder sb = new StringBuilder();
        if (_conditions != null && _conditions.Length > 0)
        {
          sb.Append(_conditions[0]);
          for (int i = 1; i < _conditions.Length; i++)
          {
            sb.AppendFormat(";{0}", _conditions[i]);
          }
        }
        return sb.ToString();
      }
      set
      {
        _conditions = value.Split(new char[] { ' ', ',', ';' });
        Array.Sort(_conditions);
      }
    }

    public string SubCommandDefinitionFile
    {
      get
      {
        return _subCommandDefinitionFile;
      }
      set
      {
        _subCommandDefinitionFile = value;
      }
    }

    public ProxyCommand[] SubCommands
    {
      get
      {
        List<ProxyCommand> subcommand = new List<ProxyCommand>();
        return subcommand.ToArray();
      }
    }

    /// <summary>
    /// Starts as an empty string so Execute's Length tests work on a default-constructed instance;
    /// the setter still accepts null.
    /// </summary>
    private string _expression = string.Empty;
    public string Expression
    {
      get { return _expression; }
      set { _expression = value; }
    }

    private string _assembly = string.Empty;
    public string Assembly
    {
      get { return _assembly; }
      set { _assembly = value; }
    }

    private string _method = string.Empty;
    public string Method
    {
      get { return _method; }
      set { _method = value; }
    }

    public string ImageLargePath
    {
      get { return _imageLargePath; }
      set { _imageLargePath = value; }
    }

    public string ImagePath
    {
      get
      {
        return _imageSmallPath;
      }
      set
      {
        _imageSmallPath = value;
      }
    }

    private string _text = string.Empty;
    public string Text
    {
      get { return _text; }
      set { _text = value; }
    }

    private string _description = string.Empty;
    public string Description
    {
      get { return _description; }
      set { _description = value; }
    }

    /// <summary>
    /// True whenever the definition file string is non-empty. A File element with an empty value
    /// still counts, because Path.Combine of a directory and "" returns the directory.
    /// </summary>
    public bool HasChilderen
    {
      get
      {
        if (_subCommandDefinitionFile != null && _subCommandDefinitionFile.Length > 0)
        {
          return true;
        }
        else
        {
          return false;
        }
      }
    }

    /// <summary>
    /// Only an exact "-" text marks a separator; the comparison is case-sensitive and does not
    /// trim.
    /// </summary>
    public bool IsSeperator
    {
      get
      {
        if (_text == "-")
        {
          return true;
        }
        else
        {
          return false;
        }

      }
    }

    public string Category
    {
      get
      {
        return _category;
      }
      set
      {
        _category = value;
      }
    }

    /// <summary>
    /// Defaults to 0 by 0 and is set only by the XML constructor; SaveTo writes the width and
    /// height truncated to integers.
    /// </summary>
    private Size _sizeHint = new Size(0, 0);
    public Size SizeHint
    {
      get
      {
        return _sizeHint;
      }
      set
      {
        _sizeHint = value;
      }
    }

    #endregion

    public ProxyCommand()
    {
    }

    /// <summary>
    /// Text, Description, Assembly, Expression, Method, Keywords and Condition must all exist, or
    /// reading .Value throws. Keywords and conditions are lowercased before the split. Images
    /// resolve against the parent of the definition's folder; File resolves against the folder
    /// itself. For "C:\defs\cmds\tools.xml", Image "i\a.png" gives "C:\defs\i\a.png", File
    /// "sub.xml" gives "C:\defs\cmds\sub.xml", and Category is "tools".
    /// </summary>
    public ProxyCommand(string commandDefinitionPath, XElement command)
    {
      string definitionDirectory = Path.GetDirectoryName(commandDefinitionPath);
      string parentDirectory = Path.GetDirectoryName(definitionDirectory);

      this.Text = command.Element("Text").Value;
      this.Description = command.Element("Description").Value;
      this.Assembly = command.Element("Assembly").Value;
      this.Expression = command.Element("Expression").Value;
      this.Method = command.Element("Method").Value;
      this.KeyWordsSingleLine = command.Element("Keywords").Value.ToLower();
      this.ConditionsSingleLine = command.Element("Condition").Value.ToLower();
      this.Category = Path.GetFileNameWithoutExtension(commandDefinitionPath);

      if (command.Element("Image") != null && command.Element("Image").Value.Length > 0)
      {
        this.ImagePath = Path.Combine(parentDirectory, command.Element("Image").Value);
      }
      else
      {
        this.ImagePath = string.Empty;
      }
      if (command.Element("ImageLarge") != null && command.Element("ImageLarge").Value.Length > 0)
      {
        this.ImageLargePath = Path.Combine(parentDirectory, command.Element("ImageLarge").Value);
      }
      else
      {
        this.ImageLargePath = string.Empty;
      }
      if (command.Element("File") != null)
      {
        this.SubCommandDefinitionFile = Path.Combine(definitionDirectory, command.Element("File").Value);
      }
      else
      {
        this.SubCommandDefinitionFile = string.Empty;
      }
      int sizex = 0;
      int sizey = 0;
      // The hint is applied only if both values parse. SizeYHint is read only after SizeXHint
      // parses and must then be present.
      if (command.Element("SizeXHint") != null)
      {
        if (Int32.TryParse(command.Element("SizeXHint").Value, out sizex) && Int32.TryParse(command.Element("SizeYHint").Value, out sizey))
        {
          _sizeHint.Width = sizex;
          _sizeHint.Height = sizey;
        }
      }
    }
    
    /// <summary>
    /// Sets only the dispatch pair; keywords and conditions stay null, and Assembly, Text and the
    /// other strings keep their empty defaults.
    /// </summary>
    public ProxyCommand(string expression, string method)
    {
      this.Expression = expression;
      this.Method = method;
    }

    public override string ToString()
    {
      return Text;
    }

    /// <summary>
    /// For example, Text "Buffer" with Category "tools" gives "Buffer in tools".
    /// </summary>
    public string ToExtendedString()
    {
      return string.Format("{0} in {1}",Text, Category);
    }

    /// <summary>
    /// The hash depends only on the Assembly, Expression and Method values, so commands differing
    /// only in text, keywords or images hash alike.
    /// </summary>
    public override int GetHashCode()
    {
      var identity = this.Assembly + "." + this.Expression + "." + this.Method;
      return identity.GetHashCode();
    }

    /// <summary>
    /// Signature used with BeginInvoke to queue the int overloads of RunProgramCommand and
    /// RunMenuCommand.
    /// </summary>
    public delegate bool BoolInt(int intValue);

    /// <summary>
    /// Chooses between queued (true) and direct calls in the dispatchers; nothing in this class
    /// assigns it after initialization.
    /// </summary>
    private static bool USE_THREAD = true;
    /// <summary>
    /// If the utility check reports a running instance, one message is recorded and no condition is
    /// examined. Otherwise the window id and table list are read once, before the null test, and
    /// every listed condition is checked, so all failures are collected. For example, "mapper" and
    /// "selection" with id 0 and nothing selected yield two messages and false. errorMessage is
    /// written only on failure.
    /// </summary>
    public static bool PassConditionCheck(MIConnection mapInfo, string[] conditions, ref string errorMessage)
    {

      bool conditionpass = true;
      List<string> messages = new List<string>();

      if (CommandSearch.Util.IsMapInfoRunningUtil())
      {
        messages.Add(Galrono.Commands.Properties.Resources.ConstraintUtilityRunning);
        conditionpass = false;
      }
      if (conditionpass == true)
      {
        int id = mapInfo.GetFrontWindowID();
        string[] tables = mapInfo.GetTableArray();
        // A null list passes even though the window id and table list were already fetched.
        if (conditions == null)
        {
          return true;
        }
        foreach (string condition in conditions)
        {
          switch (condition.ToLower())
          {
            case "selection":
              if (mapInfo.GetSelectionCount() < 1)
              {
                messages.Add(Galrono.Commands.Properties.Resources.ConstraintSelection);
                conditionpass = false;
              }
              break;
            // Needs a non-zero window id whose window type is Mapper; id 0 fails without querying
            // the type.
            case "mapper":
              if (id == 0 || mapInfo.GetWindowType(id) != WindowType.Mapper)
              {
                messages.Add(Galrono.Commands.Properties.Resources.ConstraintMapper);
                conditionpass = false;
              }
              break;
            // Only requires a non-zero id, whatever its window type.
            case "window":
              if (id == 0)
              {
                messages.Add(Galrono.Commands.Properties.Resources.ConstraintWindow);
                conditionpass = false;
              }
              break;
            case "browser":
              if (id == 0 || mapInfo.GetWindowType(id) != WindowType.Browser)
              {
                messages.Add(Galrono.Commands.Properties.Resources.ConstraintBrowser);
                conditionpass = false;
              }
              break;
            // Passes as soon as one table is mappable and not of Image type.
            case "vector":
              bool foundVector = false;
              for (int i = 0; i < tables.Length; i++)
              {
                if (mapInfo.GetTableMappable(tables[i]) && mapInfo.GetTableType(tables[i]) != TableType.Image)
                {
                  foundVector = true;
                  break;
                }
              }
              if (!foundVector)
              {
                messages.Add(Galrono.Commands.Properties.Resources.ConstraintVector);
                conditionpass = false;
              }
              break;
            // Needs a table of Image type that IsGridTable does not report as a grid.
            case "raster":
              bool foundRaster = false;
              for (int i = 0; i < tables.Length; i++)
              {
                if (mapInfo.GetTableType(tables[i]) == TableType.Image && !mapInfo.IsGridTable(tables[i]))
                {
                  foundRaster = true;
                  break;
                }
              }
              if (!foundRaster)
              {
                messages.Add(Galrono.Commands.Properties.Resources.ConstraintRaster);
                conditionpass = false;
              }
              break;
            case "mappable":
              bool foundMappable = false;
              for (int i = 0; i < tables.Length; i++)
              {
                if (mapInfo.GetTableMappable(tables[i]))
                {
                  foundMappable = true;
                  break;
                }
              }
              if (!foundMappable)
              {
                messages.Add(Galrono.Commands.Properties.Resources.ConstraintMappable);
                conditionpass = false;
              }
              break;
            case "grid":
              bool foundGrid = false;
              for (int i = 0; i < tables.Length; i++)
              {
                if (mapInfo.IsGridTable(tables[i]))
                {
                  foundGrid = true;
                  break;
                }
              }
              if (!foundGrid)
              {
                messages.Add(Galrono.Commands.Properties.Resources.ConstraintGrid);
                conditionpass = false;
              }
              break;
            // Fails if the named application is not running or the returned project string is
            // empty.
            case "drillhole":
              if (!mapInfo.IsMBXRunning("xsects.mbx") || mapInfo.GetDrillholeProject().Length == 0)
              {
                messages.Add(Galrono.Commands.Properties.Resources.ConstraintDrillholeProject);
                conditionpass = false;
              }
              break;
            // Unknown or empty condition names are ignored and do not fail the check.
            default:
              break;
          }
        }
      }
      if (!conditionpass)
      {
        // Each message ends with "\n", including the last one.
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < messages.Count; i++)
        {
          sb.AppendFormat("{0}\n", messages[i]);
        }
        errorMessage = sb.ToString();
      }
      return conditionpass;
    }
    #region Executable
    public bool CanExecute()
    {
      return true;
    }

    /// <summary>
    /// A command with all three dispatch strings empty returns false before any condition check,
    /// and no event is raised. Conditions and dispatch both use MIConnection.Instance.
    /// </summary>
    public bool Execute(ref string errorMessage)
    {
      if (this.Assembly.Length < 1 && this.Expression.Length < 1 && this.Method.Length < 1)
      {
        return false;
      }
      if (PassConditionCheck(MIConnection.Instance, this.Conditions, ref errorMessage))
      {
        return Execute(MIConnection.Instance, this.Assembly, this.Expression, this.Method);
      }
      return false;
    }

    /// <summary>
    /// The first branch runs when Assembly is non-empty and differs, case-insensitively, from the
    /// literal below, and Expression is neither DDE nor DDEQuery. The second switch is reached only
    /// otherwise, and it matches Expression case-sensitively. Any exception, such as a
    /// FormatException from a non-numeric id, becomes false, and the event fires only on true.
    /// </summary>
    private bool Execute(MIConnection mapInfo, string assemblyName, string expression, string methodName)
    {
      bool isSucceeded = true;
      try
      {
        if (assemblyName.Length == 0 && expression.Length == 0 && methodName.Length == 0)
        {
          return false;
        }
        if (assemblyName != null && assemblyName.Length > 0 && string.Compare(assemblyName, "MapInfo", true) != 0 && string.Compare(expression, "DDE", true) != 0 && string.Compare(expression, "DDEQuery", true) != 0)
        {
          switch (assemblyName)
          {
            // An Assembly of exactly "Shell" (case-sensitive) runs a field of this assembly; any
            // other value loads the named assembly from disk.
            case "Shell":
              isSucceeded = ExecuteShellCommand(expression, methodName);
              break;
            default:
              // The result is not captured, so isSucceeded stays true unless the call throws.
              ExecuteManagedMethod(assemblyName, expression, methodName);
              break;
          }
        }
        else
        {
          switch (expression)
          {
            case "Execute":
              isSucceeded = ExecuteProcess(assemblyName, methodName);
              break;
            case "MapInfoCommand":
              isSucceeded = ExecuteMapInfoCommand(mapInfo, Convert.ToInt32(methodName));
              break;
            case "MapInfoCustomCommand":
              isSucceeded = ExecuteMapInfoThirdPartyCommand(mapInfo, methodName);
              break;
            case "RunProgram":
              isSucceeded = ExecuteDiscoverCommand(mapInfo, methodName);
              break;
            case "MapBasic":
              isSucceeded = ExecuteMapBasicCommand(mapInfo, methodName);
              break;
            case "DDE":
              isSucceeded = ExecuteDDECommand(mapInfo, assemblyName, methodName);
              break;
            case "DDEQuery":
              isSucceeded = ExecuteDDEQuery(mapInfo, assemblyName, methodName);
              break;
            default:
              ExecuteManagedMethod(assemblyName, expression, methodName);
              break;
          }
        }
      }
      catch
      {
        isSucceeded = false;
      }
      if (isSucceeded)
      {
        if (this.m_OnExecuted != null)
        {
          m_OnExecuted(this, new EventArgs());
        }
      }

      return isSucceeded;

    }

    /// <summary>
    /// Finds the type by full name in the executing assembly and reads the public field named by
    /// methodName. For a static field the Type argument to GetValue is ignored. A missing type or
    /// field throws and gives false. A value that is not an ICommand runs nothing but still returns
    /// true, and the inner command's result and message are discarded.
    /// </summary>
    private bool ExecuteShellCommand(string typeName, string methodName)
    {
      bool result = true;
      try
      {
        System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
        Type type = asm.GetType(typeName);
        FieldInfo rootField = type.GetField(methodName);
        ICommand c = rootField.GetValue(type) as ICommand;
        if (c != null)
        {
            string msg = null;
            c.Execute(ref msg);
        }
      }
      catch
      {
        result = false;
      }
      return result;
    }

    /// <summary>
    /// Needs a public parameterless constructor and a public method with no parameters; the return
    /// value is discarded. Exceptions are not caught here and reach Execute's catch.
    /// </summary>
    private static void ExecuteManagedMethod(string assemblyName, string typeName, string methodName)
    {
      System.Reflection.Assembly nonStaticAssembly = System.Reflection.Assembly.LoadFrom(assemblyName);
      Type nonStaticType;
      object classInit;
      MethodInfo methodInfo;
      nonStaticType = nonStaticAssembly.GetType(typeName);
      classInit = Activator.CreateInstance(nonStaticType);
      methodInfo = nonStaticType.GetMethod(methodName, Type.EmptyTypes);
      methodInfo.Invoke(classInit, new object[] { });
    }

    /// <summary>
    /// The last comma- or semicolon-separated entry is the menu id to run; earlier entries are used
    /// only when that id has no menu text. Numeric entries whose text exists run as program
    /// commands. Non-numeric ones are started as applications from the discover program directory
    /// if not running, followed by a three-second wait. For "12;40" where 40 has text, no
    /// prerequisite runs, but the final call still uses RunMenuCommand.
    /// </summary>
    private static bool ExecuteDiscoverCommand(MIConnection mapInfo, string methodName)
    {
      bool result = true;
      string[] mutiplecommand = methodName.Split(new char[] { ',', ';' });
      int menuCommandToRun = Convert.ToInt32(mutiplecommand[mutiplecommand.Length - 1]);

      bool runProgramCommand = true;
      if (mapInfo.GetMenuText(menuCommandToRun).Length < 1)
      {
        //Some menu item does not exist yet using additional menu items
        for (int i = 0; i < mutiplecommand.Length - 1; i++)
        {
          int existCommand = 0;
          if (Int32.TryParse(mutiplecommand[i], out existCommand))
          {
            if (mapInfo.GetMenuText(existCommand).Length > 0)
            {
              mapInfo.RunProgramCommand(existCommand);
              runProgramCommand = false;
              // Waits half a second after each prerequisite program command before the next entry
              // is handled.
              Thread.Sleep(500);
            }
          }
          else
          {
            CommandSearch.Util.SetMapInfoFront();
            if (!mapInfo.IsMBXRunning(mutiplecommand[i]))
            {
              string mbxPath = Path.Combine(mapInfo.GetDiscoverProgramDirectory(), mutiplecommand[i]);
              mapInfo.RunApplication(mbxPath);
            }
            CommandSearch.Util.SetMapInfoFront();
            Thread.Sleep(500);
            CommandSearch.Util.SetMapInfoFront();
            Thread.Sleep(500);
            Thread.Sleep(500);
            Thread.Sleep(500);
            Thread.Sleep(500);
            Thread.Sleep(500);
            runProgramCommand = false;
          }
        }
      }
      else if (mutiplecommand.Length > 1)
      {
        //using existing discover menu item
        runProgramCommand = false;
      }
      // Rechecks the target after the prerequisites. In the queued path the false set here is
      // replaced by true once the call is queued.
      if (mapInfo.GetMenuText(menuCommandToRun).Length < 1)
      {
        result = false;

      }

      // Only a single-entry list whose target already has menu text reaches RunProgramCommand;
      // every other case uses RunMenuCommand.
      if (runProgramCommand)
      {
        if (USE_THREAD)
        {
          BoolInt runcommand = new BoolInt(RunProgramCommand);
          runcommand.BeginInvoke(menuCommandToRun, null, null);
          result = true;
        }
        else
        {
          if (!RunProgramCommand(menuCommandToRun))
          {
            result = false;
          }
        }
      }
      else
      {
        if (USE_THREAD)
        {
          BoolInt runcommand = new BoolInt(RunMenuCommand);
          runcommand.BeginInvoke(menuCommandToRun, null, null);
          result = true;
        }
        else
        {
          if (!RunMenuCommand(menuCommandToRun))
          {
            result = false;
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Takes only the id, so it can match BoolInt, and fetches the singleton itself. The host is
    /// brought to the front before the call and again only if the call succeeds.
    /// </summary>
    private static bool RunProgramCommand(int command)
    {
      MIConnection mapInfo = MIConnection.Instance; ;
      CommandSearch.Util.SetMapInfoFront();
      bool result = mapInfo.RunProgramCommand(command);
      if (result)
      {
        CommandSearch.Util.SetMapInfoFront();
      }
      return result;
    }
    private static bool RunMenuCommand(int command)
    {
      MIConnection mapInfo = MIConnection.Instance;
      CommandSearch.Util.SetMapInfoFront();
      bool result = mapInfo.RunMenuCommand(command);
      if (result)
      {
        CommandSearch.Util.SetMapInfoFront();
      }
      return result;
    }
    /// <summary>
    /// Enum overload queued through BoolMenuCommand by ExecuteMapInfoCommand; otherwise the same
    /// steps as the int version.
    /// </summary>
    private static bool RunMenuCommand(MenuCommand command)
    {
      MIConnection mapInfo = MIConnection.Instance;
      CommandSearch.Util.SetMapInfoFront();
      bool result = mapInfo.RunMenuCommand(command);
      if (result)
      {
        CommandSearch.Util.SetMapInfoFront();
      }
      return result;
    }

    /// <summary>
    /// Splits on commas and semicolons, so a command text containing either one is broken into
    /// parts. Every part is sent in order, and only the last part's result is returned; an empty
    /// string sends one empty command.
    /// </summary>
    private static bool ExecuteMapBasicCommand(MIConnection mapInfo, string methodName)
    {
      bool result = true;
      string[] mutiplecommand = methodName.Split(new char[] { ',', ';' });
      CommandSearch.Util.SetMapInfoFront();
      foreach (string command in mutiplecommand)
      {
        result = mapInfo.DoRaw(command);
      }
      return result;
    }

    /// <summary>
    /// Starts the target from the discover program directory if it is not running, then returns the
    /// command call's own result.
    /// </summary>
    private static bool ExecuteDDECommand(MIConnection mapInfo, string mbxTarget, string methodName)
    {
      bool result = true;
      CommandSearch.Util.SetMapInfoFront();
      if (!mapInfo.IsMBXRunning(mbxTarget))
      {
        string mbxPath = Path.Combine(mapInfo.GetDiscoverProgramDirectory(), mbxTarget);
        mapInfo.RunApplication(mbxPath);
      }
      result = mapInfo.DoMBXCommand(mbxTarget, methodName);
      return result;
    }

    /// <summary>
    /// The query result is discarded, and true is returned unless a call throws.
    /// </summary>
    private static bool ExecuteDDEQuery(MIConnection mapInfo, string mbxTarget, string methodName)
    {
      bool result = true;
      CommandSearch.Util.SetMapInfoFront();
      if (!mapInfo.IsMBXRunning(mbxTarget))
      {
        string mbxPath = Path.Combine(mapInfo.GetDiscoverProgramDirectory(), mbxTarget);
        mapInfo.RunApplication(mbxPath);
      }
      mapInfo.DoMBXQuery(mbxTarget, methodName);
      result = true;
      return result;
    }

    /// <summary>
    /// Like ExecuteDiscoverCommand, but prerequisites must be numeric (Convert.ToInt32 throws
    /// otherwise) and no wait follows them. The target must have menu text after the prerequisites,
    /// or the result is false in both paths.
    /// </summary>
    private static bool ExecuteMapInfoThirdPartyCommand(MIConnection mapInfo, string methodName)
    {
      bool result = true;
      string[] mutiplecommand = methodName.Split(new char[] { ',', ';' });
      int menuCommandToRun = Convert.ToInt32(mutiplecommand[mutiplecommand.Length - 1]);
      if (mapInfo.GetMenuText(menuCommandToRun).Length < 1)
      {
        for (int i = 0; i < mutiplecommand.Length - 1; i++)
        {
          if (mapInfo.GetMenuText(Convert.ToInt32(mutiplecommand[i])).Length > 0)
          {
            mapInfo.RunProgramCommand(Convert.ToInt32(mutiplecommand[i]));
          }

        }
      }
      if (USE_THREAD)
      {
        if (mapInfo.GetMenuText(menuCommandToRun).Length < 1)
        {
          result = false;
        }
        else
        {
          BoolInt runcommand = new BoolInt(RunMenuCommand);
          runcommand.BeginInvoke(menuCommandToRun, null, null);
          result = true;
        }
      }
      else
      {
        if (mapInfo.GetMenuText(menuCommandToRun).Length < 1)
        {
          result = false;
        }
        else
        {
          if (!RunMenuCommand(menuCommandToRun))
          {
            result = false;
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Casts the id to MenuCommand without checking that it is a defined value; the queued path
    /// reports true as soon as the call is queued.
    /// </summary>
    private static bool ExecuteMapInfoCommand(MIConnection mapInfo, int commandID)
    {
      bool result = true;
      if (USE_THREAD)
      {
        BoolMenuCommand runcommand = new BoolMenuCommand(RunMenuCommand);
        runcommand.BeginInvoke((MenuCommand)commandID ,null, null);
        result = true;
      }
      else
      {
        if (!RunMenuCommand((MenuCommand)commandID))
        {
          result = false;
        }
      }
      return result;
    }

    /// <summary>
    /// Tries the name as given, then beside this assembly, then under the program directory, and
    /// finally falls back to the bare name. The second parameter carries the command's Method value
    /// as arguments. The result is false only when Start reports that no new process started.
    /// </summary>
    private static bool ExecuteProcess(string assemblyName, string expression)
    {
      bool isSuccess = true;
      Process command = new Process();
      command.EnableRaisingEvents = false;
      string assemblyDirectory = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
      if (File.Exists(assemblyName))
      {
        command.StartInfo.FileName = assemblyName;
      }
      else if (File.Exists(Path.Combine(assemblyDirectory, assemblyName)))
      {
        command.StartInfo.FileName = Path.Combine(assemblyDirectory, assemblyName);
      }
      else if (File.Exists(Path.Combine(MIConnection.Instance.GetProgramDirectory(), assemblyName)))
      {
        command.StartInfo.FileName = Path.Combine(MIConnection.Instance.GetProgramDirectory(), assemblyName);
      }
      else
      {
        command.StartInfo.FileName = assemblyName;
      }
      command.StartInfo.Arguments = expression;

      if (!command.Start())
      {
        isSuccess = false;
      }
      return isSuccess;
    }
    #endregion
    #region Saving
    /// <summary>
    /// Every column is a string, and the column names match the element names the XML constructor
    /// reads. Category has no column because it is derived from the definition file name on load.
    /// </summary>
    public static DataTable CreateTable(string strTableName)
    {
      return new DataTable(strTableName)
      {
        Columns = {{"File", typeof (string)}, {"Text", typeof (string)},{"Description", typeof(string)}, //Text, Description, 
              {"Keywords", typeof (string)},{"Image", typeof (string)}, //Keywords, Image
              {"ImageLarge", typeof (string)},
              {"Expression", typeof (string)},{"Assembly", typeof (string)},{"Method", typeof (string)}, //Expression, AssemblyName, Method
              {"Condition", typeof (string)},{"SizeXHint",typeof (string)},{"SizeYHint",typeof (string)}} //Condition
      };
    }

    /// <summary>
    /// Appends exactly one row per call. Sizes are cast to int, so a width of 12.7 is stored as
    /// "12".
    /// </summary>
    public void SaveTo(DataTable table)
    {
      DataRow myRow = table.NewRow();
      myRow["Image"] = ImagePath;
      myRow["ImageLarge"] = ImageLargePath;
      myRow["File"] = SubCommandDefinitionFile;
      myRow["Text"] = Text;
      myRow["Description"] = Description;
      myRow["Assembly"] = Assembly;
      myRow["Expression"] = Expression;
      myRow["Method"] = Method;
      myRow["Keywords"] = KeyWordsSingleLine;
      myRow["Condition"] = ConditionsSingleLine;
      myRow["SizeXHint"] = ((int)SizeHint.Width).ToString();
      myRow["SizeYHint"] = ((int)SizeHint.Height).ToString();
      table.Rows.Add(myRow);
    }

    string ISearchableCommand.Name { get { return Text; } }

    object ICloneable.Clone() { return Clone(); }

    /// <summary>
    /// Copies through the property setters, so keywords and conditions are re-split from their
    /// joined strings. A null list reads back as "" and becomes a single empty entry in the copy.
    /// </summary>
    internal ProxyCommand Clone()
    {
      return new ProxyCommand()
      {
        ImagePath = ImagePath,
        ImageLargePath = ImageLargePath,
        Text = Text,
        Description = Description,
        Assembly = Assembly,
        Expression = Expression,
        Method = Method,
        KeyWordsSingleLine = KeyWordsSingleLine,
        ConditionsSingleLine = ConditionsSingleLine,
        SubCommandDefinitionFile = SubCommandDefinitionFile,
        Category = Category
      };
    }

    /// <summary>
    /// Delegate used to queue the MenuCommand overload of RunMenuCommand in ExecuteMapInfoCommand.
    /// </summary>
    public delegate bool BoolMenuCommand(MenuCommand intValue);
    #endregion
  }
}
