namespace cslib {

public static class Math {
	private static System.Random random = new System.Random();

	/// <summary>
	/// A whole number from min up to, but not including, max.
	/// </summary>
	public static int Random(int min, int max) {
		lock(random) return random.Next(min, max);
	}

	/// <summary>
	/// A fraction from 0 up to, but not including, 1.
	/// </summary>
	public static float Random() {
		lock(random) return (float)random.NextDouble();
	}

	/// <summary>
	/// A whole number from 0 up to, but not including, max: an index into max items.
	/// </summary>
	public static int Random(int max) {
		return Random(0, max);
	}

	public static int RoundInt(float value) {
		return (int)System.Math.Round(value, System.MidpointRounding.AwayFromZero);
	}

	/// <summary>
	/// Rounds up, so any part left over counts whole: a troop at 0.2 soldiers still shows one.
	/// </summary>
	public static int WideInt(float value) {
		return (int)System.Math.Ceiling(value);
	}

	public static bool IsZero(float value) {
		return System.Math.Abs(value) < 1e-5f;
	}
}

}
