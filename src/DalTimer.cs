using System;
using System.Globalization;
using Pelnelin;

public static class DalTimer
{
    public static void SetupTimer(string key, DateTime date)
    {
        // Saved in the invariant culture's format, so a change of language still parses it back.
        Pelnelin.DalDataManager.SetString(key, date.ToString(CultureInfo.InvariantCulture));
        DalDataManager.Save();
    }
    public static TimeSpan GetRemainingTime(string key)
    {
        string str = DalDataManager.GetString(key, null);
        // An unset key reads as already expired.
        if (string.IsNullOrEmpty(str))
            return new TimeSpan(0, 0, 0, 0);
        DateTime date = Convert.ToDateTime(str, CultureInfo.InvariantCulture);
        return date.Subtract(DateTime.Now);
    }
}
