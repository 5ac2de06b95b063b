using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Infinite scroll of totalCount items: content holds just the items that cover the viewport, made
    /// through m_spawnCallBack and m_callBack as they come in, handed back through m_despawnCallBack as
    /// they leave. The subclass says along which axis.
    /// </summary>
    public abstract class LoopScrollRect : UIBehaviour
    {
        public RectTransform content;
        public RectTransform viewport;
        public int totalCount;
        public float threshold = 0;
        public float contentSpacing = 0;
        public Vector2 velocity;
        public LoopScrollManager.LoopScrollCallBack m_callBack;
        public LoopScrollManager.DespawnCallBack m_despawnCallBack;
        public LoopScrollManager.SpawnCallBack m_spawnCallBack;
        public LoopScrollManager.MoveDirCallback m_moveCallback;
        protected int directionSign = 0;
        protected int itemTypeStart = 0;
        protected int itemTypeEnd = 0;
        private List<RectTransform> items = new List<RectTransform>();

        protected abstract float GetSize(RectTransform item);
        protected abstract float GetDimension(Vector2 vector);
        protected abstract Vector2 GetVector(float value);
        protected abstract bool UpdateItems(Bounds viewBounds, Bounds contentBounds);

        /// <summary>
        /// How far the content has moved from its start toward its end.
        /// </summary>
        private float Scrolled
        {
            get { return GetDimension(content.anchoredPosition) * GetDimension(GetVector(1)); }
            set { content.anchoredPosition = GetVector(value); }
        }

        /// <summary>
        /// Hands every item back and forgets the count, in the order the items stand.
        /// </summary>
        public void ClearCells()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                m_despawnCallBack(items[i], itemTypeStart + i);
            }
            items.Clear();
            itemTypeStart = 0;
            itemTypeEnd = 0;
            totalCount = 0;
            Scrolled = 0;
        }

        public void RefreshData()
        {
            for (int i = 0; i < items.Count; i++)
            {
                m_callBack(items[i].gameObject, itemTypeStart + i);
            }
        }

        private RectTransform Spawn(int index)
        {
            GameObject obj = m_spawnCallBack();
            obj.transform.SetParent(content, false);
            m_callBack(obj, index);
            return (RectTransform)obj.transform;
        }

        protected float NewItemAtEnd()
        {
            if (itemTypeEnd >= totalCount)
                return 0;
            RectTransform item = Spawn(itemTypeEnd++);
            item.SetAsLastSibling();
            items.Add(item);
            return GetSize(item);
        }

        protected float NewItemAtStart()
        {
            if (itemTypeStart <= 0)
                return 0;
            RectTransform item = Spawn(--itemTypeStart);
            item.SetAsFirstSibling();
            items.Insert(0, item);
            float size = GetSize(item);
            content.anchoredPosition += GetVector(size);
            return size;
        }

        protected float DeleteItemAtEnd()
        {
            if (items.Count == 0)
                return 0;
            RectTransform item = items[items.Count - 1];
            items.RemoveAt(items.Count - 1);
            m_despawnCallBack(item, --itemTypeEnd);
            return GetSize(item);
        }

        protected float DeleteItemAtStart()
        {
            if (items.Count == 0)
                return 0;
            RectTransform item = items[0];
            items.RemoveAt(0);
            m_despawnCallBack(item, itemTypeStart++);
            float size = GetSize(item);
            content.anchoredPosition -= GetVector(size);
            return size;
        }

        /// <summary>
        /// Bounds along the scroll from the viewport's start: from and to are distances toward the end.
        /// </summary>
        private Bounds AxisBounds(float from, float to)
        {
            Vector3 a = GetVector(-from), b = GetVector(-to);
            var bounds = new Bounds();
            bounds.SetMinMax(new Vector3(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y)), new Vector3(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y)));
            return bounds;
        }

        /// <summary>
        /// Fills the viewport after the content has moved, keeping the content from moving past its
        /// first or last item, then lays the items out one after another.
        /// </summary>
        protected virtual void LateUpdate()
        {
            if (m_spawnCallBack == null)
                return;
            float view = GetDimension(viewport.sizeDelta);
            float length = 0;
            for (int i = 0; i < 1000; i++)
            {
                length = 0;
                foreach (var item in items)
                    length += GetSize(item);
                float scrolled = Scrolled;
                if (UpdateItems(AxisBounds(0, view), AxisBounds(-scrolled, length - scrolled)))
                    continue;
                if (itemTypeEnd >= totalCount && length - scrolled < view)
                    scrolled = length - view;
                if (itemTypeStart <= 0 && scrolled < 0)
                    scrolled = 0;
                if (scrolled == Scrolled)
                    break;
                Scrolled = scrolled;
            }
            float offset = 0;
            foreach (var item in items)
            {
                item.anchoredPosition = GetVector(-offset);
                offset += GetSize(item);
            }
        }
    }
}
