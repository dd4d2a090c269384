/*
 * Two popup kinds, Hint (0) and OptionalHint (1); System supplies the Serializable attribute.
 */
using System;

[Serializable]
public enum PopupType  {
    Hint,
    OptionalHint
}
