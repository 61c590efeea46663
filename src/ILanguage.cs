/// <summary>
/// One message table: texts found by index, loaded from a message file of a category.
/// </summary>
public abstract class ILanguage
{
	public string category { get; set; }
	public string filename { get; set; }

	public virtual bool isLoaded() { return false; }
	public virtual string get(string index) { return string.Empty; }
	public virtual void Destroy() { }
}
