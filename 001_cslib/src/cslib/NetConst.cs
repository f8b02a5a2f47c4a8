namespace cslib {

public static class NetConst {
	/// <summary>
	/// Keys of the numbered parameters of a request, in the order the request's fields are sent.
	/// </summary>
	public enum RequestCodeParamCode : byte {
		Param0 = 0,
		Param1 = 1,
		Param2 = 2,
		Param3 = 3,
	}
}

}
