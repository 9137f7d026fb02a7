/*
 * An immutable 2D line segment for collision tests, with its midpoint cached at construction.
 */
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

		/// <summary>
		/// x is the signed distance from the point to the segment's line, positive on the left of
		/// start→end. y is the projection parameter: 0 at start and 1 at end. Example: start (0,0),
		/// end (2,0), point (1,3) gives (3, 0.5). A zero-length segment divides by zero.
		/// </summary>
		public Vector2 GetDistanceK(Vector2 point)
		{
			Vector2 direction = end - start;
			float sqrLength = direction.sqrMagnitude;
			float length = Mathf.Sqrt(sqrLength);
			point -= start;
			return new Vector2((direction.x * point.y - direction.y * point.x) / length, (direction.x * point.x + direction.y * point.y) / sqrLength);
		}

		public Vector2 GetPoint(float k)
		{
			// Inverse of the y from GetDistanceK. For example, k = 0.5 gives the center.
			return (1f - k) * start + k * end;
		}
	}
}
