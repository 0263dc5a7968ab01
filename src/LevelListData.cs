/*
 * Asset holding the ordered levels of one type. The first read of Levels stamps each level with
 * its list index as its level number. The serialization id is the type's integer value as text.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "MissionList", menuName = "Fiesta/MissionList")]
public class LevelListData : ScriptableObject
{
    public enum Type
    {
        ZipLine
    }

    [SerializeField] private Type type;
    [System.NonSerialized] private bool ordersAssigned = false;
    
    [SerializeField] private List<LevelData> levels=new List<LevelData>();
    
    public string SerializationId => $"{(int)type}";
    public Type LevelType => type;
    
    public List<LevelData> Levels
    {
        get
        {
            if (!ordersAssigned)
            {
                AssignOrders();
            }
            return levels;
        }
    }

    private void AssignOrders()
    {
        ordersAssigned = true;
        for (int i = 0; i < levels.Count; i++)
        {
            levels[i].order = i;
        }
    }
}
