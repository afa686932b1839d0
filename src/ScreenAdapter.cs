/*
 * Stretches an edge of a RectTransform: BottomAdapter moves the bottom down by offset and
 * TopAddAdapter moves the top up, so with offset 150 either one grows the rect by 150.
 */
using UnityEngine;

namespace DANGO
{
    public static class ScreenAdapter
    {
        public static void BottomAdapter(RectTransform rect, float offset)
        {
            rect.offsetMin = new Vector2(rect.offsetMin.x, rect.offsetMin.y - offset);
        }

        public static void TopAddAdapter(RectTransform rect, float offset)
        {
            rect.offsetMax = new Vector2(rect.offsetMax.x, rect.offsetMax.y + offset);
        }
    }
}
