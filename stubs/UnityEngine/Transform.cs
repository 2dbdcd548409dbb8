// Stand-in for the Unity engine's transforms: a parent/children tree whose world values compose
// through the parents' position, z rotation and scale.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        public Vector3 localPosition;
        /// <summary>
        /// This is a plain field here, so z keeps any value written, including negative values or
        /// values past 360. Unity's localEulerAngles property reads back angles normalised to 0 to
        /// 360.
        /// </summary>
        public Vector3 localEulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);
        Transform parent_;
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parent_; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Vector3 position
        {
            get { return parent_ == null ? localPosition : parent_.ToWorld(localPosition); }
            set { localPosition = parent_ == null ? value : parent_.ToLocal(value); }
        }

        public Vector3 right
        {
            get
            {
                double angle = WorldAngle() * Math.PI / 180;
                return new Vector3((float)Math.Cos(angle), (float)Math.Sin(angle));
            }
            set
            {
                float angle = (float)(Math.Atan2(value.y, value.x) * 180 / Math.PI);
                localEulerAngles.z = angle - (parent_ == null ? 0 : parent_.WorldAngle());
            }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            float worldAngle = WorldAngle();
            Vector3 worldScale = WorldScale();
            if (parent_ != null)
            {
                parent_.children.Remove(this);
            }
            parent_ = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                localEulerAngles.z = worldAngle - (parent == null ? 0 : parent.WorldAngle());
                Vector3 parentScale = parent == null ? new Vector3(1, 1, 1) : parent.WorldScale();
                localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
            }
        }

        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string name in path.Split('/'))
            {
                found = found.children.Find(child => child.gameObject.name == name);
                if (found == null)
                {
                    return null;
                }
            }
            return found;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Throws NullReferenceException on an object that has no parent, whereas Unity's
        /// SetAsFirstSibling also reorders root objects.
        /// </summary>
        public void SetAsFirstSibling()
        {
            parent_.children.Remove(this);
            parent_.children.Insert(0, this);
        }

        float WorldAngle()
        {
            return localEulerAngles.z + (parent_ == null ? 0 : parent_.WorldAngle());
        }

        Vector3 WorldScale()
        {
            Vector3 scale = parent_ == null ? new Vector3(1, 1, 1) : parent_.WorldScale();
            return new Vector3(scale.x * localScale.x, scale.y * localScale.y, scale.z * localScale.z);
        }

        Vector3 ToWorld(Vector3 local)
        {
            Vector3 point = localPosition + Rotate(new Vector3(local.x * localScale.x, local.y * localScale.y, local.z * localScale.z), localEulerAngles.z);
            return parent_ == null ? point : parent_.ToWorld(point);
        }

        Vector3 ToLocal(Vector3 world)
        {
            Vector3 point = Rotate((parent_ == null ? world : parent_.ToLocal(world)) - localPosition, -localEulerAngles.z);
            return new Vector3(point.x / localScale.x, point.y / localScale.y, point.z / localScale.z);
        }

        static Vector3 Rotate(Vector3 v, float degrees)
        {
            double angle = degrees * Math.PI / 180;
            float cos = (float)Math.Cos(angle);
            float sin = (float)Math.Sin(angle);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
