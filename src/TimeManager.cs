using UnityEngine;

/// <summary>
/// Game time that does not advance while GameData reports a pause.
/// </summary>
public class TimeManager : MonoBehaviour {	
	/// <summary>
	/// Real total time
	/// </summary>
	private float _realTotalTime = 0;

	/// <summary>
	/// Gets the real total time.
	/// </summary>
	/// <value>The real total time.</value>
	public float RealTotalTime {
		get {
			return _realTotalTime;
		}
	}

	public static TimeManager Instance;
	private void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start () {
		_realTotalTime = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(GameData.Instance.IsPause)
			return;
		
		// Accumulates scaled deltaTime, so timeScale still affects it.
		_realTotalTime += Time.deltaTime;
	}
}
