using System;
using System.IO;
using System.Collections;
using System.Runtime.InteropServices;

using Excel = Microsoft.Office.Interop.Excel;

namespace Agilent.BasebandStudio.Fading
{
	/// <summary>
	/// Converts raw DynamicFadingTable data into Excel worksheets and vice versa.
	/// </summary>
	public class DynamicFadingExcelAdapter
	{
		/// <summary>
		/// Initializes a new DynamicFadingExcelAdapter instance.
		/// </summary>
		public DynamicFadingExcelAdapter()
		{
		}

		/// <summary>
		/// Exports a collection of DynamicFadingTable data to an Excel spreadsheet.
		/// </summary>
		/// <param name="table">The table to export.</param>
		/// <param name="fileName">The Excel spreadsheet to create.</param>
		public void ExportToExcel(DynamicFadingTable table, string fileName)
		{
			DynamicFadingTable[] tables = new DynamicFadingTable[1];
			tables[0] = table;
			ExportToExcel(tables, fileName);
		}

		/// <summary>
		/// Exports a collection of DynamicFadingTable data to an Excel spreadsheet.
		/// </summary>
		/// <param name="tables">
		/// The collection of tables to export. One table per channel.
		/// (Pass null for a spreadsheet with no data.)
		/// </param>
		/// <param name="fileName">The Excel spreadsheet to create.</param>
		public void ExportToExcel(DynamicFadingTable[] tables, string fileName)
		{
			if (fileName == null)
			{
				throw new ArgumentNullException("fileName");
			}

			// Export never overwrites an existing file. The caller has to delete or rename the
			// file first.
			if (File.Exists(fileName))
			{
				string message = string.Format("The file \"{0}\" already exists.", fileName);
				throw new ArgumentException(message, "fileName");
			}

			Excel.Application excelApp = null;
			Excel.Workbook workbookToExport = null;

			try
			{
				try
				{
					excelApp = new Excel.ApplicationClass();
				}
				catch (Exception e)
				{
					string message = "Error creating instance of Excel. Check to ensure that Excel 2000 (or later) is installed and working properly.";
					throw new ApplicationException(message, e);
				}

				workbookToExport = excelApp.Workbooks.Add(Type.Missing);
				Export(tables, workbookToExport, NullProgressListener.Instance);
				// xlExclusive is passed as the access mode. All other SaveAs arguments keep
				// Excel's defaults.
				workbookToExport.SaveAs(fileName, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Excel.XlSaveAsAccessMode.xlExclusive, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
			}
			finally
			{
				// We need to be very careful to release all COM objects and references 
				// that affect the Excel.exe process in case of exceptions.

				// Close the workbook if it is open.
				if (workbookToExport != null)
				{
					// The workbook is closed without saving changes, so a failure partway through
					// leaves no partial file beyond anything SaveAs has already written.
					workbookToExport.Close(false, Type.Missing, Type.Missing);
					workbookToExport = null;
				}

				// Close the Excel instance if it is running.
				if (excelApp != null)
				{
					excelApp.Quit();
					if (Marshal.IsComObject(excelApp))
					{
						Marshal.ReleaseComObject(excelApp);
					}
					excelApp = null;
					// GC.Collect drops any runtime wrappers that are still unreleased, so that
					// Excel.exe can exit after Quit.
					GC.Collect();
				}
			}
		}

		/// <summary>
		/// Imports data from an Excel spreadsheet and places it in a WorkbookImportResult.
		/// </summary>
		/// <param name="fileName">An Excel spreadsheet.</param>
		/// <returns>A WorkbookImportResult containing the results of the import operation.</returns>
		public WorkbookImportResult ImportFromExcel(string fileName)
		{
			if (fileName == null)
			{
				throw new ArgumentNullException("fileName");
			}

			if (!File.Exists(fileName))
			{
				string message = string.Format("The file \"{0}\" does not exist.", fileName);
				throw new FileNotFoundException(message);
			}

			Excel.Application excelApp = null;
			Excel.Workbook workbookToImport = null;

			try
			{
				try
				{
					excelApp = new Excel.ApplicationClass();
				}
				catch (Exception e)
				{
					string message = "Error creating instance of Excel. Check to ensure that Excel 2000 (or later) is installed and working properly.";
					throw new ApplicationException(message, e);
				}

				workbookToImport = excelApp.Workbooks.Open(fileName, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
				// The value is returned from inside the try block, so the finally block still
				// closes the workbook and quits Excel after Import has read every value.
				return Import(workbookToImport, NullProgressListener.Instance);
			}
			finally
			{
				// We need to be very careful to release all COM objects and references 
				// that effect the Excel.exe process in case of exceptions.

				// Close the workbook if it is open.
				if (workbookToImport != null)
				{
					workbookToImport.Close(false, Type.Missing, Type.Missing);
					workbookToImport = null;
				}

				// Close the Excel instance if it is running.
				if (excelApp != null)
				{
					excelApp.Quit();
					if (Marshal.IsComObject(excelApp))
					{
						Marshal.ReleaseComObject(excelApp);
					}
					excelApp = null;
					GC.Collect();
				}
			}
		}

		/// <summary>
		/// Represents the result of importing an entire workbook.
		/// </summary>
		public class WorkbookImportResult
		{
			private readonly WorksheetImportResultCollection worksheetResults;

			/// <summary>
			/// Gets a collection of WorksheetImportResult for each successfully imported worksheet.
			/// </summary>
			public WorksheetImportResultCollection WorksheetResults
			{
				get
				{
					return worksheetResults;
				}
			}

			/// <summary>
			/// The collection is created with one result for each worksheet in the workbook,
			/// including sheets that turn out to be invalid.
			/// </summary>
			internal WorkbookImportResult(int worksheetCount)
			{
				worksheetResults = new WorksheetImportResultCollection(worksheetCount);
			}
		}

		/// <summary>
		/// Represents a enumerable collection of WorksheetImportResult instances.
		/// </summary>
		public class WorksheetImportResultCollection : IEnumerable
		{
			private readonly WorksheetImportResult[] worksheetResults;

			/// <summary>
			/// Gets the WorksheetImportResult at the specified index.
			/// </summary>
			/// <param name="index">A zero-based index of the WorksheetImportResult to get.</param>
			/// <returns>The WorksheetImportResult at the specified index.</returns>
			public WorksheetImportResult this[int index]
			{
				get
				{
					if (index < 0 || index >= Count)
					{
						string message = "Index must be greater than or equal to zero and less than the number of items in this collection.";
						throw new ArgumentOutOfRangeException("index", index, message);
					}

					return worksheetResults[index];
				}
			}

			/// <summary>
			/// Gets the number of WorksheetImportResult instancen in this collection.
			/// </summary>
			public int Count
			{
				get
				{
					return worksheetResults.Length;
				}
			}

			internal WorksheetImportResultCollection(int count)
			{
				if (count < 0)
				{
					string message = "Count must be greater than or equal to zero.";
					throw new ArgumentOutOfRangeException("count", count, message);
				}

				worksheetResults = new WorksheetImportResult[count];

				for (int i = 0; i < count; i++)
				{
					worksheetResults[i] = new WorksheetImportResult();
				}
			}

			/// <summary>
			/// Gets an IEnumerator that can be used to iterate through this collection.
			/// </summary>
			/// <returns>An IEnumerator that can be used to iterate through this collection.</returns>
			public IEnumerator GetEnumerator()
			{
				return worksheetResults.GetEnumerator();
			}
		}

		/// <summary>
		/// Represents the result of importing one worksheet from a workbook.
		/// </summary>
		public class WorksheetImportResult
		{
			/// <summary>
			/// Gets the DynamicFadingTable constructed from the data contained in the worksheet.
			/// </summary>
			/// <remarks>
			/// If the worksheet is not a valid Dynamic Fading worksheet
			/// then the Table property will return null.
			/// </remarks>
			public DynamicFadingTable Table
			{
				get
				{
					return table;
				}
			}

			/// <summary>
			/// Gets a collection of ImportError instances that describe the errors encountered while importing worksheet data.
			/// </summary>
			public ImportErrorCollection Errors
			{
				get
				{
					return errors;
				}
			}

			/// <summary>
			/// Gets the error message that describes why the imported failed.
			/// </summary>
			/// <remarks>
			/// If a fatal error was encountered while importing then
			/// the Table property will be empty and the FatalErrorMessage will describe
			/// why the import failed.
			/// </remarks>
			public string FatalErrorMessage
			{
				get
				{
					return fatalErrorMessage;
				}
			}

			private DynamicFadingTable table = new DynamicFadingTable();
			private readonly ImportErrorCollection errors;
			private string fatalErrorMessage = string.Empty;

			internal WorksheetImportResult()
			{
				errors = new ImportErrorCollection();
			}

			internal void SetFatalError(string message)
			{
				// Setting table to null is how callers tell a failed sheet apart. The errors
				// gathered up to that point are kept.
				table = null;
				fatalErrorMessage = message;
			}
		}

		/// <summary>
		/// Represents a enumerable collection of ImportError instances.
		/// </summary>
		public class ImportErrorCollection : IEnumerable
		{
			private readonly ArrayList errors;

			/// <summary>
			/// Gets the ImportError instance at the specified index.
			/// </summary>
			/// <param name="index">A zero-based index of the ImportError to get.</param>
			/// <returns>The ImportError instance at the specified index.</returns>
			public ImportError this[int index]
			{
				get
				{
					if (index < 0 || index >= Count)
					{
						string message = "Index must be greater than or equal to zero and less than the number of items in this collection.";
						throw new ArgumentOutOfRangeException("index", index, message);
					}

					return (ImportError) errors[index];
				}
			}

			/// <summary>
			/// Gets the number of ImportError instances in this collection.
			/// </summary>
			public int Count
			{
				get
				{
					return errors.Count;
				}
			}

			internal ImportErrorCollection()
			{
				errors = new ArrayList();
			}

			/// <summary>
			/// Gets an IEnumerator that can be used to iterate through this collection.
			/// </summary>
			/// <returns>An IEnumerator that can be used to iterate through this collection.</returns>
			public IEnumerator GetEnumerator()
			{
				return errors.GetEnumerator();
			}

			internal void Add(int row, int column, string message)
			{
				errors.Add(new ImportError(row, column, message));
			}
		}

		/// <summary>
		/// Represents a single import error.
		/// </summary>
		public class ImportError
		{
			private readonly int row;
			private readonly int column;
			private readonly string cellReference;
			private readonly string message;

			/// <summary>
			/// Gets the cell row.
			/// </summary>
			public int Row
			{
				get
				{
					return row;
				}
			}

			/// <summary>
			/// Gets the cell column.
			/// </summary>
			public int Column
			{
				get
				{
					return column;
				}
			}

			/// <summary>
			/// Gets the Excel cell reference for the worksheet where the error ocurred.
			/// </summary>
			public string CellReference
			{
				get
				{
					return cellReference;
				}
			}

			/// <summary>
			/// Gets the error message.
			/// </summary>
			public string Message
			{
				get
				{
					return message;
				}
			}

			internal ImportError(int row, int column, string message)
			{
				if (row < 1)
				{
					// Excel rows and columns are 1-based, so any value of 1 or more is accepted.
					throw new ArgumentException("Row must be greater than 1.", "row");
				}

				if (column < 1)
				{
					throw new ArgumentException("Column must be greater than 1.", "column");
				}

				this.row = row;
				this.column = column;
				this.message = message;

				cellReference = "";

				if (column > 26)
				{
					// This handles two-letter columns only. For example, column 28 gives (27/26 -
					// 1) = 0, so the reference starts with 'A' followed by 'B', giving "AB".
					// Columns beyond 702 are not covered.
					cellReference += (char) ('A' + ((column - 1) / 26 - 1));
				}

				cellReference += (char) ('A' + (column - 1) % 26);
				cellReference += row.ToString("D");
			}
		}

		/// <summary>
		/// Used to convert cell values between the simple double values used by Excel spreadsheet
		/// and the higher precision fixed-point values in the kernel.
		/// </summary>
		private abstract class ColumnAdapter
		{
			private string caption1;
			private string caption2;
			private string columnName;
			private string propertyDisplayName;
			private double minValue;
			private double maxValue;
			private double power;

			public string Caption1
			{
				get
				{
					return caption1;
				}
			}

			public string Caption2
			{
				get
				{
					return caption2;
				}
			}

			public string ColumnName
			{
				get
				{
					return columnName;
				}
			}

			public string PropertyDisplayName
			{
				get
				{
					return propertyDisplayName;
				}
			}

			public double MinValue
			{
				get
				{
					return minValue;
				}
			}

			public double MaxValue
			{
				get
				{
					return maxValue;
				}
			}

			protected ColumnAdapter()
			{
			}

			protected void Initialize(string caption1, string caption2, string columnName, string propertyDisplayName, double minValue, double maxValue, double power)
			{
				this.caption1 = caption1;
				this.caption2 = caption2;
				this.columnName = columnName;
				this.propertyDisplayName = propertyDisplayName;
				this.minValue = minValue;
				this.maxValue = maxValue;
				this.power = power;
			}

			protected abstract double GetValue(DynamicFadingTable table, int rowIndex);
			protected abstract void SetValue(DynamicFadingTable table, int rowIndex, double value);

			/// <summary>
			/// Imports a single column of cell values to the specified DynamicFadingTable.
			/// </summary>
			public void ImportColumn(object[,] xlValues, int xlRow, int xlColumn, int columnIndex, WorksheetImportResult result)
			{
				// result.Table must already have its rows added. Only table.RowCount rows are
				// read, so xlValues needs at least that many rows.
				DynamicFadingTable table = result.Table;
				int count = table.RowCount;
				double value;

				for (int i = 0; i < count; i++)
				{
					try
					{
						object curObj = xlValues[i, columnIndex];

						if (curObj != null)
						{
							// A cell holding text, a boolean or an error value fails this unboxing
							// cast. The catch below turns that failure into a per-cell error and
							// leaves the table value unchanged, while empty cells are skipped.
							value = (double) curObj * power;

							// Clipping compares against the adapter's limits, after scaling by
							// power. For example, a delay cell of 2.5 µs becomes 2.5e-6 before it
							// is compared with MinPathDelay and MaxPathDelay.
							if (value < minValue)
							{
								value = minValue;
								string message = string.Format("{0} must be greater than or equal to {1} and less than or equal to {2}. Imported value clipped to lower limit.", propertyDisplayName, minValue, maxValue);
								result.Errors.Add(xlRow + i, xlColumn + columnIndex, message);
							}
							else if (value > maxValue)
							{
								value = maxValue;
								string message = string.Format("{0} must be greater than or equal to {1} and less than or equal to {2}. Imported value clipped to upper limit.", propertyDisplayName, minValue, maxValue);
								result.Errors.Add(xlRow + i, xlColumn + columnIndex, message);
							}

							SetValue(table, i, value);
						}
					}
					catch (Exception e)
					{
						string message = string.Format("Error reading {0} value. {1}", propertyDisplayName, e.Message);
						result.Errors.Add(xlRow + i, xlColumn + columnIndex, message);
					}
				}
			}

			/// <summary>
			/// Exports a single column of cell values from the specified DynamicFadingTable.
			/// </summary>
			public void ExportColumn(DynamicFadingTable table, object[,] xlValues, int columnIndex)
			{
				int rowCount = table.RowCount;

				for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
				{
					double value = GetValue(table, rowIndex);

					if (!double.IsNaN(value))
					{
						// NaN values are left as null, which writes an empty cell. Dividing by
						// power converts table units back to sheet units, so a delay of 2.5e-6 is
						// written as 2.5.
						xlValues[rowIndex, columnIndex] = value / power;
					}
				}
			}
		}

		private class DwellTimeColumnAdapter : ColumnAdapter
		{
			public DwellTimeColumnAdapter()
			{
				string caption1 = "Dwell";
				string caption2 = "Time (s)";
				string columnName = "DwellTime";
				string propertyDisplayName = "Dwell Time";
				double minValue = DynamicFadingTable.MinDwellTime;
				double maxValue = DynamicFadingTable.MaxDwellTime;
				const double power = 1.0;

				Initialize(caption1, caption2, columnName, propertyDisplayName, minValue, maxValue, power);
			}

			protected override double GetValue(DynamicFadingTable table, int rowIndex)
			{
				return table.GetDwellTime(rowIndex);
			}

			protected override void SetValue(DynamicFadingTable table, int rowIndex, double value)
			{
				table.SetDwellTime(rowIndex, value);
			}
		}

		private abstract class PathPropertyColumnAdapter : ColumnAdapter
		{
			/// <summary>
			/// This is used to group columns by path when the header colours are chosen.
			/// </summary>
			public int PathIndex { get { return pathIndex; } }
			protected readonly int pathIndex;
			protected readonly string pathNumberString;

			protected PathPropertyColumnAdapter(int pathIndex)
			{
				this.pathIndex = pathIndex;
				// Path numbers shown in captions and names are 1-based, so pathIndex 0 becomes
				// "Path1".
				int pathNumber = pathIndex + 1;
				pathNumberString = pathNumber.ToString("D");
			}
		}

		private class PathDelayColumnAdapter : PathPropertyColumnAdapter
		{
			public PathDelayColumnAdapter(int pathIndex) : base(pathIndex)
			{
				string caption1 = "Path" + pathNumberString;
				string caption2 = "Delay (µs)";
				string columnName = string.Format("Path{0}Delay", pathNumberString);
				string propertyDisplayName = "Path Delay";
				double minValue = DynamicFadingTable.MinPathDelay;
				double maxValue = DynamicFadingTable.MaxPathDelay;
				const double power = 1e-6;

				Initialize(caption1, caption2, columnName, propertyDisplayName, minValue, maxValue, power);
			}

			protected override double GetValue(DynamicFadingTable table, int rowIndex)
			{
				return table.GetPathDelay(rowIndex, pathIndex);
			}

			protected override void SetValue(DynamicFadingTable table, int rowIndex, double value)
			{
				table.SetPathDelay(rowIndex, pathIndex, value);
			}
		}

		private class PathLossColumnAdapter : PathPropertyColumnAdapter
		{
			public PathLossColumnAdapter(int pathIndex) : base(pathIndex)
			{
				string caption1 = "Path" + pathNumberString;
				string caption2 = "Loss (dB)";
				string columnName = string.Format("Path{0}Loss", pathNumberString);
				string propertyDisplayName = "Path Loss";
				double minValue = DynamicFadingTable.MinPathLoss;
				double maxValue = DynamicFadingTable.MaxPathLoss;
				const double power = 1.0;

				Initialize(caption1, caption2, columnName, propertyDisplayName, minValue, maxValue, power);
			}

			protected override double GetValue(DynamicFadingTable table, int rowIndex)
			{
				return table.GetPathLoss(rowIndex, pathIndex);
			}

			protected override void SetValue(DynamicFadingTable table, int rowIndex, double value)
			{
				table.SetPathLoss(rowIndex, pathIndex, value);
			}
		}

		private class PathSpeedColumnAdapter : PathPropertyColumnAdapter
		{
			public PathSpeedColumnAdapter(int pathIndex) : base(pathIndex)
			{
				string caption1 = "Path" + pathNumberString;
				string caption2 = "Speed (km/h)";
				string columnName = string.Format("Path{0}Speed", pathNumberString);
				string propertyDisplayName = "Path Speed";
				double minValue = DynamicFadingTable.MinPathVehicleSpeed * (3600.0 / 1000.0);
				double maxValue = DynamicFadingTable.MaxPathVehicleSpeed * (3600.0 / 1000.0);
				const double power = 1.0;

				Initialize(caption1, caption2, columnName, propertyDisplayName, minValue, maxValue, power);
			}

			protected override double GetValue(DynamicFadingTable table, int rowIndex)
			{
				// One m/s equals 3.6 km/h. The table stores m/s and the sheet shows km/h, so 10
				// m/s is exported as 36 and an imported 36 is stored as 10.
				const double SpeedMetersPerSecondToKilometersPerHour = 3600.0 / 1000.0;
				return table.GetPathVehicleSpeed(rowIndex, pathIndex) * SpeedMetersPerSecondToKilometersPerHour;
			}

			protected override void SetValue(DynamicFadingTable table, int rowIndex, double value)
			{
				const double SpeedMetersPerSecondToKilometersPerHour = 3600.0 / 1000.0;
				table.SetPathVehicleSpeed(rowIndex, pathIndex, value / SpeedMetersPerSecondToKilometersPerHour);
			}
		}

		/// <summary>
		/// Gets the list of ColumnAdapters in the order they appear in the Excel spreadsheet.
		/// </summary>
		private static readonly ArrayList columnAdapters;

		/// <summary>
		/// Gets a Hashtable of ColumnAdapters keyed by column name.
		/// </summary>
		private static readonly Hashtable namesToColumns;

		private const string WorksheetID = "zbJ3K94oJUOrLeIn5siMgw";
		private const string ColumnHeadersRangeName = "ColumnHeaders";

		static DynamicFadingExcelAdapter()
		{
			columnAdapters = new ArrayList();
			columnAdapters.Add(new DwellTimeColumnAdapter());

			for (int pathIndex = 0; pathIndex < DynamicFadingTable.MaxPaths; pathIndex++)
			{
				columnAdapters.Add(new PathDelayColumnAdapter(pathIndex));
				columnAdapters.Add(new PathLossColumnAdapter(pathIndex));
				columnAdapters.Add(new PathSpeedColumnAdapter(pathIndex));
			}

			// The list order fixes the sheet column order: Dwell Time first, then Delay, Loss and
			// Speed for each path. Hashtable.Add throws if two adapters share a ColumnName.
			columnAdapters = ArrayList.ReadOnly(columnAdapters);
			namesToColumns = new Hashtable();

			foreach (ColumnAdapter columnAdapter in columnAdapters)
			{
				namesToColumns.Add(columnAdapter.ColumnName, columnAdapter);
			}
		}
		
		internal static Excel.Workbook CreateTemplate(Excel.Application excelApp, int worksheetCount)
		{
			if (excelApp == null)
			{
				throw new ArgumentNullException("excelApp");
			}

			if (worksheetCount < 1 ||
				worksheetCount > FadingSimulation.MaxChannels)
			{
				string message = "Worksheet count must be greater than or equal to one and less than or equal to FadingSimulation.MaxChannels";
				throw new ArgumentOutOfRangeException("worksheetCount", worksheetCount, message);
			}

			Excel.Workbook workbook = excelApp.Workbooks.Add(Type.Missing);
			CreateTemplate(workbook, worksheetCount);
			return workbook;
		}

		internal static void CreateTemplate(Excel.Workbook workbook, int worksheetCount)
		{
			if (workbook == null)
			{
				throw new ArgumentNullException("workbook");
			}

			if (worksheetCount < 1 ||
				worksheetCount > FadingSimulation.MaxChannels)
			{
				string message = "Worksheet count must be greater than or equal to one and less than or equal to FadingSimulation.MaxChannels";
				throw new ArgumentOutOfRangeException("worksheetCount", worksheetCount, message);
			}

			Excel.Worksheet templateWorksheet = (Excel.Worksheet) workbook.Worksheets[1];
			SetUpDynamicFadingWorksheet(templateWorksheet);
			templateWorksheet.Name = string.Format("Channel {0:D}", 1);
			bool displayAlerts = workbook.Application.DisplayAlerts;
			workbook.Application.DisplayAlerts = false;

			// Sheets are deleted from the end toward the start so that the indices still to be
			// visited stay valid. Alerts are switched off so that Delete does not stop to ask the
			// user for confirmation.
			for (int i = workbook.Worksheets.Count; i > 1; i--)
			{
				((Excel.Worksheet) workbook.Worksheets[i]).Delete();
			}

			workbook.Application.DisplayAlerts = displayAlerts;
			Excel.Worksheet afterSheet = templateWorksheet;

			for (int i = 2; i <= worksheetCount; i++)
			{
				// Each new sheet is copied from the fully set-up first sheet, so it inherits the
				// names, colours, locking and protection. Next gives the copy that was just
				// inserted after afterSheet.
				templateWorksheet.Copy(Type.Missing, afterSheet);
				afterSheet = (Excel.Worksheet) afterSheet.Next;
				afterSheet.Name = string.Format("Channel {0:D}", i);
			}

			templateWorksheet.Activate();
			// Marks the new template as unchanged so that closing it without saving raises no
			// prompt.
			workbook.Saved = true;
		}

		private static void SetUpDynamicFadingWorksheet(Excel.Worksheet worksheet)
		{
			if (worksheet == null)
			{
				throw new ArgumentNullException("worksheet");
			}

			Excel.Range range = null;
			object xlStart = null;
			object xlEnd = null;

			// Clear the worksheet (empty body cells & remove validation rules).
			worksheet.Cells.Clear();

			// Write custom banner.
			range = worksheet.get_Range("A1", "A2");
			range.Cells[1, 1] = "Agilent Baseband Studio for Fading";
			range.Cells[2, 1] = "Dynamic Fading Worksheet";
			range.Font.Bold = true;
			// This name marks the sheet as a dynamic fading worksheet. IsDynamicFadingWorksheet
			// checks for it, so it must not be renamed.
			range.Name = WorksheetID;

			worksheet.Cells[1, 6] = "Please don't change cells with colored background.";
			worksheet.Cells[2, 6] = "Dynamic Vehicle Speed only supported when using Jakes method.";

			// Make the banner cells white.
			range = worksheet.get_Range("A1", "D3");
			range.Interior.ColorIndex = 2;

			// The header starts on the row just below the white banner block A1:D3, which makes it
			// row 4.
			int headerTopRow = range.Row + range.Rows.Count;
			int headerBottomRow = headerTopRow + 1;
			int loopCounter = 0;
			int lastPathIndex = -1;
			bool evenPath = false;

			foreach (ColumnAdapter columnAdapter in columnAdapters)
			{
				loopCounter++;
				xlStart = worksheet.Cells[headerTopRow, loopCounter];
				xlEnd = worksheet.Cells[headerBottomRow, loopCounter];
				range = worksheet.get_Range(xlStart, xlEnd);
				range.Cells[1, 1] = columnAdapter.Caption1;
				range.Cells[2, 1] = columnAdapter.Caption2;

				if (columnAdapter is PathPropertyColumnAdapter)
				{
					int pathIndex = ((PathPropertyColumnAdapter)columnAdapter).PathIndex;
					if (pathIndex != lastPathIndex)
					{
						lastPathIndex = pathIndex;
						// The fill colour alternates whenever the path changes, so the three
						// columns of each path share one colour. Dwell Time keeps the initial
						// false state and gets colour 37.
						evenPath = !evenPath;
					}
				}

				range.Interior.ColorIndex = evenPath ? 40 : 37;
				((Excel.Range) range.Cells[2, 1]).Name = columnAdapter.ColumnName;
			}

			xlStart = worksheet.Cells[headerTopRow, 1];
			xlEnd = worksheet.Cells[headerBottomRow, loopCounter];
			range = worksheet.get_Range(xlStart, xlEnd);
			range.Name = ColumnHeadersRangeName;
			range.Font.Bold = true;

			// Unlock every cell in the worksheet.
			worksheet.Cells.Locked = false;

			// Lock banner and column header cells.
			worksheet.get_Range(worksheet.Cells[1, 1], range).Locked = true;

			worksheet.Activate();

			// Freeze header rows.
			Excel.Window currentWindow = worksheet.Application.ActiveWindow;
			currentWindow.SplitRow = headerBottomRow;
			currentWindow.FreezePanes = true;

			// Protect worksheet.
			const string password = null;
			const bool drawingObjects = true;
			const bool contents = true;
			const bool scenarios = true;
			const bool userInterfaceOnly = false;
			// Protect takes effect only after the header and banner cells are locked and
			// everything else is unlocked.
			worksheet.Protect(password, drawingObjects, contents, scenarios, userInterfaceOnly);

			// Select the "upper leftmost" body cell.
			Excel.Range headerRow = worksheet.get_Range(ColumnHeadersRangeName, Type.Missing);
			// The first body cell is the one just below the two header rows, in the first header
			// column.
			int cellRow = headerRow.Row + headerRow.Rows.Count;
			int cellColumn = headerRow.Column;
			Excel.Range bodyCell = (Excel.Range) worksheet.Cells[cellRow, cellColumn];
			bodyCell.Select();
		}
		
		internal static void Export(DynamicFadingTable[] tables, Excel.Workbook workbook, IProgressListener progressListener)
		{
			if (tables == null)
			{
				tables = new DynamicFadingTable[0];
			}

			if (workbook == null)
			{
				throw new ArgumentNullException("workbook");
			}

			if (progressListener == null)
			{
				progressListener = NullProgressListener.Instance;
			}

			// At least one sheet is always created, so a null or empty array still produces a
			// blank template.
			int worksheetCount = Math.Max(1, tables.Length);
			CreateTemplate(workbook, worksheetCount);

			for (int i = 0; i < tables.Length; i++)
			{
				if (progressListener.HasUserCancelled())
				{
					return;
				}

				DynamicFadingTable table = tables[i];
				// Worksheets are 1-based, and channel i is written to sheet i + 1. A null entry
				// leaves its sheet as an empty template.
				Excel.Worksheet worksheet = (Excel.Worksheet) workbook.Worksheets[i + 1];

				if (table != null)
				{
					string data = string.Format("Writing Dynamic Fading Worksheet '{0}'...", worksheet.Name);
					progressListener.SetLine1Text(data);
					Export(table, worksheet, progressListener);
				}
			}
		}

		private static void Export(DynamicFadingTable table, Excel.Worksheet worksheet, IProgressListener progressListener)
		{
			if (table == null)
			{
				throw new ArgumentNullException("table");
			}

			if (worksheet == null)
			{
				throw new ArgumentNullException("worksheet");
			}

			if (progressListener == null)
			{
				progressListener = NullProgressListener.Instance;
			}

			Excel.Range range = null;
			object xlStart = null;
			object xlEnd = null;

			Excel.Range headerRow = worksheet.get_Range(ColumnHeadersRangeName, Type.Missing);
			int firstBodyRow = headerRow.Row + headerRow.Rows.Count;
			int firstBodyColumn = headerRow.Column;
			// At least one row is kept so the range stays valid for a table with no rows. The
			// extra row is then written as null, which leaves it empty.
			int bodyRowCount = Math.Max(1, table.RowCount);
			int bodyColumnCount = Math.Max(1, headerRow.Columns.Count);
			range = (Excel.Range) worksheet.Cells[firstBodyRow, firstBodyColumn];
			xlStart = range.Cells[1, 1];
			xlEnd = range.Cells[bodyRowCount, bodyColumnCount];

			Excel.Range xlBodyRange = worksheet.get_Range(xlStart, xlEnd);
			object[,] xlBodyValues = new object[xlBodyRange.Rows.Count, xlBodyRange.Columns.Count];

			int columnCount = headerRow.Columns.Count;

			progressListener.SetCurrent(0);
			progressListener.SetUpperBound(columnCount);

			for (int i = 0; i < columnCount; i++)
			{
				if (progressListener.HasUserCancelled())
				{
					return;
				}

				progressListener.SetCurrent(i);
				range = (Excel.Range) headerRow.Cells[2, i + firstBodyColumn];
				string columnName = ((Excel.Name) range.Name).Name;

				ColumnAdapter columnAdapter = (ColumnAdapter) namesToColumns[columnName];

				if (columnAdapter == null)
				{
					int index = columnName.LastIndexOf("!");

					if (index != -1)
					{
						columnName = columnName.Substring(index + 1);
						columnAdapter = (ColumnAdapter) namesToColumns[columnName];
					}
				}

				if (columnAdapter != null)
				{
					string data = string.Format("Writing {0} values...", columnAdapter.PropertyDisplayName);
					progressListener.SetLine2Text(data);
					columnAdapter.ExportColumn(table, xlBodyValues, i);
				}
			}

			// All cells are written in one COM call rather than cell by cell. If the user cancels
			// earlier, nothing is written to this sheet.
			xlBodyRange.Value2 = xlBodyValues;
			progressListener.SetCurrent(columnCount);
		}

		internal static bool IsDynamicFadingWorksheet(Excel.Worksheet worksheet)
		{
			bool result = false;

			try
			{
				// get_Range throws when the name does not exist. The empty catch turns that into a
				// false result, so any failure at all is treated as "not a dynamic fading sheet".
				Excel.Range range = worksheet.get_Range(WorksheetID, Type.Missing);

				if (range != null)
				{
					result = true;
				}
			}
			catch
			{
			}

			return result;
		}

		internal static WorkbookImportResult Import(Excel.Workbook workbook, IProgressListener progressListener)
		{
			if (workbook == null)
			{
				throw new ArgumentNullException("workbook");
			}

			if (progressListener == null)
			{
				progressListener = NullProgressListener.Instance;
			}

			int count = workbook.Worksheets.Count;
			WorkbookImportResult result = new WorkbookImportResult(count);

			for (int i = 0; i < count; i++)
			{
				if (progressListener.HasUserCancelled())
				{
					return result;
				}

				WorksheetImportResult curResult = result.WorksheetResults[i];
				Excel.Worksheet worksheet = (Excel.Worksheet) workbook.Worksheets[i + 1];

				try
				{
					string data = string.Format("Processing '{0}'...", worksheet.Name);
					progressListener.SetLine1Text(data);
					Import(worksheet, curResult, progressListener);
				}
				catch (Exception e)
				{
					// A failure on one sheet clears its Table and records the message, and the
					// loop moves on to the next sheet. A cancel returns with the remaining results
					// still holding empty tables.
					curResult.SetFatalError(e.Message);
				}
			}

			return result;
		}

		private static void Import(Excel.Worksheet worksheet, WorksheetImportResult result, IProgressListener progressListener)
		{
			if (result == null)
			{
				throw new ArgumentNullException("result");
			}

			if (progressListener == null)
			{
				progressListener = NullProgressListener.Instance;
			}

			progressListener.SetLine2Text("Reading worksheet info...");

			Excel.Range range = null;
			object xlStart = null;
			object xlEnd = null;
			DynamicFadingTable table = result.Table;

			if (!IsDynamicFadingWorksheet(worksheet))
			{
				// This runs before any table rows are added. Import at the workbook level catches
				// it and clears Table, which is how non-fading sheets are reported.
				throw new ApplicationException("Invalid Dynamic Fading Worksheet.");
			}

			Excel.Range headerRow = null;

			try
			{
				headerRow = worksheet.get_Range(ColumnHeadersRangeName, Type.Missing);
			}
			catch
			{
				throw new ApplicationException("Unable to locate column headers.");
			}

			int firstBodyRow = headerRow.Row + headerRow.Rows.Count;
			int firstBodyColumn = headerRow.Column;

			// Find out how many rows we have to import.
			range = worksheet.Cells.Find("*", Type.Missing, Type.Missing, Type.Missing, Excel.XlSearchOrder.xlByRows, Excel.XlSearchDirection.xlPrevious, false, false);

			if (range == null)
			{
				string message = "Worksheet does not contain any data.";
				throw new ApplicationException(message);
			}

			// The last used cell can sit in the banner or header rows, above the body. In that
			// case the row difference is negative and clamps to 0, so the sheet counts as having
			// no body rows.
			int rowCount = Math.Max(0, range.Row - firstBodyRow + 1);

			if (rowCount == 0)
			{
				return;
			}

			if (rowCount > DynamicFadingTable.MaxRows)
			{
				rowCount = DynamicFadingTable.MaxRows;
				string data = string.Format("Worksheet contains more dynamic fading rows than the maximum capacity of '{0}'. Additional rows will not be loaded.", DynamicFadingTable.MaxRows);
				// The error points at the first row that gets dropped. For example, with
				// firstBodyRow 5 and a MaxRows of 100, the error cites row 105.
				result.Errors.Add(firstBodyRow + DynamicFadingTable.MaxRows, firstBodyColumn, data);
			}

			// A range of at least one row and one column is required. Since rowCount is at least 1
			// here, the Math.Max only guards the shape of the range.
			int bodyRowCount = Math.Max(1, rowCount);
			int bodyColumnCount = Math.Max(1, headerRow.Columns.Count);

			// Read all cell values into a 2D array so we don't go back and forth to Excel's COM objects too often (that's slow).
			range = (Excel.Range) worksheet.Cells[firstBodyRow, firstBodyColumn];
			xlStart = range.Cells[1, 1];
			xlEnd = range.Cells[bodyRowCount, bodyColumnCount];
			Excel.Range xlBodyRange = worksheet.get_Range(xlStart, xlEnd);
			// Value2 on a multi-cell range returns a 1-based array, while
			// ColumnAdapter.ImportColumn indexes from zero. Array.Copy copies in flat row-major
			// order regardless of bounds, so after the copy [0,0] holds the first body cell.
			object[,] xlBodyValues = (object[,]) xlBodyRange.Value2;
			Array excelValues = xlBodyValues;
			xlBodyValues = new object[xlBodyValues.GetLength(0), xlBodyValues.GetLength(1)];
			// Array.Copy works on the total element count, so the copy keeps each row and column
			// in place as long as both arrays have the same dimensions.
			Array.Copy(excelValues, xlBodyValues, excelValues.Length);
			// Resize our target DynamicFadingTable to accept all rows.
			table.AddRows(rowCount);

			int columnCount = headerRow.Columns.Count;

			progressListener.SetCurrent(0);
			progressListener.SetUpperBound(columnCount);

			for (int i = 0; i < columnCount; i++)
			{
				if (progressListener.HasUserCancelled())
				{
					return;
				}

				progressListener.SetCurrent(i);
				range = (Excel.Range) headerRow.Cells[2, i + firstBodyColumn];
				string columnName = ((Excel.Name) range.Name).Name;

				// The cell name is looked up first as a plain column name. When Excel returns it
				// sheet-qualified, such as "'Channel 2'!Path1Delay", the text after the last "!"
				// is used instead.
				ColumnAdapter columnAdapter = (ColumnAdapter) namesToColumns[columnName];

				if (columnAdapter == null)
				{
					int index = columnName.LastIndexOf("!");

					if (index != -1)
					{
						columnName = columnName.Substring(index + 1);
						columnAdapter = (ColumnAdapter) namesToColumns[columnName];
					}
				}

				if (columnAdapter != null)
				{
					string data = string.Format("Reading {0} values...", columnAdapter.PropertyDisplayName);
					progressListener.SetLine2Text(data);
					// Data rows are reported using Excel's 1-based row and column numbers. The
					// offsets firstBodyRow and firstBodyColumn are added to the zero-based array
					// indices inside ImportColumn.
					columnAdapter.ImportColumn(xlBodyValues, firstBodyRow, firstBodyColumn, i, result);
				}
			}

			progressListener.SetCurrent(columnCount);
		}

		internal interface IProgressListener
		{
			bool HasUserCancelled();
			void SetLine1Text(string line1Text);
			void SetLine2Text(string line2Text);
			void SetCurrent(int current);
			void SetUpperBound(int upperBound);
		}

		internal class NullProgressListener : IProgressListener
		{
			internal static readonly NullProgressListener Instance = new NullProgressListener();
			private NullProgressListener() { }

			bool IProgressListener.HasUserCancelled()
			{
				return false;
			}

			void IProgressListener.SetLine1Text(string line1Text)
			{
			}

			void IProgressListener.SetLine2Text(string line2Text)
			{
			}

			void IProgressListener.SetCurrent(int current)
			{
			}

			void IProgressListener.SetUpperBound(int upperBound)
			{
			}
		}
	}

}
