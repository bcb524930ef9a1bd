/*
 * Accumulates text in a StringBuilder, and every Append returns the same writer so calls can be
 * chained. Byte arrays are turned into chars by the object from EncodingHelper.F() as they are
 * appended, and ToBytes hands the whole text to EncodingHelper.c.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
namespace CbVaultBinding
{
	[System.Reflection.DefaultMember("Item")]
	internal sealed class BufferWriter
	{
		StringBuilder builder;
		#region Constructors

		internal BufferWriter() {
				builder = new StringBuilder();
		}
		#endregion

		#region Methods

		/// <summary>
		/// Appends the decimal text of the byte, not a character: a value of 65 appends "65".
		/// </summary>
		public BufferWriter Append(Byte value) {
			builder.Append(value);
            return this;
		}

		/// <summary>
		/// Goes through ToString, so value must not be null.
		/// </summary>
		public BufferWriter Append(object value) {
            return Append(value.ToString());
        }

		public BufferWriter Append(BufferWriter value) {
			return Append(value.ToText());
		}

		/// <summary>
		/// Reads value.Length, so value must not be null; the whole array is converted.
		/// </summary>
		public BufferWriter Append(Byte [] value) {
            return this.AppendByteSegment(value, 0, value.Length);
		}

        public BufferWriter AppendByteSegment(Byte[] value, int offset, int count) {
            builder.Append(EncodingHelper.F().GetChars(value, offset, count));
            return this;
        }

        public BufferWriter Append(String value) {
            builder.Append(value);
            return this;
        }

        public BufferWriter Append(char value) {
            builder.Append(value);
            return this;
        }

        public BufferWriter AppendCharSegment(char[] value, int offset, int count) {
            builder.Append(value, offset, count);
            return this;
        }

        /// <summary>
        /// end is an exclusive position and is turned into a count: start 2, end 5 removes the
        /// chars at 2, 3 and 4.
        /// </summary>
        public BufferWriter RemoveRange(int start, int end) {
            builder.Remove(start, end - start);
            return this;
        }

		public Byte [] ToBytes() {
			return EncodingHelper.c(ToText());
		}

		public String ToText() {
		    return builder.ToString();
		}
		#endregion
	}
}
