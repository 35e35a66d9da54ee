/*
 * Holds a text record's Korean and English values and saves each change through GDEDataManager
 * under recordKey, an underscore and the language name, for example NOTICE_English for the key
 * NOTICE. Loading and resetting follow the same order as the option record: dictionary values
 * first, then saved values over them. Resets copy the value back from the dictionary into the
 * fields without saving again.
 */
namespace GameDataEditor
{
public class GDEStringData : IGDEData
{
	public GDEStringData()
	{
		recordKey = string.Empty;
	}
	public GDEStringData(string key)
	{
		recordKey = key;
	}

	private static string KoreanKey  = "Korean";
	private static string EnglishKey  = "English";

	private string _Korean;
	public string Korean
	{
		get
		{
			return _Korean;
		}
		set
		{
            // Only a changed value is saved; assigning the same string again makes no SetString
            // call.
            if( _Korean != value )
            {
                _Korean = value;
                GDEDataManager.SetString(recordKey + "_" + KoreanKey, _Korean);
            }
		}
	}

	private string _English;
	public string English
	{
		get
		{
			return _English;
		}
		set
		{
            if( _English != value )
            {
                _English = value;
                GDEDataManager.SetString(recordKey + "_" + EnglishKey, _English);
            }
		}
	}



	public override void LoadFromDict( string dataKey, System.Collections.Generic.Dictionary<string, System.Object> dict) 
	{
		recordKey = dataKey;
		if (dict == null) 
		{
			LoadFromSavedData (dataKey);
			return;
		}

		dict.TryGetString( KoreanKey, out _Korean);
		dict.TryGetString( EnglishKey, out _English);

		// This runs after the dictionary reads because the current fields serve as fallbacks for
		// the saved lookups.
		LoadFromSavedData(dataKey);
	}

	public override void LoadFromSavedData(string dataKey)
	{
		recordKey = dataKey;
		_Korean = GDEDataManager.GetString(recordKey + "_" + KoreanKey, _Korean);
		_English = GDEDataManager.GetString(recordKey + "_" + EnglishKey, _English);
	}
	
	public void Reset_Korean()
	{
		GDEDataManager.ResetToDefault(recordKey, KoreanKey);
		System.Collections.Generic.Dictionary<string, System.Object> dict;
		GDEDataManager.Get(recordKey, out dict);
		dict.TryGetString( KoreanKey, out _Korean);
	}
	public void Reset_English()
	{
		GDEDataManager.ResetToDefault(recordKey, EnglishKey);
		System.Collections.Generic.Dictionary<string, System.Object> dict;
		GDEDataManager.Get(recordKey, out dict);
		dict.TryGetString( EnglishKey, out _English);
	}
	/// <summary>
	/// Both languages are reset in storage before the dictionary is fetched, so the reload sees the
	/// data as it stands after the reset.
	/// </summary>
	public void ResetAll()
	{
		GDEDataManager.ResetToDefault(recordKey, KoreanKey);
		GDEDataManager.ResetToDefault(recordKey, EnglishKey);
		System.Collections.Generic.Dictionary<string, System.Object> dict;
		GDEDataManager.Get(recordKey, out dict);
		LoadFromDict(recordKey, dict);
	}
}
}
