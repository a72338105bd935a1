/*
 * Converts between .NET values and the VARIANT parameters of the COM interfaces. The public
 * WrapData overloads and the internal factories wrap a value in VariantWrapper, which makes
 * interop pass it as a by-reference VARIANT. The parameterless factories create empty or zero
 * placeholders for values to be filled in. The Out methods cast a returned object back to its .NET
 * type, and bool2int and int2bool map between bool and 0/1 ints.
 */
using System.Runtime.InteropServices;

namespace Galrono.PAConnection
{
	public class PAVariantWrapper
	{
		/// <summary>
		/// Maps true to 1 and false to 0.
		/// </summary>
		internal static int bool2int(bool b)
		{
			if(b) return 1;
			else return 0;
		}

		/// <summary>
		/// Any non-zero value counts as true, so both -1 and 1 give true.
		/// </summary>
		internal static bool int2bool(int i)
		{
			if(i != 0) return true;
			else return false;
		}

		public static object WrapData(double dbl)
		{
			return Double(dbl);
		}

		public static object WrapData(string str)
		{
			return String(str);
		}

		public static object WrapData(string[] strArray)
		{
			return StringArray(strArray);
		}

		public static object WrapData(int[] intArray)
		{
			return IntArray(intArray);
		}

		public static object WrapData(double[] doubleArray)
		{
			return DoubleArray(doubleArray);
		}

		internal static object Double()
		{
			double	dbl = 0.0;
			return	new VariantWrapper(dbl);
		}
		
		internal static object Double(double dbl)
		{
			return	new VariantWrapper(dbl);
		}

		internal static object String()
		{
			string	str = null;
			return	new VariantWrapper(str);
		}
		
		internal static object String(string str)
		{
			return	new VariantWrapper(str);
		}

		/// <summary>
		/// The empty placeholder is an object[] rather than a string[], matching the object[] that
		/// StringArrayOut casts back.
		/// </summary>
		internal static object StringArray()
		{
			object[]	strArray = new object[0];
			return	new VariantWrapper(strArray);
		}

		internal static object StringArray(string[] strArray)
		{
			return	new VariantWrapper(strArray);
		}

		internal static object IntArray()
		{
			int[]	intArray = new int[0];
			return	new VariantWrapper(intArray);
		}

		internal static object IntArray(int[] intArray)
		{
			return	new VariantWrapper(intArray);
		}

		internal static object DoubleArray()
		{
			double[]	doubleArray = new double[0];
			return	new VariantWrapper(doubleArray);
		}

		internal static object Double2DArray()
		{
			double	[,]doubleArray = new double[0,0];
			return	new VariantWrapper(doubleArray);
		}

		internal static object DoubleArray(double[] doubleArray)
		{
			return	new VariantWrapper(doubleArray);
		}

		/// <summary>
		/// Booleans travel as an int array; BoolArrayOut reads them back through int2bool.
		/// </summary>
		internal static object BoolArray()
		{
			int[]	intArray = new int[0];
			return	new VariantWrapper(intArray);
		}

		/// <summary>
		/// A plain cast: null stays null, and any non-string object throws InvalidCastException.
		/// </summary>
		internal static string StringOut(object obj)
		{
			return	(string)obj;
		}
		
		/// <summary>
		/// Expects an object[] and casts each element to string into a new array. A null obj makes
		/// the Length read throw NullReferenceException.
		/// </summary>
		internal static string[] StringArrayOut(object obj)
		{
			string[]	retStrArray = null;
			object[]	objectArray = (object[])obj;
			
			retStrArray = new string[objectArray.Length];

			for(int i=0; i<objectArray.Length; ++i)
				retStrArray[i] = (string)objectArray[i];

			return	retStrArray;
		}

		/// <summary>
		/// Copies into a new array, so the result does not share storage with the array the call
		/// returned.
		/// </summary>
		internal static int[] IntArrayOut(object obj)
		{
			int[]	retIntArray = null;
			int[]	intArray = (int[])obj;
			
			retIntArray = new int[intArray.Length];
			
			for(int i=0; i<intArray.Length; ++i)
				retIntArray[i] = intArray[i];
			
			return	retIntArray;
		}
		
		internal static double[] DoubleArrayOut(object obj)
		{
			double[]	retDoubleArray = null;
			double[]	doubleArray = (double[])obj;
			
			retDoubleArray = new double[doubleArray.Length];
			
			for(int i=0; i<doubleArray.Length; ++i)
				retDoubleArray[i] = doubleArray[i];
			
			return	retDoubleArray;
		}

		/// <summary>
		/// Returns the cast array itself with no copy, unlike the one-dimensional Out methods.
		/// </summary>
		internal static double[,] Double2DArrayOut(object obj)
		{
			return	(double[,])obj;
		}

		/// <summary>
		/// Each int goes through int2bool, so [0, 1, -1] becomes [false, true, true].
		/// </summary>
		internal static bool[] BoolArrayOut(object obj)
		{
			bool[]		retBoolArray = null;
			int[]		intArray = (int[])obj;
			
			retBoolArray = new bool[intArray.Length];
			
			for(int i=0; i<intArray.Length; ++i)
				retBoolArray[i] = int2bool(intArray[i]);
			
			return	retBoolArray;
		}
	}
}
