/*
 * Loads one stage row of 13 cells: a scene name, a StageType code, six hero slots, then challenge
 * bouts, a win condition, a reward pack, action power and a token count. Hero slots and the reward
 * pack pass through NullOrData before they are stored, while the scene name is kept verbatim.
 */
using System.Collections;
using System;
using cslib;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace elnovik.excel
{
    public class Stage : ExcelItem
    {
        /// <summary>
        /// Parsed from an integer column by a cast, so 0 gives Kill and 1 gives Bear; other
        /// integers are stored without a named member.
        /// </summary>
        public enum WinFactor
        {
			Kill = 0,
            Bear = 1,
        }

        public const int heroNum = 6;

        private string _unityScene; public string unityScene { get { return _unityScene; } private set { _unityScene = value; } }
		private StageType _type; public StageType type { get { return _type; } private set { _type = value; } }
        private List<string> _heroes = new List<string>();
        public ReadOnlyCollection<string> heroes { get { return _heroes.AsReadOnly(); } }
        private int _challengeBout; public int challengeBout { get { return _challengeBout; } private set { _challengeBout = value; } }
        private WinFactor _winFactor; public WinFactor winFactor { get { return _winFactor; } private set { _winFactor = value; } }
        private string _rewardPack; public string rewardPack { get { return _rewardPack; } private set { _rewardPack = value; } }
        private int _actionPower; public int actionPower { get { return _actionPower; } private set { _actionPower = value; } }
        private int _token; public int token { get { return _token; } private set { _token = value; } }

        public override bool FillData(Queue<string> data)
        {
            // 13 is 2 leading cells, 6 hero cells and 5 trailing cells.
            if (data.Count != 13) return false;

            unityScene = data.Dequeue();
			type = (StageType)Convert.ToInt32(data.Dequeue());
            _heroes.Clear();
            // Each slot is added in column order whatever NullOrData returns, so after a
            // successful fill the list holds six entries.
            for (int a = 0; a < 6; a++)
            {
                string hero = NullOrData(data.Dequeue());
                _heroes.Add(hero);
            }
            challengeBout = Convert.ToInt32(data.Dequeue());
			winFactor = (WinFactor)Convert.ToInt32(data.Dequeue());
			rewardPack = NullOrData(data.Dequeue());
            actionPower = Convert.ToInt32(data.Dequeue());
            token = Convert.ToInt32(data.Dequeue());

            return true;
        }
    }
}
