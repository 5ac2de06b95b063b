/*
 * Pans and zooms an assigned camera: direction methods set a heading that moves a target point
 * each frame, and Big and Small change orthographic size by 2.
 */
using UnityEngine;

public class cameracontroll : MonoBehaviour {

	public GameObject camera;

	public Vector3 dir;
	public Vector3 targetPos;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		if (camera == null) {
			return;
		}
		targetPos = targetPos + dir * Time.deltaTime * 4;

		// Lerp by 0.1 each frame covers a tenth of the remaining gap, so the camera trails and
		// eases toward the target.
		camera.transform.position = Vector3.Lerp (camera.transform.position, targetPos, 0.1f);
	}

	public void Up()
	{
		this.dir = new Vector3 (0, -1, 0);
	}
	public void Down()
	{
		this.dir = new Vector3 (0, 1, 0);
	}
	public void Left()
	{
		this.dir = new Vector3 (1, 0, 0);
	}
	public void Right()
	{
		this.dir = new Vector3 (-1, 0, 0);
	}
	public void Stop()
	{
		this.dir = new Vector3 (0, 0, 0);
	}

	public void Big()
	{
		if (camera == null) {
			return;
		}
		camera.GetComponent<Camera> ().orthographicSize -= 2;
	}
	public void Small()
	{

		if (camera == null) {
			return;
		}

		camera.GetComponent<Camera> ().orthographicSize += 2;
	}
}
