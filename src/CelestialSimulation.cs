/*
 * Runs a day–night cycle from the local clock, scaled by timeCompression and wrapped into an
 * 86400-second day, which sets a target rotation, a skybox band and the lights. Update recomputes
 * the target at the updatesPerSecond rate and eases toward it each frame, rescaling sun and moon
 * while the rotation still differs from the target. Start must run first to cache the tagged
 * lights and the base scales.
 */
using UnityEngine;

public class CelestialSimulation : MonoBehaviour {
	[SerializeField] 
	private GameObject sunLight;
	
	[SerializeField] 
	private GameObject theSun;
	
	[SerializeField] 
	private GameObject theMoon;
	
	[SerializeField] 
	private float timeCompression = 1000f;
	
	[SerializeField] 
	private float updatesPerSecond = 1f;
	
	[SerializeField] 
	private Material[] dawnSkybox;
	
	[SerializeField] 
	private Material[] morningSkybox;
	
	[SerializeField] 
	private Material[] daySkybox;
	
	[SerializeField] 
	private Material[] sunsetSkybox;
	
	[SerializeField] 
	private Material[] nightSkybox;
	
	private float degreesPerSecond;
	
	private float lastUpdate;
	
	[SerializeField] 
	private float lerpSpeed = 60f;
	
	[SerializeField] 
	private string currentTimeType;
	
	private float currentTime;
	
	private float dawnTime = 21600f;
	
	private float morningTime = 32400f;
	
	private float dayTime = 43200f;
	
	private float sunsetTime = 72000f;
	
	private float nightTime = 79200f;
	
	private float secondsPerDay = 86400f;
	
	private Quaternion newRotation;
	
	private GameObject[] lights;
	
	private bool initialized;
	
	private Vector3 theMoonScale;
	
	private Vector3 theSunScale;
	
	
	// Use this for initialization
	void Start () {
		lights = GameObject.FindGameObjectsWithTag("Night Light");
		// 360 / 86400 gives 1/240 degree per simulated second, so a currentTime of 43200 maps to
		// 180 degrees.
		degreesPerSecond = 360 / secondsPerDay;
		
		// The base scales are captured before any rescaling, so scaleObject always scales from
		// these originals instead of compounding.
		theMoonScale = theMoon.transform.localScale;
		theSunScale = theSun.transform.localScale;
		
		UpdateSphere();
		
    }
	
	// Update visuals
    void Update() {
		lastUpdate += Time.deltaTime;
        if (lastUpdate >= 1/updatesPerSecond) {
			UpdateSphere();
			lastUpdate = 0;
		}
        
		if(transform.localRotation != newRotation) {
			// The first change snaps straight to the target; after that Lerp with t = deltaTime *
			// 0.1 (about 0.0017 at 60 fps) closes a small fraction of the gap each frame.
			if(initialized) {
				transform.localRotation = Quaternion.Lerp (transform.localRotation, newRotation, Time.deltaTime * 0.1f );
			} else {
				transform.localRotation = newRotation;
				initialized = true;
			}
			
			scaleObjects();
		}
	}
	
	// Compute the compressed time of day
	void UpdateCurrentTime() {
		float timeNow = System.DateTime.Now.Hour * 3600 +  System.DateTime.Now.Minute *  60 + System.DateTime.Now.Second;
		timeNow += System.DateTime.Now.Millisecond/1000.0f;
		
		// With timeCompression 1000, one real second advances 1000 simulated seconds, so a full
		// simulated day passes in 86.4 real seconds.
		currentTime = (timeNow * timeCompression)%secondsPerDay;
	}
	
	private void UpdateSphere(){
		UpdateCurrentTime();
		SetSkybox();
		
		float currentRotation = currentTime * degreesPerSecond;
		
		newRotation = Quaternion.Euler(-1 * currentRotation, -15 ,20);
	}
	
	/// <summary>
	/// Bands are tested from latest to earliest with strict comparisons, so a time exactly on a
	/// boundary falls into the earlier band (43200 is morning); just after 0 up to 21600 is night,
	/// and exactly 0 keeps daySkybox[0]. Each array used must be non-empty.
	/// </summary>
	private void SetSkybox() {
		string newTimeType = "day";
		Material newSkybox = daySkybox[0];
		
		if(currentTime > nightTime) {
			newTimeType = "night";
			int skyboxToUse = Random.Range(0,nightSkybox.Length);
			newSkybox = nightSkybox[skyboxToUse];
		} else if (currentTime > sunsetTime) {
			newTimeType = "sunset";
			int skyboxToUse = Random.Range(0,sunsetSkybox.Length);
			newSkybox = sunsetSkybox[skyboxToUse];
		} else if(currentTime > dayTime) {
			newTimeType = "day";
			int skyboxToUse = Random.Range(0,daySkybox.Length);
			newSkybox = daySkybox[skyboxToUse];
		} else if(currentTime > morningTime) {
			newTimeType = "morning";
			int skyboxToUse = Random.Range(0,morningSkybox.Length);
			newSkybox = morningSkybox[skyboxToUse];
		} else if(currentTime > dawnTime) {
			newTimeType = "dawn";
			int skyboxToUse = Random.Range(0,dawnSkybox.Length);
			newSkybox = dawnSkybox[skyboxToUse];
		} else if(currentTime > 0) {
			newTimeType = "night";
			int skyboxToUse = Random.Range(0,nightSkybox.Length);
			newSkybox = nightSkybox[skyboxToUse];
		}
		
		// The skybox and lights change only when the band changes, so the random pick within a set
		// is applied once on entering a band.
		if(currentTimeType == null || currentTimeType.Length == 0 || currentTimeType != newTimeType) {
			currentTimeType = newTimeType;
			
			RenderSettings.skybox = newSkybox;
			UpdateLights();
		}
	}
	
	/// <summary>
	/// Night hides the sun, its light and fog; the moon shows outside day and morning; tagged night
	/// lights are off only during day.
	/// </summary>
	private void UpdateLights() {
		if(currentTimeType == "night") {
			sunLight.SetActive(false);
			theSun.SetActive(false);
			RenderSettings.fog = false;
		} else {
			sunLight.SetActive(true);
			theSun.SetActive(true);
			RenderSettings.fog = true;
		}
		
		if(currentTimeType == "day" || currentTimeType == "morning") {
			theMoon.SetActive(false);
		} else {
			theMoon.SetActive(true);
		}
		
		if(currentTimeType == "day") {
			foreach(GameObject light in lights){
				light.SetActive(false);
			}
		} else {
			foreach(GameObject light in lights){
				light.SetActive(true);
			}
		}
	}
	
	// Scale the planets to be smaller at different times
	private void scaleObjects(){
		// Get the angle relative to a reference point for each object
		scaleObject(theMoon, getAngle(theMoon), theMoonScale);
		scaleObject(theSun, getAngle(theSun), theSunScale);
	}
	
	// Scale a given object
	private void scaleObject(GameObject objectToScale, float objectAngle, Vector3 objectBaseScale){
		// Euler x lies in [0, 360); values above 270 fold to 360 - x, so 300 becomes 60, and
		// between 90 and 270 the scale is left unchanged.
		float screenX = transform.rotation.eulerAngles.x;
		
		if (screenX > 270) {
			screenX = Mathf.Abs(screenX - 360);
		}
		
		if (screenX < 90) {
			float newObjectAngle = objectAngle - Mathf.Abs(screenX);
			// Example: objectAngle 90 with screenX 0 gives percentAngle 100, |200 - 180| = 20,
			// clamped up to 125, so scale 125/180 ≈ 0.69; objectAngle 0 gives 180/180 = 1.
			float percentAngle = newObjectAngle * 100/90;
			
			// The scale measured as a fraction of the objects intial scale
			float newScale = Mathf.Clamp(Mathf.Abs(percentAngle * 2 - 180),125,180)/180;
			
			Vector3 finalScale;
			finalScale = new Vector3(
				objectBaseScale.x * newScale, 
				objectBaseScale.y * newScale, 
				objectBaseScale.z * newScale);
			
			objectToScale.transform.localScale = finalScale;
		} 
	}
	
	// Find the angle between two objects
	private float getAngle(GameObject scalingObject) {
		// reference shares this object's y and z, so the second vector is (x, 0, 0) and the angle
		// is measured from the world x axis, its sign set by this object's x.
		Vector3 reference = new Vector3(
			0, 
			transform.position.y, 
			transform.position.z
		);
		
		Vector3 currentPosition = transform.position - scalingObject.transform.position;
		Vector3 currentWorldReference = transform.position - reference;
		float angle = Vector3.Angle(currentPosition,currentWorldReference);
		
		return angle;
	}
}
