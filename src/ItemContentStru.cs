using UnityEngine;

/// <summary>
/// One item of a wave's layout.
/// </summary>
public class ItemContentStru {
	public string prefabName;
	public Vector3 pos;
	public Quaternion rotate;
	public Vector3 scale;
	public string otherInfo;
}
