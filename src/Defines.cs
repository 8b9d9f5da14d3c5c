using System.Text;

public static class Defines {

	/// <summary>
	/// The scenarios in the order of their numbers (NewGame.SetScenarioText).
	/// </summary>
	public enum Scenario {
		Grave = 0,
		Nijmegen = 1,
		Arnhem = 2,
		MarketGarden = 3
	}

	/// <summary>
	/// Turns an identifier into words: "MarketGarden" gives "Market Garden".
	/// </summary>
	public static string ToWords(this string identifier) {
		StringBuilder words = new StringBuilder();
		for (int i = 0; i < identifier.Length; i++) {
			if (i > 0 && char.IsUpper(identifier[i]) && !char.IsUpper(identifier[i - 1])) {
				words.Append(' ');
			}
			words.Append(identifier[i]);
		}
		return words.ToString();
	}
}
