/*
 * A Windows Forms user control that lists validation errors in a virtual-mode DataGridView. The
 * Errors setter stores the array and sets the row count, after which the grid pulls every cell
 * through CellValueNeeded and writes the fix checkbox back through CellValuePushed. Clicking a
 * header sorts the shared _errors array in place, and row indexes map straight into that array, so
 * the displayed rows, SelectedErrors and the show-on-map click all follow its current order. Fixed
 * errors are drawn struck through, and fatal errors get red text in the first column. The map
 * connection and project are fetched on Load unless the control sits in a designer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DrillholeValidation.Properties;
using Galrono.Drillholes.Desurvey.Validation;
using Galrono.IO.Drillholes;

namespace DrillholeValidation
{
	/// <summary>
	/// Контрол показывает список ошибок
	/// </summary>
	public class ErrorReport : UserControl
	{
		/// <summary>
		/// Starts as an empty array so the length checks in the grid handlers work before Errors is
		/// first assigned.
		/// </summary>
		private IValidationError[] _errors = new IValidationError[0];
		private Galrono.MIConnection _mapInfo;
		private MapInfoDrillholeProject _project;
		/// <summary>
		/// Column of the last sort; UpdateSortGlyph compares it with the clicked column to decide
		/// whether to flip the order or start ascending.
		/// </summary>
		private DataGridViewColumn _sortColumn;
		/// <summary>
		/// Built once from the grid font on the first CellFormatting call and reused for every cell
		/// after that.
		/// </summary>
		private Font _fixedFont, _notFixedFont;

		/// <summary>
		/// Список ошибок
		/// </summary>
		public IValidationError[] Errors
		{
			get { return _errors; }
			set
			{
				// The reference is kept rather than copied, so later sorting reorders the caller's
				// array as well; setting RowCount makes the virtual grid request values again.
				_errors = value;
				listErrors.RowCount = _errors.Length;
				listErrors.Refresh();
			}
		}

		/// <summary>
		/// Выбранные ошибки (которые выделены в списке)
		/// </summary>
		public IEnumerable<IValidationError> SelectedErrors
		{
			get
			{
				// Row i of the virtual grid always shows _errors[i], so the row index can be used
				// directly as the array index.
				return listErrors.SelectedRows.OfType<DataGridViewRow>()
					.Select(row => _errors[row.Index]);
			}
		}

		/// <summary>
		/// Показывать колонку "Исправить"
		/// </summary>
		public bool ShowFixColumn
		{
			get { return ColumnFix.Visible; }
			set { ColumnFix.Visible = value; }
		}

		/// <summary>
		/// В каком контексте работает?
		/// </summary>
		private bool IsDesignerHosted
		{
			get { return IsControlDesignerHosted(this); }
		}

		/// <summary>
		/// Recurses up the Parent chain and returns true as soon as any control has a Site in
		/// design mode; it returns false once the chain ends at a null parent.
		/// </summary>
		private bool IsControlDesignerHosted(Control ctrl)
		{
			if (ctrl == null)
				return false;

			if (ctrl.Site != null)
			{
				if (ctrl.Site.DesignMode)
					return true;
				if (IsControlDesignerHosted(ctrl.Parent))
					return true;
				return false;
			}
			else
			{
				//ищем выше
				if (IsControlDesignerHosted(ctrl.Parent))
					return true;
				return false;
			}
		}


		/// <summary>
		/// Создает новый отчёт об ошибках
		/// </summary>
		public ErrorReport()
		{
			InitializeComponent();

			ColumnShow.ButtonImage = Resources.view_16x16;
		}

		private void ErrorReport_Load(object sender, EventArgs e)
		{
			// In the designer, _mapInfo and _project stay null because the runtime connection and
			// default project are not requested.
			if (!IsDesignerHosted)
			{
				_mapInfo = Galrono.MIConnection.Instance;
				_project = (MapInfoDrillholeProject)DrillholeProject.DefaultProject;
			}
		}

		/// <summary>
		/// Сортирует ошибки по значению указанной колонки
		/// </summary>
		public void UpdateErrorSorting(int columnIndex)
		{
			// With no errors, neither the order nor the header glyph changes.
			if (_errors == null || _errors.Length < 1)
				return;

			if (columnIndex == ColumnError.Index)
			{
				Array.Sort(_errors, (x, y) => string.Compare(x.Name, y.Name));
				UpdateSortGlyph(_sortColumn, ColumnError);
			}
			else if (columnIndex == ColumnTable.Index)
			{
				Array.Sort(_errors, (x, y) => x.Table.CompareTo(y.Table));
				UpdateSortGlyph(_sortColumn, ColumnTable);
			}
			else if (columnIndex == ColumnCollar.Index)
			{
				Array.Sort(_errors, (x, y) => x.Collar.CompareTo(y.Collar));
				UpdateSortGlyph(_sortColumn, ColumnCollar);
			}
			else if (columnIndex == ColumnAmount.Index)
			{
				// Errors whose Tag is a ValueFrom are compared by Amount and placed after those
				// without one; for example, a null Tag against Amount 5 gives -1, so the null
				// entry comes first.
				Array.Sort(_errors, (x, y) =>
				{
					if (ReferenceEquals(x.Tag, y.Tag))
						return 0;
					else if (x.Tag is ValueFrom)
					{
						ValueFrom valueFrom = (ValueFrom)x.Tag;
						if (y.Tag is ValueFrom)
						{
							ValueFrom otherValueFrom = (ValueFrom)y.Tag;
							if (valueFrom.Amount == otherValueFrom.Amount)
								return 0;
							else if (valueFrom.Amount < otherValueFrom.Amount)
								return -1;
							else
								return 1;
						}
						else
							return 1;
					}
					else
						return -1;
				});
				UpdateSortGlyph(_sortColumn, ColumnAmount);
			}
			else if (columnIndex == ColumnFrom.Index)
			{
				// Same ordering as the Amount column, but compared by From.
				Array.Sort(_errors, (x, y) =>
				{
					if (ReferenceEquals(x.Tag, y.Tag))
						return 0;
					else if (x.Tag is ValueFrom)
					{
						ValueFrom valueFrom = (ValueFrom)x.Tag;
						if (y.Tag is ValueFrom)
						{
							ValueFrom otherValueFrom = (ValueFrom)y.Tag;
							if (valueFrom.From == otherValueFrom.From)
								return 0;
							else if (valueFrom.From < otherValueFrom.From)
								return -1;
							else
								return 1;
						}
						else
							return 1;
					}
					else
						return -1;
				});
				UpdateSortGlyph(_sortColumn, ColumnFrom);
			}
			else if (columnIndex == ColumnFix.Index)
			{
				// Unchecked errors (false) sort before checked ones.
				Array.Sort(_errors, (x, y) => x.Flag == y.Flag ? 0 : (x.Flag ? 1 : -1));
				UpdateSortGlyph(_sortColumn, ColumnFix);
			}
			// Repainting makes the grid fetch values again in the new array order.
			listErrors.Refresh();
		}

		#region DataGridViewEvents
		private void listErrors_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// Skips indexes outside the array, such as the header row at -1.
			if (e.RowIndex < 0 || e.RowIndex > _errors.Length - 1)
				return;

			if (_fixedFont == null || _notFixedFont == null)
			{
				_fixedFont = new Font(listErrors.Font, FontStyle.Strikeout);
				_notFixedFont = new Font(listErrors.Font, FontStyle.Regular);
			}
			// A fixed error is struck through in every column except the show button; the font is
			// replaced only when the current style differs, and FormattingApplied is then set.
			if (e.ColumnIndex != ColumnShow.Index && (_errors[e.RowIndex].Fixed))
			{
				if (!e.CellStyle.Font.Strikeout)
				{
					e.CellStyle.Font = _fixedFont;
					e.FormattingApplied = true;
				}
			}
			else
			{
				if (e.CellStyle.Font.Strikeout)
				{
					e.CellStyle.Font = _notFixedFont;
					e.FormattingApplied = true;
				}
			}
		}

		/// <summary>
		/// Метод для виртуального отображения данных
		/// </summary>
		private void listErrors_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			if (e.RowIndex < 0 || e.RowIndex > _errors.Length - 1)
				return;

			if (e.ColumnIndex == ColumnError.Index)
			{
				e.Value = _errors[e.RowIndex].Name;
			}
			else if (e.ColumnIndex == ColumnTable.Index)
			{
				e.Value = _errors[e.RowIndex].Table;
			}
			else if (e.ColumnIndex == ColumnCollar.Index)
			{
				e.Value = _errors[e.RowIndex].Collar;
			}
			else if (e.ColumnIndex == ColumnFrom.Index)
			{
				if (_errors[e.RowIndex].Tag == null)
				{
					e.Value = string.Empty;
					return;
				}
				// The format keeps at least one decimal and up to thirteen more, so 12 shows as
				// "12.0" and 3.25 as "3.25".
				e.Value = ((ValueFrom)_errors[e.RowIndex].Tag).From.ToString("0.0############");
			}
			else if (e.ColumnIndex == ColumnAmount.Index)
			{
				if (_errors[e.RowIndex].Tag == null)
				{
					e.Value = string.Empty;
					return;
				}
				e.Value = ((ValueFrom)_errors[e.RowIndex].Tag).Amount.ToString("0.0############");
			}
			else if (e.ColumnIndex == ColumnFix.Index)
			{
				e.Value = _errors[e.RowIndex].Flag;
			}
		}

		/// <summary>
		/// Метод для виртуального обновления данных
		/// </summary>
		private void listErrors_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
		{
			if (e.RowIndex < 0 || e.RowIndex > _errors.Length - 1)
				return;

			if (e.ColumnIndex == ColumnFix.Index)
			{
				// Only the fix column accepts edits, and the edit is stored in the error's own
				// Flag.
				_errors[e.RowIndex].Flag = (bool)e.Value;
			}
		}

		/// <summary>
		/// Обработчик для виртуальной сортировки ошибок
		/// </summary>
		/// <param name="prevSortColumn">Предыдущее колонка, которая использовалась для сортировки</param>
		/// <param name="newSortColumn">колонка, которая будет использоваться для следующей сортировки</param>
		private void UpdateSortGlyph(DataGridViewColumn prevSortColumn, DataGridViewColumn newSortColumn)
		{
			// UpdateErrorSorting has already sorted ascending before calling here, so reversing
			// yields descending order. Clicking Table three times gives ascending, then
			// descending, then ascending again, because the third click finds the glyph set to
			// Descending.
			if (newSortColumn == prevSortColumn && newSortColumn.HeaderCell.SortGlyphDirection == SortOrder.Ascending)
			{
				//тогда меняем порядок сортировки в текущей колонке
				newSortColumn.HeaderCell.SortGlyphDirection = SortOrder.Descending;
				//и просто реверсируем возможно уже отсортированный массив
				Array.Reverse(_errors);
			}
			else
			{
				newSortColumn.HeaderCell.SortGlyphDirection = SortOrder.Ascending;
				// Clears the arrow on the previous column so only one header shows a sort
				// direction.
				if (prevSortColumn != null && prevSortColumn != newSortColumn)
				{
					prevSortColumn.HeaderCell.SortGlyphDirection = SortOrder.None;
				}
			}
			_sortColumn = newSortColumn;
		}

		private void listErrors_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex < 0 || e.RowIndex > _errors.Length - 1)
				return;

			//тыкнули по кнопке показывания на карте
			if (e.ColumnIndex == ColumnShow.Index)
			{
				// Passes the connection and project taken on Load, which are null when the control
				// is designer-hosted.
				Utilities.ShowErrorsDetails(_mapInfo, _project, _errors[e.RowIndex]);
			}
		}
		#endregion

		#region DataGridView sorting

		private void listErrors_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			UpdateErrorSorting(e.ColumnIndex);
		}

		/// <summary>
		/// Ручное изменение ширины колонки
		/// </summary>
		private void listErrors_ColumnDividerDoubleClick(object sender, DataGridViewColumnDividerDoubleClickEventArgs e)
		{
			//при этом обновляется ширина колонок
			var mode = listErrors.Columns[e.ColumnIndex].AutoSizeMode;
			// Switching to AllCells fits the column to its contents, and the previous mode is
			// restored right after.
			listErrors.Columns[e.ColumnIndex].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			listErrors.Columns[e.ColumnIndex].AutoSizeMode = mode;
		}

		#endregion DataGridView sorting

		private void listErrors_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			// Only column 0, the error name, is custom-painted for fatal errors. The grid paints
			// the background, the text is drawn red and centred on a single line with an ellipsis,
			// and Handled stops the default text drawing.
			if (e.RowIndex >= 0 && e.ColumnIndex == 0 && _errors[e.RowIndex].IsFatalError)
			{
				//подсвечиваем критичные ошибки красным прямо в гриде
				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				sf.Trimming = StringTrimming.EllipsisCharacter;
				sf.FormatFlags = StringFormatFlags.NoWrap;

				e.PaintBackground(e.CellBounds, true);
				e.Graphics.DrawString(e.Value as String, this.Font, Brushes.Red, e.CellBounds, sf);
				e.Handled = true;
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Disposes the designer container, when there is one, before the base control.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// VirtualMode makes the grid read cells from CellValueNeeded instead of stored rows. The
		/// text columns are read-only and use Programmatic sort mode, so their sorting happens only
		/// through UpdateErrorSorting.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ErrorReport));
			this.listErrors = new DataGridView();
			this.dataGridViewImageButtonColumn1 = new DataGridViewImageButtonColumn();
			this.ColumnError = new DataGridViewTextBoxColumn();
			this.ColumnTable = new DataGridViewTextBoxColumn();
			this.ColumnCollar = new DataGridViewTextBoxColumn();
			this.ColumnFrom = new DataGridViewTextBoxColumn();
			this.ColumnAmount = new DataGridViewTextBoxColumn();
			this.ColumnShow = new DataGridViewImageButtonColumn();
			this.ColumnFix = new DataGridViewCheckBoxColumn();
			((ISupportInitialize)(this.listErrors)).BeginInit();
			this.SuspendLayout();
			// 
			// listErrors
			// 
			this.listErrors.AllowUserToAddRows = false;
			this.listErrors.AllowUserToDeleteRows = false;
			this.listErrors.AllowUserToResizeRows = false;
			this.listErrors.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.listErrors.Columns.AddRange(new DataGridViewColumn[] {
				this.ColumnError,
				this.ColumnTable,
				this.ColumnCollar,
				this.ColumnFrom,
				this.ColumnAmount,
				this.ColumnShow,
				this.ColumnFix});
			resources.ApplyResources(this.listErrors, "listErrors");
			this.listErrors.EditMode = DataGridViewEditMode.EditOnEnter;
			this.listErrors.Dock = DockStyle.Fill;
			this.listErrors.Name = "listErrors";
			this.listErrors.RowHeadersVisible = false;
			this.listErrors.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.listErrors.VirtualMode = true;
			this.listErrors.CellClick += new DataGridViewCellEventHandler(this.listErrors_CellClick);
			this.listErrors.CellFormatting += new DataGridViewCellFormattingEventHandler(this.listErrors_CellFormatting);
			this.listErrors.CellPainting += new DataGridViewCellPaintingEventHandler(this.listErrors_CellPainting);
			this.listErrors.CellValueNeeded += new DataGridViewCellValueEventHandler(this.listErrors_CellValueNeeded);
			this.listErrors.CellValuePushed += new DataGridViewCellValueEventHandler(this.listErrors_CellValuePushed);
			this.listErrors.ColumnDividerDoubleClick += new DataGridViewColumnDividerDoubleClickEventHandler(this.listErrors_ColumnDividerDoubleClick);
			this.listErrors.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(this.listErrors_ColumnHeaderMouseClick);
			// 
			// dataGridViewImageButtonColumn1
			// 
			this.dataGridViewImageButtonColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			this.dataGridViewImageButtonColumn1.ButtonImage = null;
			resources.ApplyResources(this.dataGridViewImageButtonColumn1, "dataGridViewImageButtonColumn1");
			this.dataGridViewImageButtonColumn1.Name = "dataGridViewImageButtonColumn1";
			this.dataGridViewImageButtonColumn1.ReadOnly = true;
			this.dataGridViewImageButtonColumn1.Resizable = DataGridViewTriState.False;
			// 
			// ColumnError
			// 
			this.ColumnError.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.ColumnError.FillWeight = 20F;
			resources.ApplyResources(this.ColumnError, "ColumnError");
			this.ColumnError.Name = "ColumnError";
			this.ColumnError.ReadOnly = true;
			this.ColumnError.SortMode = DataGridViewColumnSortMode.Programmatic;
			// 
			// ColumnTable
			// 
			this.ColumnTable.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.ColumnTable.FillWeight = 20F;
			resources.ApplyResources(this.ColumnTable, "ColumnTable");
			this.ColumnTable.Name = "ColumnTable";
			this.ColumnTable.ReadOnly = true;
			this.ColumnTable.SortMode = DataGridViewColumnSortMode.Programmatic;
			// 
			// ColumnCollar
			// 
			this.ColumnCollar.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.ColumnCollar.FillWeight = 20F;
			resources.ApplyResources(this.ColumnCollar, "ColumnCollar");
			this.ColumnCollar.Name = "ColumnCollar";
			this.ColumnCollar.ReadOnly = true;
			this.ColumnCollar.SortMode = DataGridViewColumnSortMode.Programmatic;
			// 
			// ColumnFrom
			// 
			this.ColumnFrom.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.ColumnFrom.FillWeight = 10F;
			resources.ApplyResources(this.ColumnFrom, "ColumnFrom");
			this.ColumnFrom.Name = "ColumnFrom";
			this.ColumnFrom.ReadOnly = true;
			this.ColumnFrom.SortMode = DataGridViewColumnSortMode.Programmatic;
			// 
			// ColumnAmount
			// 
			this.ColumnAmount.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.ColumnAmount.FillWeight = 10F;
			resources.ApplyResources(this.ColumnAmount, "ColumnAmount");
			this.ColumnAmount.Name = "ColumnAmount";
			this.ColumnAmount.ReadOnly = true;
			this.ColumnAmount.SortMode = DataGridViewColumnSortMode.Programmatic;
			// 
			// ColumnShow
			// 
			this.ColumnShow.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			this.ColumnShow.ButtonImage = null;
			resources.ApplyResources(this.ColumnShow, "ColumnShow");
			this.ColumnShow.Name = "ColumnShow";
			this.ColumnShow.ReadOnly = true;
			this.ColumnShow.Resizable = DataGridViewTriState.False;
			// 
			// ColumnFix
			// 
			resources.ApplyResources(this.ColumnFix, "ColumnFix");
			this.ColumnFix.Name = "ColumnFix";
			this.ColumnFix.Resizable = DataGridViewTriState.True;
			this.ColumnFix.SortMode = DataGridViewColumnSortMode.Automatic;
			// 
			// ErrorReport
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.listErrors);
			this.Name = "ErrorReport";
			this.Load += new EventHandler(this.ErrorReport_Load);
			((ISupportInitialize)(this.listErrors)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private IContainer components;
		private DataGridView listErrors;
		private DataGridViewImageButtonColumn dataGridViewImageButtonColumn1;
		private DataGridViewTextBoxColumn ColumnError;
		private DataGridViewTextBoxColumn ColumnTable;
		private DataGridViewTextBoxColumn ColumnCollar;
		private DataGridViewTextBoxColumn ColumnFrom;
		private DataGridViewTextBoxColumn ColumnAmount;
		private DataGridViewImageButtonColumn ColumnShow;
		private DataGridViewCheckBoxColumn ColumnFix;
	}
}
