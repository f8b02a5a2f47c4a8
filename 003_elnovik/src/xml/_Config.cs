/*
 * Reads a whole text file in the system default encoding and passes its text to loadData, which
 * subclasses override; the base ignores it.
 */
using System.IO;
using System.Text;

namespace elnovik.xml
{
    public class _Config
    {
        public void loadFile(string filename)
        {
            using (StreamReader sr = new StreamReader(filename, Encoding.Default))
            {
                loadData(sr.ReadToEnd());
            }
        }

        public virtual void loadData(string data)
        {

        }
    }
}
