/*
 * Lists property value type codes, stored as ushort: memory blocks, strings, integers, floats and
 * booleans.
 */
using System;

namespace Phase.NET.Modules
{
    public enum PropertyType : ushort {
		None = 0,
		Memblock = 1,
		String = 2,
		WString = 3,
		UNByte = 4,
		SIByte = 5,
		UNShort = 6,
		SIShort = 7,
		UNLong = 8,
		SILong = 9,
		UNInt64 = 10,
		SIInt64 = 11,
		SIFloat = 12,
		SIDouble = 13,
		LBool = 14,
		MAX = 15,
    }

}
