// ALL GENERATED CODE BELOW
public enum ActivationDirection {
	/// <summary>
	/// Values run clockwise from 0 to 3, so (value + 1) % 4 gives the next clockwise direction and
	/// (value + 2) % 4 gives the opposite one.
	/// </summary>
	North = 0,
	East = 1,
	South = 2,
	West = 3,
}
public enum AthleteCharacterIdentity {
	Jane = 0,
	Claire = 1,
	Cynthia = 2,
}
public enum AthletePieceType {
	BallLauncher = 0,
	PositionControlledPaddle = 1,
	RotationControlledPaddle = 2,
	StandardPool = 3,
	StaticBouncer = 4,
	HexPinger = 5,
	BouncerOnPath = 6,
	StaticGeom = 7,
	Gravzone = 8,
}
public enum AthletePuzzleState {
	SettingBoard = 0,
	Prefire = 1,
	BallIsLive = 2,
}
public enum DebugKeyState {
	None = 0,
	Demo = 1,
	Full = 2,
}
public enum DioramaCompletionStatus {
	Hidden = 0,
	Available = 1,
	InProgress = 2,
	Completed = 3,
}
public enum DioramaType {
	/// <summary>
	/// This is the only negative member, so it differs from every diorama value from 0 to 4 and
	/// also from default(DioramaType), which is 0.
	/// </summary>
	INVALIDMISSINGNONE = -1,
	Alchemist = 0,
	Athlete = 1,
	Jailer = 2,
	Journalist = 3,
	Preventer = 4,
}
public enum GameState {
	/// <summary>
	/// Because this member is 0, any unassigned GameState field holds this value.
	/// </summary>
	DebugNone = 0,
	ColdStart = 1,
	PreAwaitingPhotographSelection = 2,
	SearchingForPhotograph = 3,
	TransitioningToPuzzleSolving = 4,
	PuzzleSolving = 5,
	ViewingPhotograph = 6,
	ReadingNarration = 7,
	AwaitingPhotographDeposit = 8,
	UpdatingDiorama = 9,
}
public enum GridPieceIdentity {
	Other = 0,
	Alchemist = 1,
	Cleo = 2,
}
public enum JailerBaseTileType {
	/// <summary>
	/// No member is 0, so default(JailerBaseTileType) matches no name here. The corner blocks use 1
	/// to 4, and the full-tile kinds start at 100.
	/// </summary>
	TopRightBlock = 1,
	BottomRightBlock = 2,
	BottomLeftBlock = 3,
	TopLeftBlock = 4,
	FullBlock = 100,
	FullAvailable = 101,
	FullAvailableHorizontal = 102,
}
public enum JournalistBaseTileType {
	Open = 0,
	Closed = 1,
}
public enum JournalistPieceType {
	GreenBlotch = 0,
	RedBlotch = 1,
	NeutralBlotch = 2,
	Shredder = 3,
	RedProximityBlotch = 4,
	GreenProximityBlotch = 5,
	StaticGeom = 6,
	Activator = 7,
	LevelLine = 8,
}
public enum JuicePriority {
	/// <summary>
	/// Values rise with the urgency of the names, so comparing the numbers orders the priorities.
	/// </summary>
	Important = 0,
	VeryImportant = 1,
	CriticallyImportant = 2,
	OutragouslyImportant = 3,
	MostImportant = 4,
}
public enum MatchControllerState {
	Dormant = 0,
	ShowingTentativeCombination = 1,
	ShowingTentativeMatch = 2,
	PhysicalFalling = 3,
}
public enum NarrationControllerState {
	Collapsed = 0,
	Narrating = 1,
	Idle = 2,
	Collapsing = 3,
}
