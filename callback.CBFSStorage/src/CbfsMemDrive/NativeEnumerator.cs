/*
 * Wraps another enumerator and passes each non-null item through an ObjectWrapper as it is read.
 * Moving and resetting go straight to the inner enumerator.
 */
using System.Collections;
using System.Runtime.CompilerServices;

namespace CbfsMemDrive
{
	internal sealed class NativeEnumerator : IEnumerator
	{
		private ObjectWrapper converter;

		private IEnumerator enumerator = null ;

		internal NativeEnumerator(IEnumerator enumerator, ObjectWrapper call)
		{
			this.enumerator = enumerator;
   			this.converter = call;
		}
  
		protected object ConvertItem(object item)
		{
			return ((item == null) ? null : converter.Invoke(item));
		}

		public object Current
		{
			get
			{
				// Conversion runs on every read of Current, so reading it twice invokes the
				// converter twice. Null items skip the converter and stay null.
				return ConvertItem(enumerator.Current);
			}
		}

		public bool MoveNext()
		{
			return enumerator.MoveNext();
		}
  
		public void Reset()
		{
			enumerator.Reset();
		}
	}
}
