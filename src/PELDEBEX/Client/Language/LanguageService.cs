using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace PELDEBEX.Client.Language;

/// <summary>
/// The texts of the user interface, read from the language's string file (key=value lines).
/// </summary>
public static class LanguageService
{
    private static readonly Dictionary<string, string> m_strings = new Dictionary<string, string>();

    public static event LanguageChangedDlg LanguageChanged;

    /// <summary>The older name of <see cref="LanguageChanged"/>.</summary>
    public static event LanguageChangedDlg OnLanguageChanged
    {
        add => LanguageChanged += value;
        remove => LanguageChanged -= value;
    }

    static LanguageService()
    {
        Load("English");
    }

    public static string Language { get; private set; }

    /// <summary>True once a language is loaded: forms then take their texts from it.</summary>
    public static bool Enabled => m_strings.Count > 0;

    public static string ProductName => GetString("ProductName");

    public static void Load(string language)
    {
        using (Stream stream = typeof(LanguageService).Assembly.GetManifestResourceStream($"PELDEBEX.Client.Language.{language}.lang"))
        using (var reader = new StreamReader(stream))
        {
            m_strings.Clear();
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                int equals = line.IndexOf('=');
                if (equals > 0 && !line.StartsWith("#")) m_strings[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Replace("\\n", "\n");
            }
        }
        Language = language;
        LanguageChanged?.Invoke(null, language);
    }

    /// <summary>The text under the key; the key itself where the file has none.</summary>
    public static string GetString(string key) => key != null && m_strings.TryGetValue(key, out string text) ? text : key;

    public static string GetString(string key, params object[] args) => string.Format(CultureInfo.CurrentCulture, GetString(key), args);
}
