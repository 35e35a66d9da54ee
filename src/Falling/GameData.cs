/*
 * Holds the game's loaded data tables and saved options as a singleton. Awake initialises the GDE
 * data manager. LoadTable then fills the drip text array and the per-character table indexed by
 * CharKey, and LoadOption fetches the option record and applies its mute setting. Character
 * lookups, ownership changes from purchases, gift cooldowns and localized strings all read or
 * write these shared records, so LoadTable and LoadOption must run before them.
 */
using GameDataEditor;
using Polo;
using DisableLogging;
using System;

namespace Falling
{
    public class GameData : Singleton<GameData>
    {
        /// <summary>
        /// One slot per CharKey value below CHAR_KEY_MAX; a slot stays null when the table has no
        /// record named after that key.
        /// </summary>
        public GDECharData[] charInfo = new GDECharData[(int)CharKey.CHAR_KEY_MAX];
        public GDEOptionData optionData;
        public bool IsLoaded = false;
        
        
        protected string[] drips;   
        
        /// <summary>
        /// Cooldowns are in DateTime ticks of 100 nanoseconds: 216000000000 ticks is 21600 seconds
        /// (6 hours) for the free gift, and 1800000000 ticks is 180 seconds for the movie gift.
        /// </summary>
        protected const Int64 FREE_GIFT_TIME = 216000000000;
        protected const Int64 MOVIE_GIFT_TIME = 1800000000;

        void Awake()
        {
            GDEDataManager.Init("gde_data", false);
        }

        public void LoadTable() 
        {
            // Drip records are keyed by their index as a string, from "0" upward. The array is
            // sized to the whole dictionary, so indexes with no drip record stay null.
            drips = new string[GDEDataManager.DataDictionary.Count];
            for (int i = 0; i < GDEDataManager.DataDictionary.Count; ++i) 
            {
                string sKey = "" + i;
                
                GDEDogDripData tData;
                if (GDEDataManager.DataDictionary.TryGetCustom(sKey, out tData)) 
                {
                    drips [i] = tData.Korean;
                }
            }
            
            for (int i = 0; i < (int)CharKey.CHAR_KEY_MAX; ++i) 
            {
                CharKey tCharKey = (CharKey)i;
                string sKey = tCharKey.ToString();
                
                GDECharData tData;
                if (GDEDataManager.DataDictionary.TryGetCustom(sKey, out tData)) 
                {
                    // Characters whose route contains FREE are marked kept at load, so they count
                    // as owned without a purchase.
                    if(tData.route.Contains("FREE"))
                    {
                        tData.isKeep = true;
                    }
                    charInfo[i] = tData;
                }
            }
            
            IsLoaded = true;
        }
         
        public void LoadOption()
        {
            GDEDataManager.DataDictionary.TryGetCustom("Option0", out optionData);
            Singleton<Sound>.Instance.Mute = optionData.isMute;
        }

        public string GetRandomDrip()
        {
            return string.Empty;
        }

        public GDECharData GetCharInfo(CharKey key) 
        {
            return charInfo[(int) key];
        }

        public GDECharData GetCharInfo(string key) 
        {
            // Matches each loaded character key without regard to case; returns null when none
            // matches.
            string lower = key.ToLower();
            for(int i=0 ; i<charInfo.Length ; i++){
                if(charInfo[i].key.ToLower() == lower)
                    return charInfo[i];
            }
            
            return null;
        }

        public GDECharData[] GetCharInfo()
        {
            return charInfo;
        }
        
        public GDECharData GetDefaultChar()
        {
            // The first FREE-route character in CharKey order is the default.
            for(int i=0 ; i<charInfo.Length ; i++){
                if(charInfo[i].route.Contains("FREE"))
                    return charInfo[i];
            }
            return null;
        }
        
        public GDECharData GetCurrentChar()
        {
            // An empty saved key is replaced by the default character's key, which is written back
            // into the options before the enum lookup.
            if(string.IsNullOrEmpty(optionData.curCharKey))
                optionData.curCharKey = GetDefaultChar().key;
            return charInfo[(int)optionData.curCharKey.ToEnum<CharKey>()];
        }
        
        public void SetCurrentChar(string key)
        {
            optionData.curCharKey = key;
        }

        public void RemoveNewTag(CharKey t)
        {
            GDECharData data = GetCharInfo(t);
            if(data == null)
            {
                Logger.LogError("RemoveNewTag error : " + t);
                return;
            }
            
            data.isNew = false;
            
            Logger.Log("RemoveNewTag : " + t);
        }
        
        public void OnPurchased(string key)
        {
			GDECharData data = GetCharInfo(key);

            if (data == null) { Logger.LogError("OnPurchased : " + key + " == null"); return; }

            // isNew is raised only on first acquisition, so reporting an owned character again
            // does not flag it as new.
            if (!data.isKeep) 
                data.isNew = true;
            
            data.isKeep = true;
        }
        
        public void OnRemovePurchased(string key)
        {
	        GDECharData data = GetCharInfo(key);

            if (data == null) { Logger.LogError("OnRemovePurchased : " + key + " == null"); return; }

            data.isKeep = false;
        }
        
        public bool CanRecvTimeGift()
        {
            Int64 remain = GetRemainTimeGift();
            
            // remain is whole seconds truncated toward zero, so less than one second left, or a
            // time already passed, counts as ready.
            if(remain < 1)
                return true;
            
            return false;
        }
        
        public Int64 GetRemainTimeGift()
        {
            Int64 now = DateTime.Now.Ticks;
            // The last claim time is stored as a tick string by OnTimeGift. Example: if claimed at
            // tick T and checked 2 hours later, next is T plus 6 hours and remain is 14400
            // seconds.
            Int64 last = Int64.Parse(optionData.lastFreeGiftTime);
            Int64 next = last + FREE_GIFT_TIME;
            Int64 remain = (next - now)/TimeSpan.TicksPerSecond; // Sec
            
            return remain;
        }

        public bool CanRecvMovieGift()
        {
            Int64 now = DateTime.Now.Ticks;
            Int64 last = Int64.Parse(optionData.lastDailyGiftTime);
            Int64 next = last + MOVIE_GIFT_TIME;
            Int64 remain = (next - now)/TimeSpan.TicksPerSecond; // Sec
            
            if(remain < 1)
                return true;
            
            return false;
        }
        
        public void OnMovieGift()
        {
            optionData.lastDailyGiftTime = DateTime.Now.Ticks.ToString();
        }
        
        public void OnTimeGift()
        {
            optionData.lastFreeGiftTime = DateTime.Now.Ticks.ToString();
        }
        
        public string GetString(StringKey key) {
            GDEStringData tData;
            if (GDEDataManager.DataDictionary.TryGetCustom(key.ToString(), out tData)) {
                // Only a Korean system language selects the Korean text; any other language falls
                // back to English. A missing key logs an error and yields null.
                switch (UnityEngine.Application.systemLanguage) {
                    case UnityEngine.SystemLanguage.Korean: {
                            return tData.Korean;
                        }
                }
                return tData.English;
            }
            Logger.LogError("GetString : key not found : " + key);
            return null;
        }

        public static string GetStr(StringKey key)
        {
            return Singleton<GameData>.Instance.GetString(key);
        }
        
    }
}
