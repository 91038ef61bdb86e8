/*
 * Byte-backed, serializable kinds of help element, numbered 1 to 8; a zero value names no kind.
 */
using System;

namespace Common.Enums
{
    [Serializable]
    public enum HelpElementTypes : byte
    {
        header = 1,
        text = 2,
        image = 3,
        text_and_image = 4,
        collapsable_text = 5,
        text_with_header = 6,
        text_with_button = 7,
        divider = 8
    }
}
