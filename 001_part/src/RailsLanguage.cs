public enum RailsLanguage
{
    English,
    German
}
