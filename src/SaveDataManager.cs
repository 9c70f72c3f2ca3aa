using UnityEngine;
using System;

/// <summary>
/// Keeps the save data in PlayerPrefs, every value under the key given, and writes each save
/// through at once so that a restart keeps it.
/// </summary>
public class SaveDataManager
{
	private const int MaxGameCount = 3;

	private const int MaxCardId = 96;

	private string key;

	public SaveDataManager(string key)
	{
		this.key = key;
	}

	/// <summary>
	/// The time one play takes to come back.
	/// </summary>
	public TimeSpan AddTime
	{
		get
		{
			return new TimeSpan(0, 5, 0);
		}
	}

	public int LoadGameCount()
	{
		return PlayerPrefs.GetInt(key + "GameCount", MaxGameCount);
	}

	public void SaveGameCount(int gameCount)
	{
		PlayerPrefs.SetInt(key + "GameCount", gameCount);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The due time of the next play as written by DateTime.ToString; the present moment until first
	/// saved.
	/// </summary>
	public string LoadCountUpTime()
	{
		return PlayerPrefs.GetString(key + "CountUpTime", DateTime.Now.ToString());
	}

	public void SaveCountUpTime(string countUpTime)
	{
		PlayerPrefs.SetString(key + "CountUpTime", countUpTime);
		PlayerPrefs.Save();
	}

	public bool[] LoadCollectionFlags()
	{
		return LoadFlags("CollectionFlags");
	}

	public void SaveCollectionFlags(bool[] flags)
	{
		SaveFlags("CollectionFlags", flags);
	}

	/// <summary>
	/// A flag still set marks a card won and not yet viewed in the card book (its "new" mark).
	/// </summary>
	public bool[] LoadCollectionOpenCardFlags()
	{
		return LoadFlags("CollectionOpenCardFlags");
	}

	public void SaveCollectionOpenCardFlags(bool[] flags)
	{
		SaveFlags("CollectionOpenCardFlags", flags);
	}

	public void ResetCollectionData()
	{
		SaveFlags("CollectionFlags", new bool[MaxCardId]);
		SaveFlags("CollectionOpenCardFlags", new bool[MaxCardId]);
	}

	public bool LoadVibratorSetting()
	{
		return LoadBool("VibratorSetting", true);
	}

	public void SaveVibratorSetting(bool isOn)
	{
		SaveBool("VibratorSetting", isOn);
	}

	public bool LoadSoundSetting()
	{
		return LoadBool("SoundSetting", true);
	}

	public void SaveSoundSetting(bool isOn)
	{
		SaveBool("SoundSetting", isOn);
	}

	public bool LoadNavigatorSetting()
	{
		return LoadBool("NavigatorSetting", false);
	}

	public void SaveNavigatorSetting(bool isOn)
	{
		SaveBool("NavigatorSetting", isOn);
	}

	/// <summary>
	/// True until SaveFirstBootFlag is called.
	/// </summary>
	public bool LoadFirstBootFlag()
	{
		return LoadBool("FirstBootFlag", true);
	}

	public void SaveFirstBootFlag()
	{
		SaveBool("FirstBootFlag", false);
	}

	private bool LoadBool(string name, bool defaultValue)
	{
		return PlayerPrefs.GetInt(key + name, defaultValue ? 1 : 0) == 1;
	}

	private void SaveBool(string name, bool value)
	{
		PlayerPrefs.SetInt(key + name, value ? 1 : 0);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The flags are kept as one string of 0 and 1, one character a card; all false until saved.
	/// </summary>
	private bool[] LoadFlags(string name)
	{
		string text = PlayerPrefs.GetString(key + name, "");
		bool[] flags = new bool[MaxCardId];
		for (int i = 0; i < MaxCardId && i < text.Length; i++)
		{
			flags[i] = text[i] == '1';
		}
		return flags;
	}

	private void SaveFlags(string name, bool[] flags)
	{
		char[] text = new char[flags.Length];
		for (int i = 0; i < flags.Length; i++)
		{
			text[i] = flags[i] ? '1' : '0';
		}
		PlayerPrefs.SetString(key + name, new string(text));
		PlayerPrefs.Save();
	}
}
