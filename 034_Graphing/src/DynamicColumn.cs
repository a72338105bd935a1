/*
 * Builds calculated columns for a table store: user text is turned into C# source, compiled in
 * memory into a subclass of DynamicCalc, and run once per row to fill the column. Init chooses one
 * of three translations (a full member body, a condition with '?' and '|', or a plain expression),
 * and Parse rewrites bracketed column names into row reads and records the columns used. The
 * column's extended properties carry the flags and stored settings that link set-up calls to later
 * updates. UpdateColumn either evaluates the compiled object row by row or, for null-handling
 * columns, converts and cleans values using the settings saved by InitNullHandling.
 */
using System;
using System.CodeDom.Compiler;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Galrono;
using Galrono.Graph;
using Galrono.Graph.PointData;
using Microsoft.CSharp;
namespace Graphing
{
	/// <summary>
	/// Table, Errors and DependentColumns are excluded from XML serialization; Name and Expression
	/// are the settable properties, and setting Expression recompiles through Init.
	/// </summary>
	[Serializable]
	public class DynamicColumn
	{
		/// <summary>
		/// Extended-property key; when the column carries it, UpdateColumn takes the null-handling
		/// path instead of the compiled expression.
		/// </summary>
		public const int NULL_HANDLING_COLUMN = 999;

		/// <summary>
		/// Extended-property key the constructor adds to mark the column as calculated.
		/// </summary>
		public const int DYNAMIC_COL = 777;

		/// <summary>
		/// Extended-property key under which Init stores the raw expression text, whether or not
		/// compilation succeeded.
		/// </summary>
		public const int DYNAMIC_COL_EXPRESSION = 778;

		public const int RANGED_COL = 779;

		/// <summary>
		/// Assigned only after a compile succeeds and the generated type is instantiated, so a
		/// failed Init leaves any earlier instance in place; UpdateColumn needs it set.
		/// </summary>
		private DynamicCalc _expressionObj;

		private ITableStore _table;

		private string _strColumn;

		private string _strExpression;

		/// <summary>
		/// Written by Parse; null when the expression names no columns. InitFull does not call
		/// Parse, so it leaves this value unchanged.
		/// </summary>
		private string[] _strDependentColumns;

		/// <summary>
		/// Reset to empty at the start of each Init variant, then filled from compiler messages,
		/// Parse failures or a constructor exception.
		/// </summary>
		public string _strErrors;

		[XmlIgnore]
		public ITableStore Table
		{
			get
			{
				return _table;
			}
		}

		public string Name
		{
			get
			{
				return _strColumn;
			}
			set
			{
				_strColumn = value;
			}
		}

		[XmlIgnore]
		public string Errors
		{
			get
			{
				return _strErrors;
			}
		}

		public string Expression
		{
			get
			{
				return _strExpression;
			}
			set
			{
				// Init ignores null, so assigning null keeps the previous expression; otherwise
				// the raw text is stored even if compilation fails.
				Init(value);
			}
		}

		[XmlIgnore]
		public string[] DependentColumns
		{
			get
			{
				return _strDependentColumns;
			}
		}

		/// <summary>
		/// The DYNAMIC_COL flag is added only if the column already exists and is not yet marked;
		/// Init later reads the same column's properties, so it must exist by then.
		/// </summary>
		public DynamicColumn(ITableStore table, string strColumn)
		{
			_table = table;
			_strColumn = strColumn;
			if (_table.Columns.IndexOf(_strColumn) != -1 && !_table.Columns[_strColumn].ExtendedProperties.ContainsKey(DYNAMIC_COL))
			{
				_table.Columns[_strColumn].ExtendedProperties.Add(DYNAMIC_COL, true);
			}
		}

		public bool Init(string strExpression)
		{
			if (strExpression == null)
			{
				return false;
			}
			bool initialised = false;
			// The full form is chosen only when the signature text starts at position 0; otherwise
			// any '?' selects the conditional form. For example "[A] > 0 ? [A] | 0" is conditional
			// and "[A] * 2" is standard.
			initialised = ((strExpression.IndexOf("public override void UpdateColumn(IBackingStore table, string strColumn)") != 0) ? ((strExpression.IndexOf('?') != -1) ? InitConditional(strExpression) : InitStandard(strExpression)) : InitFull(strExpression));
			// The raw text is written before returning so the column remembers the expression
			// regardless of the compile result.
			if (_table.Columns[_strColumn].ExtendedProperties.ContainsKey(DYNAMIC_COL_EXPRESSION))
			{
				_table.Columns[_strColumn].ExtendedProperties[DYNAMIC_COL_EXPRESSION] = strExpression;
			}
			else
			{
				_table.Columns[_strColumn].ExtendedProperties.Add(DYNAMIC_COL_EXPRESSION, strExpression);
			}
			return initialised;
		}

		/// <summary>
		/// The user text is pasted as the class body of DynamicCalcInstance with no Parse step, so
		/// '[]' and '{}' are not translated and the text must be valid C# members.
		/// </summary>
		protected bool InitFull(string strExpression)
		{
			CSharpCodeProvider cSharpCodeProvider = new CSharpCodeProvider();
			CompilerParameters compilerParameters = new CompilerParameters();
			_strErrors = "";
			_strExpression = strExpression;
			if (strExpression.Length < 1)
			{
				return false;
			}
			compilerParameters.GenerateInMemory = true;
			compilerParameters.GenerateExecutable = false;
			compilerParameters.ReferencedAssemblies.Add("System.dll");
			compilerParameters.ReferencedAssemblies.Add("System.Data.dll");
			// Referenced assemblies are resolved beside the executable, and the running
			// application's own file is referenced so the generated class can derive from
			// Graphing.DynamicCalc.
			compilerParameters.ReferencedAssemblies.Add(CreateDllPath("Galrono.Graph.dll"));
			compilerParameters.ReferencedAssemblies.Add(CreateDllPath("Galrono.Core.dll"));
			compilerParameters.ReferencedAssemblies.Add(CreateDllPath(AppDomain.CurrentDomain.FriendlyName));
			string source = "using System; using System.Data; using Graphing; using Galrono;public class DynamicCalcInstance:Graphing.DynamicCalc {public DynamicCalcInstance(){}" + strExpression + "}";
			CompilerResults compilerResults = cSharpCodeProvider.CompileAssemblyFromSource(compilerParameters, new string[1]
			{
				source
			});
			// The two type-mismatch messages get a hint about '{}' versus '[]'; overload-match
			// messages are left out of the text but still count in Errors.Count below, so the
			// compile still fails.
			foreach (CompilerError error in compilerResults.Errors)
			{
				if (error.ErrorText.IndexOf("cannot convert from 'string' to 'double'") > 0)
				{
					_strErrors += error.ErrorText.Replace("cannot convert from 'string' to 'double'", "cannot convert from 'string' to 'double'\n    - You have probably used a column (delimited by '{}') in place of a value (delimited by '[]')\n");
					continue;
				}
				if (error.ErrorText.IndexOf("cannot convert from 'double' to 'string'") > 0)
				{
					_strErrors += error.ErrorText.Replace("cannot convert from 'double' to 'string'", "cannot convert from 'double' to 'string'\n    - You have probably used a value (delimited by '[]') in place of a column (delimited by '{}')\n");
					continue;
				}
				if (error.ErrorText.IndexOf("The best overloaded method match") >= 0)
				{
					continue;
				}
				_strErrors = _strErrors + error.ErrorText + "\n";
			}
			// CompilerResults.Errors also holds warnings, so any warning makes this return false.
			if (compilerResults.Errors.Count == 0 && compilerResults.CompiledAssembly != null)
			{
				Type type = compilerResults.CompiledAssembly.GetType("DynamicCalcInstance");
				bool result = true;
				try
				{
					if (type != null)
					{
						_expressionObj = (DynamicCalc)Activator.CreateInstance(type);
					}
				}
				catch (Exception ex)
				{
					result = false;
					_strErrors = ex.Message;
				}
				return result;
			}
			return false;
		}

		protected bool InitConditional(string strExpression)
		{
			CSharpCodeProvider cSharpCodeProvider = new CSharpCodeProvider();
			CompilerParameters compilerParameters = new CompilerParameters();
			string[] parts = strExpression.Split('?', '|');
			_strErrors = "";
			_strExpression = strExpression;
			if (parts.Length != 3)
			{
				return false;
			}
			parts[0] = Parse(parts[0]);
			parts[1] = Parse(parts[1]);
			parts[2] = Parse(parts[2]);
			// Parse returns an empty string on an unknown or unclosed column, so these checks turn
			// its failures into a false result.
			if (parts[0].Length == 0)
			{
				return false;
			}
			if (parts[1].Length == 0)
			{
				return false;
			}
			if (parts[2].Length == 0)
			{
				return false;
			}
			compilerParameters.GenerateInMemory = true;
			compilerParameters.GenerateExecutable = false;
			compilerParameters.ReferencedAssemblies.Add("System.dll");
			compilerParameters.ReferencedAssemblies.Add("System.Data.dll");
			compilerParameters.ReferencedAssemblies.Add(CreateDllPath("Galrono.Graph.PointData.dll"));
			compilerParameters.ReferencedAssemblies.Add(CreateDllPath("Galrono.Graph.dll"));
			compilerParameters.ReferencedAssemblies.Add(CreateDllPath("Galrono.Core.dll"));
			compilerParameters.ReferencedAssemblies.Add(CreateDllPath(AppDomain.CurrentDomain.FriendlyName));
			// The try/catch in the generated Eval turns a runtime failure for one row, such as a
			// cell that cannot be converted, into NaN instead of stopping the update.
			string source = "using System; using System.Data; using Graphing; using Galrono; using Galrono.Graph.PointData;public class DynamicCalcInstance:Graphing.DynamicCalc {public DynamicCalcInstance(){}public override double Eval(IRowStore row){try {if (" + parts[0] + ") return (" + parts[1] + ");else return (" + parts[2] + ");} catch { return double.NaN; }}}";
			CompilerResults compilerResults = cSharpCodeProvider.CompileAssemblyFromSource(compilerParameters, new string[1]
			{
				source
			});
			foreach (CompilerError error in compilerResults.Errors)
			{
				if (error.ErrorText.IndexOf("cannot convert from 'string' to 'double'") > 0)
				{
					_strErrors += error.ErrorText.Replace("cannot convert from 'string' to 'double'", "cannot convert from 'string' to 'double'\n    - You have probably used a column (delimited by '{}') in place of a value (delimited by '[]')\n");
					continue;
				}
				if (error.ErrorText.IndexOf("cannot convert from 'double' to 'string'") > 0)
				{
					_strErrors += error.ErrorText.Replace("cannot convert from 'double' to 'string'", "cannot convert from 'double' to 'string'\n    - You have probably used a value (delimited by '[]') in place of a column (delimited by '{}')\n");
					continue;
				}
				if (error.ErrorText.IndexOf("The best overloaded method match") >= 0)
				{
					continue;
				}
				_strErrors = _strErrors + error.ErrorText + "\n";
			}
			if (compilerResults.Errors.Count == 0 && compilerResults.CompiledAssembly != null)
			{
				Type type = compilerResults.CompiledAssembly.GetType("DynamicCalcInstance");
				bool result = true;
				try
				{
					if (type != null)
					{
						_expressionObj = (DynamicCalc)Activator.CreateInstance(type);
					}
				}
				catch (Exception ex)
				{
					result = false;
					_strErrors = ex.Message;
				}
				return result;
			}
			return false;
		}

		/// <summary>
		/// Same compile path as the conditional form but with a single expression; hint texts come
		/// from Resource instead of inline strings.
		/// </summary>
		protected bool InitStandard(string strExpression)
		{
			CSharpCodeProvider cSharpCodeProvider = new CSharpCodeProvider();
			CompilerParameters compilerParameters = new CompilerParameters();
			_strErrors = "";
			_strExpression = strExpression;
			// _strExpression already keeps the raw text; from here the local holds the translated
			// C#.
			strExpression = Parse(strExpression);
			if (strExpression.Length == 0)
			{
				return false;
			}
			compilerParameters.GenerateInMemory = true;
			compilerParameters.GenerateExecutable = false;
			compilerParameters.ReferencedAssemblies.Add("System.dll");
			compilerParameters.ReferencedAssemblies.Add("System.Data.dll");
			compilerParameters.ReferencedAssemblies.Add(CreateDllPath("Galrono.Graph.PointData.dll"));
			compilerParameters.ReferencedAssemblies.Add(CreateDllPath("Galrono.Graph.dll"));
			compilerParameters.ReferencedAssemblies.Add(CreateDllPath("Galrono.Core.dll"));
			compilerParameters.ReferencedAssemblies.Add(CreateDllPath(AppDomain.CurrentDomain.FriendlyName));
			string source = "using System; using System.Data; using Graphing; using Galrono; using Galrono.Graph.PointData;public class DynamicCalcInstance:Graphing.DynamicCalc {public DynamicCalcInstance(){}public override double Eval(IRowStore row){try {return (" + strExpression + ");} catch { return double.NaN; }}}";
			CompilerResults compilerResults = cSharpCodeProvider.CompileAssemblyFromSource(compilerParameters, new string[1]
			{
				source
			});
			foreach (CompilerError error in compilerResults.Errors)
			{
				if (error.ErrorText.IndexOf("cannot convert from 'string' to 'double'") > 0)
				{
					_strErrors += error.ErrorText.Replace("cannot convert from 'string' to 'double'", Resource.ErrorCalcConvertStringToDouble);
					continue;
				}
				if (error.ErrorText.IndexOf("cannot convert from 'double' to 'string'") > 0)
				{
					_strErrors += error.ErrorText.Replace("cannot convert from 'double' to 'string'", Resource.ErrorCalcConvertDoubleToString);
					continue;
				}
				if (error.ErrorText.IndexOf("The best overloaded method match") >= 0)
				{
					continue;
				}
				_strErrors = _strErrors + error.ErrorText + "\n";
			}
			if (compilerResults.Errors.Count == 0 && compilerResults.CompiledAssembly != null)
			{
				Type type = compilerResults.CompiledAssembly.GetType("DynamicCalcInstance");
				bool result = true;
				try
				{
					if (type != null)
					{
						_expressionObj = (DynamicCalc)Activator.CreateInstance(type);
					}
				}
				catch (Exception ex)
				{
					result = false;
					_strErrors = ex.Message;
				}
				return result;
			}
			return false;
		}

		/// <summary>
		/// Saves the settings under string keys in the column's extended properties, where
		/// UpdateNullHandlingColumn reads them back by the same keys and casts; renaming a key on
		/// one side breaks the other. It always returns true.
		/// </summary>
		public bool InitNullHandling(string strField, string baseField, bool bSetNegative, string strSetNegative, bool bMultNegitive, string strMultNegative, bool bSetNonNumeric, string strSetNonNumeric, bool bSetZeros, string strSetZeros, bool bSetCustom, string strSetCustomTable, string strSetCustomField, string strSetCustomReplace, string strSetCustomReplaceWith, bool bChangeType, Type targetType, string strDateTimeFormat)
		{
			bool result = true;
			int index = _table.Columns.IndexOf(strField);
			IColumnInfo columnInfo = _table.Columns[index];
			columnInfo.ExtendedProperties["strBaseColumn"] = baseField;
			columnInfo.ExtendedProperties["bSetNegative"] = bSetNegative;
			columnInfo.ExtendedProperties["strSetNegative"] = strSetNegative;
			columnInfo.ExtendedProperties["bMultNegitive"] = bMultNegitive;
			columnInfo.ExtendedProperties["strMultNegative"] = strMultNegative;
			columnInfo.ExtendedProperties["bSetNonNumeric"] = bSetNonNumeric;
			columnInfo.ExtendedProperties["strSetNonNumeric"] = strSetNonNumeric;
			columnInfo.ExtendedProperties["bSetZeros"] = bSetZeros;
			columnInfo.ExtendedProperties["strSetZeros"] = strSetZeros;
			columnInfo.ExtendedProperties["bSetCustom"] = bSetCustom;
			columnInfo.ExtendedProperties["strSetCustomTable"] = strSetCustomTable;
			columnInfo.ExtendedProperties["strSetCustomField"] = strSetCustomField;
			columnInfo.ExtendedProperties["strSetCustomReplace"] = strSetCustomReplace;
			columnInfo.ExtendedProperties["strSetCustomReplaceWith"] = strSetCustomReplaceWith;
			columnInfo.ExtendedProperties["bChangeType"] = bChangeType;
			columnInfo.ExtendedProperties["targetType"] = targetType;
			columnInfo.ExtendedProperties["strDateTimeFormat"] = strDateTimeFormat;
			return result;
		}

		private string Parse(string strExpression)
		{
			int openIndex = 0;
			int closeIndex = 0;
			string columnName;
			System.Collections.Generic.List<string> dependentColumns = new System.Collections.Generic.List<string>();
			StringBuilder stringBuilder = new StringBuilder();
			// Users type numbers and argument lists in their own culture, but C# needs '.' and
			// ','. When both separators are the same character the decimal check comes first and
			// wins.
			char listSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator[0];
			char decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
			for (int i = 0; i < strExpression.Length; i++)
			{
				switch (strExpression[i])
				{
				case '[':
				{
					openIndex = i;
					// The scan starts on the '[' itself and stops at the first ']'; the outer
					// loop's increment then steps past it.
					while (i < strExpression.Length)
					{
						if (strExpression[i] == ']')
						{
							closeIndex = i;
							columnName = strExpression.Substring(openIndex + 1, closeIndex - openIndex - 1);
							// Surrounding double quotes are trimmed, so [Sales] and ["Sales"] name
							// the same column.
							columnName = columnName.Trim('"');
							int columnIndex = _table.Columns.IndexOf(columnName);
							if (columnIndex >= 0)
							{
								if (dependentColumns.IndexOf(columnName) < 0)
								{
									dependentColumns.Add(columnName);
								}
							}
							else
							{
								// An unknown column aborts the whole parse with an empty result,
								// which every caller treats as failure.
								_strErrors = string.Format(Resource.ErrorCalcNoSuchColumn_0, columnName);
								return "";
							}
							if (_table.Columns[columnIndex].DataType == typeof(string))
							{
								stringBuilder.AppendFormat("row[{0}].ToString()", columnIndex);
							}
							else
							{
								stringBuilder.AppendFormat("Convert.ToDouble(row[{0}])", columnIndex);
							}
							break;
						}
						i++;
					}
					// closeIndex changes only when a ']' is found, so an unclosed '[' after
					// earlier pairs leaves it below openIndex and is reported as not delimited.
					if (openIndex <= closeIndex)
					{
						continue;
					}
					_strErrors = string.Format(Resource.ErrorCalcColumnNotDelimited);
					return "";
				}
				case '{':
					stringBuilder.Append('"');
					continue;
				case '}':
					stringBuilder.Append('"');
					continue;
				// '|' leaves the switch and goes through the separator checks below like any other
				// character.
				case '|':
					break;
				}
				if (strExpression[i] == decimalSeparator)
				{
					stringBuilder.Append('.');
				}
				else if (strExpression[i] == listSeparator)
				{
					stringBuilder.Append(',');
				}
				else if (strExpression[i] != ';')
				{
					stringBuilder.Append(strExpression[i]);
				}
			}
			// Each call replaces the dependent list, keeping each column name once, in order of
			// first appearance.
			strExpression = stringBuilder.ToString();
			if (dependentColumns.Count > 0)
			{
				_strDependentColumns = dependentColumns.ToArray();
			}
			else
			{
				_strDependentColumns = null;
			}
			return strExpression;
		}

		/// <summary>
		/// Chooses the update path from the column's NULL_HANDLING_COLUMN flag.
		/// </summary>
		public void UpdateColumn(IProgressCallback progressCallback)
		{
			if (_table.Columns[_strColumn].ExtendedProperties.Contains(NULL_HANDLING_COLUMN))
			{
				UpdateNullHandlingColumn(_table, _strColumn, progressCallback);
			}
			else
			{
				UpdateColumn(_table, _strColumn, progressCallback);
			}
		}

		/// <summary>
		/// Reads back the settings saved by InitNullHandling. When a type change is requested,
		/// ConvertField fills the target column from the base column, so PreProcessInputData is
		/// told not to copy base values again; otherwise it copies them first. The conversion error
		/// count is not used here.
		/// </summary>
		private void UpdateNullHandlingColumn(ITableStore table, string strColumn, IProgressCallback progressCallback)
		{
			MIConnection mapInfo = new MIConnection();
			int columnIndex = table.Columns.IndexOf(strColumn);
			IColumnInfo columnInfo = table.Columns[columnIndex];
			string baseField = (string)columnInfo.ExtendedProperties["strBaseColumn"];
			bool bSetNegative = (bool)columnInfo.ExtendedProperties["bSetNegative"];
			string strSetNegative = (string)columnInfo.ExtendedProperties["strSetNegative"];
			bool bMultNegitive = (bool)columnInfo.ExtendedProperties["bMultNegitive"];
			string strMultNegative = (string)columnInfo.ExtendedProperties["strMultNegative"];
			bool bSetNonNumeric = (bool)columnInfo.ExtendedProperties["bSetNonNumeric"];
			string strSetNonNumeric = (string)columnInfo.ExtendedProperties["strSetNonNumeric"];
			bool bSetZeros = (bool)columnInfo.ExtendedProperties["bSetZeros"];
			string strSetZeros = (string)columnInfo.ExtendedProperties["strSetZeros"];
			bool bSetCustom = (bool)columnInfo.ExtendedProperties["bSetCustom"];
			string strSetCustomTable = (string)columnInfo.ExtendedProperties["strSetCustomTable"];
			string strSetCustomField = (string)columnInfo.ExtendedProperties["strSetCustomField"];
			string strSetCustomReplace = (string)columnInfo.ExtendedProperties["strSetCustomReplace"];
			string strSetCustomReplaceWith = (string)columnInfo.ExtendedProperties["strSetCustomReplaceWith"];
			bool bChangeType = (bool)columnInfo.ExtendedProperties["bChangeType"];
			Type newType = (Type)columnInfo.ExtendedProperties["targetType"];
			string strDateTimeFormat = (string)columnInfo.ExtendedProperties["strDateTimeFormat"];
			if (bChangeType)
			{
				int errorCount;
				ConvertField(table, baseField, strColumn, newType, strDateTimeFormat, progressCallback, out errorCount);
			}
			PreProcessInputData(mapInfo, !bChangeType, baseField, strColumn, bSetNegative, strSetNegative, bMultNegitive, strMultNegative, bSetNonNumeric, strSetNonNumeric, bSetZeros, strSetZeros, bSetCustom, strSetCustomTable, strSetCustomField, strSetCustomReplace, strSetCustomReplaceWith, progressCallback);
		}

		/// <summary>
		/// Progress is reported every RowCount / 50 rows, at least every row: 1000 rows give a step
		/// of 20, while 30 rows give 0, raised to 1. Dependent columns are flagged for caching
		/// before the loop, and Start and Finish surround the evaluation.
		/// </summary>
		protected void UpdateColumn(ITableStore table, string strColumn, IProgressCallback progressCallback)
		{
			int columnIndex = table.Columns.IndexOf(strColumn);
			int progressStep = 1;
			int rowNumber = 0;
			if (progressCallback != null)
			{
				progressCallback.SetText(Resource.StatusUpdatingDynamicColumn);
				progressCallback.Begin(0, table.RowCount);
				if (progressCallback.IsAborting)
				{
					return;
				}
				progressStep = table.RowCount / 50;
				if (progressStep < 1)
				{
					progressStep = 1;
				}
			}
			// On a cached store, asking for the dependent columns up front lets Eval read them
			// from the cache on each row.
			if (table is ICachedTableStore && _strDependentColumns != null)
			{
				string[] strDependentColumns = _strDependentColumns;
				foreach (string name in strDependentColumns)
				{
					int dependentIndex = table.Columns.IndexOf(name);
					if (dependentIndex != -1)
					{
						((ICachedTableStore)table).Cache.SetColumnCacheWanted(dependentIndex);
					}
				}
			}
			_expressionObj.Start(table);
			foreach (IRowStore row in table.Rows)
			{
				// Each row's cell is overwritten with the compiled result, NaN where the generated
				// try/catch caught a failure.
				row[columnIndex] = _expressionObj.Eval(row);
				if (progressCallback != null && rowNumber % progressStep == 0)
				{
					progressCallback.StepTo(rowNumber);
					// An abort stops the loop, but Finish and End still run below.
					if (progressCallback.IsAborting)
					{
						break;
					}
				}
				rowNumber++;
			}
			_expressionObj.Finish();
			if (progressCallback != null)
			{
				progressCallback.End();
			}
		}

		/// <summary>
		/// Any assembly given here must be deployed in the same directory as the executable.
		/// </summary>
		public static string CreateDllPath(string dllFile)
		{
			string dirName = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
			return Path.Combine(dirName, dllFile);
		}

		/// <summary>
		/// Runs the enabled replacements in a fixed order (negatives set, negatives scaled,
		/// non-numeric, zeros, custom lookups), each on a value array read once before the steps
		/// begin. A setting that does not parse as a number under the current culture becomes NaN,
		/// so "0" in strSetNegative replaces negatives with 0, while "abc" replaces them with NaN.
		/// </summary>
		protected void PreProcessInputData(MIConnection mapInfo, bool initTargetFieldFromBase, string strBaseField, string strField, bool bSetNegative, string strSetNegative, bool bMultNegitive, string strMultNegative, bool bSetNonNumeric, string strSetNonNumeric, bool bSetZeros, string strSetZeros, bool bSetCustom, string strSetCustomTable, string strSetCustomField, string strSetCustomReplace, string strSetCustomReplaceWith, IProgressCallback progressCallback)
		{
			int baseColumnIndex = _table.Columns.IndexOf(strBaseField);
			int fieldColumnIndex = _table.Columns.IndexOf(strField);
			double[] fieldValueArray;
			if (initTargetFieldFromBase)
			{
				int rowIndex = 0;
				// rowIndex follows the enumeration order of _table.Rows, so the array must list
				// values in the same row order.
				fieldValueArray = DataCalculations.GetFieldValueArray(_table, strBaseField, double.NaN);
				foreach (IRowStore row in _table.Rows)
				{
					row[fieldColumnIndex] = fieldValueArray[rowIndex++];
				}
			}
			else
			{
				fieldValueArray = DataCalculations.GetFieldValueArray(_table, strField, double.NaN);
			}
			double result = double.NaN;
			if (bSetNegative)
			{
				if (!double.TryParse(strSetNegative, out result))
				{
					result = double.NaN;
				}
				DataCalculations.DataTableReplaceNegatives(_table, fieldValueArray, strField, result, true);
			}
			if (bMultNegitive)
			{
				if (!double.TryParse(strMultNegative, out result))
				{
					result = double.NaN;
				}
				DataCalculations.DataTableScaleNegatives(_table, fieldValueArray, strField, result, true);
			}
			if (bSetNonNumeric)
			{
				if (!double.TryParse(strSetNonNumeric, out result))
				{
					result = double.NaN;
				}
				DataCalculations.DataTableReplaceNonNumeric(_table, fieldValueArray, strField, result, true);
			}
			if (bSetZeros)
			{
				// Zeros are matched against 0.0 and replaced by the parsed value, or by NaN when
				// it does not parse.
				double testValue = 0.0;
				if (!double.TryParse(strSetZeros, out result))
				{
					result = double.NaN;
					DataCalculations.DataTableReplaceValue(_table, fieldValueArray, strField, testValue, result, true);
				}
				else
				{
					DataCalculations.DataTableReplaceValue(_table, fieldValueArray, strField, testValue, result, true);
				}
			}
			if (bSetCustom)
			{
				string queryTableName = "_tempFieldMatch";
				// Selects the lookup rows whose match field equals the target column's name;
				// double quotes in that name are doubled so it stays one quoted literal.
				string command = $"SELECT * FROM [{strSetCustomTable}] WHERE {strSetCustomField} = \"{(strField ?? string.Empty).Replace("\"", "\"\"")}\"";
				if (mapInfo.CreateTableQuery(command, queryTableName))
				{
					string[] replaceValues = mapInfo.GetTableFieldValueArray(queryTableName, strSetCustomReplace);
					string[] replaceWithValues = mapInfo.GetTableFieldValueArray(queryTableName, strSetCustomReplaceWith);
					// Replacement pairs are taken by position from the two field arrays of the
					// query result.
					for (int i = 0; i < replaceValues.Length; i++)
					{
						string customTestValue = replaceValues[i];
						string replacementValue = replaceWithValues[i];
						DataCalculations.DataTableReplaceValue(_table, strField, customTestValue, replacementValue, true);
					}
				}
				// The temporary query table is closed whether or not the query was created.
				mapInfo.CloseTable(queryTableName);
			}
		}

		/// <summary>
		/// Copies baseField into newField converted to newType, adding the target column if absent.
		/// It returns false when anything throws or any row fails to convert; rows that fail keep
		/// their previous target value. Progress is reported every 10000 rows.
		/// </summary>
		public static bool ConvertField(ITableStore table, string baseField, string newField, Type newType, string dateTimeFomat, IProgressCallback progressCallback, out int errorCount)
		{
			bool result = true;
			errorCount = 0;
			try
			{
				int columnIndex = table.Columns.IndexOf(baseField);
				int progRow = 0;
				if (progressCallback != null)
				{
					progressCallback.SetText(Resource.StatusUpdatingDynamicColumn);
					progressCallback.Begin(0, table.RowCount);
					if (progressCallback.IsAborting)
					{
						return false;
					}
				}
				if (table is ICachedTableStore)
				{
					((ICachedTableStore)table).Cache.SetColumnCacheWanted(columnIndex);
				}
				int newColumnIndex = table.Columns.IndexOf(newField);
				if (newColumnIndex == -1)
				{
					table.Columns.Add(newField, newType);
					newColumnIndex = table.Columns.IndexOf(newField);
				}
				if (newType == typeof(DateTime))
				{
					// A format containing none of 'M', 'y', '/' or 'd' is treated as time only;
					// "HH:mm:ss" is one such format.
					bool timeOnly = dateTimeFomat.IndexOfAny(new char[4]
					{
						'M',
						'y',
						'/',
						'd'
					}) == -1;
					foreach (IRowStore row in table.Rows)
					{
						try
						{
							DateTime parsedDate;
							string value = row[columnIndex].ToString();
							// Exact parsing is retried with one, two and three leading zeros after
							// trimming leading spaces, so a value such as "93000" can still match
							// a format like "HHmmss" as "093000".
							if (DateTime.TryParseExact(value, dateTimeFomat, CultureInfo.InvariantCulture, DateTimeStyles.AllowInnerWhite | DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AssumeLocal, out parsedDate) || DateTime.TryParseExact("0" + value.TrimStart(' '), dateTimeFomat, CultureInfo.InvariantCulture, DateTimeStyles.AllowInnerWhite | DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AssumeLocal, out parsedDate) || DateTime.TryParseExact("00" + value.TrimStart(' '), dateTimeFomat, CultureInfo.InvariantCulture, DateTimeStyles.AllowInnerWhite | DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AssumeLocal, out parsedDate) || DateTime.TryParseExact("000" + value.TrimStart(' '), dateTimeFomat, CultureInfo.InvariantCulture, DateTimeStyles.AllowInnerWhite | DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AssumeLocal, out parsedDate))
							{
								if (timeOnly)
								{
									// Time-only values get the fixed date 1 January 1901 so that
									// only the time of day varies between rows.
									parsedDate = new DateTime(1901, 1, 1, parsedDate.Hour, parsedDate.Minute, parsedDate.Second, parsedDate.Millisecond);
								}
								row[newColumnIndex] = parsedDate;
							}
							else
							{
								errorCount++;
							}
						}
						catch
						{
							errorCount++;
						}
						if (progressCallback != null && progRow % 10000 == 0)
						{
							progressCallback.StepTo(progRow);
							if (progressCallback.IsAborting)
							{
								break;
							}
						}
						progRow++;
					}
				}
				else
				{
					foreach (IRowStore row in table.Rows)
					{
						try
						{
							object baseValue = row[columnIndex];
							// Convert.ChangeType uses the current culture, and a value that cannot
							// be converted throws, which counts as one error for the row.
							object convertedValue = Convert.ChangeType(baseValue, newType);
							row[newColumnIndex] = convertedValue;
						}
						catch
						{
							errorCount++;
						}
						if (progressCallback != null && progRow % 10000 == 0)
						{
							progressCallback.StepTo(progRow);
							if (progressCallback.IsAborting)
							{
								break;
							}
						}
						progRow++;
					}
				}
			}
			catch
			{
				result = false;
			}
			if (progressCallback != null)
			{
				progressCallback.End();
			}
			// Partial conversions report false even though the rows that converted have been
			// written.
			if (result && errorCount > 0)
			{
				result = false;
			}
			return result;
		}
	}
}
