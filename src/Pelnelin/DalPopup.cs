/*
 * Popup canvas that animates its container in when it starts and out before destroying itself.
 * Awake wires every close button to Remove and applies the sorting order, and Start plays the in
 * animation. Remove disables the buttons, plays the same animation reversed, then destroys the
 * object and calls the optional callback. A static counter shared by all instances tracks the
 * popups currently enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Pelnelin
{
    [RequireComponent(typeof(Canvas))]
    public class DalPopup : MonoBehaviour
    {
        public enum AnimationType
        {
            SlideFromLeft, SlideFromRight, SlideFromBottom, SlideFromTop, Scale
        }

        [SerializeField]
        private Button[] closeButtons;
        [SerializeField]
        private RectTransform container;
        [SerializeField]
        private int sortingOrder = 1;
        [SerializeField]
        private float animationInDuration = 0.2f;
        [SerializeField]
        private float animationOutDuration = 0.2f;
        [SerializeField]
        private AnimationType animationType;
        [SerializeField]
        private DalEasing.Ease animationEase = DalEasing.Ease.SmoothStart2;

        /// <summary>
        /// Set in Awake; PlayAnimation reads its RectTransform size for slide distances.
        /// </summary>
        private Canvas canvas;
        
        //static variables
        public static int ActivePopupNumber { get; private set; }

        void Awake()
        {
            for (int i = 0; i < closeButtons.Length; i++)
            {
                closeButtons[i].onClick.AddListener(OnCloseButtonClicked);
            }

            canvas = GetComponent<Canvas>();
            canvas.sortingOrder = sortingOrder;
        }

        private IEnumerator Start()
        {
            yield return PlayAnimation(animationType, animationInDuration);
        }

        private IEnumerator PlayAnimation(AnimationType type, float duration, bool reverse = false)
        {
            // The easing function is looked up once and reused every frame of the loop.
            DalEasing.Function easingFunc = DalEasing.GetEasingFunction(animationEase);
            if (type == AnimationType.SlideFromBottom || type == AnimationType.SlideFromLeft || type == AnimationType.SlideFromRight || type == AnimationType.SlideFromTop)
            {
                // A slide starts at plus or minus the canvas width or height on one axis and keeps
                // the container's current value on the other, and it ends where the container
                // already sits. With sizeDelta 1080x1920 and the container at (0, 50),
                // SlideFromLeft goes from (-1080, 50) to (0, 50).
                Vector2 canvasSize = canvas.GetComponent<RectTransform>().sizeDelta;
                Vector2 containerInitPos = container.anchoredPosition;
                Vector2 animStartPos = containerInitPos;
                Vector2 animEndPos = containerInitPos;
                
                if (type == AnimationType.SlideFromLeft)
                {
                    animStartPos = new Vector2(-canvasSize.x, containerInitPos.y);
                }
                else if (type == AnimationType.SlideFromRight)
                {
                    animStartPos = new Vector2(canvasSize.x, containerInitPos.y);
                }
                else if (type == AnimationType.SlideFromTop)
                {
                    animStartPos = new Vector2(containerInitPos.x, canvasSize.y);
                }
                else if(type == AnimationType.SlideFromBottom)
                {
                    animStartPos = new Vector2(containerInitPos.x, -canvasSize.y);
                }

                // Reversing swaps the ends, so the out animation moves from the resting position
                // to the off-canvas one: (0, 50) to (-1080, 50) in the example above.
                if (reverse)
                {
                    var tmp = animStartPos;
                    animStartPos = animEndPos;
                    animEndPos = tmp;
                }
                
                container.anchoredPosition = animStartPos;
                yield return DalCoroutines.PlayAnimationLoop(duration, (nTime) => 
                {
                    container.anchoredPosition = DalEasing.Interpolate(animStartPos, animEndPos, nTime, easingFunc);
                    return true;
                });
            }
            else if(animationType == AnimationType.Scale)
            {
                // Scale grows from zero to full size, or shrinks to zero when reversed, without
                // moving the container.
                Vector3 startScale = Vector3.zero;
                Vector3 endScale = Vector3.one;
                if (reverse)
                {
                    startScale = Vector3.one;
                    endScale = Vector3.zero;
                }
                yield return DalCoroutines.PlayAnimationLoop(duration, (nTime) => 
                {
                    container.transform.localScale = DalEasing.Interpolate(startScale, endScale, nTime, easingFunc);
                    return true;
                });
            }
        }

        private void OnCloseButtonClicked()
        {
            Remove();
        }

        public void Remove(Action onComplete = null)
        {
            for (int i = 0; i < closeButtons.Length; i++)
            {
                // Disabling the buttons stops them taking clicks, so clicking cannot start a
                // second removal during the out animation.
                closeButtons[i].enabled = false;
            }
            
            StartCoroutine(CRemove(() => 
            {
                // Destroy takes effect at the end of the frame, so onComplete still runs right
                // after it.
                Destroy(gameObject);
                if(onComplete != null)
                {
                    onComplete();
                }
            }));
        }

        private IEnumerator CRemove(Action onComplete)
        {
            yield return PlayAnimation(animationType, animationOutDuration, true);
            onComplete();
        }
        
        void OnEnable()
        {
            // Static and shared by every popup; Destroy also triggers OnDisable, so removed popups
            // leave the count.
            ActivePopupNumber++;
        }

        void OnDisable()
        {
            ActivePopupNumber--;
        }
    }
}
