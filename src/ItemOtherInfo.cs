/*
 * Turns the extra settings of an object's BaseEnemy into one '&'-separated string and writes such
 * a string back onto an object's BaseEnemy. CreateOtherInfo and SetOtherInfoOfTrans use the same
 * field order, and the nested InfoStuct does the splitting, joining and parsing. The shared
 * instance is created on first access to Instance. Objects without a BaseEnemy in their hierarchy
 * give an empty string and are left unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemOtherInfo
{
    private static ItemOtherInfo _instance = null;

    /// <summary>
    /// Fields are written in a fixed order (id, delay, path animation, move-with-wave, stay
    /// animation, auto-attack, drop prop). For example, 5, 1.5, "p1", true, "idle", false and
    /// "coin" give "5&amp;1.5&amp;p1&amp;True&amp;idle&amp;False&amp;coin".
    /// </summary>
    public string CreateOtherInfo(Transform tran)
    {
        if (tran.gameObject.GetComponentInChildren<BaseEnemy>() == null)
        {
            return string.Empty;
        }
        BaseEnemy enemy = tran.gameObject.GetComponentInChildren<BaseEnemy>();
        var info = new InfoStuct();
        info.AddInfo(enemy.id.ToString());
        info.AddInfo(enemy.delayShowTime.ToString());
        info.AddInfo(enemy.movePathAnima);
        info.AddInfo(enemy.isMoveWithWave.ToString());
        info.AddInfo(enemy.stayAnima);
        info.AddInfo(enemy.isAutoAttack.ToString());
        info.AddInfo(enemy.dropProp);
        return info.GetTotalInfoString();
    }

    public void SetOtherInfoOfTrans(Transform tran, string info)
    {
        // Null, empty or enemy-less input leaves the object as it is. Fields 0 to 2 must be
        // present. Any value containing '&' is split into extra fields and shifts the ones after
        // it.
        if (info != null && info != string.Empty && tran.gameObject.GetComponentInChildren<BaseEnemy>() != null)
        {
            BaseEnemy enemy = tran.gameObject.GetComponentInChildren<BaseEnemy>();
            var infoStuct = new InfoStuct(info);
            enemy.id = infoStuct.GetInt(0);
            enemy.delayShowTime = infoStuct.GetFloat(1);
            enemy.movePathAnima = infoStuct.GetString(2);
            // Fields 3 to 6 are read only when the string is long enough, so a three-field string
            // still loads and the remaining enemy values keep their current settings.
            if (infoStuct.hasValue(3))
            {
                enemy.isMoveWithWave = infoStuct.GetBool(3);
            }
            if (infoStuct.hasValue(4))
            {
                enemy.stayAnima = infoStuct.GetString(4);
            }
            if (infoStuct.hasValue(5))
            {
                enemy.isAutoAttack = infoStuct.GetBool(5);
            }
            if (infoStuct.hasValue(6))
            {
                enemy.dropProp = infoStuct.GetString(6);
            }
        }
    }

    /// <summary>
    /// Vector3.ToString gives "(x, y, z)", which becomes "x* y* z". This keeps commas out of the
    /// text and lets StringToVector split it on '*'.
    /// </summary>
    private string VectorToString(Vector3 vec)
    {
        string str = vec.ToString();
        str = str.Replace(",", "*");
        str = str.Replace("(", string.Empty);
        return str.Replace(")", string.Empty);
    }

    private Vector3 StringToVector(string vecStr)
    {
        string[] strArray = vecStr.Split(new [] { '*' });
        return new Vector3(float.Parse(strArray[0]), float.Parse(strArray[1]), float.Parse(strArray[2]));
    }

    public static ItemOtherInfo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ItemOtherInfo();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Holds the fields as a list of strings. Parsing happens only when a typed getter is called,
    /// so a bad value throws at that getter.
    /// </summary>
    private class InfoStuct
    {
        public List<string> infoList = new List<string>();

        public InfoStuct()
        {
        }

        public InfoStuct(string infoStr)
        {
            infoList.AddRange(infoStr.Split(new [] { '&' }));
        }

        public void AddInfo(string info)
        {
            infoList.Add(info);
        }

        public bool GetBool(int index)
        {
            return bool.Parse(infoList[index]);
        }

        public float GetFloat(int index)
        {
            return float.Parse(infoList[index]);
        }

        public int GetInt(int index)
        {
            return int.Parse(infoList[index]);
        }

        public string GetString(int index)
        {
            return infoList[index];
        }

        public string GetTotalInfoString()
        {
            string str = string.Empty;
            int index = 0;
            // Every field except the last is followed by '&', so there is no separator at the end:
            // ["a", "b", "c"] gives "a&b&c".
            while (index < infoList.Count - 1)
            {
                str = str + infoList[index] + "&";
                index++;
            }
            return str + infoList[infoList.Count - 1];
        }

        public bool hasValue(int index)
        {
            return index < infoList.Count;
        }
    }
}
