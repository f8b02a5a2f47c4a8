namespace elnovik
{
    /// <summary>
    /// Pairs an integer key with a float value; both can be changed after creation.
    /// </summary>
    public class Timer
    {
        public int key { get; set; }
        public float value { get; set; }

        public Timer(int _key, float _value)
        {
            key = _key;
            value = _value;
        }
    }
}
