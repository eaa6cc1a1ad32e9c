// Stand-in for the Unity engine (not the engine): Transform and RectTransform as a plain hierarchy.
// Positions add up along the parents; rotation and scale are kept but not applied to children.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform m_parent;
        [NonSerialized] internal readonly List<Transform> m_children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
            }
            else
            {
                Player.RemoveRoot(gameObject);
            }
            m_parent = p;
            if (p != null)
            {
                p.m_children.Add(this);
            }
            else if (!gameObject.m_asset)
            {
                Player.AddRoot(gameObject);
            }
            if (worldPositionStays)
            {
                position = world;
            }
        }

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
            set { localPosition = m_parent == null ? value : value - m_parent.position; }
        }

        public Vector3 eulerAngles
        {
            get { return localEulerAngles; }
            set { localEulerAngles = value; }
        }

        public Quaternion rotation
        {
            set { localEulerAngles = value.eulerAngles; }
        }

        public void Rotate(Vector3 eulers)
        {
            // Rotate adds the angles component by component here, unlike Unity, which composes the
            // rotation as a quaternion in local space, so the results differ once more than one
            // axis turns.
            localEulerAngles = localEulerAngles + eulers;
        }

        public int childCount
        {
            get { return m_children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        /// <summary>A child by name, or a path of names joined by '/'; inactive children too.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.m_children)
                {
                    if (c.gameObject.name == part && !c.m_destroyed)
                    {
                        next = c;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                t = next;
            }
            return t;
        }

        public void SetAsFirstSibling()
        {
            // A root transform does not move in this stub, unlike Unity, which places it first
            // among the scene's root objects.
            List<Transform> list = m_parent != null ? m_parent.m_children : null;
            if (list != null)
            {
                list.Remove(this);
                list.Insert(0, this);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(m_children).GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
