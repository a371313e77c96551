// Stand-in for the spreadsheet host program's automation assembly (Microsoft.Office.Interop.Excel):
// the host program is not on this machine. It holds only the members the fading program calls
// (Gui/DynamicFadingExcelManager, DynamicFadingExcelAdapter and the dynamic fading dialogs). Workbooks
// are kept in memory as NPOI HSSF workbooks and are opened from and saved to .xls files; cells,
// ranges, names, sheet copy/delete/protect, Find and Value2 arrays work on that model. When the
// application is made visible, ExcelWindow shows the workbooks and the command bars.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using Core = Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
	public enum XlSaveAsAccessMode { xlNoChange = 1, xlShared = 2, xlExclusive = 3 }
	public enum XlSearchOrder { xlByRows = 1, xlByColumns = 2 }
	public enum XlSearchDirection { xlNext = 1, xlPrevious = 2 }

	public delegate void AppEvents_WorkbookActivateEventHandler(Workbook Wb);
	public delegate void AppEvents_WorkbookDeactivateEventHandler(Workbook Wb);

	/// <summary>The spreadsheet application: its open workbooks, the active one, its window.</summary>
	public class Application
	{
		internal readonly List<Workbook> books = new List<Workbook>();
		internal Workbook active;
		internal ExcelWindow window;
		private int bookCounter;
		private readonly Workbooks workbooks;
		private readonly Core.CommandBars commandBars;

		public event AppEvents_WorkbookActivateEventHandler WorkbookActivate;
		public event AppEvents_WorkbookDeactivateEventHandler WorkbookDeactivate;

		public Application()
		{
			workbooks = new Workbooks(this);
			commandBars = new Core.CommandBars(this);
		}

		public Workbooks Workbooks { get { return workbooks; } }
		public Core.CommandBars CommandBars { get { return commandBars; } }
		public Workbook ActiveWorkbook { get { return active; } }
		public Window ActiveWindow { get { return active == null ? null : active.window; } }
		public string Caption { get { return "Microsoft Excel"; } }
		public bool DisplayAlerts { get; set; } = true;

		public bool ScreenUpdating
		{
			get { return screenUpdating; }
			set { screenUpdating = value; Changed(); }
		}
		private bool screenUpdating = true;

		public bool Visible
		{
			get { return window != null && window.Visible; }
			set
			{
				if (value)
				{
					if (window == null) { window = new ExcelWindow(this); }
					window.Show();
					window.BringToFront();
					window.Activate();
					window.RefreshView();
				}
				else if (window != null)
				{
					window.Hide();
				}
			}
		}

		/// <summary>Closes every workbook without saving and the window.</summary>
		public void Quit()
		{
			while (books.Count > 0) { books[books.Count - 1].Close(false, Type.Missing, Type.Missing); }
			if (window != null)
			{
				ExcelWindow w = window;
				window = null;
				if (w.InvokeRequired) { w.BeginInvoke(new MethodInvoker(w.Dispose)); } else { w.Dispose(); }
			}
		}

		internal Workbook AddBook(HSSFWorkbook npoi, string fullName)
		{
			Workbook book = new Workbook(this, npoi, fullName ?? "Book" + (++bookCounter));
			books.Add(book);
			Activate(book);
			return book;
		}

		internal void Activate(Workbook book)
		{
			if (active == book) { return; }
			Workbook old = active;
			active = book;
			if (old != null && WorkbookDeactivate != null) { WorkbookDeactivate(old); }
			if (book != null && WorkbookActivate != null) { WorkbookActivate(book); }
			Changed();
		}

		internal void Remove(Workbook book)
		{
			books.Remove(book);
			if (active == book) { Activate(books.Count > 0 ? books[books.Count - 1] : null); }
			Changed();
		}

		/// <summary>Asks the window, if it is shown, to show the current state. Changes made on another
		/// thread show when the window is next made visible.</summary>
		internal void Changed()
		{
			ExcelWindow w = window;
			if (w != null && screenUpdating && w.IsHandleCreated && !w.InvokeRequired && w.Visible)
			{
				w.BeginInvoke(new MethodInvoker(w.RefreshView));
			}
		}
	}

	/// <summary>The application object that automation clients create.</summary>
	public class ApplicationClass : Application
	{
	}

	public class Workbooks : IEnumerable
	{
		private readonly Application app;

		internal Workbooks(Application app) { this.app = app; }

		public int Count { get { return app.books.Count; } }

		/// <summary>Adds a new workbook with three empty sheets, as a new workbook has.</summary>
		public Workbook Add(object Template)
		{
			HSSFWorkbook npoi = new HSSFWorkbook();
			for (int i = 1; i <= 3; i++) { npoi.CreateSheet("Sheet" + i); }
			return app.AddBook(npoi, null);
		}

		public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
			object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable,
			object Notify, object Converter, object AddToMru)
		{
			string fullName = Path.GetFullPath(Filename);
			HSSFWorkbook npoi;
			using (FileStream stream = new FileStream(fullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				npoi = new HSSFWorkbook(stream);
			}
			return app.AddBook(npoi, fullName);
		}

		public IEnumerator GetEnumerator() { return app.books.ToArray().GetEnumerator(); }
	}

	public class Workbook
	{
		private readonly Application app;
		internal readonly HSSFWorkbook npoi;
		internal readonly Window window;
		private string fullName;
		private bool saved = true;

		internal Workbook(Application app, HSSFWorkbook npoi, string fullName)
		{
			this.app = app;
			this.npoi = npoi;
			this.fullName = fullName;
			window = new Window(this);
		}

		public Application Application { get { return app; } }
		public Sheets Worksheets { get { return new Sheets(this); } }
		public string FullName { get { return fullName; } }
		public string Name { get { return System.IO.Path.GetFileName(fullName); } }
		public string Path { get { return System.IO.Path.GetDirectoryName(fullName) ?? ""; } }

		public bool Saved
		{
			get { return saved; }
			set { saved = value; }
		}

		internal void Modified() { saved = false; }

		public void Activate()
		{
			if (!app.books.Contains(this)) { throw new COMException("The workbook has been closed."); }
			app.Activate(this);
		}

		public void Save()
		{
			Write(Path == "" ? System.IO.Path.GetFullPath(Name + ".xls") : fullName);
		}

		public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword,
			object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution,
			object AddToMru, object TextCodepage, object TextVisualLayout)
		{
			Write(System.IO.Path.GetFullPath((string) Filename));
		}

		private void Write(string file)
		{
			using (FileStream stream = new FileStream(file, FileMode.Create, FileAccess.Write))
			{
				npoi.Write(stream, false);
			}
			fullName = file;
			saved = true;
			app.Changed();
		}

		/// <summary>Closes the workbook, saving it first when SaveChanges is true.</summary>
		public void Close(object SaveChanges, object Filename, object RouteWorkbook)
		{
			if (SaveChanges is bool && (bool) SaveChanges)
			{
				if (Filename is string) { Write(System.IO.Path.GetFullPath((string) Filename)); } else { Save(); }
			}
			app.Remove(this);
		}
	}

	public class Sheets : IEnumerable
	{
		private readonly Workbook book;

		internal Sheets(Workbook book) { this.book = book; }

		public int Count { get { return book.npoi.NumberOfSheets; } }

		/// <summary>A sheet by its 1-based index or by its name.</summary>
		public object this[object Index]
		{
			get
			{
				ISheet sheet = Index is string ? book.npoi.GetSheet((string) Index) : book.npoi.GetSheetAt(Convert.ToInt32(Index) - 1);
				if (sheet == null) { throw new COMException("Invalid sheet index " + Index); }
				return new Worksheet(book, sheet);
			}
		}

		public IEnumerator GetEnumerator()
		{
			List<Worksheet> list = new List<Worksheet>();
			for (int i = 0; i < Count; i++) { list.Add(new Worksheet(book, book.npoi.GetSheetAt(i))); }
			return list.GetEnumerator();
		}
	}

	public class Worksheet
	{
		internal readonly Workbook book;
		internal readonly HSSFSheet sheet;

		internal Worksheet(Workbook book, ISheet sheet)
		{
			this.book = book;
			this.sheet = (HSSFSheet) sheet;
		}

		internal int Index { get { return book.npoi.GetSheetIndex(sheet); } }

		public Application Application { get { return book.Application; } }

		public string Name
		{
			get { return sheet.SheetName; }
			set { book.npoi.SetSheetName(Index, value); book.Modified(); }
		}

		/// <summary>The sheet after this one, or null for the last sheet.</summary>
		public object Next
		{
			get { return Index + 1 < book.npoi.NumberOfSheets ? new Worksheet(book, book.npoi.GetSheetAt(Index + 1)) : null; }
		}

		/// <summary>Every cell of the sheet.</summary>
		public Range Cells
		{
			get { return new Range(this, 1, 1, SpreadsheetVersion.EXCEL97.MaxRows, SpreadsheetVersion.EXCEL97.MaxColumns); }
		}

		public void Activate()
		{
			book.npoi.SetActiveSheet(Index);
			book.npoi.SetSelectedTab(Index);
			book.Activate();
			book.Application.Changed();
		}

		public void Delete()
		{
			book.npoi.RemoveSheetAt(Index);
			book.npoi.SetActiveSheet(0);
			book.npoi.SetSelectedTab(0);
			book.Modified();
		}

		/// <summary>Copies the sheet before or after another sheet. Workbook names that refer to this
		/// sheet, and its own names, become names of the copy's own that refer to the copy.</summary>
		public void Copy(object Before, object After)
		{
			int position = After is Worksheet ? ((Worksheet) After).Index + 1 : ((Worksheet) Before).Index;
			ISheet clone = book.npoi.CloneSheet(Index);
			book.npoi.SetSheetOrder(clone.SheetName, position);
			int cloneIndex = book.npoi.GetSheetIndex(clone);
			foreach (IName name in book.npoi.GetAllNames())
			{
				AreaReference area = Range.Area(name);
				if (area == null || area.FirstCell.SheetName != sheet.SheetName ||
					(name.SheetIndex != -1 && name.SheetIndex != Index)) { continue; }
				IName copy = book.npoi.CreateName();
				copy.SheetIndex = cloneIndex;
				copy.NameName = name.NameName;
				copy.RefersToFormula = new AreaReference(new CellReference(clone.SheetName, area.FirstCell.Row, area.FirstCell.Col, true, true),
					new CellReference(clone.SheetName, area.LastCell.Row, area.LastCell.Col, true, true), SpreadsheetVersion.EXCEL97).FormatAsString();
			}
			book.Modified();
		}

		/// <summary>Protects the sheet: locked cells can no longer be edited in the window.</summary>
		public void Protect(object Password, object DrawingObjects, object Contents, object Scenarios, object UserInterfaceOnly)
		{
			sheet.ProtectSheet(Password as string ?? "");
			book.Modified();
		}

		/// <summary>A range given by an A1 address or a name (Cell1 alone), or the block spanned by two
		/// cells or ranges.</summary>
		public Range get_Range(object Cell1, object Cell2)
		{
			Range first = ToRange(Cell1);
			if (Cell2 == null || Cell2 is Missing) { return first; }
			Range second = ToRange(Cell2);
			return new Range(this, Math.Min(first.r1, second.r1), Math.Min(first.c1, second.c1),
				Math.Max(first.r2, second.r2), Math.Max(first.c2, second.c2));
		}

		private Range ToRange(object cell)
		{
			Range range = cell as Range;
			if (range != null) { return range; }
			string text = (string) cell;
			if (Regex.IsMatch(text, @"^\$?[A-Za-z]{1,3}\$?\d+(:\$?[A-Za-z]{1,3}\$?\d+)?$"))
			{
				AreaReference area = new AreaReference(text, SpreadsheetVersion.EXCEL97);
				return new Range(this, area.FirstCell.Row + 1, area.FirstCell.Col + 1, area.LastCell.Row + 1, area.LastCell.Col + 1);
			}
			// A name of this sheet comes first, then a workbook name; either must refer to this sheet.
			IName found = null;
			foreach (IName name in book.npoi.GetAllNames())
			{
				if (string.Equals(name.NameName, text, StringComparison.OrdinalIgnoreCase) &&
					(name.SheetIndex == Index || (name.SheetIndex == -1 && found == null))) { found = name; }
			}
			AreaReference target = found == null ? null : Range.Area(found);
			if (target == null || target.FirstCell.SheetName != sheet.SheetName)
			{
				throw new COMException("Method 'Range' of object '_Worksheet' failed");
			}
			return new Range(this, target.FirstCell.Row + 1, target.FirstCell.Col + 1, target.LastCell.Row + 1, target.LastCell.Col + 1);
		}
	}

	/// <summary>The name of a range.</summary>
	public interface Name
	{
		/// <summary>The name; a name of one sheet only comes as "Sheet!Name".</summary>
		string Name { get; }
	}

	internal class RangeName : Name
	{
		private readonly string name;
		internal RangeName(string name) { this.name = name; }
		string Name.Name { get { return name; } }
	}

	/// <summary>A block of cells of one sheet, rows r1..r2 and columns c1..c2 (1-based).</summary>
	public class Range
	{
		internal readonly Worksheet ws;
		internal readonly int r1, c1, r2, c2;
		private readonly int countBy; // 0 cells, 1 rows, 2 columns

		internal Range(Worksheet ws, int r1, int c1, int r2, int c2) : this(ws, r1, c1, r2, c2, 0) { }

		private Range(Worksheet ws, int r1, int c1, int r2, int c2, int countBy)
		{
			this.ws = ws; this.r1 = r1; this.c1 = c1; this.r2 = r2; this.c2 = c2; this.countBy = countBy;
		}

		public int Row { get { return r1; } }
		public int Column { get { return c1; } }
		public Range Cells { get { return new Range(ws, r1, c1, r2, c2); } }
		public Range Rows { get { return new Range(ws, r1, c1, r2, c2, 1); } }
		public Range Columns { get { return new Range(ws, r1, c1, r2, c2, 2); } }

		public int Count
		{
			get { return countBy == 1 ? r2 - r1 + 1 : countBy == 2 ? c2 - c1 + 1 : (r2 - r1 + 1) * (c2 - c1 + 1); }
		}

		/// <summary>The cell at a row and column counted from this range's first cell; setting it sets
		/// that cell's value.</summary>
		public object this[object RowIndex, object ColumnIndex]
		{
			get
			{
				int row = r1 + Convert.ToInt32(RowIndex) - 1, column = c1 + Convert.ToInt32(ColumnIndex) - 1;
				return new Range(ws, row, column, row, column);
			}
			set
			{
				SetValue(r1 + Convert.ToInt32(RowIndex) - 1, c1 + Convert.ToInt32(ColumnIndex) - 1, value);
				ws.book.Modified();
			}
		}

		/// <summary>The value of a single cell, or a 1-based array of the values of a block.</summary>
		public object Value2
		{
			get
			{
				if (r1 == r2 && c1 == c2) { return GetValue(r1, c1); }
				object[,] values = (object[,]) Array.CreateInstance(typeof(object), new int[] { r2 - r1 + 1, c2 - c1 + 1 }, new int[] { 1, 1 });
				for (int r = r1; r <= r2; r++)
				{
					for (int c = c1; c <= c2; c++) { values[r - r1 + 1, c - c1 + 1] = GetValue(r, c); }
				}
				return values;
			}
			set
			{
				Array array = value as Array;
				for (int r = r1; r <= r2; r++)
				{
					for (int c = c1; c <= c2; c++)
					{
						if (array == null) { SetValue(r, c, value); }
						else if (r - r1 < array.GetLength(0) && c - c1 < array.GetLength(1))
						{
							SetValue(r, c, array.GetValue(array.GetLowerBound(0) + r - r1, array.GetLowerBound(1) + c - c1));
						}
					}
				}
				ws.book.Modified();
			}
		}

		/// <summary>Gets the Name that refers to exactly this range (a name of the sheet first); setting a
		/// string names the range in the workbook.</summary>
		public object Name
		{
			get
			{
				RangeName result = null;
				foreach (IName name in ws.book.npoi.GetAllNames())
				{
					AreaReference area = Area(name);
					if (area == null || area.FirstCell.SheetName != ws.sheet.SheetName || area.FirstCell.Row != r1 - 1 ||
						area.FirstCell.Col != c1 - 1 || area.LastCell.Row != r2 - 1 || area.LastCell.Col != c2 - 1) { continue; }
					if (name.SheetIndex == ws.Index)
					{
						string sheetName = ws.sheet.SheetName;
						return new RangeName((Regex.IsMatch(sheetName, @"^\w+$") ? sheetName : "'" + sheetName.Replace("'", "''") + "'") + "!" + name.NameName);
					}
					if (name.SheetIndex == -1 && result == null) { result = new RangeName(name.NameName); }
				}
				if (result == null) { throw new COMException("The range has no name."); }
				return result;
			}
			set
			{
				string text = (string) value;
				IName name = null;
				foreach (IName existing in ws.book.npoi.GetAllNames())
				{
					if (existing.SheetIndex == -1 && string.Equals(existing.NameName, text, StringComparison.OrdinalIgnoreCase)) { name = existing; }
				}
				if (name == null)
				{
					name = ws.book.npoi.CreateName();
					name.NameName = text;
				}
				name.RefersToFormula = new AreaReference(new CellReference(ws.sheet.SheetName, r1 - 1, c1 - 1, true, true),
					new CellReference(ws.sheet.SheetName, r2 - 1, c2 - 1, true, true), SpreadsheetVersion.EXCEL97).FormatAsString();
				ws.book.Modified();
			}
		}

		public Font Font { get { return new Font(this); } }
		public Interior Interior { get { return new Interior(this); } }

		/// <summary>Sets whether the cells are locked when the sheet is protected.</summary>
		public object Locked
		{
			get { return Style(r1, c1).IsLocked; }
			set { Restyle(null, null, (bool) value); }
		}

		/// <summary>Clears values and formats of the cells.</summary>
		public object Clear()
		{
			foreach (IRow row in ExistingRows())
			{
				List<ICell> cells = new List<ICell>();
				foreach (ICell cell in row.Cells) { if (cell.ColumnIndex >= c1 - 1 && cell.ColumnIndex <= c2 - 1) { cells.Add(cell); } }
				foreach (ICell cell in cells) { row.RemoveCell(cell); }
			}
			ws.book.Modified();
			return true;
		}

		/// <summary>Makes the first cell the active cell of the sheet.</summary>
		public object Select()
		{
			ws.sheet.SetActiveCell(r1 - 1, c1 - 1);
			ws.Activate();
			return true;
		}

		/// <summary>Finds a cell whose text matches What (* and ? as wildcards): the first or, for
		/// xlPrevious, the last one in the search order. Null if none matches.</summary>
		public Range Find(object What, object After, object LookIn, object LookAt, XlSearchOrder SearchOrder,
			XlSearchDirection SearchDirection, object MatchCase, object MatchByte)
		{
			Regex pattern = new Regex(Regex.Escape(What.ToString()).Replace(@"\*", ".*").Replace(@"\?", "."),
				MatchCase is bool && (bool) MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
			ICell found = null;
			foreach (IRow row in ExistingRows())
			{
				foreach (ICell cell in row.Cells)
				{
					object value = cell.ColumnIndex < c1 - 1 || cell.ColumnIndex > c2 - 1 ? null : GetValue(cell);
					if (value == null || !pattern.IsMatch(Convert.ToString(value, CultureInfo.CurrentCulture))) { continue; }
					bool before = found == null || (SearchOrder == XlSearchOrder.xlByColumns
						? cell.ColumnIndex < found.ColumnIndex || (cell.ColumnIndex == found.ColumnIndex && cell.RowIndex < found.RowIndex)
						: cell.RowIndex < found.RowIndex || (cell.RowIndex == found.RowIndex && cell.ColumnIndex < found.ColumnIndex));
					if (found == null || before == (SearchDirection == XlSearchDirection.xlNext)) { found = cell; }
				}
			}
			return found == null ? null : new Range(ws, found.RowIndex + 1, found.ColumnIndex + 1, found.RowIndex + 1, found.ColumnIndex + 1);
		}

		private IEnumerable<IRow> ExistingRows()
		{
			List<IRow> rows = new List<IRow>();
			for (int r = Math.Max(r1 - 1, ws.sheet.FirstRowNum); r <= Math.Min(r2 - 1, ws.sheet.LastRowNum); r++)
			{
				IRow row = ws.sheet.GetRow(r);
				if (row != null) { rows.Add(row); }
			}
			return rows;
		}

		internal object GetValue(int row, int column)
		{
			IRow r = ws.sheet.GetRow(row - 1);
			return r == null ? null : GetValue(r.GetCell(column - 1));
		}

		/// <summary>A cell's value as the spreadsheet gives it: double, string, bool, an int error code,
		/// or null for an empty cell.</summary>
		internal static object GetValue(ICell cell)
		{
			if (cell == null) { return null; }
			CellType type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
			switch (type)
			{
				case CellType.Numeric: return cell.NumericCellValue;
				case CellType.String: return cell.StringCellValue;
				case CellType.Boolean: return cell.BooleanCellValue;
				case CellType.Error: return unchecked((int) 0x800A07D0) + cell.ErrorCellValue;
				default: return null;
			}
		}

		internal void SetValue(int row, int column, object value)
		{
			ICell cell = GetCell(row, column);
			if (value == null) { cell.SetBlank(); }
			else if (value is string) { cell.SetCellValue((string) value); }
			else if (value is bool) { cell.SetCellValue((bool) value); }
			else { cell.SetCellValue(Convert.ToDouble(value, CultureInfo.InvariantCulture)); }
		}

		/// <summary>The cell, made if missing with the format of its column.</summary>
		internal ICell GetCell(int row, int column)
		{
			IRow r = ws.sheet.GetRow(row - 1) ?? ws.sheet.CreateRow(row - 1);
			ICell cell = r.GetCell(column - 1);
			if (cell == null)
			{
				cell = r.CreateCell(column - 1);
				ICellStyle columnStyle = ws.sheet.GetColumnStyle(column - 1);
				if (columnStyle != null) { cell.CellStyle = columnStyle; }
			}
			return cell;
		}

		internal ICellStyle Style(int row, int column)
		{
			IRow r = ws.sheet.GetRow(row - 1);
			ICell cell = r == null ? null : r.GetCell(column - 1);
			return cell != null ? cell.CellStyle : ws.sheet.GetColumnStyle(column - 1) ?? ws.book.npoi.GetCellStyleAt(15);
		}

		/// <summary>Gives the cells a style with another font weight, fill colour or lock. A range of
		/// whole columns sets the columns' format instead of making every cell.</summary>
		internal void Restyle(bool? bold, short? fill, bool? locked)
		{
			if (r1 == 1 && r2 == SpreadsheetVersion.EXCEL97.MaxRows)
			{
				for (int c = c1; c <= c2; c++) { ws.sheet.SetDefaultColumnStyle(c - 1, Restyle(Style(0, c), bold, fill, locked)); }
				foreach (IRow row in ExistingRows())
				{
					foreach (ICell cell in row.Cells)
					{
						if (cell.ColumnIndex >= c1 - 1 && cell.ColumnIndex <= c2 - 1) { cell.CellStyle = Restyle(cell.CellStyle, bold, fill, locked); }
					}
				}
			}
			else
			{
				for (int r = r1; r <= r2; r++)
				{
					for (int c = c1; c <= c2; c++)
					{
						ICell cell = GetCell(r, c);
						cell.CellStyle = Restyle(cell.CellStyle, bold, fill, locked);
					}
				}
			}
			ws.book.Modified();
		}

		private ICellStyle Restyle(ICellStyle style, bool? bold, short? fill, bool? locked)
		{
			HSSFWorkbook npoi = ws.book.npoi;
			short font = style.FontIndex;
			if (bold.HasValue)
			{
				IFont f = style.GetFont(npoi);
				IFont match = npoi.FindFont(bold.Value, f.Color, (short) f.FontHeight, f.FontName, f.IsItalic, f.IsStrikeout, f.TypeOffset, f.Underline);
				if (match == null)
				{
					match = npoi.CreateFont();
					match.CloneStyleFrom(f);
					match.IsBold = bold.Value;
				}
				font = match.Index;
			}
			short color = fill ?? style.FillForegroundColor;
			FillPattern pattern = fill.HasValue ? FillPattern.SolidForeground : style.FillPattern;
			bool isLocked = locked ?? style.IsLocked;
			for (short i = 15; i < npoi.NumCellStyles; i = (short) (i == 15 ? 21 : i + 1))
			{
				ICellStyle s = npoi.GetCellStyleAt(i);
				if (s.FontIndex == font && s.FillForegroundColor == color && s.FillPattern == pattern && s.IsLocked == isLocked &&
					s.DataFormat == style.DataFormat) { return s; }
			}
			ICellStyle created = npoi.CreateCellStyle();
			created.CloneStyleFrom(style);
			created.SetFont(npoi.GetFontAt(font));
			created.FillForegroundColor = color;
			created.FillPattern = pattern;
			created.IsLocked = isLocked;
			return created;
		}

		/// <summary>The area a name refers to, or null if it refers to no area.</summary>
		internal static AreaReference Area(IName name)
		{
			try
			{
				return new AreaReference(name.RefersToFormula, SpreadsheetVersion.EXCEL97);
			}
			catch (Exception)
			{
				return null;
			}
		}
	}

	public class Font
	{
		private readonly Range range;
		internal Font(Range range) { this.range = range; }

		public object Bold
		{
			get { return range.Style(range.r1, range.c1).GetFont(range.ws.book.npoi).IsBold; }
			set { range.Restyle((bool) value, null, null); }
		}
	}

	public class Interior
	{
		private readonly Range range;
		internal Interior(Range range) { this.range = range; }

		/// <summary>The fill colour as an index of the workbook's 56 colours (1 black, 2 white, ...).</summary>
		public object ColorIndex
		{
			get { return range.Style(range.r1, range.c1).FillForegroundColor - 7; }
			set { range.Restyle(null, (short) (Convert.ToInt16(value) + 7), null); }
		}
	}

	/// <summary>The window of a workbook; its panes act on the active sheet.</summary>
	public class Window
	{
		private readonly Workbook book;
		private int splitRow;
		private bool freezePanes;

		internal Window(Workbook book) { this.book = book; }

		public int SplitRow
		{
			get { return splitRow; }
			set { splitRow = value; }
		}

		public bool FreezePanes
		{
			get { return freezePanes; }
			set
			{
				freezePanes = value;
				book.npoi.GetSheetAt(book.npoi.ActiveSheetIndex).CreateFreezePane(0, value ? splitRow : 0);
			}
		}
	}
}
