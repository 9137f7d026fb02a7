/*
 * Static 2D intersection tests between segments, circles and axis-aligned boxes. Each test returns
 * IntersectResult.noExist unless the shapes touch, and then records a contact position; the
 * box–box test sets only isExist. The segment tests share GetK, which writes a point on the first
 * segment as k*start + (1-k)*end, so k = 1 is the start and k = 0 is the end. Callers accept a hit
 * only when k lies in [0, 1].
 */
using UnityEngine;

namespace TorreNor
{
	/*
	Скрипт для проверки на коллизию
	
	Имя функции содержит то, с чем проверяем на коллизию.
	Аргумент функции содержит, с чем проверяем на коллизию.
	Возвращаемый элемент содержит инфу о том, с чем произошла коллизия, и где
	*/
	public class CollisionClass {
		/// <summary>
		/// Holds no state; every member is static.
		/// </summary>
		public CollisionClass() {}
		
		// времена параметров, точек пересечения
		private static float GetK(Segment segment1, Segment segment2) {
			// Solves segment1.end + k*(start1-end1) = (1-m)*end2 + m*start2 by Cramer's rule. It
			// returns k without a range check, or -1 when the segments are parallel or m falls
			// outside [0, 1]. Example: (0,0)-(2,0) against (1,-1)-(1,1) gives determ = -4 and k =
			// m = 0.5.
			float k = -1.0f;
			Vector2 vs1 = segment1.start-segment1.end;
			Vector2 vs2 = segment2.end-segment2.start;
			Vector2 vs1s2 = segment2.end-segment1.end;
			
			float determ = vs1.x*vs2.y - vs1.y*vs2.x;
		
			if(determ!=0) {
				Vector2 kk = new Vector2(vs2.y*vs1s2.x-vs2.x*vs1s2.y, -vs1.y*vs1s2.x+vs1.x*vs1s2.y)/determ;
				if(kk.y>=0 && kk.y<=1) {
					k = kk.x;
				}
			}
			return k;
		}
	
		// если есть пересечения, то в результате есть информация об этом.
		public static IntersectResult GetIntersect(Segment segment1, Segment segment2) {
			IntersectResult result = IntersectResult.noExist;
			
			float k = GetK(segment1, segment2);
			if(k>=0 && k<=1) {
				result.position = k*segment1.start + (1-k)*segment1.end;
			}
			return result;
		}
		
		public static IntersectResult GetIntersect(Segment segment, Circle circle) {
			IntersectResult result = IntersectResult.noExist;
			// Substituting P(k) = end + k*(start-end) into |P - center|^2 = sqrRadius gives the
			// quadratic built below.
			Vector2 segVec = segment.start-segment.end;
			Vector2 segVecEnd = segment.end-circle.center;
			
			float quadrAtr = segVec.sqrMagnitude; // sqrMag(b*t)
			float linAtr = 2*Vector2.Dot(segVec, segVecEnd); // 2(c*(b*t))
			float freeAtr = segVecEnd.sqrMagnitude - circle.sqrRadius; // sqrMag(c)-sqrR
			
			// discriminant
			float disc= linAtr*linAtr - 4*quadrAtr*freeAtr;
			// A tangent gives disc 0 and counts as a miss, and so does a zero-length segment.
			if(disc>0) {
				// The larger root is the crossing nearer the start. A start inside the circle
				// pushes that root past 1, so no hit is reported. Example: (-2,0)-(2,0) against a
				// unit circle at the origin gives k = 0.75 and position (-1,0).
				float k = (-linAtr+Mathf.Sqrt(disc))/(2*quadrAtr);
				if(k>=0 && k<=1) {
					result.position = k*segment.start + (1-k)*segment.end;
				}
			}
			return result;
		}
		public static IntersectResult GetIntersect(Circle circle, Segment segment) {
			IntersectResult result = IntersectResult.noExist;
			// Component [0] is a distance and [1] is a parameter. When the parameter is outside
			// [0, 1], the start or end point is tested against the radius instead.
			Vector2 distK = segment.GetDistanceK(circle.center);
			float distance = distK[0];
			float k = distK[1];
			if(k<0) {
				if((circle.center-segment.start).sqrMagnitude<=circle.sqrRadius) {
					result.position = segment.start;
				}
			} else if(k<=1) {
				if(distance*distance<=circle.sqrRadius)
					result.position = segment.GetPoint(k);
			} else {
				if((circle.center-segment.end).sqrMagnitude<=circle.sqrRadius)
					result.position = segment.end;
			}
			return result;
		}

				
		public static IntersectResult GetIntersect(Circle circle1, Circle circle2) {
			IntersectResult result = IntersectResult.noExist;
			// The test is strict, so touching circles miss. The contact is the point on circle2's
			// rim facing circle1. Example: radius-2 circles at (3,0) and (0,0) give (2,0).
			Vector2 vec = circle1.center - circle2.center;
			if(vec.sqrMagnitude<(circle1.radius+circle2.radius)*(circle1.radius+circle2.radius)) {
				// есть пересечение
				result.position = circle2.center + circle2.radius*vec.normalized;
			}
			return result;		
		}
		
		public static IntersectResult GetIntersect(Segment segment, Box box) {
			IntersectResult result = IntersectResult.noExist;
			
			if(box.IsIn(segment.start)) {
				result.position = segment.start;
				return result;
			}
			Vector2 segVec = segment.end - segment.start;

			// время попадания на пересечение с определенной гранью и время для первой по пути грани
			float k = -1;
			float kk= -1;
			// Only the edges facing the start are tested, chosen by the signs of the direction. A
			// zero component skips that axis and leaves kk unchanged.
			if(segVec.x>0) {
				kk = GetK(segment, box.left);
			} else if(segVec.x<0) {
				kk = GetK(segment, box.right);
			}
			if(kk>=0 && kk<=1) {
				k = kk;
			}

				
			if(segVec.y>0) {
				kk = GetK(segment, box.bottom);
			} else if(segVec.y<0) {
				kk = GetK(segment, box.top);
			}
			if(kk>=0 && kk<=1) {	
				// When both an x-edge and a y-edge are hit, the smaller k wins.
				if(k>=0 && k<=1) {
					k = Mathf.Min(k, kk);
				} else {
					k = kk;
				}
			}
			
			// если есть пересечения, то в результате есть информация об этом.
			if(k>=0 && k<=1) {
				result.position = k*segment.start + (1-k)*segment.end;
			}
			return result;
		}
		
		public static IntersectResult GetIntersect(Box box1, Box box2) {
			IntersectResult result = IntersectResult.noExist;
			
			float width1 = box1.end.x-box1.start.x;
			float height1 = box1.end.y-box1.start.y;
			
			float width2 = box2.end.x-box2.start.x;
			float height2 = box2.end.y-box2.start.y;
			
			Vector2 center = box2.center - box1.center;

			// The comparison is inclusive, so touching boxes count. Example: widths 2 with centres
			// 2 apart on x give 2 <= 2, a hit.
			result.isExist = Mathf.Abs(center.x)<=0.5f*(width1 + width2) && Mathf.Abs(center.y)<=0.5f*(height1+height2);
			
			return result;
		}	
		

		public static IntersectResult GetIntersect(Circle circle, Box box) {
			IntersectResult result = IntersectResult.noExist;
			Vector2 distTop = box.top.GetDistanceK(circle.center);
			Vector2 distRight = box.right.GetDistanceK(circle.center);
			Vector2 distBottom = box.bottom.GetDistanceK(circle.center);
			Vector2 distLeft = box.left.GetDistanceK(circle.center);

			// Any edge reporting a first component above the radius means there is no hit.
			if(distTop[0]>circle.radius || distRight[0]>circle.radius || distBottom[0]>circle.radius || distLeft[0]>circle.radius)
				return result;
			
			// угловые коллизии
			if(distTop[0]>=0 && distRight[0]>=0) {
				if((circle.center-box.topRight).sqrMagnitude<=circle.sqrRadius) {
					result.position = box.topRight;
				}
			} else if(distRight[0]>=0 && distBottom[0]>=0) {
				if((circle.center-box.bottomRight).sqrMagnitude<=circle.sqrRadius) {
					result.position = box.bottomRight;
				}
			} else if(distBottom[0]>=0 && distLeft[0]>=0) {
				if((circle.center-box.bottomLeft).sqrMagnitude<=circle.sqrRadius) {
					result.position = box.bottomLeft;
				}
			} else if(distLeft[0]>=0 && distTop[0]>=0) {
				if((circle.center-box.topLeft).sqrMagnitude<=circle.sqrRadius) {
					result.position = box.topLeft;
				}
			// коллизии со сторонами
			} else if(distTop[0]>=0) {
				result.position = box.top.GetPoint(distTop[1]);
			} else if(distRight[0]>=0) {
				result.position = box.right.GetPoint(distRight[1]);
			} else if(distBottom[0]>=0) {
				result.position = box.bottom.GetPoint(distBottom[1]);
			} else if(distLeft[0]>=0) {
				result.position = box.left.GetPoint(distLeft[1]);

			// случай полностью в плоскости
			} else {
				// выбираем, от какой мы ближе всего
				float dist = distTop[0];
				int normal = 0;
				if(distRight[0]>dist) {
					dist = distRight[0]; normal=1;
				}
				if(distBottom[0]>dist) {
					dist = distBottom[0]; normal=2;
				}
				if(distLeft[0]>dist) {
					dist = distLeft[0]; normal=3;
				}
				
					switch(normal) {
						case 0:
							result.position = box.top.GetPoint(distTop[1]);
							break;
						case 1:
							result.position = box.right.GetPoint(distRight[1]);
							break;
						case 2:
							result.position = box.bottom.GetPoint(distBottom[1]);
							break;
						case 3:
							result.position = box.left.GetPoint(distLeft[1]);
							break;
				}
			}
			
			
			
			
			return result;
		}		

	}
}
