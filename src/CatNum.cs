/*
 * Stores a large number as 23 float slots in base 1000, slot 0 lowest. The arithmetic operators
 * build a new CatNum and call refresh, which carries overflow upward and borrows to clear negative
 * slots. Comparisons read slots from the top down, and == is built on >= and <=. ToString and
 * LONGStringToCatnum use a comma list with a unit symbol after each slot; SHORTSringToCatNum reads
 * one number with a unit symbol, and ShowNum makes the display string.
 */
using UnityEngine;
using System;

public class CatNum
{
    /// <summary>
    /// Slot i is worth 1000^i: 1,234,567 is stored as 567, 234, 1 in slots 0 to 2.
    /// </summary>
    float[] nums = new float[23];
    public CatNum()
    {
    }
    /// <summary>
    /// Writes one slot without refresh, so a value above 999 stays in that slot until the next
    /// operator call.
    /// </summary>
    public CatNum(CatNumUnit u, uint num)
    {
        nums[(int)u] = num;
    }
    public void Zero()
    {
        for (int i = 0; i < nums.Length; i++)
            nums[i] = 0;
    }
    /// <summary>
    /// Equals and GetHashCode keep reference identity, while == compares values.
    /// </summary>
    public override bool Equals(object obj)
    {
        return base.Equals(obj);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    /// <summary>
    /// Goes through slots from low to high. A negative top slot, or one at -1000 or less, zeroes
    /// the whole number. Otherwise the slot borrows 1 from each higher positive slot, adding 999 to
    /// the slots between and 1000 to itself. Example: 995 in slot 0, 999 in slot 1 and 1 in slot 2
    /// come from -5, 0 and 2; if no higher slot is positive, the number is zeroed.
    /// </summary>
    CatNum refresh()
    {
        for (int i = 0; i < nums.Length; i++)
        {
            if (nums[i] < 0)
            {
                if (i + 1 == nums.Length || nums[i] <= -1000)
                    Zero();
                else
                {
                    bool flag = false;
                    for (int h = i + 1; h < nums.Length; h++)
                    {
                        if (nums[h] > 0)
                        {
                            flag = true;
                            nums[h]--;
                            for (int k = h - 1; k > i; k--)
                                nums[k] += 999;
                            nums[i] += 1000;
                        }
                    }
                    if (!flag)
                        Zero();
                }
            }
            // Carries whole thousands up: 2500 in slot 0 becomes 500 and adds 2 to slot 1. The
            // float % keeps any fraction, and the top slot never carries.
            if (nums[i] / 1000 >= 1 && i < nums.Length - 1)
            {
                nums[i + 1] += (int)nums[i] / 1000;
                nums[i] = nums[i] % 1000;
            }
        }
        return this;
    }
    static string getUnitString(CatNumUnit u, string end)
    {
        switch (u)
        {
            case CatNumUnit.A1:
                return "!" + end;
            case CatNumUnit.A2:
                return "@" + end;
            case CatNumUnit.A3:
                return "#" + end;
            case CatNumUnit.A4:
                return "$" + end;
            case CatNumUnit.A5:
                return "%" + end;
            case CatNumUnit.A6:
                return "^" + end;
            case CatNumUnit.A7:
                return "&" + end;
            case CatNumUnit.A8:
                return "~" + end;
            case CatNumUnit.A9:
                return "*" + end;
            case CatNumUnit.NONE:
                return "" + end;
            default:
                return u.ToString() + "" + end;
        }
    }
    public void printNum()
    {
        string txt = string.Empty;
        for (int i = 0; i < nums.Length; i++)
            txt += nums[i] + getUnitString((CatNumUnit)i, "||");
        Debug.Log(txt);
    }
    /// <summary>
    /// Shows the highest slot that is at least 1. Below 100 it merges with the next slot down and
    /// takes that unit: 12 in slot 2 and 345 in slot 1 give 12345 with slot 1's unit. A top slot of
    /// 100000 or more uses E1 notation with 'e' and the exponent raised by 66.
    /// </summary>
    public string ShowNum()
    {
        for (int i = nums.Length - 1; i >= 0; i--)
        {
            if (nums[i] >= 1)
            {
                if (nums[i] < 100)
                {
                    if (i > 0)
                        return (int)(nums[i - 1] + nums[i] * 1000) + getUnitString((CatNumUnit)(i - 1), "");
                    return (int)nums[i] + "" + "";
                }
                else if (nums[i] >= 100000 && i == nums.Length - 1)
                {
                    string strNum = nums[i].ToString("E1");
                    strNum = strNum.Replace('E', 'e');
                    string[] splitStr = strNum.Split('+');
                    if (splitStr.Length > 1)
                    {
                        int IntNum = int.Parse(splitStr[1]);
                        return splitStr[0] + (IntNum + 66);
                    }
                    return nums[i].ToString("E1");
                }
                else
                    return (int)nums[i] + getUnitString((CatNumUnit)i, "");
            }
        }
        return "0";
    }
    public override string ToString()
    {
        string txt = string.Empty;
        for (int i = 0; i < nums.Length; i++)
            txt += nums[i] + getUnitString((CatNumUnit)i, ",");
        return txt.Remove(txt.Length - 1, 1);
    }
    /// <summary>
    /// "0" gives zero. Any other string must have exactly 23 comma parts, or an error is logged and
    /// zero is returned. Each part after the first loses its last character, its unit symbol.
    /// </summary>
    public static CatNum LONGStringToCatnum(string s)
    {
        CatNum num = new CatNum();
        if (s == "0")
            return num;
        string[] split = s.Split(',');
        if (split.Length == num.nums.Length)
        {
            for (int i = 0; i < split.Length; i++)
            {
                if (i != 0)
                    num.nums[i] = float.Parse(split[i].Remove(split[i].Length - 1, 1));
                else
                    num.nums[i] = float.Parse(split[i]);
            }
        }
        else
            Debug.LogError("错误的数字长度");
        return num;
    }
    /// <summary>
    /// A plain unsigned integer goes into slot 0 unnormalized. Otherwise the last character is
    /// compared with each unit string, so only one-character units match, and the rest is parsed
    /// into that slot.
    /// </summary>
    public static CatNum SHORTSringToCatNum(string s)
    {
        CatNum num = new CatNum();
        if (s == "0")
            return num;
        uint INTnum = 0;
        if (uint.TryParse(s, out INTnum))
            num.nums[0] = INTnum;
        else
        {
            for (int i = 0; i < num.nums.Length; i++)
                if (s[s.Length - 1] + "" == getUnitString((CatNumUnit)i, ""))
                    num.nums[i] = float.Parse(s.Remove(s.Length - 1, 1));
        }
        return num;
    }
    /// <summary>
    /// Counts the digits of the rounded value; past 6 digits it scales to one decimal with a
    /// suffix. For example, 12,345,678 has 8 digits and is divided by 10^7, giving "1.2" plus the
    /// suffix; 10 digits divide by 10^8 instead.
    /// </summary>
    public static string ShowNum(float num)
    {
        int t = num.ToString("F0").Length;
        if (t > 6)
        {
            string extra = string.Empty;
            switch (t)
            {
                case 7:
                    extra = "百万";
                    break;
                case 8:
                    extra = "千万";
                    break;
                case 9:
                case 10:
                    extra = "亿";
                    break;
                default:
                    extra = "无穷";
                    break;
            }
            return (num / (1f * Mathf.Pow(10, t == 10 ? t - 2 : t - 1))).ToString("F1") + extra;
        }
        return num.ToString();
    }
    public static CatNum operator +(CatNum a, CatNum b)
    {
        CatNum n = new CatNum();
        for (int i = 0; i < a.nums.Length; i++)
        {
            n.nums[i] = a.nums[i] + b.nums[i];
            // Caps each slot at 1E+30 before normalizing.
            if (n.nums[i] > float.Parse("1E+30"))
                n.nums[i] = float.Parse("1E+30");
        }
        return n.refresh();
    }
    public static CatNum operator -(CatNum a, CatNum b)
    {
        CatNum n = new CatNum();
        for (int i = 0; i < a.nums.Length; i++)
            n.nums[i] = a.nums[i] - b.nums[i];
        return n.refresh();
    }
    /// <summary>
    /// The highest differing slot decides; equal numbers give false. This relies on both sides
    /// being normalized.
    /// </summary>
    public static bool operator >(CatNum a, CatNum b)
    {
        for (int i = a.nums.Length - 1; i >= 0; i--)
        {
            if (a.nums[i] > b.nums[i])
                return true;
            else if (a.nums[i] < b.nums[i])
                return false;
        }
        return false;
    }
    public static bool operator >=(CatNum a, CatNum b)
    {
        for (int i = a.nums.Length - 1; i >= 0; i--)
        {
            if (a.nums[i] > b.nums[i])
                return true;
            else if (a.nums[i] == b.nums[i])
                continue;
            else if (a.nums[i] < b.nums[i])
                return false;
        }
        return true;
    }
    public static bool operator <=(CatNum a, CatNum b)
    {
        for (int i = a.nums.Length - 1; i >= 0; i--)
        {
            if (a.nums[i] > b.nums[i])
                return false;
            else if (a.nums[i] == b.nums[i])
                continue;
            else if (a.nums[i] < b.nums[i])
                return true;
        }
        return true;

    }
    public static bool operator <(CatNum a, CatNum b)
    {
        for (int i = a.nums.Length - 1; i >= 0; i--)
        {
            if (a.nums[i] > b.nums[i])
                return false;
            else if (a.nums[i] < b.nums[i])
                return true;
        }
        return false;
    }
    public static CatNum operator *(CatNum a, float c)
    {
        CatNum n = new CatNum();
        for (int i = 0; i < a.nums.Length; i++)
        {
            n.nums[i] = a.nums[i] * c;
            if (n.nums[i] > float.Parse("1E+30"))
                n.nums[i] = float.Parse("1E+30");
        }
        return n.refresh();
    }
    /// <summary>
    /// Uses only b's highest positive slot i and expresses a in units of 1000^i. With 6 in slot 2
    /// of a and 3 in slot 1 of b, x = 6000 and the result is 2000; a b of zero returns 0.
    /// </summary>
    public static float operator /(CatNum a, CatNum b)
    {
        for (int i = a.nums.Length - 1; i >= 0; i--)
            if (b.nums[i] > 0)
            {
                double x = 0;
                for (int j = 0; j < a.nums.Length; j++)
                    x += a.nums[j] * Math.Pow(1000, j - i);
                return (float)(x / b.nums[i]);
            }
        return 0;
    }
    public static bool operator ==(CatNum a, CatNum b)
    {
        // Two nulls are equal, and a null and a non-null are not, so the operators never see null.
        if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            return ReferenceEquals(a, b);
        return a >= b && a <= b;
    }
    public static bool operator !=(CatNum a, CatNum b)
    {
        return !(a == b);
    }

}
