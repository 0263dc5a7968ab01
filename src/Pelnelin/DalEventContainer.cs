/*
 * Lazily creates one GameObject holding this component, which hosts the event components and their
 * coroutines. Awake marks it DontDestroyOnLoad so they survive scene loads.
 */
using UnityEngine;

namespace Pelnelin
{
    public class DalEventContainer : MonoBehaviour
    {
        private static DalEventContainer instance;

        public static DalEventContainer Instance
        {
            get 
            {
                if(instance == null)
                {
                    instance = new GameObject("DalEventContainer").AddComponent<DalEventContainer>();
                }
                return instance;
            }
        }

        void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
