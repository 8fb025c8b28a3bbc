// Stand-in for Unity's Transform (engine stand-in): the hierarchy with local position/rotation/scale and world conversions through the parents.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform _parent;
		internal Transform()
		{
			localRotation = Quaternion.identity;
			localScale = Vector3.one;
		}

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; }
		public Vector3 localScale { get; set; }

		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value, true); }
		}

		internal void SetParent(Transform p, bool keepWorld, bool refresh = true)
		{
			if (ReferenceEquals(p, _parent))
				return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (_parent != null)
				_parent.children.Remove(this);
			_parent = p;
			if (p != null)
				p.children.Add(this);
			if (keepWorld)
			{
				position = pos;
				rotation = rot;
				Vector3 s = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, s.x), Div(scale.y, s.y), Div(scale.z, s.z));
			}
			if (refresh)
				Engine.Refresh(gameObject);
		}

		static float Div(float a, float b)
		{
			return b == 0f ? a : a / b;
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t._parent != null)
					t = t._parent;
				return t;
			}
		}

		public int childCount { get { return children.Count; } }

		/// <summary>
		/// An index outside 0 to childCount-1 throws the list's ArgumentOutOfRangeException here,
		/// whereas Unity throws its own UnityException.
		/// </summary>
		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
				{
					if (c.gameObject._name == part)
					{
						next = c;
						break;
					}
				}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public void DetachChildren()
		{
			foreach (Transform c in children.ToArray())
				c.SetParent(null, true);
		}

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, position);
			return _parent == null ? v : _parent.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(localRotation) * ((_parent == null ? position : _parent.InverseTransformPoint(position)) - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public void Translate(Vector3 translation)
		{
			Translate(translation, Space.Self);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.World ? translation : TransformDirection(translation);
		}

		public void Rotate(Vector3 eulerAngles)
		{
			Rotate(eulerAngles, Space.Self);
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Turn(Quaternion.Euler(eulerAngles), relativeTo);
		}

		public void Rotate(Vector3 axis, float angle)
		{
			Rotate(axis, angle, Space.Self);
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			Turn(Quaternion.AngleAxis(angle, axis), relativeTo);
		}

		void Turn(Quaternion q, Space relativeTo)
		{
			if (relativeTo == Space.Self)
				localRotation = localRotation * q;
			else
				rotation = q * rotation;
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position);
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-10f)
				rotation = Quaternion.LookRotation(d);
		}
	}
}
