/*
 * Signature of handlers told the name of a newly loaded language.
 */
namespace PELDEBEX.Client.Language;

public delegate void LanguageChangedDlg(object sender, string language);
