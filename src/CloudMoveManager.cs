/// <summary>
/// A Move that publishes itself as the instance when it wakes.
/// </summary>
public class CloudMoveManager : Move {
	public static CloudMoveManager Instance = null;

	void Awake () {
		Instance = this;
	}
}
