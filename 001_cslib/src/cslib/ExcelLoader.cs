/*
 * Splits tab-separated text into a row-major list of cells, and runs FillData only if parsing
 * succeeded.
 */
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace cslib {
public class ExcelLoader {
	protected List<string> _file_data;

	protected int row_count = 0;
	protected int column_count = 0;

	public bool Read(string filename) {
		StreamReader sr = new StreamReader(filename, Encoding.Default);
		bool retValue = SetData(sr.ReadToEnd());
		sr.Dispose(); sr.Close(); sr = null;
		return retValue;
	}

	public bool SetData(string data) {
		return AnalyseData(data) && FillData();
	}

	private bool AnalyseData(string data) {
		row_count = 0;
		column_count = 0;
		string cs = null;
		char[] cas = data.ToCharArray();
		_file_data = new List<string>();
		for(int i=0; i < cas.Length; ++i) {
			switch(cas[i]) {
			case '\t':
				_file_data.Add(cs); cs = null;
				// The column count comes only from the first row.
				if(row_count == 0) column_count++;
				break;
			case '\n':
				_file_data.Add(cs); cs = null;
				if(row_count == 0) column_count++;
				row_count++;
				break;
			case '\r':
				break;
			// A NUL character fails the parse if the cells read so far don't form whole rows.
			case '\0':
				if(_file_data.Count != column_count * row_count) return false;
				break;
			default:
				cs += cas[i];
				break;
			}
		}
		// Closes a last row that has no newline: "a\tb\nc\t" leaves 3 cells for 2 columns, so a
		// null cell is added to make 4 and the row count becomes 2.
		if(cs != null || _file_data.Count != column_count * row_count) {
			_file_data.Add(cs); cs = null;
			if(row_count == 0) column_count++;
			row_count++;
		}
		return true;
	}

	protected virtual bool FillData() {
		return true;
	}
}

}
