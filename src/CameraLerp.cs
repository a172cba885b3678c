/*
 * Eases the camera each frame toward one of the Boat_CamPos anchors. At_FirstTruck picks the
 * anchor by index, and Start falls back to anchor 0 only when no anchor was chosen yet.
 */
using UnityEngine;

public class CameraLerp : MonoBehaviour {

	//singlton
	private	static CameraLerp _instance = null;
	public static CameraLerp Instance
	{
		get{
			
			if(_instance == null){
				_instance = FindObjectOfType (typeof(CameraLerp)) as CameraLerp;
			}
			
			return _instance;
		}
		set{
			_instance = value;
		}
	}
	//End
	public GameObject[] Boat_CamPos;
	private GameObject camPos;
	public static int clickCount;
	void Awake () {
	}

	void Start()
	{
		if (camPos == null)
			camPos = Boat_CamPos [0];
	}
	void Update()
	{
		HandCamera ();
	}

	public void At_FirstTruck(int pos)
	{
		camPos = Boat_CamPos [pos];
	}

	void HandCamera()
	{
		// Each frame covers deltaTime*5 of the remaining distance, about 8% at 60 fps, so the
		// motion slows near the anchor; rotation uses a factor of 2.
		transform.position = Vector3.Lerp (transform.position, camPos.transform.position, Time.deltaTime * 5);
		transform.rotation = Quaternion.Lerp (transform.rotation, camPos.transform.rotation, Time.deltaTime * 2);
	}
}
