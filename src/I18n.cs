using UnityEngine;

/// <summary>
/// The game's texts are written in English, its one language: T returns the text as written.
/// </summary>
public static class I18n
{
    public static string T (string text)
    {
        return text;
    }
}
