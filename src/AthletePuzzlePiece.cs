/// <summary>
/// Plain data for one piece at grid position XPos/YPos, with a movement range and up to three start
/// parameters that default to zero or empty. SetAutoId returns the same instance so it can chain
/// after construction.
/// </summary>
public class AthletePuzzlePiece {
	public AthletePieceType PieceType;
	public float MovementRangeMin;
	public float MovementRangeMax;
	public int XPos;
	public int YPos;
	public float StartParam1;
	public float StartParam2;
	public string StartParam3 = string.Empty;
	public string AutoId;

	public AthletePuzzlePiece(int xPos, int yPos, AthletePieceType pieceType, float movementRangeMin, float movementRangeMax, float startParam1 = 0.0f, float startParam2 = 0.0f, string startParam3 = "") {
		this.PieceType = pieceType;
		this.MovementRangeMin = movementRangeMin;
		this.MovementRangeMax = movementRangeMax;
		this.XPos = xPos;
		this.YPos = yPos;
		this.StartParam1 = startParam1;
		this.StartParam2 = startParam2;
		this.StartParam3 = startParam3;
	}

	public AthletePuzzlePiece SetAutoId(string p) {
		this.AutoId = p;
		return this;
	}
}
