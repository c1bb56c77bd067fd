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

		for (int i = values.Length - 1;i >= 0;i--)
		{
			// Replacement runs from the last value down, so "$10" is replaced before the "$1" pass.
			builder.Replace("$" + i, values[i].ToString());
		}

		return builder.ToString();
	}
}
