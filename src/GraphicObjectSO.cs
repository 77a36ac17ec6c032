/// <summary>
/// Base of the plain data objects that describe a graphic of a mini-game (GameParejasCarSO); like
/// ZZZSO or NoteSO it is a plain class, and it adds no members of its own.
/// </summary>
public class GraphicObjectSO {
}
