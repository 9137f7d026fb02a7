using UnityEngine;

namespace TorreNor
{
	public struct Segment
	{
		private Vector2 _start;

		private Vector2 _end;

		private Vector2 _center;

		public Vector2 start => _start;

		public Vector2 end => _end;

		public Vector2 center => _center;

		public Segment(Vector2 start, Vector2 end)
		{
			_start = start;
			_end = end;
			_center = 0.5f * (_start + _end);
		}

		public Vector2 GetDistanceK(Vector2 point)
		{
			Vector2 vector = end - start;
			float num = vector.sqrMagnitude;
			float num2 = Mathf.Sqrt(num);
			point -= start;
			return new Vector2((vector.x * point.y - vector.y * point.x) / num2, (vector.x * point.x + vector.y * point.y) / num);
		}

		public Vector2 GetPoint(float k)
		{
			return (1f - k) * start + k * end;
		}
	}
}
