/*
 * On start, clones the sprite 100 times under this object, 10 units apart along x.
 */
using UnityEngine;

public class SpinnerTest : MonoBehaviour {

	public GameObject sprite;
	// Use this for initialization
	void Start () {
		for(int i=0;i<100;i++)
		{
			GameObject g = Instantiate (sprite, transform) as GameObject;
			g.transform.position = new Vector3 (i * 10, 0, 0);
		}
	}
}
