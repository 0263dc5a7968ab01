using UnityEngine;

/// <summary>
/// Collects picked coins. What is collected since the last checkpoint is given back by a
/// checkpoint restart; after HideCoins (a replayed level) no coin shows again.
/// </summary>
public class CoinSystem
{
	Coin[] coins;
	// Coins taken before the last checkpoint reached.
	bool[] committed;
	int committedCount;
	bool coinsHidden;

	public int NumberOfCollectedCoins { get; private set; }

	public void Init()
	{
		coins = Object.FindObjectsOfType<Coin>();
		committed = new bool[coins.Length];
	}

	public void Step(float deltaTime)
	{
		foreach (var coin in coins)
		{
			if (coin.picked && !coin.IsHidden)
			{
				coin.Hide();
				NumberOfCollectedCoins++;
				// Each coin sounds a little higher than the one before.
				coin.PlayPickedSound(1f + 0.1f * (NumberOfCollectedCoins - 1));
			}
		}
	}

	public void CheckPointReached()
	{
		committedCount = NumberOfCollectedCoins;
		for (int i = 0; i < coins.Length; i++)
		{
			committed[i] = coins[i].IsHidden;
		}
	}

	public void ResetToCheckpoint()
	{
		NumberOfCollectedCoins = committedCount;
		for (int i = 0; i < coins.Length; i++)
		{
			if (!committed[i])
			{
				Restore(coins[i]);
			}
		}
	}

	public void Reset()
	{
		NumberOfCollectedCoins = 0;
		committedCount = 0;
		for (int i = 0; i < coins.Length; i++)
		{
			committed[i] = false;
			Restore(coins[i]);
		}
	}

	public void HideCoins()
	{
		coinsHidden = true;
		foreach (var coin in coins)
		{
			coin.Hide();
		}
	}

	void Restore(Coin coin)
	{
		coin.picked = false;
		if (!coinsHidden)
		{
			coin.Show();
		}
	}
}
