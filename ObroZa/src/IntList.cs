/*
 * Append-only int list whose Add grows a doubling array and whose ToArray copies the filled
 * prefix.
 */
using System;

internal class IntList
{
    private int[] _items;
    private int _count;

    public int Count
    {
        get
        {
            return _count;
        }
    }

    public int this[int index]
    {
        get
        {
            return _items[index];
        }
    }

    public IntList()
    {
        _items = new int[16];
    }

    public int Add(int value)
    {
        // A full array doubles, e.g. 16 slots become 32 on the seventeenth Add.
        if (_count == _items.Length)
        {
            int[] grown = new int[_count * 2];
            Array.Copy(_items, 0, grown, 0, _count);
            _items = grown;
        }

        _items[_count] = value;
        // Returns the position the value was stored at.
        int index = _count;
        _count = index + 1;
        return index;
    }

    public int[] ToArray()
    {
        int[] result = new int[_count];
        Array.Copy(_items, 0, result, 0, _count);
        return result;
    }
}
