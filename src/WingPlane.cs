using UnityEngine;

public class WingPlane : MonoBehaviour {

	public int id;
	public BaseBulletLaunch bulletLaunch;

	/// <summary>
	/// Copies this plane's damage, cool time and launcher id from WingPlaneData into the sibling
	/// BaseBulletLaunch and then initializes it. Call this before StartLaunch so the launcher is
	/// configured first.
	/// </summary>
	public void Init (int id) {
		// 读取表格里的数据初始化
		this.id = id;
		bulletLaunch = GetComponent<BaseBulletLaunch> ();
		bulletLaunch.bulletDamage = WingPlaneData.Instance.GetDamage (id) ;
		bulletLaunch.coolTime = WingPlaneData.Instance.GetCoolTime (id) ;
		bulletLaunch.id = WingPlaneData.Instance.GetBulletLaunchID (id);

		bulletLaunch.Init ();
	}

	public void StartLaunch()
	{
		bulletLaunch.StartLaunch ();
	}

	void Update () {
	}

}
