/*
 * Scrolls one material's texture offset by shift every dt seconds of TimeManager time, which stops
 * during pause. The scroll is continuous when smoon is set and stepped otherwise. Example: shift
 * (0, 0.25), dt 0.1, t 0.35 gives 0.875 when continuous and 0.75 when stepped.
 */
using UnityEngine;

public class TextureAnim : MonoBehaviour
{
	public bool smoon = false;
	public float dt = 0.1f;
	public Vector2 shift = new Vector2(0,1);
	public int materialIndex;

	Material material;
	
	// Use this for initialization
	void Start () {
		// It edits a shared material, so every renderer using that material scrolls together.
		material = GetComponent<MeshRenderer>().sharedMaterials[materialIndex];
	}
	
	// Update is called once per frame
	void Update () {
		float t = TimeManager.Instance.RealTotalTime;
		Vector2 dist = Vector2.zero;
		Vector2 textureScale = material.mainTextureScale;
		if(smoon){
			dist = shift * (t/dt);
		}else{
			dist = shift * Mathf.FloorToInt(t/dt);
		}
		material.mainTextureOffset = new Vector2(textureScale.x>0? dist.x - Mathf.Floor(dist.x) : 0,
		                                         textureScale.y>0? dist.y - Mathf.Floor(dist.y) : 0);
	}
}
