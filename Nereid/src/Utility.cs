/*
 * Static helpers that draw random numbers from one shared generator, compare and clamp any
 * IComparable type, and blend and step scalar values. They also wrap angles, find the shortest
 * turn between them, rotate 2D points, and do component-wise Vector2 and Vector4 arithmetic that
 * writes into a ref output. The vector helpers compute each output component only from the
 * matching input components, so the output may also be one of the inputs.
 */
using System;
using Sce.PlayStation.Core;

namespace Nereid
{
	public static class Utility
	{
		static Random m_random = new Random();

		public static int RandRange(int iMin, int iMax)
		{
			// Random.Next excludes the upper bound, so RandRange(0, 3) gives 0, 1 or 2; it throws
			// if iMin is greater than iMax.
			return (m_random.Next(iMin, iMax));
		}

		public static float RandRange(float iMin, float iMax)
		{
			// NextDouble lies in [0, 1), so the result runs from iMin up to but not including
			// iMax; for example, 0.5 over 2 to 6 gives 4.
			return ((float)m_random.NextDouble() * (iMax - iMin) + iMin);
		}

		// This creates a floating point number with a random exponent (up to the range of
		// a float value on its own) with a mantissa between -1.0 and 1.0.
		public static float RandomFloat()
		{
			double mantissa = (m_random.NextDouble() * 2.0) - 1.0;
			// Next excludes 128, so the scale runs from 2^-126 to 2^127, and with a mantissa of at
			// most 1 in size the product always fits in a float.
			double exponent = Math.Pow(2.0, m_random.Next(-126, 128));

			return (float)(mantissa * exponent);
		}

		public static void SeedRand(int iSeed)
		{
			// The same seed replays the same sequence from every random method here.
			m_random = new Random(iSeed);
		}

		public static bool IsGreaterThan<T>(this T value, T other) where T : IComparable
		{
			return value.CompareTo(other) > 0;
		}

		public static bool IsLessThan<T>(this T value, T other) where T : IComparable
		{
			return value.CompareTo(other) < 0;
		}

		// IComparable is required due to the ability to use <> (uses icomparable)

		public static T Min<T>(T a, T b) where T : IComparable
		{
			// On a tie Min returns b, and Max likewise returns b.
			return a.IsLessThan(b) ? a : b;
		}

		public static T Max<T>(T a, T b) where T : IComparable
		{
			return a.IsGreaterThan(b) ? a : b;
		}

		public static T Clamp<T>(T a, T min, T max) where T : IComparable
		{
			// Clamp(5, 0, 3) takes Min(5, 3) as 3 and then Max(3, 0) as 3; if min exceeds max, the
			// result is min.
			return Max(Min(a, max), min);
		}

		public static float Blend(float a, float b, float factor)
		{
			// The factor is not clamped: Blend(2, 6, 0.25) is 3, and factors outside 0 to 1
			// extrapolate.
			return a + (b - a) * factor;
		}

		public static float Seek(float s, float d, float speed)
		{
			// Steps s toward d by speed without passing it: with s 1.9, d 2 and speed 0.3, the
			// step reaches 2.2, so 2 is returned.
			if (s == d)
			{
				return d;
			}

			if (s < d)
			{
				s += speed;
				if (s > d)
				{
					return d;
				}
			}
			else
			{
				s -= speed;
				if (s < d)
				{
					return d;
				}
			}

			return s;
		}

		public static void Swap<T>(ref T lhs, ref T rhs)
		{
			T temp = lhs;
			lhs = rhs;
			rhs = temp;
		}

		public static float SignedFMod(float fValue, float mod)
		{
			// IEEERemainder rounds the quotient to the nearest integer, so the remainder can be
			// negative; adding mod once lifts it, as -1 with mod 4 gives -1 and then 3.
			fValue = (float)Math.IEEERemainder(fValue, mod);
			if (fValue < 0.0f) fValue += mod;		
			return fValue;					
		}

		public static float ShortestCircularDistance(float current_angle, float target_angle)
		{
			return ShortestCircularTarget(current_angle, target_angle) - current_angle; 
		}

		public static float ShortestCircularTarget(float current_angle, float target_angle)
		{
			// The target is moved one full turn toward current, and whichever of the two lies
			// nearer to current is kept. With current 0.1 and target 6.0, the shifted target is
			// about -0.28, which is nearer than 6.0, so the distance becomes about -0.38 rather
			// than 5.9.
			float circled_target = target_angle + ((target_angle > current_angle) ? (-FMath.PI * 2.0f) : (FMath.PI * 2.0f));

			float distance_normal = current_angle - target_angle;
			float distance_0 	  = current_angle - circled_target;

			if (FMath.Abs(distance_0) < FMath.Abs(distance_normal))
			{
				target_angle = circled_target;
			}

			return target_angle;
		}
		
		// Inbetween vector (rotate to face it)
		public static Vector2 InbetweenVector(ref Vector2 v1, ref Vector2 v2)
		{
			Vector2 n1 = v1.Normalize();
			Vector2 n2 = v2.Normalize();
			// The sum of the unit vectors points along their bisector, (Y, -X) turns it a quarter
			// turn, and the result is normalised again; opposite inputs sum to a zero vector.
			return new Vector2(n1.Y + n2.Y, -(n1.X + n2.X)).Normalize();
		}

		public static float AngleTo(ref Vector2 v1, ref Vector2 v2)
		{
			Vector2 delta = v2 - v1;
			// The arguments are swapped and negated so that zero points along -Y and angles grow
			// toward +X: a delta of (0, -1) gives 0, and (1, 0) gives π/2.
			return FMath.Atan2(delta.X, -delta.Y);
		}
		

		public static void SinCos(float angle, ref float sinout, ref float cosout)
		{
			sinout = FMath.Sin(angle);
			cosout = FMath.Cos(angle);
		}
		
		public static void SinNegCos(float angle, ref float sinout, ref float cosout)
		{
			sinout = FMath.Sin(angle);
			cosout = -FMath.Cos(angle);
		}		

		public static void RotatePoint(ref Vector2 out_point, Vector2 in_point, float sin, float cos)
		{
			// This is a standard 2D rotation by the angle whose sine and cosine are given: sin 1
			// and cos 0 map (1, 0) to (0, 1). in_point is a copy, so out_point may be the same
			// variable.
			Vector2Set(ref out_point,
				(cos * in_point.X) - (sin * in_point.Y),
				(sin * in_point.X) + (cos * in_point.Y));
		}
		
		public static void Vector2Set(ref Vector2 v2, float x, float y)
		{
			v2.X = x;
			v2.Y = y;
		}

		public static void Vector3Set(ref Vector3 v3, float x, float y, float z)
		{
			v3.X = x;
			v3.Y = y;
			v3.Z = z;
		}

		public static void Vector4Set(ref Vector4 v4, float x, float y, float z, float w)
		{
			v4.X = x;
			v4.Y = y;
			v4.Z = z;
			v4.W = w;
		}		
		
		public static void Vector2Copy(ref Vector2 outV, ref Vector2 v1)
		{
			outV.X = v1.X;
			outV.Y = v1.Y;
		}
		
		public static void Vector2Copy(ref Vector2 outV, Vector2 v1)
		{
			outV.X = v1.X;
			outV.Y = v1.Y;		
		}	
		
		public static void Vector2Scale(ref Vector2 outV, ref Vector2 v1, float scale)
		{
			outV.X = v1.X * scale;
			outV.Y = v1.Y * scale;
		}

		public static void Vector2Multiply(ref Vector2 outV, ref Vector2 v1, ref Vector2 v2)
		{
			outV.X = v1.X * v2.X;
			outV.Y = v1.Y * v2.Y;
		}
		
		public static void Vector2Sub(ref Vector2 outV, Vector2 v1, Vector2 v2)
		{
			outV.X = v1.X - v2.X;
			outV.Y = v1.Y - v2.Y;
		}
		
		public static void Vector2Sub(ref Vector2 outV, ref Vector2 v1, ref Vector2 v2)
		{
			outV.X = v1.X - v2.X;
			outV.Y = v1.Y - v2.Y;
		}	

		public static void Vector2Add(ref Vector2 outV, ref Vector2 v1, ref Vector2 v2)
		{
			outV.X = v1.X + v2.X;
			outV.Y = v1.Y + v2.Y;
		}		

		
		public static void Vector4Scale(ref Vector4 outV, ref Vector4 v1, float scale)
		{
			outV.X = v1.X * scale;
			outV.Y = v1.Y * scale;
			outV.Z = v1.Z * scale;
			outV.W = v1.W * scale;
		}
		
		public static void Vector4Add(ref Vector4 outV, ref Vector4 v1, ref Vector4 v2)
		{
			outV.X = v1.X + v2.X;
			outV.Y = v1.Y + v2.Y;
			outV.Z = v1.Z + v2.Z;
			outV.W = v1.W + v2.W;
		}

		public static void Vector4Subtract(ref Vector4 outV, ref Vector4 v1, ref Vector4 v2)
		{
			outV.X = v1.X - v2.X;
			outV.Y = v1.Y - v2.Y;
			outV.Z = v1.Z - v2.Z;
			outV.W = v1.W - v2.W;
		}		

		public static void Vector4Multiply(ref Vector4 outV, ref Vector4 v1, ref Vector4 v2)
		{
			outV.X = v1.X * v2.X;
			outV.Y = v1.Y * v2.Y;
			outV.Z = v1.Z * v2.Z;
			outV.W = v1.W * v2.W;
		}
		
		public static void Vector4Divide(ref Vector4 outV, ref Vector4 v1, ref Vector4 v2)
		{
			// Each component is divided separately, and a zero divisor gives infinity or NaN under
			// float rules rather than an exception.
			outV.X = v1.X / v2.X;
			outV.Y = v1.Y / v2.Y;
			outV.Z = v1.Z / v2.Z;
			outV.W = v1.W / v2.W;
		}

		public static void Vector4Min(ref Vector4 outV, ref Vector4 v1, ref Vector4 v2)
		{
			// Ties take the component from v2, in Min and Max alike.
			outV.X = v1.X < v2.X ? v1.X : v2.X;
			outV.Y = v1.Y < v2.Y ? v1.Y : v2.Y;
			outV.Z = v1.Z < v2.Z ? v1.Z : v2.Z;
			outV.W = v1.W < v2.W ? v1.W : v2.W;
		}		
		
		public static void Vector4Max(ref Vector4 outV, ref Vector4 v1, ref Vector4 v2)
		{
			outV.X = v1.X > v2.X ? v1.X : v2.X;
			outV.Y = v1.Y > v2.Y ? v1.Y : v2.Y;
			outV.Z = v1.Z > v2.Z ? v1.Z : v2.Z;
			outV.W = v1.W > v2.W ? v1.W : v2.W;
		}		
		
		public static void Vector4Copy(ref Vector4 outV, ref Vector4 v1)
		{
			outV.X = v1.X;
			outV.Y = v1.Y;
			outV.Z = v1.Z;
			outV.W = v1.W;
		}
	}
}
