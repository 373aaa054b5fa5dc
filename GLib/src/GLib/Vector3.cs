using System;
using System.Drawing;

namespace GLib
{
	/// <summary>
	/// A point or direction in drawing units. The drawing uses X and Y; Z is kept at 0 unless given.
	/// </summary>
	public struct Vector3
	{
		private double m_X;
		private double m_Y;
		private double m_Z;

		public Vector3(double x, double y)
			: this(x, y, 0)
		{
		}
		public Vector3(double x, double y, double z)
		{
			m_X = x;
			m_Y = y;
			m_Z = z;
		}
		public Vector3(PointF p)
			: this(p.X, p.Y, 0)
		{
		}
		public Vector3(Vector3 v)
			: this(v.m_X, v.m_Y, v.m_Z)
		{
		}
		/// <summary>
		/// A valid vector is the zero vector; an invalid one (no such point) has NaN components.
		/// </summary>
		public Vector3(bool valid)
			: this(valid ? 0 : double.NaN, valid ? 0 : double.NaN, valid ? 0 : double.NaN)
		{
		}

		public double X { get { return m_X; } set { m_X = value; } }
		public double Y { get { return m_Y; } set { m_Y = value; } }
		public double Z { get { return m_Z; } set { m_Z = value; } }

		public double Magnitude
		{
			get { return Math.Sqrt(m_X * m_X + m_Y * m_Y + m_Z * m_Z); }
		}

		public double Distance(Vector3 other)
		{
			return (this - other).Magnitude;
		}

		public static double DotProduct(Vector3 a, Vector3 b)
		{
			return a.m_X * b.m_X + a.m_Y * b.m_Y + a.m_Z * b.m_Z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.m_X + b.m_X, a.m_Y + b.m_Y, a.m_Z + b.m_Z);
		}
		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.m_X - b.m_X, a.m_Y - b.m_Y, a.m_Z - b.m_Z);
		}
		public static Vector3 operator *(Vector3 v, double s)
		{
			return new Vector3(v.m_X * s, v.m_Y * s, v.m_Z * s);
		}
		public static Vector3 operator /(Vector3 v, double s)
		{
			return new Vector3(v.m_X / s, v.m_Y / s, v.m_Z / s);
		}
		public static bool operator ==(Vector3 a, Vector3 b)
		{
			return a.m_X == b.m_X && a.m_Y == b.m_Y && a.m_Z == b.m_Z;
		}
		public static bool operator !=(Vector3 a, Vector3 b)
		{
			return !(a == b);
		}
		public override bool Equals(object obj)
		{
			return obj is Vector3 && (Vector3)obj == this;
		}
		public override int GetHashCode()
		{
			return m_X.GetHashCode() ^ (m_Y.GetHashCode() << 1) ^ (m_Z.GetHashCode() << 2);
		}
	}

	/// <summary>
	/// Coordinate systems an element's points can be given in: the canvas (Global), the element's
	/// own frame (Local), its parent's frame (ParentLocal), and those two shifted by the origin set on
	/// the parent (ParentOrigin) or on the element (Origin).
	/// </summary>
	public enum GCoordinateSystem
	{
		Global,
		Local,
		ParentLocal,
		ParentOrigin,
		Origin
	}

	/// <summary>
	/// Which editor a GEditor shows.
	/// </summary>
	public enum EditorType
	{
		Drawing,
		Graph
	}
}
