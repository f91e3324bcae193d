/*
 * Gathers small static helpers. BigIntToShortHelper turns a BigInteger into a truncated
 * two-decimal figure with a scale word. ColorGradientHelper blends across evenly spaced color
 * stops. CustomRandomHelper picks a value on a fixed step grid. FormulaCaculator evaluates
 * level-based growth formulas chosen by a type number. The helper classes do not call one another.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
	public class BigIntToShortHelper {

		/// <summary>
		/// Each scale is a power of ten parsed from a string, running from 10^30 down to 10^3.
		/// </summary>
		static BigInteger m_Nonillion = new BigInteger("1000000000000000000000000000000");
		static BigInteger m_Octillion = new BigInteger("1000000000000000000000000000");
		static BigInteger m_Septillion = new BigInteger("1000000000000000000000000");
		static BigInteger m_Sextillion = new BigInteger("1000000000000000000000");
		static BigInteger m_Quintillion = new BigInteger("1000000000000000000");
		static BigInteger m_Quadrillion = new BigInteger("1000000000000000");
		static BigInteger m_Trillion = new BigInteger("1000000000000");
		static BigInteger m_Billion = new BigInteger("1000000000");
		static BigInteger m_Million = new BigInteger("1000000");
		static BigInteger m_Thousand = new BigInteger("1000");
		
		public enum ShortType {
			ShortLine, LongLine,
		}

		public static string BigToShortString(BigInteger num, ShortType showtype, string seq = "")
		{
			// The tests are strict, so a value exactly equal to a scale falls to the next smaller
			// one. For example, 1000000 in ShortLine mode gives "1000.00K", and 1000 itself prints
			// as plain "1000".
			if (num > m_Nonillion) {
				if (showtype == ShortType.ShortLine) {
					return GetString (num, m_Nonillion, "Non", seq);	
				} else {
					return GetString (num, m_Nonillion, "Nonillion", seq);	
				}
			} else if (num > m_Octillion) {
				if (showtype == ShortType.ShortLine) {
					return GetString (num, m_Octillion, "Oct", seq);	
				} else {
					return GetString (num, m_Octillion, "Octillion", seq);	
				}
			} else if (num > m_Septillion) {
				if (showtype == ShortType.ShortLine) {
					return GetString (num, m_Septillion, "Sep", seq);	
				} else {
					return GetString (num, m_Septillion, "Septillion", seq);	
				}
			} else if (num > m_Sextillion) {
				if (showtype == ShortType.ShortLine) {
					return GetString (num, m_Sextillion, "Sex", seq);	
				} else {
					return GetString (num, m_Sextillion, "Sextillion", seq);
				}
			} else if (num > m_Quintillion) {
				if (showtype == ShortType.ShortLine) {
					return GetString (num, m_Quintillion, "Quin", seq);	
				} else {
					return GetString (num, m_Quintillion, "Quintillion", seq);	
				}
			} else if (num > m_Quadrillion) {
				if (showtype == ShortType.ShortLine) {
					return GetString (num, m_Quadrillion, "Qua", seq);	
				} else {
					return GetString (num, m_Quadrillion, "Quadrillion", seq);	
				}
			} else if (num > m_Trillion) {
				if (showtype == ShortType.ShortLine) {
					// In ShortLine mode the trillion and smaller scales ignore seq and attach the
					// letter directly, as in "1.23M". The larger scales still insert seq.
					return GetString (num, m_Trillion, "T", string.Empty);	
				} else {
					return GetString (num, m_Trillion, "Trillion", seq);	
				}
			} else if (num > m_Billion) {
				if (showtype == ShortType.ShortLine) {
					return GetString (num, m_Billion, "B", string.Empty);	
				} else {
					return GetString (num, m_Billion, "Billion", seq);
				}
			} else if (num > m_Million) {
				if (showtype == ShortType.ShortLine) {
					return GetString (num, m_Million, "M", string.Empty);	
				} else {
					return GetString (num, m_Million, "Million", seq);	
				}
			} else if (num > m_Thousand) {
				if (showtype == ShortType.ShortLine) {
					return GetString (num, m_Thousand, "K", string.Empty);	
				} else {
					return GetString (num, m_Thousand, "Thousand", seq);
				}
			}
			
			// Values of 1000 or less, negatives included, are printed whole.
			return num.ToString();
		}
		
		/// <summary>
		/// Decimals are truncated, not rounded. For example, 1234567 with unit 1000000 gives 1,
		/// then 234567 / 10000 = 23, so the result is "1.23" plus seg plus the symbol.
		/// </summary>
		static string GetString(BigInteger num, BigInteger unit, string sympol, string seg = "\n") {
			// unit / 100 is exact because every unit passed in is at least 1000. D2 pads the
			// fraction, so 1005 with unit 1000 gives 5 / 10 = 0 hundredths, that is "1.00".
			return string.Format ("{0}.{1:D2}{2}{3}", num / unit, int.Parse((num % unit / (unit / (BigInteger)100)).ToString()), seg, sympol);
		}
	}

	public class ColorGradientHelper {
		/// <summary>
		/// Treats the colors as stops spaced evenly from 0 to 1 and blends linearly between the two
		/// around precent. For example, three colors give delta 0.5, so precent 0.75 picks stops 1
		/// and 2 with weight 0.5 each.
		/// </summary>
		public static Color CalcualteColor(Color[] colors, float precent) {
			if (precent >= 1) {
				return colors[colors.Length - 1];
			}
			float delta = 1.0f / (colors.Length - 1);
			int minIndex = (int) (precent / delta);
			// Catches precent / delta reaching the last index, which has no next stop to blend
			// toward.
			if (minIndex >= colors.Length - 1) {
				return colors[colors.Length - 1];
			}
			float segmentStart = delta * minIndex;
			float indexAlpha = (precent - segmentStart) / delta;
			var color1 = colors [minIndex];
			var color2 = colors [minIndex + 1];
			float alpha1 = 1 - indexAlpha;
			float r = color1.r * alpha1 + color2.r * indexAlpha;
			float g = color1.g * alpha1 + color2.g * indexAlpha;
			float b = color1.b * alpha1 + color2.b * indexAlpha;
			float a = color1.a * alpha1 + color2.a * indexAlpha;
			return new Color (r, g, b, a);
		}
	}
	
	public class CustomRandomHelper {
		/// <summary>
		/// The static constructor replaces 31 with the current tick count truncated to an int.
		/// </summary>
		public static int seed = 31;
		
		static CustomRandomHelper() {
			seed = (int)System.DateTime.Now.Ticks;
		}
		
		public static float Range(float min, float max, float step) {
			// seed advances by a linear congruential step, while the chosen index comes from
			// RandomHelper.Range.
			seed = 214013 * seed + 2531011;
        	// num counts the whole steps that fit in the span, truncated. For example, min 0, max
        	// 1 and step 0.3 give num 3 and the grid 0, 0.3, 0.6, 0.9.
        	int num = (int) ((max - min) / step);
			int index = RandomHelper.Range(0, num + 1);
			return min + step * index;
		}

		public static int Range(int min, int max, int step = 1) {
			seed = 214013 * seed + 2531011;
			// Integer division drops a partial last step. For example, min 1, max 10 and step 4
			// give num 2 and the grid 1, 5, 9.
			int num = (max - min) / step;
			int index = RandomHelper.Range(0, num + 1);
			return min + step * index;
		}
	}

	public class CustomShaderFinder : MonoBehaviour {
	}

	public class FormulaCaculator {
		/// <summary>
		/// Returns 0 for null args, for too few args for the chosen type, or for any type without a
		/// case.
		/// </summary>
		public static BigInteger CalcFormulaVal(int type, int lvl, BigInteger[] args) {
			if (args == null) {
				return 0;
			}
			BigInteger ret = new BigInteger("0");
			switch (type) {
			case 1:
				if (args.Length < 2) {
					return ret;
				}
				// Type 1 is linear: lvl 3 with {10, 5} gives 3*5+10 = 25.
				ret = lvl * args[1] + args[0];
				break;
			case 2:
				if (args.Length < 3) {
					return ret;
				}
				// Type 2 sums args[1] + i*args[2] for i from 0 to lvl-1, then adds args[0]. For
				// example, lvl 3 with {10, 5, 2} gives 5+7+9+10 = 31. A lvl of 0 or less skips the
				// loop.
				for (int i = lvl - 1; i >= 0; --i) {
					ret += i * args[2] + args[1];
				}
				ret += args[0];
				break;
			case 3:
				if (args.Length < 3) {
					return ret;
				}
				// This computes ((lvl+1)^args[1] + args[2]) * args[0], with the power done in
				// float and written out without exponent. For example, lvl 1 with {2,3,1} gives
				// (8+1)*2 = 18.
				ret = (new BigInteger(Mathf.Pow (lvl + 1, float.Parse(args[1].ToString())).ToString("F0")) + args[2]) * args[0];
				break;
			case 4:
				if (args.Length < 2) {
					return ret;
				}
				for (int i = lvl; i >= 0; --i) {
					// 4i^3+6i^2+4i+1 equals (i+1)^4 - i^4, so the loop adds args[1] a total of
					// (lvl+1)^4 times. For example, lvl 1 with {10, 2} gives (1+15)*2+10 = 42.
					float multiple = 4 * Mathf.Pow (i, 3) + 6 * Mathf.Pow (i, 2) + 4 * i + 1;
					ret += args[1] * new BigInteger (multiple.ToString("F0"));
				}
				ret += args[0];
				break;
			case 7:
				if (args.Length < 3) {
					return ret;
				}
				// Type 7 starts at args[0] for lvl 1 and grows quadratically. For example, lvl 3
				// with {10, 5, 2} gives 10+5*2+2*2/2 = 22. The division by 2 comes after the
				// multiply by args[2], and (lvl-1)*(lvl-2) is even for every lvl, so the halving
				// is exact.
				ret = args [0] + args [1] * (lvl - 1) + args [2] * ((lvl - 1) * (lvl - 2)) / 2;
				break;
			default:
				break;
			}
			return ret;
		}
	}
}
