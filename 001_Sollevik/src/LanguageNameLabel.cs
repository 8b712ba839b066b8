/*
 * Holds only None at -1; the default value 0 is unnamed.
 */
using UnityEngine;

public enum LanguageNameLabel {
    None = -1,
}
