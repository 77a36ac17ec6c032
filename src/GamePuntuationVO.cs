/// <summary>
/// Score fields in string, integer and float form, each set separately.
/// </summary>
public class GamePuntuationVO {
	public string puntuationString;
	public int puntuationInt;
	public float puntuationFloat;
}
