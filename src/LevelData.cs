/*
 * Asset naming a level's scene. Its level number is the order set by its owning list, and it is -1
 * until assigned.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Mission", menuName = "Fiesta/Mission")]
public class LevelData : ScriptableObject
{
    [SerializeField] [HideInInspector]
    private string sceneName;
    
    [System.NonSerialized]
    public int order = -1;
    
    
    public int LevelNo => order;

    public string SceneName => sceneName;
}
