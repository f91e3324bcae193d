// Stand-in for the Qarth framework: BigInteger (a class over System.Numerics.BigInteger), EInt and EFloat (plain values).
using System.Globalization;
using Num = System.Numerics.BigInteger;

namespace Qarth
{
	public class BigInteger
	{
		private readonly Num m_Value;

		private BigInteger(Num value) { m_Value = value; }

		public BigInteger(long value) { m_Value = value; }

		public BigInteger(string value)
		{
			Num v;
			m_Value = Num.TryParse(string.IsNullOrEmpty(value) ? "0" : value.Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out v) ? v : Num.Zero;
		}

		public static implicit operator BigInteger(long v) { return new BigInteger((Num)v); }

		private static Num V(BigInteger b) { return ReferenceEquals(b, null) ? Num.Zero : b.m_Value; }

		public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(V(a) + V(b)); }
		public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(V(a) - V(b)); }
		public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(V(a) * V(b)); }
		public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(V(a) / V(b)); }
		public static BigInteger operator %(BigInteger a, BigInteger b) { return new BigInteger(V(a) % V(b)); }
		public static BigInteger operator -(BigInteger a) { return new BigInteger(-V(a)); }

		public static bool operator <(BigInteger a, BigInteger b) { return V(a) < V(b); }
		public static bool operator >(BigInteger a, BigInteger b) { return V(a) > V(b); }
		public static bool operator <=(BigInteger a, BigInteger b) { return V(a) <= V(b); }
		public static bool operator >=(BigInteger a, BigInteger b) { return V(a) >= V(b); }

		public static bool operator ==(BigInteger a, BigInteger b)
		{
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
				return ReferenceEquals(a, b);
			return a.m_Value == b.m_Value;
		}

		public static bool operator !=(BigInteger a, BigInteger b) { return !(a == b); }

		public override bool Equals(object obj)
		{
			var b = obj as BigInteger;
			return !ReferenceEquals(b, null) && b.m_Value == m_Value;
		}

		public override int GetHashCode() { return m_Value.GetHashCode(); }

		public override string ToString() { return m_Value.ToString(CultureInfo.InvariantCulture); }
	}

	public struct EInt
	{
		private int m_Value;

		public static implicit operator EInt(int v) { return new EInt { m_Value = v }; }
		public static implicit operator int(EInt v) { return v.m_Value; }
	}

	public struct EFloat
	{
		private float m_Value;

		public static implicit operator EFloat(float v) { return new EFloat { m_Value = v }; }
		public static implicit operator float(EFloat v) { return v.m_Value; }
	}
}
