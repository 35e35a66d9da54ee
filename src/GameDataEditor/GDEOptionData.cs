/*
 * Holds one option record's thirteen values as private fields and mirrors every change to saved
 * data through GDEDataManager, under names built from recordKey, an underscore and the field's
 * name. Loading fills the fields from a dictionary first and then applies saved values on top. The
 * Reset methods restore a field's default in storage and copy it back from the dictionary
 * GDEDataManager returns. Loading and resetting write the fields directly, so those paths never
 * trigger the setters' write-through. The record key must be set, by the keyed constructor or by a
 * load, before values are written, or saved names start with a bare underscore.
 */
namespace GameDataEditor
{
public class GDEOptionData : IGDEData
{
	/// <summary>
	/// Starts with an empty key, so a setter called before LoadFromDict or LoadFromSavedData saves
	/// under names such as _isMute.
	/// </summary>
	public GDEOptionData()
	{
		recordKey = string.Empty;
	}
	public GDEOptionData(string key)
	{
		recordKey = key;
	}

	/// <summary>
	/// These strings are both the field names in the data dictionary and the suffixes of saved
	/// names; renaming one changes both, so values saved under the old name would no longer be read
	/// back.
	/// </summary>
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
            // A write happens only on a real change, so setting the same value twice saves once;
            // with key Option0, setting true saves Option0_isCampaign as true.
            if( _isCampaign != value )
            {
                _isCampaign = value;
                GDEDataManager.SetBool(recordKey + "_" + isCampaignKey, _isCampaign);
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
                GDEDataManager.SetBool(recordKey + "_" + isMuteKey, _isMute);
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
                GDEDataManager.SetBool(recordKey + "_" + isWriteReviewKey, _isWriteReview);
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
                GDEDataManager.SetBool(recordKey + "_" + isCrossPromoJumpuKey, _isCrossPromoJumpu);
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
                GDEDataManager.SetBool(recordKey + "_" + isCrossPromoCheesyKey, _isCrossPromoCheesy);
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
                GDEDataManager.SetInt(recordKey + "_" + beginnerProgressKey, _beginnerProgress);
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
            // The setter saves whatever it is given; the only comparison is inequality with the
            // old value, so a lower score replaces a higher one.
            if( _bestScore != value )
            {
                _bestScore = value;
                GDEDataManager.SetInt(recordKey + "_" + bestScoreKey, _bestScore);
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
            // Each assignment is a separate save, so incrementing means reading, adding and
            // assigning, as in playCount = playCount + 1.
            if( _playCount != value )
            {
                _playCount = value;
                GDEDataManager.SetInt(recordKey + "_" + playCountKey, _playCount);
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
            // String comparison is by value, so assigning an equal string from another source
            // saves nothing; assigning null over a non-null value does call SetString with null.
            if( _deviceID != value )
            {
                _deviceID = value;
                GDEDataManager.SetString(recordKey + "_" + deviceIDKey, _deviceID);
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
                GDEDataManager.SetString(recordKey + "_" + languageKey, _language);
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
                GDEDataManager.SetString(recordKey + "_" + lastFreeGiftTimeKey, _lastFreeGiftTime);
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
                GDEDataManager.SetString(recordKey + "_" + lastDailyGiftTimeKey, _lastDailyGiftTime);
            }
		}
	}

	/// <summary>
	/// The value is stored exactly as given; nothing here checks that it matches any Char key.
	/// </summary>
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
                GDEDataManager.SetString(recordKey + "_" + curCharKeyKey, _curCharKey);
            }
		}
	}



	/// <summary>
	/// Dictionary values act as defaults: they are copied straight into the fields, then
	/// LoadFromSavedData passes each field as the fallback to its saved lookup; a null dict skips
	/// straight to saved data, using whatever values the fields already held.
	/// </summary>
	public override void LoadFromDict( string dataKey, System.Collections.Generic.Dictionary<string, System.Object> dict) 
	{
		recordKey = dataKey;
		if (dict == null) 
		{
			LoadFromSavedData (dataKey);
			return;
		}

		// Under C# rules each TryGet call must assign its out field, so every one of these fields
		// is overwritten here whether or not its key is in dict.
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

		// This must run after the dictionary reads because it uses the current field values as
		// fallbacks; reversing the order would let dictionary values replace saved ones.
		LoadFromSavedData(dataKey);
	}

	/// <summary>
	/// Each lookup passes the field's current value as its fallback, so on a new instance the
	/// fallbacks are false, 0 or null, while after LoadFromDict they are the dictionary values.
	/// </summary>
	public override void LoadFromSavedData(string dataKey)
	{
		recordKey = dataKey;
		_isCampaign = GDEDataManager.GetBool(recordKey + "_" + isCampaignKey, _isCampaign);
		_isMute = GDEDataManager.GetBool(recordKey + "_" + isMuteKey, _isMute);
		_isWriteReview = GDEDataManager.GetBool(recordKey + "_" + isWriteReviewKey, _isWriteReview);
		_isCrossPromoJumpu = GDEDataManager.GetBool(recordKey + "_" + isCrossPromoJumpuKey, _isCrossPromoJumpu);
		_isCrossPromoCheesy = GDEDataManager.GetBool(recordKey + "_" + isCrossPromoCheesyKey, _isCrossPromoCheesy);
		_beginnerProgress = GDEDataManager.GetInt(recordKey + "_" + beginnerProgressKey, _beginnerProgress);
		_bestScore = GDEDataManager.GetInt(recordKey + "_" + bestScoreKey, _bestScore);
		_playCount = GDEDataManager.GetInt(recordKey + "_" + playCountKey, _playCount);
		_deviceID = GDEDataManager.GetString(recordKey + "_" + deviceIDKey, _deviceID);
		_language = GDEDataManager.GetString(recordKey + "_" + languageKey, _language);
		_lastFreeGiftTime = GDEDataManager.GetString(recordKey + "_" + lastFreeGiftTimeKey, _lastFreeGiftTime);
		_lastDailyGiftTime = GDEDataManager.GetString(recordKey + "_" + lastDailyGiftTimeKey, _lastDailyGiftTime);
		_curCharKey = GDEDataManager.GetString(recordKey + "_" + curCharKeyKey, _curCharKey);
	}
	
	/// <summary>
	/// Storage is reset first and only then is the record's dictionary fetched, so the field is
	/// refreshed from what GDEDataManager holds after the reset; the value goes into the backing
	/// field, so the setter's save is not repeated.
	/// </summary>
	public void Reset_isCampaign()
	{
		GDEDataManager.ResetToDefault(recordKey, isCampaignKey);
		System.Collections.Generic.Dictionary<string, System.Object> dict;
		GDEDataManager.Get(recordKey, out dict);
		dict.TryGetBool( isCampaignKey, out _isCampaign);
	}
	public void Reset_isMute()
	{
		GDEDataManager.ResetToDefault(recordKey, isMuteKey);
		System.Collections.Generic.Dictionary<string, System.Object> dict;
		GDEDataManager.Get(recordKey, out dict);
		dict.TryGetBool( isMuteKey, out _isMute);
	}
	public void Reset_isWriteReview()
	{
		GDEDataManager.ResetToDefault(recordKey, isWriteReviewKey);
		System.Collections.Generic.Dictionary<string, System.Object> dict;
		GDEDataManager.Get(recordKey, out dict);
		dict.TryGetBool( isWriteReviewKey, out _isWriteReview);
	}
	public void Reset_isCrossPromoJumpu()
	{
		GDEDataManager.ResetToDefault(recordKey, isCrossPromoJumpuKey);
		System.Collections.Generic.Dictionary<string, System.Object> dict;
		GDEDataManager.Get(recordKey, out dict);
		dict.TryGetBool( isCrossPromoJumpuKey, out _isCrossPromoJumpu);
	}
	public void Reset_isCrossPromoCheesy()
	{
		GDEDataManager.ResetToDefault(recordKey, isCrossPromoCheesyKey);
		System.Collections.Generic.Dictionary<string, System.Object> dict;
		GDEDataManager.Get(recordKey, out dict);
		dict.TryGetBool( isCrossPromoCheesyKey, out _isCrossPromoCheesy);
	}
	/// <summary>
	/// Same two-step pattern for an int field; only beginnerProgress is refreshed, and the other
	/// fields keep their in-memory values.
	/// </summary>
	public void Reset_beginnerProgress()
	{
		GDEDataManager.ResetToDefault(recordKey, beginnerProgressKey);
		System.Collections.Generic.Dictionary<string, System.Object> dict;
		GDEDataManager.Get(recordKey, out dict);
		dict.TryGetInt( beginnerProgressKey, out _beginnerProgress);
	}
	public void Reset_bestScore()
	{
		GDEDataManager.ResetToDefault(recordKey, bestScoreKey);
		System.Collections.Generic.Dictionary<string, System.Object> dict;
		GDEDataManager.Get(recordKey, out dict);
		dict.TryGetInt( bestScoreKey, out _bestScore);
	}
	public void Reset_playCount()
	{
		GDEDataManager.ResetToDefault(recordKey, playCountKey);
		System.Collections.Generic.Dictionary<string, System.Object> dict;
		GDEDataManager.Get(recordKey, out dict);
		dict.TryGetInt( playCountKey, out _playCount);
	}
	/// <summary>
	/// String fields reset the same way; TryGetString must assign _deviceID even when the
	/// dictionary has no deviceID entry.
	/// </summary>
	public void Reset_deviceID()
	{
		GDEDataManager.ResetToDefault(recordKey, deviceIDKey);
		System.Collections.Generic.Dictionary<string, System.Object> dict;
		GDEDataManager.Get(recordKey, out dict);
		dict.TryGetString( deviceIDKey, out _deviceID);
	}
	public void Reset_language()
	{
		GDEDataManager.ResetToDefault(recordKey, languageKey);
		System.Collections.Generic.Dictionary<string, System.Object> dict;
		GDEDataManager.Get(recordKey, out dict);
		dict.TryGetString( languageKey, out _language);
	}
	public void Reset_lastFreeGiftTime()
	{
		GDEDataManager.ResetToDefault(recordKey, lastFreeGiftTimeKey);
		System.Collections.Generic.Dictionary<string, System.Object> dict;
		GDEDataManager.Get(recordKey, out dict);
		dict.TryGetString( lastFreeGiftTimeKey, out _lastFreeGiftTime);
	}
	public void Reset_lastDailyGiftTime()
	{
		GDEDataManager.ResetToDefault(recordKey, lastDailyGiftTimeKey);
		System.Collections.Generic.Dictionary<string, System.Object> dict;
		GDEDataManager.Get(recordKey, out dict);
		dict.TryGetString( lastDailyGiftTimeKey, out _lastDailyGiftTime);
	}
	public void Reset_curCharKey()
	{
		GDEDataManager.ResetToDefault(recordKey, curCharKeyKey);
		System.Collections.Generic.Dictionary<string, System.Object> dict;
		GDEDataManager.Get(recordKey, out dict);
		dict.TryGetString( curCharKeyKey, out _curCharKey);
	}
	/// <summary>
	/// Resets all thirteen keys, in an order unlike the declaration order, then reloads every field
	/// through LoadFromDict, which also reapplies saved data on top of the dictionary values.
	/// </summary>
	public void ResetAll()
	{
		GDEDataManager.ResetToDefault(recordKey, isCampaignKey);
		GDEDataManager.ResetToDefault(recordKey, deviceIDKey);
		GDEDataManager.ResetToDefault(recordKey, languageKey);
		GDEDataManager.ResetToDefault(recordKey, isMuteKey);
		GDEDataManager.ResetToDefault(recordKey, isWriteReviewKey);
		GDEDataManager.ResetToDefault(recordKey, lastFreeGiftTimeKey);
		GDEDataManager.ResetToDefault(recordKey, lastDailyGiftTimeKey);
		GDEDataManager.ResetToDefault(recordKey, beginnerProgressKey);
		GDEDataManager.ResetToDefault(recordKey, curCharKeyKey);
		GDEDataManager.ResetToDefault(recordKey, bestScoreKey);
		GDEDataManager.ResetToDefault(recordKey, playCountKey);
		GDEDataManager.ResetToDefault(recordKey, isCrossPromoJumpuKey);
		GDEDataManager.ResetToDefault(recordKey, isCrossPromoCheesyKey);
		// If Get yields a null dict, LoadFromDict falls back to LoadFromSavedData alone, with the
		// current fields as fallbacks.
		System.Collections.Generic.Dictionary<string, System.Object> dict;
		GDEDataManager.Get(recordKey, out dict);
		LoadFromDict(recordKey, dict);
	}
}
}
