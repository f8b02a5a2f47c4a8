/*
 * Reads a ten-cell row into two line pools: the first five cells feed show, the last five feed
 * sneer, each exposed as a read-only view.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace elnovik.excel
{
    public class HeroChat : cslib.ExcelItem
    {
        public List<string> _show = new List<string>();
        public ReadOnlyCollection<string> show
        {
            get
            {
                return _show.AsReadOnly();
            }
        }
        public List<string> _sneer = new List<string>();
        public ReadOnlyCollection<string> sneer
        {
            get
            {
                return _sneer.AsReadOnly();
            }
        }

        public override bool FillData(Queue<string> data)
        {
            if (data.Count != 10) return false;
            // Clearing first lets FillData be called again without old lines piling up.
            _show.Clear();
            for (int i = 0; i < 5; i++)
            {
                // Cells for which NullOrData returns null are skipped, so a pool can hold fewer
                // than five lines, or none.
                string str = NullOrData(data.Dequeue());
                if (str != null)
                    _show.Add(str);
            }
            _sneer.Clear();
            for (int i = 0; i < 5; i++)
            {
                string str = NullOrData(data.Dequeue());
                if (str != null)
                    _sneer.Add(str);
            }
            return true;
        }
    }
}
