/*
 * Hides either the aboveground or the underground group of tagged renderers when
 * "onEnterUnderground" or "onExitUnderground" is raised through EventManager; all of it is skipped
 * unless selectiveRenderingOn is set. Start collects the renderers of both tags and records each
 * one's enabled state by instance ID. Entering restores the underground group to those states and
 * turns off the aboveground group, and exiting does the reverse. The listeners are built in Awake
 * so that OnEnable, which Unity runs before Start, has them to register.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class SceneSelectiveRendering : MonoBehaviour
{
	[SerializeField]
	private bool selectiveRenderingOn = false;

	private UnityAction enterUndergroundListener;
	private UnityAction exitUndergroundListener;

	[SerializeField]
	private string undergroundTag = "UnderGround";
	[SerializeField]
	private string abovegroundTag = "AboveGround";

	/// <summary>
	/// Keyed by GameObject instance ID, so a renderer that started disabled is restored to disabled
	/// rather than forced on.
	/// </summary>
	private Dictionary<int,bool> initialRenderStates = new Dictionary<int,bool>();

	private Renderer[] undergroundRenderers;
	private Renderer[] abovegroundRenderers;

	// Use this for initialization
	void Start ()
	{
		// Make inventory to switc on/off Renderers when player enters/exits
		// Underground Zones
		if (this.selectiveRenderingOn)
		{
			GameObject[] undergroundObjects = GameObject.FindGameObjectsWithTag(undergroundTag);
			// Sized for every tagged object, then trimmed by Array.Resize to the count that had a
			// Renderer; e.g. 10 tagged objects with 7 renderers leave an array of 7.
			this.undergroundRenderers = new Renderer[undergroundObjects.Length];
			int i = 0;
			foreach (GameObject ug in undergroundObjects)
			{
				int ugID = ug.GetInstanceID();
				Renderer ugRenderer = ug.GetComponent<Renderer>();
				if (ugRenderer != null)
				{
					this.undergroundRenderers[i] = ugRenderer;
					this.initialRenderStates.Add(ugID, ugRenderer.enabled);
					i++;
				}
			}
			System.Array.Resize(ref this.undergroundRenderers, i);
			GameObject[] abovegroundObjects = GameObject.FindGameObjectsWithTag(abovegroundTag);
			this.abovegroundRenderers = new Renderer[abovegroundObjects.Length];
			int j = 0;
			foreach (GameObject ag in abovegroundObjects)
			{
				int agID = ag.GetInstanceID();
				Renderer agRenderer = ag.GetComponent<Renderer>();
				if (agRenderer != null)
				{
					this.abovegroundRenderers[j] = agRenderer;
					this.initialRenderStates.Add(agID, agRenderer.enabled);
					j++;
				}
			}
			System.Array.Resize(ref this.abovegroundRenderers, j);
		}
	}

	void Awake()
	{
		if (this.selectiveRenderingOn)
		{
			this.enterUndergroundListener = new UnityAction(onEnterUnderground);
			this.exitUndergroundListener  = new UnityAction(onExitUnderground);
		}
	}

	void OnEnable()
	{
		if (this.selectiveRenderingOn)
		{
			EventManager.StartListening("onEnterUnderground", enterUndergroundListener);
			EventManager.StartListening("onExitUnderground",  exitUndergroundListener);
		}
	}

	void OnDisable()
	{
		if (this.selectiveRenderingOn)
		{
			// StopListening is given the same delegate instances that were passed to
			// StartListening, which is why they are kept in fields.
			EventManager.StopListening("onEnterUnderground", enterUndergroundListener);
			EventManager.StopListening("onExitUnderground",  exitUndergroundListener);
		}
	}
	//--------------
	// Event Trigger
	//--------------
	void onEnterUnderground()
	{
		foreach (Renderer r in this.undergroundRenderers)
		{
			int rID = r.gameObject.GetInstanceID();
			r.enabled = this.initialRenderStates[rID];
		}
		foreach (Renderer r in this.abovegroundRenderers)
		{
			r.enabled = false;
		}
	}
	void onExitUnderground()
	{
		foreach (Renderer r in this.abovegroundRenderers)
		{
			int rID = r.gameObject.GetInstanceID();
			r.enabled = this.initialRenderStates[rID];
		}
		foreach (Renderer r in this.undergroundRenderers)
		{
			r.enabled = false;
		}
	}
}
