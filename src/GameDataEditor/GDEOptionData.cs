namespace GameDataEditor
{
/// <summary>
/// Player options record. Each field is stored under the name key + "_" + field name, e.g. key
/// "Option0" and bestScore give "Option0_bestScore". Renaming a field key string loses what was
/// saved under the old name.
/// </summary>
public class GDEOptionData : IGDEData
{
	public GDEOptionData()
	{
		ox = string.Empty;
	}
	/// <summary>
	/// The parameterless constructor leaves the key empty, so saved names would start with "_"
	/// until LoadFromDict or LoadFromSavedData sets the key.
	/// </summary>
	public GDEOptionData(string key)
	{
		ox = key;
	}

	private static string isCampaignKey  = "isCampaign";
	private static string isMuteKey  = "isMute";
	private static string isWriteReviewKey  = "isWriteReview";
	private static string isCrossPromoJumpuKey  = "isCrossPromoJumpu";
	private static string isCrossPromoCheesyKey  = "isCrossPromoCheesy";
	private static string beginnerProgressKey  = "beginnerProgress";
	private static string bestScoreKey  = "bestScore";
	private static string playCountKey  = "playCount";
	private static string deviceIDKey  = "deviceID";
	private static string languageKey  = "language";
	private static string lastFreeGiftTimeKey  = "lastFreeGiftTime";
	private static string lastDailyGiftTimeKey  = "lastDailyGiftTime";
	private static string curCharKeyKey  = "curCharKey";

	private bool _isCampaign;
	public bool isCampaign
	{
		get
		{
			return _isCampaign;
		}
		set
		{
            // Setters save only when the value changes. Assigning the current value writes
            // nothing.
            if( _isCampaign != value )
            {
                _isCampaign = value;
                GDEDataManager.SetBool(ox + "_" + isCampaignKey, _isCampaign);
            }
		}
	}

	private bool _isMute;
	public bool isMute
	{
		get
		{
			return _isMute;
		}
		set
		{
            if( _isMute != value )
            {
                _isMute = value;
                GDEDataManager.SetBool(ox + "_" + isMuteKey, _isMute);
            }
		}
	}

	private bool _isWriteReview;
	public bool isWriteReview
	{
		get
		{
			return _isWriteReview;
		}
		set
		{
            if( _isWriteReview != value )
            {
                _isWriteReview = value;
                GDEDataManager.SetBool(ox + "_" + isWriteReviewKey, _isWriteReview);
            }
		}
	}

	private bool _isCrossPromoJumpu;
	public bool isCrossPromoJumpu
	{
		get
		{
			return _isCrossPromoJumpu;
		}
		set
		{
            if( _isCrossPromoJumpu != value )
            {
                _isCrossPromoJumpu = value;
                GDEDataManager.SetBool(ox + "_" + isCrossPromoJumpuKey, _isCrossPromoJumpu);
            }
		}
	}

	private bool _isCrossPromoCheesy;
	public bool isCrossPromoCheesy
	{
		get
		{
			return _isCrossPromoCheesy;
		}
		set
		{
            if( _isCrossPromoCheesy != value )
            {
                _isCrossPromoCheesy = value;
                GDEDataManager.SetBool(ox + "_" + isCrossPromoCheesyKey, _isCrossPromoCheesy);
            }
		}
	}

	private int _beginnerProgress;
	public int beginnerProgress
	{
		get
		{
			return _beginnerProgress;
		}
		set
		{
            if( _beginnerProgress != value )
            {
                _beginnerProgress = value;
                GDEDataManager.SetInt(ox + "_" + beginnerProgressKey, _beginnerProgress);
            }
		}
	}

	private int _bestScore;
	public int bestScore
	{
		get
		{
			return _bestScore;
		}
		set
		{
            if( _bestScore != value )
            {
                _bestScore = value;
                GDEDataManager.SetInt(ox + "_" + bestScoreKey, _bestScore);
            }
		}
	}

	private int _playCount;
	public int playCount
	{
		get
		{
			return _playCount;
		}
		set
		{
            if( _playCount != value )
            {
                _playCount = value;
                GDEDataManager.SetInt(ox + "_" + playCountKey, _playCount);
            }
		}
	}

	private string _deviceID;
	public string deviceID
	{
		get
		{
			return _deviceID;
		}
		set
		{
            // String != compares contents, so an equal string built elsewhere does not cause a
            // save.
            if( _deviceID != value )
            {
                _deviceID = value;
                GDEDataManager.SetString(ox + "_" + deviceIDKey, _deviceID);
            }
		}
	}

	private string _language;
	public string language
	{
		get
		{
			return _language;
		}
		set
		{
            if( _language != value )
            {
                _language = value;
                GDEDataManager.SetString(ox + "_" + languageKey, _language);
            }
		}
	}

	private string _lastFreeGiftTime;
	public string lastFreeGiftTime
	{
		get
		{
			return _lastFreeGiftTime;
		}
		set
		{
            if( _lastFreeGiftTime != value )
            {
                _lastFreeGiftTime = value;
                GDEDataManager.SetString(ox + "_" + lastFreeGiftTimeKey, _lastFreeGiftTime);
            }
		}
	}

	private string _lastDailyGiftTime;
	public string lastDailyGiftTime
	{
		get
		{
			return _lastDailyGiftTime;
		}
		set
		{
            if( _lastDailyGiftTime != value )
            {
                _lastDailyGiftTime = value;
                GDEDataManager.SetString(ox + "_" + lastDailyGiftTimeKey, _lastDailyGiftTime);
            }
		}
	}

	private string _curCharKey;
	public string curCharKey
	{
		get
		{
			return _curCharKey;
		}
		set
		{
            if( _curCharKey != value )
            {
                _curCharKey = value;
                GDEDataManager.SetString(ox + "_" + curCharKeyKey, _curCharKey);
            }
		}
	}



	/// <summary>
	/// Loads the stored defaults first, then LoadFromSavedData lays saved values over them. Fields
	/// with no saved entry keep the default. Changing this order would let the defaults overwrite
	/// what the player saved.
	/// </summary>
	public override void LoadFromDict( string dataKey, System.Collections.Generic.Dictionary<string, System.Object> dict) 
	{
		ox = dataKey;
		// With no defaults dictionary, only saved values are read. Each field with no saved entry
		// keeps whatever value it already had.
		if (dict == null) 
		{
			LoadFromSavedData (dataKey);
			return;
		}

		dict.TryGetBool( isCampaignKey, out _isCampaign);
		dict.TryGetBool( isMuteKey, out _isMute);
		dict.TryGetBool( isWriteReviewKey, out _isWriteReview);
		dict.TryGetBool( isCrossPromoJumpuKey, out _isCrossPromoJumpu);
		dict.TryGetBool( isCrossPromoCheesyKey, out _isCrossPromoCheesy);
		dict.TryGetInt( beginnerProgressKey, out _beginnerProgress);
		dict.TryGetInt( bestScoreKey, out _bestScore);
		dict.TryGetInt( playCountKey, out _playCount);
		dict.TryGetString( deviceIDKey, out _deviceID);
		dict.TryGetString( languageKey, out _language);
		dict.TryGetString( lastFreeGiftTimeKey, out _lastFreeGiftTime);
		dict.TryGetString( lastDailyGiftTimeKey, out _lastDailyGiftTime);
		dict.TryGetString( curCharKeyKey, out _curCharKey);

		LoadFromSavedData(dataKey);
	}

	/// <summary>
	/// Each current field value is passed as the fallback, so a missing saved entry leaves that
	/// field unchanged rather than clearing it.
	/// </summary>
	public override void LoadFromSavedData(string dataKey)
	{
		ox = dataKey;
		_isCampaign = GDEDataManager.GetBool(ox + "_" + isCampaignKey, _isCampaign);
		_isMute = GDEDataManager.GetBool(ox + "_" + isMuteKey, _isMute);
		_isWriteReview = GDEDataManager.GetBool(ox + "_" + isWriteReviewKey, _isWriteReview);
		_isCrossPromoJumpu = GDEDataManager.GetBool(ox + "_" + isCrossPromoJumpuKey, _isCrossPromoJumpu);
		_isCrossPromoCheesy = GDEDataManager.GetBool(ox + "_" + isCrossPromoCheesyKey, _isCrossPromoCheesy);
		_beginnerProgress = GDEDataManager.GetInt(ox + "_" + beginnerProgressKey, _beginnerProgress);
		_bestScore = GDEDataManager.GetInt(ox + "_" + bestScoreKey, _bestScore);
		_playCount = GDEDataManager.GetInt(ox + "_" + playCountKey, _playCount);
		_deviceID = GDEDataManager.GetString(ox + "_" + deviceIDKey, _deviceID);
		_language = GDEDataManager.GetString(ox + "_" + languageKey, _language);
		_lastFreeGiftTime = GDEDataManager.GetString(ox + "_" + lastFreeGiftTimeKey, _lastFreeGiftTime);
		_lastDailyGiftTime = GDEDataManager.GetString(ox + "_" + lastDailyGiftTimeKey, _lastDailyGiftTime);
		_curCharKey = GDEDataManager.GetString(ox + "_" + curCharKeyKey, _curCharKey);
	}
	
	/// <summary>
	/// Each Reset_ method resets one stored entry, then reads the default back into the field from
	/// the dictionary that Get returns. The setter is bypassed, so nothing is saved again.
	/// </summary>
	public void Reset_isCampaign()
	{
		GDEDataManager.ResetToDefault(ox, isCampaignKey);
		System.Collections.Generic.Dictionary<string, System.Object> dict;
		GDEDataManager.Get(ox, out dict);
		dict.TryGetBool( isCampaignKey, out _isCampaign);
	}
	public void Reset_isMute()
	{
		GDEDataManager.ResetToDefault(ox, isMuteKey);
		System.Collections.Generic.Dictionary<string, System.Object> dict;
		GDEDataManager.Get(ox, out dict);
		dict.TryGetBool( isMuteKey, out _isMute);
	}
	public void Reset_isWriteReview()
	{
		GDEDataManager.ResetToDefault(ox, isWriteReviewKey);
		System.Collections.Generic.Dictionary<string, System.Object> dict;
		GDEDataManager.Get(ox, out dict);
		dict.TryGetBool( isWriteReviewKey, out _isWriteReview);
	}
	public void Reset_isCrossPromoJumpu()
	{
		GDEDataManager.ResetToDefault(ox, isCrossPromoJumpuKey);
		System.Collections.Generic.Dictionary<string, System.Object> dict;
		GDEDataManager.Get(ox, out dict);
		dict.TryGetBool( isCrossPromoJumpuKey, out _isCrossPromoJumpu);
	}
	public void Reset_isCrossPromoCheesy()
	{
		GDEDataManager.ResetToDefault(ox, isCrossPromoCheesyKey);
		System.Collections.Generic.Dictionary<string, System.Object> dict;
		GDEDataManager.Get(ox, out dict);
		dict.TryGetBool( isCrossPromoCheesyKey, out _isCrossPromoCheesy);
	}
	public void Reset_beginnerProgress()
	{
		GDEDataManager.ResetToDefault(ox, beginnerProgressKey);
		System.Collections.Generic.Dictionary<string, System.Object> dict;
		GDEDataManager.Get(ox, out dict);
		dict.TryGetInt( beginnerProgressKey, out _beginnerProgress);
	}
	public void Reset_bestScore()
	{
		GDEDataManager.ResetToDefault(ox, bestScoreKey);
		System.Collections.Generic.Dictionary<string, System.Object> dict;
		GDEDataManager.Get(ox, out dict);
		dict.TryGetInt( bestScoreKey, out _bestScore);
	}
	public void Reset_playCount()
	{
		GDEDataManager.ResetToDefault(ox, playCountKey);
		System.Collections.Generic.Dictionary<string, System.Object> dict;
		GDEDataManager.Get(ox, out dict);
		dict.TryGetInt( playCountKey, out _playCount);
	}
	public void Reset_deviceID()
	{
		GDEDataManager.ResetToDefault(ox, deviceIDKey);
		System.Collections.Generic.Dictionary<string, System.Object> dict;
		GDEDataManager.Get(ox, out dict);
		dict.TryGetString( deviceIDKey, out _deviceID);
	}
	public void Reset_language()
	{
		GDEDataManager.ResetToDefault(ox, languageKey);
		System.Collections.Generic.Dictionary<string, System.Object> dict;
		GDEDataManager.Get(ox, out dict);
		dict.TryGetString( languageKey, out _language);
	}
	public void Reset_lastFreeGiftTime()
	{
		GDEDataManager.ResetToDefault(ox, lastFreeGiftTimeKey);
		System.Collections.Generic.Dictionary<string, System.Object> dict;
		GDEDataManager.Get(ox, out dict);
		dict.TryGetString( lastFreeGiftTimeKey, out _lastFreeGiftTime);
	}
	public void Reset_lastDailyGiftTime()
	{
		GDEDataManager.ResetToDefault(ox, lastDailyGiftTimeKey);
		System.Collections.Generic.Dictionary<string, System.Object> dict;
		GDEDataManager.Get(ox, out dict);
		dict.TryGetString( lastDailyGiftTimeKey, out _lastDailyGiftTime);
	}
	public void Reset_curCharKey()
	{
		GDEDataManager.ResetToDefault(ox, curCharKeyKey);
		System.Collections.Generic.Dictionary<string, System.Object> dict;
		GDEDataManager.Get(ox, out dict);
		dict.TryGetString( curCharKeyKey, out _curCharKey);
	}
	/// <summary>
	/// Resets every field. The order here differs from the declaration order; each call handles its
	/// own key.
	/// </summary>
	public void ResetAll()
	{
		GDEDataManager.ResetToDefault(ox, isCampaignKey);
		GDEDataManager.ResetToDefault(ox, deviceIDKey);
		GDEDataManager.ResetToDefault(ox, languageKey);
		GDEDataManager.ResetToDefault(ox, isMuteKey);
		GDEDataManager.ResetToDefault(ox, isWriteReviewKey);
		GDEDataManager.ResetToDefault(ox, lastFreeGiftTimeKey);
		GDEDataManager.ResetToDefault(ox, lastDailyGiftTimeKey);
		GDEDataManager.ResetToDefault(ox, beginnerProgressKey);
		GDEDataManager.ResetToDefault(ox, curCharKeyKey);
		GDEDataManager.ResetToDefault(ox, bestScoreKey);
		GDEDataManager.ResetToDefault(ox, playCountKey);
		GDEDataManager.ResetToDefault(ox, isCrossPromoJumpuKey);
		GDEDataManager.ResetToDefault(ox, isCrossPromoCheesyKey);
		// Reloading through LoadFromDict takes defaults first and then any saved entry that still
		// exists after the resets.
		System.Collections.Generic.Dictionary<string, System.Object> dict;
		GDEDataManager.Get(ox, out dict);
		LoadFromDict(ox, dict);
	}
}
}
