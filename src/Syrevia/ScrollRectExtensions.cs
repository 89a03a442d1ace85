/*
 * Extension methods on Unity's ScrollRect. A normalized position of 1 is the top edge vertically
 * and the right edge horizontally, so each method jumps the view there at once.
 */
using UnityEngine.UI;

namespace Syrevia
{
    public static class ScrollRectExtensions
    {
        public static void ScrollToTop(this ScrollRect scrollRect)
        {
            scrollRect.verticalNormalizedPosition = 1f;
        }

        public static void ScrollToRight(this ScrollRect scrollRect)
        {
            scrollRect.horizontalNormalizedPosition = 1f;
        }
    }
}
