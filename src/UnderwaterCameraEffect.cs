/*
 * Switches the scene fog and the Rigidbody's gravity between underwater and normal settings when
 * "onEnterWater" or "onExitWater" is raised. The event handlers only set isUnderwater. Update
 * compares it with isUnderwaterEffectActive and applies a change once per transition, not on every
 * event or frame. Start records the fog settings in place at startup so SetNormal can restore
 * them.
 */
using UnityEngine;
using UnityEngine.Events;

public class UnderwaterCameraEffect : MonoBehaviour {
	
	private UnityAction enterWaterListener;
	private UnityAction exitWaterListener;

	public bool isUnderwater = false;
	
	[SerializeField]
	private bool isUnderwaterEffectActive = false;

	private bool normalFog;
	private Color normalFogColor;
	private float normalFogDensity;
	private float normalBlur;
	private float normalBlurDistance;
	/// <summary>
	/// On leaving the water, gravity is set back to on rather than to the Rigidbody's earlier
	/// value.
	/// </summary>
	private bool normalUseGravity = true;
	
	private Color underwaterFogColor = new Color(0f, 0.4f, 0.7f, 0.6f);
	private float underwaterFogDensity = 0.07F;
	private float underwaterBlur = 4f;
	private float underwaterBlurDistance = 0.75f;
	/// <summary>
	/// Left at its default of false, so SetUnderwater turns gravity off.
	/// </summary>
	private bool underwaterUseGravity;
	
	private Rigidbody thisRigidbody;
	private Camera thisCamera;

	void Awake()
	{
		this.enterWaterListener = new UnityAction(onEnterWater);
		this.exitWaterListener  =  new UnityAction(onExitWater);

	}

	void OnEnable()
	{
		EventManager.StartListening("onEnterWater", enterWaterListener);
		EventManager.StartListening("onExitWater",  exitWaterListener);
	}

	void OnDisable()
	{
		EventManager.StopListening("onEnterWater",  enterWaterListener);
		EventManager.StopListening("onExitWater",  exitWaterListener);
	}

	void Start () {
		// GetComponentInParent checks this object first and then its ancestors, so the Rigidbody
		// may sit on either.
		thisRigidbody = GetComponentInParent<Rigidbody>();
		thisCamera = (Camera)GetComponent("Camera");

		normalFog = RenderSettings.fog;
		normalFogColor = RenderSettings.fogColor;
		normalFogDensity = RenderSettings.fogDensity;	
	}

	// Listen Events

	// Underwater ---------------------------------
	void onEnterWater()
	{
		this.isUnderwater = true;
	}
	// Normal -------------------------------------
	void onExitWater()
	{
		this.isUnderwater = false;
	}
	
	void Update () {
		
		// Both flags must differ before anything is applied, so repeated enter events cause no
		// further work.
		if (this.isUnderwater && !this.isUnderwaterEffectActive)
		{
			SetUnderwater();
		}
		
		else if (!this.isUnderwater && this.isUnderwaterEffectActive)
		{
			SetNormal();
		}
	}
	
	void SetUnderwater()
	{
		RenderSettings.fog = true;
		RenderSettings.fogColor = underwaterFogColor;
		RenderSettings.fogDensity = underwaterFogDensity;
		thisRigidbody.useGravity = underwaterUseGravity;
		isUnderwaterEffectActive = true;
	}
	
	void SetNormal()
	{
		RenderSettings.fog = normalFog;
		RenderSettings.fogColor = normalFogColor;
		RenderSettings.fogDensity = normalFogDensity;
		thisRigidbody.useGravity = normalUseGravity;
		isUnderwaterEffectActive = false;
	}
}
