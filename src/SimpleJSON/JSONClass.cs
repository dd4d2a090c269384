/*
 * SimpleJSON node kinds, text output modes and container kinds, declared as enums.
 */
using System;

namespace SimpleJSON
{
    public enum JSONNodeType
    {
        /// <summary>
        /// Values start at 1, so default(JSONNodeType) is 0, which names no member.
        /// </summary>
        Array = 1,
        Object = 2,
        String = 3,
        Number = 4,
        NullValue = 5,
        Boolean = 6,
        None = 7,
        Custom = 0xFF,
    }
    public enum JSONTextMode
    {
        Compact,
        Indent
    }

    public enum JSONContainerType { Array, Object }
}
