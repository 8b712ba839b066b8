/// <summary>
/// The names of the languages, indexed by LanguageNameLabel; a name is also the folder of that
/// language's files.
/// </summary>
public static class LanguageName
{
	public static string[] name = { "Japanese" };
}
