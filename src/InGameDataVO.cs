/// <summary>
/// Per-session mini-game key and level, replaced on each UserProxy load.
/// </summary>
[System.Serializable]
public class InGameDataVO {
	public int levelGameSelected;
	public string keyGameSelected;
}
