// Stand-in for the Vatio low-pass filter: exponential smoothing of float and Vector3 values.
using UnityEngine;

namespace Vatio.Filters
{
	public class LowPassFilter<T>
	{
		readonly float factor;
		T value;

		public LowPassFilter(float factor, T initial)
		{
			this.factor = factor;
			value = initial;
		}

		public void Append(T next)
		{
			if (value is float f)
				value = (T)(object)(f + ((float)(object)next - f) * factor);
			else
			{
				Vector3 v = (Vector3)(object)value;
				value = (T)(object)(v + ((Vector3)(object)next - v) * factor);
			}
		}

		public T Get()
		{
			return value;
		}
	}
}
