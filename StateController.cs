using UnityEngine;
using System;

/// <summary>
/// The game's state between scenes: the menu's x and the splash for the run, the rest in PlayerPrefs.
/// </summary>
public static class StateController
{
	public enum PlayerPrefsEnum
	{
		InitialCluster
	}

	// -15 until the menu saves its x: the splash is still to play.
	private static float mainMenuX = -15;

	public static bool HasShownSplash;

	public static float GetMainMenuX()
	{
		return mainMenuX;
	}

	public static void SetMainMenuX(float x)
	{
		mainMenuX = x;
	}

	public static void SaveToPrefs(PlayerPrefsEnum pref, object value)
	{
		PlayerPrefs.SetString(pref.ToString(), value.ToString());
	}

	public static SequencerLevelCluster.ClusterEnum GetSavedInitialCluster()
	{
		string saved = PlayerPrefs.GetString(PlayerPrefsEnum.InitialCluster.ToString(), 
									SequencerLevelCluster.ClusterEnum.LevelCluster1.ToString());
		return (SequencerLevelCluster.ClusterEnum) Enum.Parse(typeof(SequencerLevelCluster.ClusterEnum), saved);
	}

	public static bool GetPurchaseState(ShopController.PurchaseType purchase)
	{
		return PlayerPrefs.GetString(purchase.ToString(), "") == "paid";
	}

	internal static void SavePurchase(ShopController.PurchaseType purchase)
	{
		PlayerPrefs.SetString(purchase.ToString(), "paid");
	}
}
