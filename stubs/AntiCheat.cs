// Replacement for CodeStage Anti-Cheat Toolkit: obscured types keep their values plainly; ObscuredPrefs stores through PlayerPrefs.
using System;
using System.Globalization;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        int v;
        public static implicit operator ObscuredInt(int v) => new ObscuredInt { v = v };
        public static implicit operator int(ObscuredInt o) => o.v;
        public override string ToString() => v.ToString();
    }

    public struct ObscuredLong
    {
        long v;
        public static implicit operator ObscuredLong(long v) => new ObscuredLong { v = v };
        public static implicit operator long(ObscuredLong o) => o.v;
        public override string ToString() => v.ToString();
        public string ToString(string format, IFormatProvider provider) => v.ToString(format, provider);
    }

    public struct ObscuredFloat
    {
        float v;
        public static implicit operator ObscuredFloat(float v) => new ObscuredFloat { v = v };
        public static implicit operator float(ObscuredFloat o) => o.v;
        public override string ToString() => v.ToString();
    }

    public struct ObscuredBool
    {
        bool v;
        public static implicit operator ObscuredBool(bool v) => new ObscuredBool { v = v };
        public static implicit operator bool(ObscuredBool o) => o.v;
        public override string ToString() => v.ToString();
    }

    public struct ObscuredString
    {
        string v;
        public static implicit operator ObscuredString(string v) => new ObscuredString { v = v };
        public static implicit operator string(ObscuredString o) => o.v;
        public override string ToString() => v;
    }

    // Same keys as PlayerPrefs; decimal and long kept as invariant strings; a missing key reads 0.
    public static class ObscuredPrefs
    {
        /// <summary>
        /// Keys and values are written unencrypted here, unlike the toolkit, which obscures both.
        /// </summary>
        public static int GetInt(string key) => PlayerPrefs.GetInt(key);
        public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);
        public static long GetLong(string key) => long.TryParse(PlayerPrefs.GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out long v) ? v : 0;
        public static void SetLong(string key, long value) => PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
        public static decimal GetDecimal(string key) => decimal.TryParse(PlayerPrefs.GetString(key), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal v) ? v : 0;
        public static void SetDecimal(string key, decimal value) => PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
        public static bool HasKey(string key) => PlayerPrefs.HasKey(key);
        public static void DeleteKey(string key) => PlayerPrefs.DeleteKey(key);
        public static void DeleteAll() => PlayerPrefs.DeleteAll();
    }
}

namespace CodeStage.AntiCheat.Storage
{
    internal class StorageStandIn { }
}

namespace CodeStage.AntiCheat.Utils
{
    internal class UtilsStandIn { }
}
