/// <summary>
/// Reads the WingPlane table on first use; for a wing id, columns 1 to 3 give damage, cool time and
/// bullet launcher id.
/// </summary>
public class WingPlaneData {
	private static WingPlaneData _instance = null;
	private DataTable table = new DataTable ("WingPlane");

	public static WingPlaneData Instance {
		get { return _instance ?? (_instance = new WingPlaneData ()); }
	}

	public float GetDamage (int id) {
		return float.Parse (table.Row (id) [1]);
	}

	public float GetCoolTime (int id) {
		return float.Parse (table.Row (id) [2]);
	}

	public int GetBulletLaunchID (int id) {
		return int.Parse (table.Row (id) [3]);
	}
}
