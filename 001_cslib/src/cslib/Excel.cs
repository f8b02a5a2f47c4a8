using System.Collections.Generic;

namespace cslib {

/// <summary>
/// A table of rows of T keyed by each row's first cell. The first row is the header and only gives
/// the column count; every other row hands its remaining cells, in order, to T.FillData.
/// </summary>
public class Excel<T> : ExcelLoader where T : ExcelItem, new() {
	private Dictionary<string, T> items = new Dictionary<string, T>();

	public Dictionary<string, T> Items {
		get { return items; }
	}

	/// <summary>
	/// A row whose FillData fails is left out and makes the result false, but the other rows are
	/// still read. A trailing row with fewer cells than the header is ignored.
	/// </summary>
	protected override bool FillData() {
		items = new Dictionary<string, T>();
		if(column_count == 0) return true;
		bool retValue = true;
		for(int row = 1; (row + 1) * column_count <= _file_data.Count; ++row) {
			int start = row * column_count;
			Queue<string> cells = new Queue<string>();
			for(int i = start + 1; i < start + column_count; ++i) cells.Enqueue(_file_data[i]);
			T item = new T();
			item.id = _file_data[start];
			if(item.FillData(cells)) {
				items[item.id] = item;
			} else {
				retValue = false;
			}
		}
		return retValue;
	}
}

}
