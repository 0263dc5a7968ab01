/*
 * Hands out views of one prefab under parent. A released view is deactivated and stacked, and
 * GetView reactivates the most recently released one first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Pelnelin
{
    /// <summary>
    /// Reuses released views instead of instantiating new ones from prefab.
    /// </summary>
    public class ViewPool<T> where T : Component
    {
        private GameObject prefab;
        private Transform parent;
        private Stack<T> freeViews = new Stack<T>();

        public ViewPool(GameObject prefab, Transform parent)
        {
            this.prefab = prefab;
            this.parent = parent;
        }

        public T GetView()
        {
            if (freeViews.Count > 0)
            {
                T view = freeViews.Pop();
                view.gameObject.SetActive(true);
                return view;
            }
            // Reached only when the stack is empty; a prefab without a T component gives null
            // here.
            return Object.Instantiate(prefab, parent).GetComponent<T>();
        }

        public void ReleaseView(T view)
        {
            view.gameObject.SetActive(false);
            freeViews.Push(view);
        }
    }
}
