/*
 * Holds a tutorial id fixed at construction and a settable integer value.
 */
namespace elnovik
{
    public class Tutorial
    {
        public int value { get; set; }
        public string id { get; private set; }

        public Tutorial(string _id)
        {
            id = _id;
        }
    }
}
