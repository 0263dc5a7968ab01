/*
 * Exposes the coin and star totals as static properties that read and write DalDataManager
 * directly under fixed keys.
 */
using Pelnelin;
using UnityEngine;

public static class CurrencyManager
{
    public static long CoinNumber
    {
        get => DalDataManager.GetLong("coin");
        set => DalDataManager.SetLong("coin", value);
    }

    public static long StarNumber
    {
        get => DalDataManager.GetLong("star");
        set => DalDataManager.SetLong("star", value);
    }
}
