/*
 * Maps each level list type to its asset and to a saved star list keyed by the list's
 * serialization id. Progress is the length of that list: a level is completed when its index is
 * below the length, and the length is the last unlocked level number. Completing a level pads the
 * list with zeros and adds only newly earned stars to the global total.
 */
using System.Collections.Generic;
using Pelnelin;
using UnityEngine;

[UnitySingleton(UnitySingletonAttribute.Type.LoadedFromResources, false, "LevelDataManager")]
public class LevelDataManager : UnitySingleton<LevelDataManager>
{
    [SerializeField] private LevelListData[] levelListDatas;

    private readonly Dictionary<LevelListData.Type, MapItem> levelListTable = new Dictionary<LevelListData.Type, MapItem>();

    private void Awake()
    {
        foreach (var levelListData in this.levelListDatas)
        {
            // Dictionary.Add throws if two list assets share a type.
            levelListTable.Add(levelListData.LevelType, new MapItem(levelListData.SerializationId, levelListData));
        }
    }

    public static void LevelComplete(LevelListData.Type type, int levelNo, int nStars)
    {
        UnitySingleton<LevelDataManager>.Instance.levelListTable[type].UpdateStarNumber(levelNo,nStars);
    }

    public static bool IsLevelCompleted(LevelListData.Type type, int levelNo)
    {
        return levelNo < GetLastUnlockedLevelNo(type);
    }
    
    public static LevelData GetLevelData(LevelListData.Type type, int levelNo)
    {
        return UnitySingleton<LevelDataManager>.Instance.levelListTable[type].levelListData.Levels[levelNo];
    }

    public static LevelData GetLastUnlockedLevelData(LevelListData.Type type)
    {
        var item = UnitySingleton<LevelDataManager>.Instance.levelListTable[type];        
        // Clamped so that when every level is done, the last level is returned instead of an
        // out-of-range index.
        return item.levelListData.Levels[Mathf.Min(item.LastUnlockedLevelNo, item.levelListData.Levels.Count - 1)];
    }
    
    public static int GetLastUnlockedLevelNo(LevelListData.Type type)
    {
        return UnitySingleton<LevelDataManager>.Instance.levelListTable[type].LastUnlockedLevelNo;
    }

    public static int GetStarNumber(LevelListData.Type type, int levelNo)
    {
        var item = UnitySingleton<LevelDataManager>.Instance.levelListTable[type];
        // Levels beyond the saved list have no record and report 0 stars.
        if (item.StarNumbers.Count <= levelNo)
        {
            return 0;
        }

        return item.StarNumbers[levelNo];
    }

    public static int GetNumberOfLevels(LevelListData.Type type)
    {
        return UnitySingleton<LevelDataManager>.Instance.levelListTable[type].levelListData.Levels.Count;
    }
    
    class MapItem
    {
        private readonly string dataId;
        public readonly LevelListData levelListData;

        public MapItem(string id, LevelListData levelListData)
        {
            this.dataId = id;
            this.levelListData = levelListData;
        }

        public List<int> StarNumbers => DalDataManager.GetIntList(dataId);

        public int LastUnlockedLevelNo => StarNumbers.Count;

        /// <summary>
        /// Example: with [3,2], completing level 3 with 2 stars pads the list to [3,2,0,2] and adds
        /// 2 to the total. Replaying level 1 with 3 stars then adds 1 and stores 3.
        /// </summary>
        public void UpdateStarNumber(int levelNo, int nStars)
        {
            var starNumbers = StarNumbers;
            if (levelNo >= starNumbers.Count)
            {
                for (int i = starNumbers.Count; i <= levelNo; i++)
                {
                    starNumbers.Add(0);
                }

                starNumbers[levelNo] = nStars;
                CurrencyManager.StarNumber += nStars;
            }
            else
            {
                CurrencyManager.StarNumber += Mathf.Max(0, nStars - starNumbers[levelNo]);
                starNumbers[levelNo] = Mathf.Max(starNumbers[levelNo], nStars);
            }
            
        }
    }
}
