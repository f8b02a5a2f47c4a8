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

    /// <summary>
    /// Keys of the account timers, the system id of the timer message.
    /// </summary>
    public static class TimerType
    {
        public const int SummonClear = 0;
    }
}
