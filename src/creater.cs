using UnityEngine;

public class creater : MonoBehaviour {

	/// <summary>
	/// These are fields only; no behaviour uses them.
	/// </summary>
	public GameObject img;
	public GameObject target;
	public Texture2D targetImage;



	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
