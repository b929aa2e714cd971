/*
 * Reads typed values out of a table whose rows hold ushort indexes into a shared string list,
 * converting each cell on demand into numbers, strings, arrays, Unity vectors, colors or enums.
 * Each row keeps its own column cursor: CheckRow resets it to zero, and every Parse or SkipField
 * call consumes the cell under the cursor and then moves it one column right, so callers must read
 * fields in the table's column order. Empty or out-of-range cells produce a per-type default
 * rather than an exception, and parse errors are logged with the file name, row id and column.
 * Each method first asks IFix.WrappersManagerImpl whether a replacement is registered for its
 * numeric id and, if so, delegates the whole call to it.
 */
namespace com.bribevex.Common
{
	using System;
	using System.Collections.Generic;
	using IFix.Core;
	using System.Linq;
	using UnityEngine;

	public class TableSerializer : ITableSerializer
	{
		/// <summary>
		/// Used only to label log messages.
		/// </summary>
		string _fileName;

		/// <summary>
		/// One list per row, each entry an index into _stringCashe; row 0's width is taken as the
		/// expected width of every row.
		/// </summary>
		readonly System.Collections.Generic.List<System.Collections.Generic.List<ushort>> _fieldStrings = null;

		/// <summary>
		/// Shared string pool that the cell indexes point into, so repeated texts are stored once.
		/// </summary>
		readonly System.Collections.Generic.List<string> _stringCashe = null;

		/// <summary>
		/// Per-row cursor holding the next column to read; sized to the row count when the
		/// serializer is built.
		/// </summary>
		int[] _currentColumns;

		/// <summary>
		/// Zero when no table content was supplied.
		/// </summary>
		public int RowCount
		{
			get
			{
				if (IFix.WrappersManagerImpl.IsPatched(878))
					return IFix.WrappersManagerImpl.GetPatch(878).__Gen_Wrap_65(this);
				return _fieldStrings == null ? 0 : _fieldStrings.Count;
			}
		}

		/// <summary>
		/// Width of row 0, or zero when there are no rows or row 0 is null.
		/// </summary>
		int ColumnCount
		{
			get
			{
				if (IFix.WrappersManagerImpl.IsPatched(880))
					return IFix.WrappersManagerImpl.GetPatch(880).__Gen_Wrap_65(this);
				return _fieldStrings != null && _fieldStrings.Count > 0 && _fieldStrings[0] != null ? _fieldStrings[0].Count : 0;
			}
		}

		public TableSerializer(string fileName,
			System.Collections.Generic.List<System.Collections.Generic.List<ushort>> tableContent,
			System.Collections.Generic.List<string> stringCashe)
		{
			_fileName = fileName;
			_fieldStrings = tableContent;
			// Must follow the _fieldStrings assignment, because RowCount reads it; a null table
			// gives a zero-length cursor array.
			_currentColumns = new int[RowCount];
			_stringCashe = stringCashe;
		}

		[IFix.Core.IDTag(0)]
		public ITableSerializer Parse(int lineIndex, ref int value)
		{
			if (IFix.WrappersManagerImpl.IsPatched(2039))
				return IFix.WrappersManagerImpl.GetPatch(2039).__Gen_Wrap_244(this, lineIndex, ref value);
			// Set moves this row's cursor past the cell, so the next Parse on the row reads the
			// following column.
			Set(lineIndex, ref value);
			return this;
		}

		[IFix.Core.IDTag(1)]
		public ITableSerializer Parse(int lineIndex, ref uint value)
		{
			if (IFix.WrappersManagerImpl.IsPatched(2043))
				return IFix.WrappersManagerImpl.GetPatch(2043).__Gen_Wrap_247(this, lineIndex, ref value);
			Set(lineIndex, ref value);
			return this;
		}

		[IFix.Core.IDTag(2)]
		public ITableSerializer Parse(int lineIndex, ref bool value)
		{
			if (IFix.WrappersManagerImpl.IsPatched(2046))
				return IFix.WrappersManagerImpl.GetPatch(2046).__Gen_Wrap_249(this, lineIndex, ref value);
			Set(lineIndex, ref value);
			return this;
		}

		[IFix.Core.IDTag(3)]
		public ITableSerializer Parse(int lineIndex, ref long value)
		{
			if (IFix.WrappersManagerImpl.IsPatched(2049))
				return IFix.WrappersManagerImpl.GetPatch(2049).__Gen_Wrap_251(this, lineIndex, ref value);
			Set(lineIndex, ref value);
			return this;
		}

		[IFix.Core.IDTag(4)]
		public ITableSerializer Parse(int lineIndex, ref ulong value)
		{
			if (IFix.WrappersManagerImpl.IsPatched(2052))
				return IFix.WrappersManagerImpl.GetPatch(2052).__Gen_Wrap_253(this, lineIndex, ref value);
			Set(lineIndex, ref value);
			return this;
		}

		[IFix.Core.IDTag(5)]
		public ITableSerializer Parse(int lineIndex, ref float value)
		{
			if (IFix.WrappersManagerImpl.IsPatched(2055))
				return IFix.WrappersManagerImpl.GetPatch(2055).__Gen_Wrap_255(this, lineIndex, ref value);
			Set(lineIndex, ref value);
			return this;
		}

		[IFix.Core.IDTag(6)]
		public ITableSerializer Parse(int lineIndex, ref string value)
		{
			if (IFix.WrappersManagerImpl.IsPatched(2057))
				return IFix.WrappersManagerImpl.GetPatch(2057).__Gen_Wrap_257(this, lineIndex, ref value);
			Set(lineIndex, ref value);
			return this;
		}

		[IFix.Core.IDTag(7)]
		public ITableSerializer Parse(int lineIndex, ref string[] value)
		{
			if (IFix.WrappersManagerImpl.IsPatched(2059))
				return IFix.WrappersManagerImpl.GetPatch(2059).__Gen_Wrap_259(this, lineIndex, ref value);
			Set(lineIndex, ref value);
			return this;
		}

		[IFix.Core.IDTag(8)]
		public ITableSerializer Parse(int lineIndex, ref int[] value)
		{
			if (IFix.WrappersManagerImpl.IsPatched(2061))
				return IFix.WrappersManagerImpl.GetPatch(2061).__Gen_Wrap_262(this, lineIndex, ref value);
			Set(lineIndex, ref value);
			return this;
		}

		[IFix.Core.IDTag(9)]
		public ITableSerializer Parse(int lineIndex, ref float[] value)
		{
			if (IFix.WrappersManagerImpl.IsPatched(2064))
				return IFix.WrappersManagerImpl.GetPatch(2064).__Gen_Wrap_264(this, lineIndex, ref value);
			Set(lineIndex, ref value);
			return this;
		}

		[IFix.Core.IDTag(10)]
		public ITableSerializer Parse(int lineIndex, ref Vector2 value)
		{
			if (IFix.WrappersManagerImpl.IsPatched(2066))
				return IFix.WrappersManagerImpl.GetPatch(2066).__Gen_Wrap_266(this, lineIndex, ref value);
			Set(lineIndex, ref value);
			return this;
		}

		[IFix.Core.IDTag(11)]
		public ITableSerializer Parse(int lineIndex, ref Vector3 value)
		{
			if (IFix.WrappersManagerImpl.IsPatched(2068))
				return IFix.WrappersManagerImpl.GetPatch(2068).__Gen_Wrap_268(this, lineIndex, ref value);
			Set(lineIndex, ref value);
			return this;
		}

		[IFix.Core.IDTag(12)]
		public ITableSerializer Parse(int lineIndex, ref Vector4 value)
		{
			if (IFix.WrappersManagerImpl.IsPatched(2070))
				return IFix.WrappersManagerImpl.GetPatch(2070).__Gen_Wrap_270(this, lineIndex, ref value);
			Set(lineIndex, ref value);
			return this;
		}

		[IFix.Core.IDTag(13)]
		public ITableSerializer Parse(int lineIndex, ref Color value)
		{
			if (IFix.WrappersManagerImpl.IsPatched(2072))
				return IFix.WrappersManagerImpl.GetPatch(2072).__Gen_Wrap_272(this, lineIndex, ref value);
			Set(lineIndex, ref value);
			return this;
		}

		/// <summary>
		/// Generic path for enums: a non-enum T still consumes a column and yields
		/// defualtEnumValue.
		/// </summary>
		public ITableSerializer Parse<T>(int lineIndex, ref T value, T defualtEnumValue)
		{
			Set(lineIndex, ref value, defualtEnumValue);
			return this;
		}

		public ITableSerializer Parse<T>(int lineIndex, ref T[] value, T defualtEnumValue)
		{
			Set(lineIndex, ref value, defualtEnumValue);
			return this;
		}

		/// <summary>
		/// Moves past a column without reading it, keeping later reads aligned with their columns.
		/// </summary>
		public void SkipField(int lineIndex)
		{
			if (IFix.WrappersManagerImpl.IsPatched(2074))
			{
				IFix.WrappersManagerImpl.GetPatch(2074).__Gen_Wrap_66(this, lineIndex);
				return;
			}
			EndParseColumn(lineIndex);
		}

		/// <summary>
		/// Prepares a row for reading: the cursor returns to column 0 and the row must exist and
		/// match row 0's width. Example: row 0 has 5 cells and this row has 4, so an error is
		/// logged, the cursor moves to column 1 and false is returned.
		/// </summary>
		public bool CheckRow(int lineIndex)
		{
			if (IFix.WrappersManagerImpl.IsPatched(879))
				return IFix.WrappersManagerImpl.GetPatch(879).__Gen_Wrap_121(this, lineIndex);
			_currentColumns[lineIndex] = 0;

			if (lineIndex < 0 || lineIndex >= _fieldStrings.Count)
			{
				LogManager.LogError("table[", _fileName, "] _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "], max row count[", _fieldStrings.Count, "]");
				return false;
			}

			if (_fieldStrings[lineIndex].Count != ColumnCount)
			{
				LogManager.LogError("table[", _fileName, "] row[", lineIndex, "], column count[", _fieldStrings[lineIndex].Count, "], max column count[", ColumnCount, "]");
				EndParseColumn(lineIndex);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Fetches the cell under the row's cursor without moving the cursor. Returns false,
		/// leaving subString untouched, when the cursor lies outside both the expected width and
		/// this row's own width; also returns false when the pooled text is null or empty. Example:
		/// row [3, 7] with cursor 1 yields _stringCashe[7].
		/// </summary>
		private bool PreSetCheckEmpty(int lineIndex, ref string subString)
		{
			if (IFix.WrappersManagerImpl.IsPatched(2041))
				return IFix.WrappersManagerImpl.GetPatch(2041).__Gen_Wrap_242(this, lineIndex, ref subString);
			if (_currentColumns[lineIndex] < 0 || _currentColumns[lineIndex] >= ColumnCount || _currentColumns[lineIndex] >= _fieldStrings[lineIndex].Count)
			{
				LogManager.LogError("table[", _fileName, "] id[", GetRowId(lineIndex), "] line[", lineIndex, "], column[", _currentColumns[lineIndex], "], max column count[", ColumnCount, "]");
				return false;
			}

			// Two-step lookup: the cell holds a pool index, and the pool holds the text.
			subString = _stringCashe[_fieldStrings[lineIndex][_currentColumns[lineIndex]]];

			if (string.IsNullOrEmpty(subString))
				return false;

			return true;
		}

		[IFix.Core.IDTag(0)]
		void Set(int lineIndex, ref int value)
		{
			if (IFix.WrappersManagerImpl.IsPatched(2040))
			{
				IFix.WrappersManagerImpl.GetPatch(2040).__Gen_Wrap_243(this, lineIndex, ref value);
				return;
			}
			// Empty cells give -1; a conversion failure is logged and leaves value as it was; the
			// finally block advances the cursor on every path, including the early return.
			try
			{
				string s = string.Empty;
				if (!PreSetCheckEmpty(lineIndex, ref s))
				{
					value = -1;
					return;
				}
				value = StringUtils.ToInt(s);
			}
			catch (Exception e)
			{
				LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
			}
			finally
			{
				EndParseColumn(lineIndex);
			}
		}

		[IFix.Core.IDTag(1)]
		void Set(int lineIndex, ref uint value)
		{
			if (IFix.WrappersManagerImpl.IsPatched(2044))
			{
				IFix.WrappersManagerImpl.GetPatch(2044).__Gen_Wrap_246(this, lineIndex, ref value);
				return;
			}
			try
			{
				string s = string.Empty;
				if (!PreSetCheckEmpty(lineIndex, ref s))
				{
					// Empty cells give uint.MaxValue, the unsigned counterpart of the -1 used for
					// int.
					value = uint.MaxValue;
					return;
				}

				value = StringUtils.ToUInt(s);
			}
			catch (Exception e)
			{
				LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
			}
			finally
			{
				EndParseColumn(lineIndex);
			}
		}

		[IFix.Core.IDTag(2)]
		void Set(int lineIndex, ref bool value)
		{
			if (IFix.WrappersManagerImpl.IsPatched(2047))
			{
				IFix.WrappersManagerImpl.GetPatch(2047).__Gen_Wrap_248(this, lineIndex, ref value);
				return;
			}
			try
			{
				string s = string.Empty;
				// Unlike the other scalar readers, an empty bool cell is logged as an error before
				// falling back to false.
				if (!PreSetCheckEmpty(lineIndex, ref s))
				{
					LogManager.LogError("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] string:", s);
					value = false;
					return;
				}
				value = StringUtils.ToBool(s);
			}
			catch (Exception e)
			{
				LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
			}
			finally
			{
				EndParseColumn(lineIndex);
			}
		}

		[IFix.Core.IDTag(3)]
		void Set(int lineIndex, ref long value)
		{
			if (IFix.WrappersManagerImpl.IsPatched(2050))
			{
				IFix.WrappersManagerImpl.GetPatch(2050).__Gen_Wrap_250(this, lineIndex, ref value);
				return;
			}
			try
			{
				string s = string.Empty;
				if (!PreSetCheckEmpty(lineIndex, ref s))
				{
					// Empty long and ulong cells give zero, not -1.
					value = 0L;
					return;
				}
				value = StringUtils.ToLong(s);
			}
			catch (Exception e)
			{
				LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
			}
			finally
			{
				EndParseColumn(lineIndex);
			}
		}

		[IFix.Core.IDTag(4)]
		void Set(int lineIndex, ref ulong value)
		{
			if (IFix.WrappersManagerImpl.IsPatched(2053))
			{
				IFix.WrappersManagerImpl.GetPatch(2053).__Gen_Wrap_252(this, lineIndex, ref value);
				return;
			}
			try
			{
				string s = string.Empty;
				if (!PreSetCheckEmpty(lineIndex, ref s))
				{
					value = 0;
					return;
				}
				value = StringUtils.ToULong(s);
			}
			catch (Exception e)
			{
				LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
			}
			finally
			{
				EndParseColumn(lineIndex);
			}
		}

		[IFix.Core.IDTag(5)]
		void Set(int lineIndex, ref float value)
		{
			if (IFix.WrappersManagerImpl.IsPatched(2056))
			{
				IFix.WrappersManagerImpl.GetPatch(2056).__Gen_Wrap_254(this, lineIndex, ref value);
				return;
			}
			try
			{
				string s = string.Empty;
				if (!PreSetCheckEmpty(lineIndex, ref s))
				{
					value = 0;
					return;
				}
				value = StringUtils.ToFloat(s);
			}
			catch (Exception e)
			{
				LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
			}
			finally
			{
				EndParseColumn(lineIndex);
			}
		}

		/// <summary>
		/// Invariant culture makes "1.5" parse the same on every device locale, whatever its
		/// decimal separator.
		/// </summary>
		[IFix.Core.IDTag(14)]
		void Set(int lineIndex, ref double value)
		{
			if (IFix.WrappersManagerImpl.IsPatched(2075))
			{
				IFix.WrappersManagerImpl.GetPatch(2075).__Gen_Wrap_273(this, lineIndex, ref value);
				return;
			}
			try
			{
				string s = string.Empty;
				if (!PreSetCheckEmpty(lineIndex, ref s))
				{
					value = 0;
					return;
				}
				value = double.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
			}
			catch (Exception e)
			{
				LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
			}
			finally
			{
				EndParseColumn(lineIndex);
			}
		}

		[IFix.Core.IDTag(6)]
		void Set(int lineIndex, ref string value)
		{
			if (IFix.WrappersManagerImpl.IsPatched(2058))
			{
				IFix.WrappersManagerImpl.GetPatch(2058).__Gen_Wrap_256(this, lineIndex, ref value);
				return;
			}
			try
			{
				// value itself receives the cell text, so when the cursor is out of range or the
				// cell is empty it is replaced with string.Empty; after a normal return it is
				// never null.
				if (!PreSetCheckEmpty(lineIndex, ref value))
				{
					value = string.Empty;
				}
			}
			catch (Exception e)
			{
				LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
			}
			finally
			{
				EndParseColumn(lineIndex);
			}
		}

		[IFix.Core.IDTag(7)]
		void Set(int lineIndex, ref string[] value)
		{
			if (IFix.WrappersManagerImpl.IsPatched(2060))
			{
				IFix.WrappersManagerImpl.GetPatch(2060).__Gen_Wrap_258(this, lineIndex, ref value);
				return;
			}
			try
			{
				string s = string.Empty;
				if (!PreSetCheckEmpty(lineIndex, ref s))
				{
					value = new string[0];
					return;
				}
				// Splits on '|' with no trimming; "a||b" gives three entries with an empty middle
				// one.
				value = s.Split("|".ToCharArray());
			}
			catch (Exception e)
			{
				LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
			}
			finally
			{
				EndParseColumn(lineIndex);
			}
		}

		[IFix.Core.IDTag(8)]
		void Set(int lineIndex, ref int[] value)
		{
			if (IFix.WrappersManagerImpl.IsPatched(2062))
			{
				IFix.WrappersManagerImpl.GetPatch(2062).__Gen_Wrap_261(this, lineIndex, ref value);
				return;
			}
			try
			{
				string s = string.Empty;
				if (!PreSetCheckEmpty(lineIndex, ref s))
				{
					value = new int[0];
					return;
				}
				value = StringUtils.ToIntArray(s, "|");
			}
			catch (Exception e)
			{
				LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
			}
			finally
			{
				EndParseColumn(lineIndex);
			}
		}

		[IFix.Core.IDTag(9)]
		void Set(int lineIndex, ref float[] value)
		{
			if (IFix.WrappersManagerImpl.IsPatched(2065))
			{
				IFix.WrappersManagerImpl.GetPatch(2065).__Gen_Wrap_263(this, lineIndex, ref value);
				return;
			}
			try
			{
				string s = string.Empty;
				if (!PreSetCheckEmpty(lineIndex, ref s))
				{
					value = new float[0];
					return;
				}

				// Example: "1|2.5" gives [1, 2.5]. Empty segments are logged but still handed to
				// StringUtils.ToFloat, so the outcome for them rests on that method.
				string[] ss = s.Split("|".ToCharArray());

				value = new float[ss.Length];

				for (int i = 0; i != ss.Length; ++i)
				{
					if (string.IsNullOrEmpty(ss[i]))
					{
						LogManager.LogError("table[", _fileName, "] id[", GetRowId(lineIndex), " has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "]");
					}
					value[i] = StringUtils.ToFloat(ss[i]);
				}
			}
			catch (Exception e)
			{
				LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
			}
			finally
			{
				EndParseColumn(lineIndex);
			}
		}

		[IFix.Core.IDTag(10)]
		void Set(int lineIndex, ref Vector2 value)
		{
			if (IFix.WrappersManagerImpl.IsPatched(2067))
			{
				IFix.WrappersManagerImpl.GetPatch(2067).__Gen_Wrap_265(this, lineIndex, ref value);
				return;
			}
			try
			{
				string s = string.Empty;
				if (!PreSetCheckEmpty(lineIndex, ref s))
				{
					value = Vector2.zero;
					return;
				}

				string[] ss = s.Split("|".ToCharArray());
				// The cell must hold exactly two '|'-separated parts; "1|2|3" logs an error and
				// yields Vector2.zero.
				if (2 != ss.Length)
				{
					LogManager.LogError("table[", _fileName, "] id[", GetRowId(lineIndex), " is not a Vector2 in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex] + "]");
					value = Vector2.zero;
					return;
				}

				value = new Vector2(StringUtils.ToFloat(ss[0]), StringUtils.ToFloat(ss[1]));
			}
			catch (Exception e)
			{
				LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
			}
			finally
			{
				EndParseColumn(lineIndex);
			}
		}

		[IFix.Core.IDTag(11)]
		void Set(int lineIndex, ref Vector3 value)
		{
			if (IFix.WrappersManagerImpl.IsPatched(2069))
			{
				IFix.WrappersManagerImpl.GetPatch(2069).__Gen_Wrap_267(this, lineIndex, ref value);
				return;
			}
			try
			{
				string s = string.Empty;
				if (!PreSetCheckEmpty(lineIndex, ref s))
				{
					value = Vector3.zero;
					return;
				}

				string[] ss = s.Split("|".ToCharArray());
				// Same rule with exactly three parts; this reader is also what the Color reader
				// builds on.
				if (3 != ss.Length)
				{
					LogManager.LogError("table[", _fileName, "] id[", GetRowId(lineIndex), " is not a Vector3 in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex] + "]");
					value = Vector3.zero;
					return;
				}

				value = new Vector3(StringUtils.ToFloat(ss[0]), StringUtils.ToFloat(ss[1]), StringUtils.ToFloat(ss[2]));
			}
			catch (Exception e)
			{
				LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
			}
			finally
			{
				EndParseColumn(lineIndex);
			}
		}

		[IFix.Core.IDTag(12)]
		void Set(int lineIndex, ref Vector4 value)
		{
			if (IFix.WrappersManagerImpl.IsPatched(2071))
			{
				IFix.WrappersManagerImpl.GetPatch(2071).__Gen_Wrap_269(this, lineIndex, ref value);
				return;
			}
			try
			{
				string s = string.Empty;
				if (!PreSetCheckEmpty(lineIndex, ref s))
				{
					value = Vector4.zero;
					return;
				}

				string[] ss = s.Split("|".ToCharArray());
				// Same rule with exactly four parts.
				if (4 != ss.Length)
				{
					LogManager.LogError("table[", _fileName, "] id[", GetRowId(lineIndex), " is not a Vector4 in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex] + "]");
					value = Vector4.zero;
					return;
				}

				value = new Vector4(StringUtils.ToFloat(ss[0]), StringUtils.ToFloat(ss[1]), StringUtils.ToFloat(ss[2]), StringUtils.ToFloat(ss[3]));
			}
			catch (Exception e)
			{
				LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
			}
			finally
			{
				EndParseColumn(lineIndex);
			}
		}

		[IFix.Core.IDTag(13)]
		void Set(int lineIndex, ref Color value)
		{
			if (IFix.WrappersManagerImpl.IsPatched(2073))
			{
				IFix.WrappersManagerImpl.GetPatch(2073).__Gen_Wrap_271(this, lineIndex, ref value);
				return;
			}
			// Reads the cell as a 0–255 RGB triple via the Vector3 reader and scales it to 0–1;
			// alpha keeps its incoming value. Example: "255|128|0" gives r=1, g≈0.502, b=0. An
			// empty cell makes the Vector3 reader return zero, so the color becomes black. There
			// is no finally here because the nested Set already advanced the cursor once;
			// advancing again would skip a column.
			try
			{
				Vector3 v = Vector3.one;
				Set(lineIndex, ref v);

				v *= 1.0f / 255.0f;

				value.r = v.x;
				value.g = v.y;
				value.b = v.z;
			}
			catch (Exception e)
			{
				LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
			}
		}

		void Set<T>(int lineIndex, ref T value, T defualtEnumValue)
		{
			try
			{
				// value is set to the default before any check, so a non-enum T, an empty cell or
				// a failed conversion all leave the default in place.
				value = defualtEnumValue;
				if (!typeof(T).IsEnum)
					return;

				string s = string.Empty;
				if (!PreSetCheckEmpty(lineIndex, ref s))
					return;

				value = StringUtils.ToEnum<T>(s, defualtEnumValue);
			}
			catch (Exception e)
			{
				LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
			}
			finally
			{
				EndParseColumn(lineIndex);
			}
		}

		/// <summary>
		/// Empty cells give an empty array; a non-enum T with a non-empty cell returns early,
		/// leaving value unchanged. Each '|'-separated part starts at the default, and empty parts
		/// are logged and keep it. Example: "A||B" gives [A, default, B].
		/// </summary>
		void Set<T>(int lineIndex, ref T[] value, T defualtEnumValue)
		{
			try
			{
				string s = string.Empty;
				if (!PreSetCheckEmpty(lineIndex, ref s))
				{
					value = new T[0];
					return;
				}

				if (!typeof(T).IsEnum)
					return;

				string[] t = s.Split("|".ToCharArray());

				value = new T[t.Length];

				for (int i = 0; i != t.Length; ++i)
				{
					value[i] = defualtEnumValue;
					if (string.IsNullOrEmpty(t[i]))
					{
						LogManager.LogError("table[", _fileName, "] id[", GetRowId(lineIndex), " has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "]");
					}
					else
					{
						value[i] = StringUtils.ToEnum<T>(t[i], defualtEnumValue);
					}
				}
			}
			catch (Exception e)
			{
				LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
			}
			finally
			{
				EndParseColumn(lineIndex);
			}
		}

		/// <summary>
		/// The only place a cursor moves forward; called once per consumed field, including from
		/// finally blocks.
		/// </summary>
		void EndParseColumn(int lineIndex)
		{
			if (IFix.WrappersManagerImpl.IsPatched(881))
			{
				IFix.WrappersManagerImpl.GetPatch(881).__Gen_Wrap_66(this, lineIndex);
				return;
			}
			_currentColumns[lineIndex]++;
		}

		/// <summary>
		/// Reads column 0 of the row as an integer id for log messages; -1 when the row does not
		/// exist.
		/// </summary>
		int GetRowId(int lineIndex)
		{
			if (IFix.WrappersManagerImpl.IsPatched(2042))
				return IFix.WrappersManagerImpl.GetPatch(2042).__Gen_Wrap_97(this, lineIndex);
			if (_fieldStrings == null || lineIndex < 0 || lineIndex >= RowCount)
				return -1;

			return StringUtils.ToInt(_stringCashe[_fieldStrings[lineIndex][0]]);
		}
	}
}
