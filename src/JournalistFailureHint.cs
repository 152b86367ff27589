/// <summary>
/// Holds the details of one failure: the live piece that caused it, the line that failed and the
/// square it happened at.
/// </summary>
public class JournalistFailureHint
{
	public JournalistLivePieceBase MainFailure;
	public JournalistLine FailedLine;
	public JournalistSquare AtSquare;

	public JournalistFailureHint(JournalistLivePieceBase mainFailure, JournalistLine failedLine, JournalistSquare newSquare)
	{
		MainFailure = mainFailure;
		FailedLine = failedLine;
		AtSquare = newSquare;
	}
}
