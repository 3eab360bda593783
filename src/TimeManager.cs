using UnityEngine;

/// <summary>
/// Game time that does not advance while GameData reports a pause.
/// </summary>
public class TimeManager : MonoBehaviour {	
	/// <summary>
	/// Real totale time
	/// </summary>
	private float _realTotaleTime = 0;

	/// <summary>
	/// Gets the real totale time.
	/// </summary>
	/// <value>The real totale time.</value>
	public float RealTotaleTime {
		get {
			return _realTotaleTime;
		}
	}

	public static TimeManager Instance;
	private void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start () {
		_realTotaleTime = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(GameData.Instance.IsPause)
			return;
		
		// Accumulates scaled deltaTime, so timeScale still affects it.
		_realTotaleTime += Time.deltaTime;
	}
}
