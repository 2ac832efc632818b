// Stands in for the Unity engine: the transform hierarchy. A child's world position composes its
// parents' position, rotation and scale (a negative x scale mirrors the children).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		public Transform root
		{
			get { return parentTransform == null ? this : parentTransform.root; }
		}

		/// <summary>Keeps the world position, as Unity does.</summary>
		public void SetParent(Transform parent)
		{
			// This stub keeps only the world position and rotation across the change; localScale
			// is left as it was, so the world scale follows the new parent. Unity's SetParent also
			// adjusts the local scale so that the world scale stays the same.
			Vector3 world = position;
			Quaternion worldRotation = rotation;
			if (!ReferenceEquals(parentTransform, null))
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = parent;
			if (!ReferenceEquals(parent, null))
			{
				parent.children.Add(this);
			}
			position = world;
			rotation = worldRotation;
		}

		internal Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		internal Vector3 TransformPoint(Vector3 local)
		{
			Vector3 p = localRotation * Vector3.Scale(localScale, local) + localPosition;
			return parentTransform == null ? p : parentTransform.TransformPoint(p);
		}

		internal Vector3 InverseTransformPoint(Vector3 world)
		{
			Vector3 p = parentTransform == null ? world : parentTransform.InverseTransformPoint(world);
			p = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Divide(p.x, localScale.x), Divide(p.y, localScale.y), Divide(p.z, localScale.z));
		}

		static float Divide(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>Moves in the transform's own axes, as Unity's default Space.Self does.</summary>
		public void Translate(Vector3 translation)
		{
			position += rotation * translation;
		}

		public void Rotate(Vector3 eulers)
		{
			localRotation = localRotation * Quaternion.Euler(eulers);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle));
		}
	}
}
