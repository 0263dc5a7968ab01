using System;
using Pelnelin;

public static class DalTimer
{
    public static void SetupTimer(string key, DateTime date)
    {
        // Saved in the current culture's default format, which Convert.ToDateTime parses back.
        Pelnelin.DalDataManager.SetString(key, date.ToString());
        DalDataManager.Save();
    }
    public static TimeSpan GetRemainingTime(string key)
    {
        string str = DalDataManager.GetString(key, null);
        // An unset key reads as already expired.
        if (string.IsNullOrEmpty(str))
            return new TimeSpan(0, 0, 0, 0);
        DateTime date = Convert.ToDateTime(str);
        return date.Subtract(DateTime.Now);
    }
}
