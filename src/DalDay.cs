using System;
using Pelnelin;

public static class DalDay
{
	/// <summary>
	/// Keeps the date of the first start; later starts leave it as it is.
	/// </summary>
	public static void Init()
	{
		if (string.IsNullOrEmpty(DalDataManager.GetString("first_day", null)))
		{
			DalDataManager.SetString("first_day", DateTime.Now.ToString());
			// Saved at once, since Preload reloads the save data right after.
			DalDataManager.Save();
		}
	}
}
