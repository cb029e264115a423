// Stand-in for the Easy Save 2 kit: each tag is a text file in ES2.folder, one value a line.
using System.Globalization;
using System.IO;

public static class ES2
{
	public static string folder = ".";

	public static bool Exists(string tag)
	{
		return File.Exists(path(tag));
	}

	public static void Save<T>(T[] data, string tag)
	{
		File.WriteAllLines(path(tag), System.Array.ConvertAll(data, d => System.Convert.ToString(d, CultureInfo.InvariantCulture)));
	}

	public static T[] LoadArray<T>(string tag)
	{
		return System.Array.ConvertAll(File.ReadAllLines(path(tag)), s => (T) System.Convert.ChangeType(s, typeof(T), CultureInfo.InvariantCulture));
	}

	static string path(string tag)
	{
		return Path.Combine(folder, tag + ".txt");
	}
}
