/// <summary>
/// A language of the interface, "EN" or "HI".
/// </summary>
public class Locale
{
    public string languageLocale;

    public Locale(string languageLocale)
    {
        this.languageLocale = languageLocale;
    }
}
