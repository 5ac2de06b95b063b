/*
 * Supplies the vertical axis to the loop scroll: an item's size is its preferred height plus
 * contentSpacing, and positions are y offsets, with downward negative. Each UpdateItems call adds
 * or drops at most one item at each end and reports any change, so the base LateUpdate measures
 * and calls again.
 */
namespace UnityEngine.UI
{
    /// <summary>
    /// Infinite vertical scroll: the items stand one under another from the content's top.
    /// </summary>
    [AddComponentMenu("UI/Infinite Scroll/Vertical Loop Scroll Rect")]
    public class LoopVerticalScrollRect : LoopScrollRect
    {
        protected override float GetSize(RectTransform item)
        {
            return LayoutUtility.GetPreferredHeight(item) + contentSpacing;
        }

        protected override float GetDimension(Vector2 vector)
        {
            return vector.y;
        }

        protected override Vector2 GetVector(float value)
        {
            return new Vector2(0, value);
        }

        protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
        {
            bool changed = false;
            if (viewBounds.min.y < contentBounds.min.y)
            {
                float size = NewItemAtEnd();
                if (size > 0)
                {
                    if (threshold < size)
                    {
                        // threshold grows to 1.1 times the tallest item added so far, e.g. 110
                        // after a 100-high item, so an end is trimmed only when it overhangs the
                        // view by more than any item, and a trimmed item is not at once added
                        // back.
                        threshold = size * 1.1f;
                    }
                    changed = true;
                }
            }
            else if (viewBounds.min.y > contentBounds.min.y + threshold)
            {
                changed = DeleteItemAtEnd() > 0;
            }
            if (viewBounds.max.y > contentBounds.max.y)
            {
                float size = NewItemAtStart();
                if (size > 0)
                {
                    if (threshold < size)
                    {
                        threshold = size * 1.1f;
                    }
                    changed = true;
                }
            }
            else if (viewBounds.max.y < contentBounds.max.y - threshold)
            {
                changed |= DeleteItemAtStart() > 0;
            }
            return changed;
        }
    }
}
