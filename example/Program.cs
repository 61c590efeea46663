// The example: does the engine's part of the start.
public static class Program
{
	public static void Main(string[] args)
	{
	}
}
