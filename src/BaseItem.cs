/*
 * Base for items that a wave places; each subclass sets itself up in Init.
 */
using UnityEngine;

public abstract class BaseItem : MonoBehaviour {
	public bool isMoveWithWave = true;//是否跟随波次容器移动

	public abstract void Init ();
}
