using UnityEngine;

namespace Pelnelin
{
    /// <summary>
    /// Tells UnitySingleton how to make the instance: from the Resources prefab at
    /// resourcesLoadPath, kept across scene loads unless destroyOnLoad.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class UnitySingletonAttribute : System.Attribute
    {
        public enum Type
        {
            LoadedFromResources
        }

        public readonly bool destroyOnLoad;
        public readonly string resourcesLoadPath;

        public UnitySingletonAttribute(Type type, bool destroyOnLoad, string resourcesLoadPath)
        {
            this.destroyOnLoad = destroyOnLoad;
            this.resourcesLoadPath = resourcesLoadPath;
        }
    }

    /// <summary>
    /// T must carry a UnitySingletonAttribute. The instance is made on first use; once it is
    /// destroyed, the next use makes a new one.
    /// </summary>
    public abstract class UnitySingleton<T> : MonoBehaviour where T : UnitySingleton<T>
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                // A destroyed instance compares equal to null.
                if (instance == null)
                {
                    instance = Create();
                }
                return instance;
            }
        }

        public static bool InstanceExists
        {
            get { return instance != null; }
        }

        public static void TouchInstance()
        {
            _ = Instance;
        }

        private static T Create()
        {
            var attribute = (UnitySingletonAttribute)System.Attribute.GetCustomAttribute(typeof(T), typeof(UnitySingletonAttribute));
            var prefab = Resources.Load(attribute.resourcesLoadPath) as GameObject;
            T created = Instantiate(prefab).GetComponent<T>();
            if (!attribute.destroyOnLoad)
            {
                DontDestroyOnLoad(created.gameObject);
            }
            return created;
        }
    }
}
