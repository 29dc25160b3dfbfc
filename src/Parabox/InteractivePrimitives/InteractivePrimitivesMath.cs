/*
 * Static geometry helpers that find the closest points between two infinite lines and the point
 * where a ray meets a plane.
 */
using UnityEngine;

namespace Parabox.InteractivePrimitives
{
	public class InteractivePrimitivesMath
	{
		public static bool ClosestPointsOnTwoLines(
			out Vector3 closestPointLine1, 
			out Vector3 closestPointLine2,
			Vector3 linePoint1, 
			Vector3 lineVec1, 
			Vector3 linePoint2, 
			Vector3 lineVec2)
		{
			closestPointLine1 = Vector3.zero;
			closestPointLine2 = Vector3.zero;

			float a = Vector3.Dot(lineVec1, lineVec1);
			float b = Vector3.Dot(lineVec1, lineVec2);
			float d = Vector3.Dot(lineVec2, lineVec2);
			// Zero for parallel or zero-length directions, which returns false with both outputs
			// left at zero.
			float denominator = a*d - b*b;

			if (denominator != 0.0f)
			{
				Vector3 r = linePoint1 - linePoint2;
				float e = Vector3.Dot(lineVec1, r);
				float f = Vector3.Dot(lineVec2, r);
				float s = (b*f - e*d) / denominator;
				float t = (a*f - e*b) / denominator;

				closestPointLine1 = linePoint1 + lineVec1 * s;
				closestPointLine2 = linePoint2 + lineVec2 * t;

				return true;
			}
			
			return false;
		}

		public static bool MousePositionOnPlane(Ray ray, Plane plane, ref Vector3 pos)
		{		
			float enter = 0.0f;

			// Fails for rays parallel to or pointing away from the plane; pos then keeps its prior
			// value.
			if (!plane.Raycast(ray, out enter))
				return false;

			pos = ray.GetPoint(enter);

			return true;
		}
	}
}
