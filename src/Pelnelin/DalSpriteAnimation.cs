/*
 * Cycles a SpriteRenderer through the sprites array, switching to the next sprite each time
 * frameDuration seconds of frame time have elapsed.
 */
using UnityEngine;

namespace Pelnelin
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class DalSpriteAnimation : MonoBehaviour
    {
        SpriteRenderer spriteRenderer;
        public Sprite[] sprites;
        int spriteIdx;
        float timer;
        public float frameDuration = 0.1f;

        private void Start()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
            timer = frameDuration;
        }

        private void Update()
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                UpdateSprite();
                timer = frameDuration;
            }
        }

        private void UpdateSprite()
        {
            // Wraps with modulo, so with 3 sprites index 2 goes to 0. The first change shows
            // sprites[1], and an empty array throws.
            spriteIdx = (spriteIdx + 1) % sprites.Length;
            spriteRenderer.sprite = sprites[spriteIdx];
        }
    }
}
