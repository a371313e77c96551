/*
 * Exports DynamicFadingTable objects to a temporary .xls file through DynamicFadingExcelAdapter,
 * edits or builds sheets directly through the Excel interop, and imports them back. The tests
 * compare every cell, and check the per-cell errors and the fatal error the import reports. Each
 * test instance gets its own file path, which Dispose deletes.
 */
using System;
using System.IO;
using Agilent.BasebandStudio.Fading;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

// Dynamic fading tables through the spreadsheet (.xls files written and read by the Excel stand-in).
public class DynamicFadingTests : IDisposable
{
	/// <summary>
	/// A GUID in the name keeps files of parallel or repeated test instances apart.
	/// </summary>
	readonly string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dynfading-" + Guid.NewGuid().ToString("N") + ".xls");

	public void Dispose()
	{
		// File.Delete does not throw when the file was never created.
		File.Delete(file);
	}

	static DynamicFadingTable Table(double dwell, double delay, double loss, double speed)
	{
		DynamicFadingTable table = new DynamicFadingTable();
		table.AddRows(2);
		table.SetDwellTime(0, dwell);
		table.SetDwellTime(1, dwell * 2);
		table.SetPathDelay(0, 0, delay);
		table.SetPathLoss(1, 2, loss);
		// The last path index checks the rightmost path column as well as path 0.
		table.SetPathVehicleSpeed(0, DynamicFadingTable.MaxPaths - 1, speed);
		return table;
	}

	static void AssertEqual(DynamicFadingTable expected, DynamicFadingTable actual)
	{
		Assert.Equal(expected.RowCount, actual.RowCount);
		for (int row = 0; row < expected.RowCount; row++)
		{
			AssertClose(expected.GetDwellTime(row), actual.GetDwellTime(row));
			for (int path = 0; path < DynamicFadingTable.MaxPaths; path++)
			{
				AssertClose(expected.GetPathDelay(row, path), actual.GetPathDelay(row, path));
				AssertClose(expected.GetPathLoss(row, path), actual.GetPathLoss(row, path));
				AssertClose(expected.GetPathVehicleSpeed(row, path), actual.GetPathVehicleSpeed(row, path));
			}
		}
	}

	static void AssertClose(double expected, double actual)
	{
		// The tolerance is relative, 1e-12 of the expected value. An expected 0 therefore needs an
		// exact 0, and NaN must come back as NaN because NaN never equals itself.
		Assert.True(double.IsNaN(expected) ? double.IsNaN(actual) : Math.Abs(expected - actual) <= 1e-12 * Math.Abs(expected),
			"expected " + expected + ", got " + actual);
	}

	[Fact]
	public void ExportedTablesImportEqualPerChannel()
	{
		DynamicFadingTable first = Table(1.5, 2.5e-6, 10, 10), second = Table(0.25, 7e-3, 99, 120);
		DynamicFadingExcelAdapter adapter = new DynamicFadingExcelAdapter();
		// An array export writes one worksheet per table. The import lists them in the same order.
		adapter.ExportToExcel(new DynamicFadingTable[] { first, second }, file);

		DynamicFadingExcelAdapter.WorkbookImportResult result = adapter.ImportFromExcel(file);

		Assert.Equal(2, result.WorksheetResults.Count);
		AssertEqual(first, result.WorksheetResults[0].Table);
		AssertEqual(second, result.WorksheetResults[1].Table);
		Assert.Equal(0, result.WorksheetResults[0].Errors.Count + result.WorksheetResults[1].Errors.Count);
		// A second single-table export onto the now existing path is refused with
		// ArgumentException.
		Assert.Throws<ArgumentException>(() => adapter.ExportToExcel(first, file));
	}

	[Fact]
	public void BadCellsAreReportedWithRowAndColumn()
	{
		new DynamicFadingExcelAdapter().ExportToExcel(Table(1.5, 2.5e-6, 10, 10), file);
		// As a user would in the spreadsheet: a dwell time above the maximum in the first body row
		// (A6) and text in the second row's Path1 Loss cell (C7).
		Excel.Application excel = new Excel.ApplicationClass();
		Excel.Workbook workbook = excel.Workbooks.Open(file, null, null, null, null, null, null, null, null, null, null, null, null);
		Excel.Worksheet sheet = (Excel.Worksheet) workbook.Worksheets[1];
		// Cells takes (row, column), both counted from 1. Sheet row 6 holds table row 0, and
		// column 1 is A, so this cell is A6.
		sheet.Cells[6, 1] = 5000.0;
		sheet.Cells[7, 3] = "ten";
		// Close(true) saves the edits into the file before the import reads it.
		workbook.Close(true, Type.Missing, Type.Missing);
		excel.Quit();

		DynamicFadingExcelAdapter.WorksheetImportResult result = new DynamicFadingExcelAdapter().ImportFromExcel(file).WorksheetResults[0];

		Assert.Equal(2, result.Errors.Count);
		DynamicFadingExcelAdapter.ImportError clipped = result.Errors[0], unread = result.Errors[1];
		Assert.Equal(new object[] { 6, 1, "A6" }, new object[] { clipped.Row, clipped.Column, clipped.CellReference });
		Assert.Contains("clipped to upper limit", clipped.Message);
		// The clipped dwell time is stored as MaxDwellTime, not rejected.
		Assert.Equal(DynamicFadingTable.MaxDwellTime, result.Table.GetDwellTime(0));
		Assert.Equal(new object[] { 7, 3, "C7" }, new object[] { unread.Row, unread.Column, unread.CellReference });
		Assert.StartsWith("Error reading Path Loss value.", unread.Message);
		// Sheet row 7 is table row 1, and column C is path 0's loss. An unreadable cell leaves NaN
		// there.
		Assert.True(double.IsNaN(result.Table.GetPathLoss(1, 0)));
	}

	[Fact]
	public void SheetThatIsNoDynamicFadingWorksheetHasNoTable()
	{
		Excel.Application excel = new Excel.ApplicationClass();
		Excel.Workbook workbook = excel.Workbooks.Add(Type.Missing);
		// A blank workbook, saved under the test's path, has none of the layout the adapter
		// expects.
		workbook.SaveAs(file, null, null, null, null, null, Excel.XlSaveAsAccessMode.xlExclusive, null, null, null, null);
		workbook.Close(false, Type.Missing, Type.Missing);
		excel.Quit();

		DynamicFadingExcelAdapter.WorksheetImportResult result = new DynamicFadingExcelAdapter().ImportFromExcel(file).WorksheetResults[0];

		// A sheet that fails as a whole yields no table, only FatalErrorMessage.
		Assert.Null(result.Table);
		Assert.Equal("Invalid Dynamic Fading Worksheet.", result.FatalErrorMessage);
	}
}
