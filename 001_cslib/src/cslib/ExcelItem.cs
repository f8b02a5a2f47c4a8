/*
 * Base for table rows; NullOrData turns blank cells and "null" into null.
 */
using System;
using System.Collections.Generic;

namespace cslib {

public class ExcelItem {
	public string id;

	public virtual bool FillData(Queue<string> data) {
		return false;
	}

	public static string NullOrData(string data) {
		if(data == null) return null;
		string t = data.Trim();
		if(t.Length == 0) return null;
		int n = string.Compare(t, "null", true);
		// " NULL " gives null, while " a " is returned untrimmed.
		return n == 0 ? null : data;
	}
}

}
