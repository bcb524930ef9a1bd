/*
 * Collects text in a StringBuilder and converts between it and bytes through EncodingUtil's
 * default encoding. Byte arrays are decoded as they are appended, and ToBytes encodes the text
 * again. Every append returns the same instance, so calls can be chained.
 */
using System.Text;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace CbfsMemDrive
{
  [DefaultMemberAttribute("Item")]
  internal sealed class ByteStringBuilder
  {
    private StringBuilder builder;

    internal ByteStringBuilder()
    {
      builder = new StringBuilder();
    }

    /// <summary>
    /// Appends the number's decimal text, not a character: 65 adds "65". Use AppendRange to decode
    /// bytes instead.
    /// </summary>
    public ByteStringBuilder Append(byte c)
    {
      builder.Append(c);
      return this;
    }

    public ByteStringBuilder Append(object obj)
    {
      // A null obj throws here, because ToString is called on it.
      return Append(obj.ToString());
    }

    public ByteStringBuilder Append(ByteStringBuilder bt)
    {
      return Append(bt.GetText());
    }

    public ByteStringBuilder Append(byte[] b)
    {
      return AppendRange(b, 0, b.Length);
    }
    
    public ByteStringBuilder Append(string str)
    {
      builder.Append(str);
      return this;
    }

    public ByteStringBuilder Append(char c)
    {
      builder.Append(c);
      return this;
    }

    /// <summary>
    /// end is exclusive: index 2 and end 5 remove three characters.
    /// </summary>
    public ByteStringBuilder RemoveRange(int index, int end)
    {
      builder.Remove(index, end - index);
      return this;
    }

    public ByteStringBuilder AppendRange(byte[] buf, int off, int len)
    {
      builder.Append(EncodingUtil.GetDefaultEncoding().GetChars(buf, off, len));
      return this;
    }
    
    public ByteStringBuilder AppendRange(char[] ch, int off, int len)
    {
      builder.Append(ch, off, len);
      return this;
    }

    /// <summary>
    /// Encodes with the same default encoding that AppendRange decodes with, so appended bytes come
    /// back through the same encoding.
    /// </summary>
    public byte[] ToBytes()
    {
      return EncodingUtil.GetBytes2(GetText());
    }

    public string GetText()
    {
      return builder.ToString();
    }
  }
}
