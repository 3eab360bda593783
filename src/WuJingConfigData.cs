using System.Collections.Generic;

/// <summary>
/// The endless mode's wave list and how many waves it steps back after the last one.
/// </summary>
public class WuJingConfigData {
	private static WuJingConfigData _instance = null;
	private DataTable table = new DataTable ("WuJingConfig");

	public static WuJingConfigData Instance {
		get { return _instance ?? (_instance = new WuJingConfigData ()); }
	}

	public List<string> GetIDList () {
		return new List<string> (table.rows [0] [0].Split ('|'));
	}

	public int GetBackCount () {
		return int.Parse (table.rows [0] [1]);
	}
}
