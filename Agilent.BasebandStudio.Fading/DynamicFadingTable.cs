using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Agilent.BasebandStudio.Fading
{
	/// <summary>
	/// Represents a dynamic fading profile.
	/// </summary>
	[Serializable]
	public sealed class DynamicFadingTable : ISerializable, IDeserializationCallback
	{
		#region Constants

		/// <summary>
		/// Represents the maximum number of rows.
		/// </summary>
		public static readonly int MaxRows = 5000;

		/// <summary>
		/// Represents the maximum number of paths per row.
		/// </summary>
		public static readonly int MaxPaths = 6;

		/// <summary>
		/// Represents the minimum dwell time, in milliseconds.
		/// </summary>
		public static readonly double MinDwellTime = 0.01;
		/// <summary>
		/// Represents the maximum dwell time, in milliseconds.
		/// </summary>
		public static readonly double MaxDwellTime = 1000;

		/// <summary>
		/// Represents the minimum path delay, in nanoseconds.
		/// </summary>
		public static readonly double MinPathDelay = MultipathFadingPath.MinDelay;
		/// <summary>
		/// Represents the maximum path delay, in nanoseconds.
		/// </summary>
		public static readonly double MaxPathDelay = MultipathFadingPath.MaxDelay;

		/// <summary>
		/// Represents the minimum path loss, in dB.
		/// </summary>
		public static readonly double MinPathLoss = 0;
		/// <summary>
		/// Represents the maximum path loss, in dB.
		/// </summary>
		public static readonly double MaxPathLoss = 99;

		/// <summary>
		/// Represents the minimum vehicle speed, in meters per second.
		/// </summary>
		public static readonly double MinPathVehicleSpeed = 0;
		/// <summary>
		/// Represents the maximum vehicle speed, in meters per second.
		/// </summary>
		public static readonly double MaxPathVehicleSpeed = 2.99792458E+8;

		#endregion

		#region Default values for rows and paths

		/// <summary>
		/// Template arrays, sized to MaxRows by MaxPaths and filled with NaN, that Array.Copy uses
		/// to blank out new or reset rows. NaN marks a value that has not been set, since every
		/// setter rejects NaN through its range check.
		/// </summary>
		private static readonly double[] defaultDwellTime;
		private static readonly double[,] defaultPathDelay, defaultPathLoss, defaultPathVehicleSpeed;

		/// <summary>
		/// Built once per type, so that resetting any span of rows is a single bulk copy and not a
		/// nested loop. The cost is 5000 x 6 doubles for each of the three path tables.
		/// </summary>
		static DynamicFadingTable()
		{
			int rowCapacity = MaxRows, pathCapacity = MaxPaths;

			defaultDwellTime = new double[rowCapacity];
			defaultPathDelay = new double[rowCapacity, pathCapacity];
			defaultPathLoss = new double[rowCapacity, pathCapacity];
			defaultPathVehicleSpeed = new double[rowCapacity, pathCapacity];

			for (int i = 0; i < rowCapacity; i++)
			{
				defaultDwellTime[i] = double.NaN;

				for (int j = 0; j < pathCapacity; j++)
				{
					defaultPathDelay[i, j] = double.NaN;
					defaultPathLoss[i, j] = double.NaN;
					defaultPathVehicleSpeed[i, j] = double.NaN;
				}
			}
		}

		#endregion

		#region Fields

		/// <summary>
		/// Starts at 16 rows and grows by doubling in EnsureCapacity. Only the first rowCount rows
		/// hold data; the rest are slack that may contain stale values.
		/// </summary>
		private int capacity = 16;
		private int rowCount = 0;

		private double[] dwellTime = null;
		private double[,] pathDelay = null, pathLoss = null, pathVehicleSpeed = null;

		[NonSerialized]
		private EventHandler modified = null;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="DynamicFadingTable"/>
		/// class that is empty.
		/// </summary>
		public DynamicFadingTable()
		{
			dwellTime = new double[capacity];
			pathDelay = new double[capacity, MaxPaths];
			pathLoss = new double[capacity, MaxPaths];
			pathVehicleSpeed = new double[capacity, MaxPaths];
		}

		// Constructor used when deserializing
		private DynamicFadingTable(SerializationInfo info, StreamingContext context)
		{
			// The field names are collected first because SerializationInfo.GetValue throws on a
			// missing name. Streams saved before vehicle speed was stored have no pathVehicleSpeed
			// entry.
			StringCollection names = new StringCollection();
			SerializationInfoEnumerator enumerator = info.GetEnumerator();
			while (enumerator.MoveNext())
			{
				names.Add(enumerator.Name);
			}

			rowCount = info.GetInt32("rowCount");
			capacity = info.GetInt32("capacity");
			dwellTime = (double[])info.GetValue("dwellTime", typeof(Array));
			pathDelay = (double[,])info.GetValue("pathDelay", typeof(Array));
			pathLoss = (double[,])info.GetValue("pathLoss", typeof(Array));
			// When vehicle speed is missing, its rows are filled with NaN, so the three path
			// tables still agree in shape and in the unset marker.
			if (names.Contains("pathVehicleSpeed"))
				pathVehicleSpeed = (double[,])info.GetValue("pathVehicleSpeed", typeof(Array));
			else
			{
				pathVehicleSpeed = new double[capacity, MaxPaths];
				// A flat copy of rowCount * MaxPaths values works because the template and the new
				// array share the row length MaxPaths. Its path count can still differ from
				// pathDelay's until OnDeserialization widens them.
				Array.Copy(defaultPathVehicleSpeed, pathVehicleSpeed, rowCount * MaxPaths);
			}
		}

		#endregion

		#region ISerializable

		/// <summary>
		/// Runs after the whole object graph is deserialized. It widens path tables saved with
		/// fewer than MaxPaths columns, for example 4 columns, to 6 so that pathIndex up to
		/// MaxPaths - 1 is valid.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			// May need to grow the paths (table can be saved with fewer paths if the unit has restricted paths)
			int rankPathDelay = pathDelay.GetLength(1), pathCapacity = MaxPaths;
			// The width of pathDelay alone decides for all three tables, so they are assumed to
			// have been saved with the same column count.
			if (pathCapacity > rankPathDelay)
			{
				Array arr;
				int srcIndex, destIndex;

				arr = pathDelay;
				pathDelay = new double[capacity, pathCapacity];
				// The whole widened array, slack rows included, is first filled with NaN, so the
				// extra columns in each kept row read as unset.
				Array.Copy(defaultPathDelay, pathDelay, pathDelay.Length);
				for (int i = 0; i < rowCount; i++)
				{
					// A rectangular array is stored row by row, so row i begins at flat index i *
					// width. With an old width of 4, row 2 is copied from index 8 to index 12 in
					// the 6-wide table.
					srcIndex = i * rankPathDelay;
					destIndex = i * pathCapacity;
					Array.Copy(arr, srcIndex, pathDelay, destIndex, rankPathDelay);
				}

				arr = pathLoss;
				pathLoss = new double[capacity, pathCapacity];
				Array.Copy(defaultPathLoss, pathLoss, pathLoss.Length);
				for (int i = 0; i < rowCount; i++)
				{
					srcIndex = i * rankPathDelay;
					destIndex = i * pathCapacity;
					Array.Copy(arr, srcIndex, pathLoss, destIndex, rankPathDelay);
				}

				arr = pathVehicleSpeed;
				pathVehicleSpeed = new double[capacity, pathCapacity];
				Array.Copy(defaultPathVehicleSpeed, pathVehicleSpeed, pathVehicleSpeed.Length);
				for (int i = 0; i < rowCount; i++)
				{
					srcIndex = i * rankPathDelay;
					destIndex = i * pathCapacity;
					Array.Copy(arr, srcIndex, pathVehicleSpeed, destIndex, rankPathDelay);
				}
			}
		}

		/// <summary>
		/// All four arrays are written at full capacity rather than only rowCount rows, so the
		/// saved size tracks capacity, not content.
		/// </summary>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("capacity", capacity);
			info.AddValue("rowCount", rowCount);
			info.AddValue("dwellTime", dwellTime);
			info.AddValue("pathDelay", pathDelay);
			info.AddValue("pathLoss", pathLoss);
			info.AddValue("pathVehicleSpeed", pathVehicleSpeed);
		}

		#endregion

		#region events

		/// <summary>
		/// Internal only. Clone drops its subscribers, so each copy notifies only the clients that
		/// attach to it.
		/// </summary>
		internal event EventHandler Modified
		{
			add { modified += value; }
			remove { modified -= value; }
		}

		#endregion

		#region properties

		/// <summary>
		/// Gets or sets the number of dynamic fading table rows that the new <see cref="DynamicFadingTable"/> can contain.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="value"/> is less than <see cref="RowCount"/>.</exception>
		public int Capacity
		{
			get { return capacity; }
			set
			{
				// Shrinking below rowCount would drop live rows. Setting capacity to exactly
				// rowCount is allowed and trims all slack.
				if (value < rowCount)
				{
					string message = "The capacity cannot be set less than the number of rows in the table.";
					throw new ArgumentOutOfRangeException("Capacity", value, message);
				}

				// Reallocates all four arrays together so that they always keep the same row
				// capacity. Only live rows are copied, and the slack comes back as zeros, not NaN.
				if (value != capacity)
				{
					capacity = value;

					Array oldArray = dwellTime;
					dwellTime = new double[capacity];
					Array.Copy(oldArray, dwellTime, rowCount);

					oldArray = pathDelay;
					pathDelay = new double[capacity, MaxPaths];
					// A flat copy of rowCount * MaxPaths keeps rows aligned, because the old and
					// new arrays share the row length MaxPaths.
					Array.Copy(oldArray, pathDelay, rowCount * MaxPaths);

					oldArray = pathLoss;
					pathLoss = new double[capacity, MaxPaths];
					Array.Copy(oldArray, pathLoss, rowCount * MaxPaths);

					oldArray = pathVehicleSpeed;
					pathVehicleSpeed = new double[capacity, MaxPaths];
					Array.Copy(oldArray, pathVehicleSpeed, rowCount * MaxPaths);
				}
			}
		}

		/// <summary>
		/// Gets the number of rows in the dynamic fading table.
		/// </summary>
		public int RowCount
		{
			get { return rowCount; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Adds a row to the end of the dynamic fading table.
		/// </summary>
		/// <returns>The index for the new row.</returns>
		public int AddRow()
		{
			string message;
			// Checks MaxRows here as well as in EnsureCapacity, so the caller gets an
			// InvalidOperationException instead of an argument error about capacity.
			if (rowCount >= MaxRows)
			{
				message = "Table already contains the maximum number of rows.";
				throw new InvalidOperationException(message);
			}

			int rowIndex = rowCount;

			EnsureCapacity(rowCount + 1);
			// New rows start as NaN, not zero, so a row that has not been set cannot pass for a
			// valid zero-loss or zero-delay entry.
			InitializeRows(rowIndex, 1);

			// rowCount is raised only after capacity and initialization succeed, so a throw part
			// way through leaves the visible row count unchanged.
			rowCount++;

			RaiseModifiedEvent();

			return rowIndex;
		}

		/// <summary>
		/// Adds a number of rows to the end of the dynamic fading table.
		/// </summary>
		/// <param name="count">The number of rows to add.</param>
		public void AddRows(int count)
		{
			if (count < 0)
			{
				throw new ArgumentOutOfRangeException("count", count, "Count must be greater than or equal to zero.");
			}

			// A count of zero returns before any limit check and raises no Modified event, even
			// when the table is full.
			if (count == 0)
			{
				return;
			}

			string message;
			if (rowCount >= MaxRows)
			{
				message = "Table already contains the maximum number of rows.";
				throw new InvalidOperationException(message);
			}

			int newRowCount = rowCount + count;
			// The whole request is rejected rather than partly added. With 4990 rows, AddRows(20)
			// throws and adds nothing.
			if (newRowCount > MaxRows)
			{
				message = "Cannot add specified number of rows to the table as this would exceed the maximum number of rows.";
				throw new InvalidOperationException(message);
			}

			EnsureCapacity(newRowCount);
			InitializeRows(rowCount, count);

			rowCount = newRowCount;

			RaiseModifiedEvent();
		}

		/// <summary>
		/// Removes all rows from the the dynamic fading table.
		/// </summary>
		public void Clear()
		{
			// Only the count is reset. Capacity and the old values stay in the arrays, and they
			// are blanked again by InitializeRows when rows are added back.
			rowCount = 0;

			RaiseModifiedEvent();
		}

		/// <summary>
		/// Inserts a new row before a specified row in the dynamic fading table.
		/// </summary>
		/// <param name="rowIndex">The index where the row is inserted.  The new row has this index and the rows that follow
		/// it are incremented by 1.</param>
		public void InsertRow(int rowIndex)
		{
			// rowIndex == rowCount is allowed and works as an append, with no rows shifted.
			if (rowIndex < 0 || rowIndex > rowCount)
			{
				string message = "Row index must be greater than or equal to zero and " +
					"less than or equal to the number of rows in this table.";
				throw new ArgumentOutOfRangeException("rowIndex", rowIndex, message);
			}

			if (rowCount >= MaxRows)
			{
				string message = "Table already contains the maximum number of rows.";
				throw new InvalidOperationException(message);
			}

			// Capacity must grow before the shift, because MoveRowsForInsertion writes one row
			// past the current last row.
			EnsureCapacity(rowCount + 1);

			if (rowIndex < rowCount)
				MoveRowsForInsertion(rowIndex);

			// Runs after the shift so that the copy now at rowIndex + 1 keeps the old data while
			// rowIndex is overwritten with NaN.
			InitializeRows(rowIndex, 1);

			rowCount++;

			RaiseModifiedEvent();
		}

		/// <summary>
		/// Removes the row at the specified index in the dynamic fading table.
		/// </summary>
		/// <param name="rowIndex">The index of the row to remove.</param>
		public void RemoveRow(int rowIndex)
		{
			if (rowIndex < 0 || rowIndex >= rowCount)
			{
				string message = "Row index must be greater than or equal to zero and " +
					"less than the number of rows in this table.";
				throw new ArgumentOutOfRangeException("rowIndex", rowIndex, message);
			}

			if (rowIndex < rowCount)
				MoveRowsForDeletion(rowIndex);

			// After the shift, the old last row stays in the array beyond rowCount as stale slack.
			rowCount--;

			RaiseModifiedEvent();
		}

		#region Get/Set row/path values

		/// <summary>
		/// Returns the dwell time currently set for the specified row.
		/// </summary>
		/// <param name="rowIndex">The row index whose dwell time is to be returned.</param>
		/// <returns>The dwell time currently set for the specified row.</returns>
		public double GetDwellTime(int rowIndex)
		{
			EnsureIndicesAreInRange(rowIndex, 0);
			return dwellTime[rowIndex];
		}
		/// <summary>
		/// Sets the dwell time for the specified row.
		/// </summary>
		/// <param name="rowIndex">The row index.</param>
		/// <param name="value">The new dwell time value.</param>
		public void SetDwellTime(int rowIndex, double value)
		{
			EnsureIndicesAreInRange(rowIndex, 0);

			// A NaN value passes this check, since every comparison with NaN is false.
			if (value < MinDwellTime || value > MaxDwellTime)
			{
				string message = String.Format("DwellTime must be between {0} and {1}.", MinDwellTime, MaxDwellTime);
				throw new ArgumentOutOfRangeException("value", value, message);
			}

			dwellTime[rowIndex] = value;

			RaiseModifiedEvent();
		}

		/// <summary>
		/// Returns the path delay currently set for the specified row.
		/// </summary>
		/// <param name="rowIndex">The row index.</param>
		/// <param name="pathIndex">The path index.</param>
		/// <returns>The path delay currently set for the specified channel path.</returns>
		public double GetPathDelay(int rowIndex, int pathIndex)
		{
			EnsureIndicesAreInRange(rowIndex, pathIndex);
			return pathDelay[rowIndex, pathIndex];
		}
		/// <summary>
		/// Sets the path delay for the specified row.
		/// </summary>
		/// <param name="rowIndex">The row index.</param>
		/// <param name="pathIndex">The path index.</param>
		/// <param name="value">The new path delay value.</param>
		public void SetPathDelay(int rowIndex, int pathIndex, double value)
		{
			EnsureIndicesAreInRange(rowIndex, pathIndex);

			if (value < MinPathDelay || value > MaxPathDelay)
			{
				string message = String.Format("PathDelay must be between {0} and {1}.", MinPathDelay, MaxPathDelay);
				throw new ArgumentOutOfRangeException("value", value, message);
			}

			pathDelay[rowIndex, pathIndex] = value;

			RaiseModifiedEvent();
		}

		/// <summary>
		/// Returns the path loss currently set for the specified row.
		/// </summary>
		/// <param name="rowIndex">The row index.</param>
		/// <param name="pathIndex">The path index.</param>
		/// <returns>The path loss currently set for the specified channel path.</returns>
		public double GetPathLoss(int rowIndex, int pathIndex)
		{
			EnsureIndicesAreInRange(rowIndex, pathIndex);
			return pathLoss[rowIndex, pathIndex];
		}
		/// <summary>
		/// Sets the path loss for the specified row.
		/// </summary>
		/// <param name="rowIndex">The row index.</param>
		/// <param name="pathIndex">The path index.</param>
		/// <param name="value">The new path loss value.</param>
		public void SetPathLoss(int rowIndex, int pathIndex, double value)
		{
			EnsureIndicesAreInRange(rowIndex, pathIndex);

			if (value < MinPathLoss || value > MaxPathLoss)
			{
				string message = String.Format("PathLoss must be between {0} and {1}.", MinPathLoss, MaxPathLoss);
				throw new ArgumentOutOfRangeException("value", value, message);
			}

			pathLoss[rowIndex, pathIndex] = value;

			RaiseModifiedEvent();
		}

		/// <summary>
		/// Returns the vehicle speed currently set for the specified row.
		/// </summary>
		/// <param name="rowIndex">The row index.</param>
		/// <param name="pathIndex">The path index.</param>
		/// <returns>The speed currently set for the specified channel path.</returns>
		public double GetPathVehicleSpeed(int rowIndex, int pathIndex)
		{
			EnsureIndicesAreInRange(rowIndex, pathIndex);
			return pathVehicleSpeed[rowIndex, pathIndex];
		}
		/// <summary>
		/// Sets the vehicle speed for the specified row.
		/// </summary>
		/// <param name="rowIndex">The row index.</param>
		/// <param name="pathIndex">The path index.</param>
		/// <param name="value">The vehicle speed.</param>
		public void SetPathVehicleSpeed(int rowIndex, int pathIndex, double value)
		{
			EnsureIndicesAreInRange(rowIndex, pathIndex);

			if (value < MinPathVehicleSpeed || value > MaxPathVehicleSpeed)
			{
				string message = String.Format("PathVehicleSpeed must be between {0} and {1}.", MinPathVehicleSpeed, MaxPathVehicleSpeed);
				throw new ArgumentOutOfRangeException("value", value, message);
			}

			pathVehicleSpeed[rowIndex, pathIndex] = value;

			RaiseModifiedEvent();
		}

		#endregion

		#endregion

		#region other internal methods

		/// <summary>
		/// MemberwiseClone copies fields shallowly, so each array is cloned on its own. Without
		/// that, the copy and the original would share and change the same data.
		/// </summary>
		internal DynamicFadingTable Clone()
		{
			// Was basically MemberwiseClone.  The documentation does not make
			// it very clear whether or not MemberwiseClone will deep-clone.
			DynamicFadingTable dfTable = (DynamicFadingTable)base.MemberwiseClone();
			// Clear out the event link, so only this client gets events
			dfTable.modified = null;
			// Each row has its own set of arrays
			dfTable.dwellTime = (double[])dwellTime.Clone();
			dfTable.pathDelay = (double[,])pathDelay.Clone();
			dfTable.pathLoss = (double[,])pathLoss.Clone();
			dfTable.pathVehicleSpeed = (double[,])pathVehicleSpeed.Clone();
			// That's all the reference types so we're done
			return dfTable;
		}

		/// <summary>
		/// These return the live arrays, not copies. They are sized to capacity, not rowCount, and
		/// any writes through them skip the range checks and the Modified event.
		/// </summary>
		internal double[] GetInternalDwellTimes()
		{
			return dwellTime;
		}

		internal double[,] GetInternalPathDelays()
		{
			return pathDelay;
		}

		internal double[,] GetInternalPathLosses()
		{
			return pathLoss;
		}

		internal double[,] GetInternalPathVehicleSpeeds()
		{
			return pathVehicleSpeed;
		}

		#endregion

		#region private methods

		/// <summary>
		/// Sets the capacity of the dynamic fading table, or increases it if necessary,
		/// to be at least the specified minimum number of rows.
		/// </summary>
		/// <param name="minimumCapacity">The minimum number of rows that the dynamic fading table must be able to contain.</param>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="minimumCapacity"/> is less
		/// than zero or greater than <see cref="MaxRows"/>.</exception>
		private void EnsureCapacity(int minimumCapacity)
		{
			// Throws for counts above MaxRows, which callers check first so that they can report
			// their own error.
			if (minimumCapacity < 0 || minimumCapacity > MaxRows)
			{
				string message = "The capacity must greater than or equal to zero and less than or equal to MaxRows.";
				throw new ArgumentOutOfRangeException("minimumCapacity", minimumCapacity, message);
			}

			if (Capacity < minimumCapacity)
			{
				int nextCapacity = Capacity;
				// Guards the doubling loop, which would never end at zero; a capacity of zero can
				// be set through Capacity.
				if (nextCapacity == 0)
					nextCapacity = 16;

				// Calculate the next capacity by doubling the current capacity until we reach or exceed
				// the minimum capacity where the maximum capacity is clipped to MaxRows
				while (nextCapacity < minimumCapacity)
					nextCapacity = Math.Min(2 * nextCapacity, MaxRows);

				Capacity = nextCapacity;
			}
		}

		/// <summary>
		/// Checks that the specified row and path indices are within the valid range.
		/// </summary>
		/// <param name="rowIndex">The row index.</param>
		/// <param name="pathIndex">The path index.</param>
		private void EnsureIndicesAreInRange(int rowIndex, int pathIndex)
		{
			// Checks against rowCount, not capacity, so the slack rows are never reachable through
			// the public get and set methods.
			if (rowIndex < 0 || rowIndex >= rowCount)
			{
				string message = "Row index must be greater than or equal to zero and " +
					"less than the number of rows in this table.";
				throw new ArgumentOutOfRangeException("rowIndex", rowIndex, message);
			}

			if (pathIndex < 0 || pathIndex >= MaxPaths)
			{
				string message = "Path index must be greater than or equal to zero and " +
					"less than the number of paths per row in this table.";
				throw new ArgumentOutOfRangeException("pathIndex", pathIndex, message);
			}
		}

		/// <summary>
		/// The parameter rowCount hides the field and means the number of rows to reset, not the
		/// table size. Index and count are multiplied by MaxPaths because Array.Copy treats the 2-D
		/// arrays as flat.
		/// </summary>
		private void InitializeRows(int rowIndex, int rowCount)
		{
			int index = rowIndex;
			int count = rowCount;
			Array.Copy(defaultDwellTime, index, dwellTime, index, count);

			index = rowIndex * MaxPaths;
			count = rowCount * MaxPaths;
			Array.Copy(defaultPathDelay, index, pathDelay, index, count);
			Array.Copy(defaultPathLoss, index, pathLoss, index, count);
			Array.Copy(defaultPathVehicleSpeed, index, pathVehicleSpeed, index, count);
		}

		/// <summary>
		/// Swaps whole columns across all live rows in all three path tables, keeping each path's
		/// delay, loss and speed together. Dwell time belongs to the row and is not touched. No
		/// Modified event is raised.
		/// </summary>
		internal void SwapDynamicPathStates(int sourcePathIndex, int destinationPathIndex)
		{
			if (sourcePathIndex < 0 || sourcePathIndex >= MaxPaths)
			{
				string message = "Path index must be greater than or equal to zero and " +
					"less than the number of paths per row in this table.";
				throw new ArgumentOutOfRangeException("sourcePathIndex", sourcePathIndex, message);
			}

			if (destinationPathIndex < 0 || destinationPathIndex >= MaxPaths)
			{
				string message = "Path index must be greater than or equal to zero and " +
					"less than the number of paths per row in this table.";
				throw new ArgumentOutOfRangeException("destinationPathIndex", destinationPathIndex, message);
			}

			if (sourcePathIndex == destinationPathIndex)
				return;

			double temp;

			for (int i = 0; i < rowCount; i++)
			{
				temp = pathDelay[i, destinationPathIndex];
				pathDelay[i, destinationPathIndex] = pathDelay[i, sourcePathIndex];
				pathDelay[i, sourcePathIndex] = temp;

				temp = pathLoss[i, destinationPathIndex];
				pathLoss[i, destinationPathIndex] = pathLoss[i, sourcePathIndex];
				pathLoss[i, sourcePathIndex] = temp;

				temp = pathVehicleSpeed[i, destinationPathIndex];
				pathVehicleSpeed[i, destinationPathIndex] = pathVehicleSpeed[i, sourcePathIndex];
				pathVehicleSpeed[i, sourcePathIndex] = temp;
			}
		}

		/// <summary>
		/// Resets one path column to NaN in every live row. No Modified event is raised.
		/// </summary>
		internal void InitializeDynamicPathStates(int pathIndex)
		{
			if (pathIndex < 0 || pathIndex >= MaxPaths)
			{
				string message = "Path index must be greater than or equal to zero and " +
					"less than the number of paths per row in this table.";
				throw new ArgumentOutOfRangeException("pathIndex", pathIndex, message);
			}

			for (int i = 0; i < rowCount; i++)
			{
				pathDelay[i, pathIndex] = defaultPathDelay[i, pathIndex];
				pathLoss[i, pathIndex] = defaultPathLoss[i, pathIndex];
				pathVehicleSpeed[i, pathIndex] = defaultPathVehicleSpeed[i, pathIndex];
			}
		}

		private void MoveRowsForInsertion(int rowIndex)
		{
			MoveRowsForInsertion(dwellTime, rowIndex, rowCount);
			MoveRowsForInsertion(pathDelay, rowIndex, rowCount);
			MoveRowsForInsertion(pathLoss, rowIndex, rowCount);
			MoveRowsForInsertion(pathVehicleSpeed, rowIndex, rowCount);
		}

		private void MoveRowsForDeletion(int rowIndex)
		{
			MoveRowsForDeletion(dwellTime, rowIndex, rowCount);
			MoveRowsForDeletion(pathDelay, rowIndex, rowCount);
			MoveRowsForDeletion(pathLoss, rowIndex, rowCount);
			MoveRowsForDeletion(pathVehicleSpeed, rowIndex, rowCount);
		}

		/// <summary>
		/// Shifts rows rowIndex to rowCount - 1 down by one as a flat block. Array.Copy handles
		/// overlapping source and destination within the same array, so the shift does not corrupt
		/// data. With a width of 6, rowIndex 2 and rowCount 5, 18 values move from index 12 to
		/// index 18.
		/// </summary>
		private static void MoveRowsForInsertion(Array array, int rowIndex, int rowCount)
		{
			const int rankRows = 1;
			int rankPaths = 1;

			if (array.Rank == 2)
				rankPaths = array.GetLength(1);

			Array.Copy(array, rowIndex * rankPaths, array, (rowIndex + rankRows) * rankPaths,
				rowCount * rankPaths - rowIndex * rankPaths);
		}

		private static void MoveRowsForDeletion(Array array, int rowIndex, int rowCount)
		{
			const int rankRows = 1;
			int rankPaths = 1;

			if (array.Rank == 2)
				rankPaths = array.GetLength(1);

			// Moves every row after rowIndex up by one. Removing the last row copies zero
			// elements.
			Array.Copy(array, (rowIndex + rankRows) * rankPaths, array, rowIndex * rankPaths,
				rowCount * rankPaths - (rowIndex + rankRows) * rankPaths);
		}

		#region Events

		private void RaiseModifiedEvent()
		{
			if (modified != null)
			{
				modified(this, EventArgs.Empty);
			}
		}

		#endregion

		#endregion
	}
}
