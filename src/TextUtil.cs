using System.Text;

public class TextUtil {

	public static string Replace(string source, params object[] values)
	{
		// values[i] must not be null; ToString on a null entry throws.
		if (values == null)
		{
			return source;
		}

		StringBuilder builder = new StringBuilder(source);

		for (int i = 0;i < values.Length;i++)
		{
			// Replacement runs from $0 upward, so with ten or more values "$10" is first hit by
			// the "$1" pass.
			builder.Replace("$" + i, values[i].ToString());
		}

		return builder.ToString();
	}
}
