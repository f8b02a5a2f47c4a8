using System;
using System.Collections.Generic;
using System.Linq;
using elnovik;
using cslib;
using UnityEngine;

/// <summary>
/// The banned-word list is loaded once from a text asset. loadText must run before the checks,
/// which read _textArr.
/// </summary>
class MalWords
{
    bool _bLoad = false;
    string[] _textArr;
    static readonly MalWords instance = new MalWords();

    public static MalWords Instance
    {
        get { return instance; }
    }

    public bool loadText()
    {
        if (_bLoad)
            return true;
        TextAsset t = Singleton<BundleManager>.Instance.Load("Text/MalWords");
        // The file holds one word per line. A trailing \r is removed so files saved with CRLF line
        // endings still match.
        _textArr = t.text.Split('\n');
        for (int i = 0; i < _textArr.Length; i++)
        {
            if (_textArr[i].EndsWith("\r"))
                _textArr[i] = _textArr[i].Remove(_textArr[i].Length - 1);
        }
        _bLoad = true;
        return true;
    }

    public bool notAllowWords(string scrStr)
    {
        for (int i = 0; i < _textArr.Length; i++)
        {
            string str = _textArr[i];
            // Blank lines are skipped because every string contains the empty string, so a blank
            // entry would always match.
            if (str == string.Empty)
                continue;
            if (scrStr.Contains(str))
                return true;
        }
        return false;
    }

    public void ReplaceNotAllowWorlds(ref string srcStr)
    {
        for (int i = 0; i < _textArr.Length; i++)
        {
            string str = _textArr[i];
            if (str == string.Empty)
                continue;
            if (srcStr.Contains(str))
            {
                string dstStr = string.Empty;
                for (int j = 0; j < str.Length; j++)
                {
                    dstStr = dstStr.Insert(0, "*");
                }
                // Each match is replaced by as many asterisks as the word has characters, so a
                // three-letter word becomes "***". Words are applied in file order, so an earlier
                // mask can hide a later word.
                srcStr = srcStr.Replace(str, dstStr);
            }
        }
    }
}
