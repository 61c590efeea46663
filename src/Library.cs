/// <summary>The API names as the library's loaders name them: the one ApiTarget.</summary>
public static class Library
{
	public class ApiTarget : global::ApiTarget { }
}
