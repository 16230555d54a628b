/// <summary>
/// Holds a card's number and colour pattern as plain fields, with no behaviour of its own.
/// </summary>
public class TrumpCard : UnityEngine.MonoBehaviour {
    public int number;
    public TrumpCard.Pattern pattern;
  //=====================================================================
  // enum
  //=====================================================================
  public enum Pattern {
    RED,
    YELLOW,
    GREEN,
    BLUE,
  }
}
