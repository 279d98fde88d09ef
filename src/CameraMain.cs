/*
 * Turns taps on objects tagged "Button" into player color input. Each tap beeps, lights the
 * matching entry of Lights for one second and appends its id to GlobalState.PlayerSelectedColors.
 * Once the tap count reaches MainGame's NumberOfSegments, input closes and the round is marked
 * ended.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraMain : MonoBehaviour
{
	public List<GameObject> Lights;

	private AudioSource beep;
	private int hits = 0;

	void Start()
	{
		beep = GetComponent<AudioSource>();
	}

	void Update()
	{
		if (!GlobalState.GamePaused && GlobalState.canListen)
		{
			if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
			{
				Ray raycast = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				RaycastHit raycastHit;
				if (Physics.Raycast(raycast, out raycastHit))
				{
					if (raycastHit.transform.tag == "Button")
					{
						beep.Play();
						// The Listen component's ButtonLightId serves both as the index into
						// Lights and as the recorded color.
						int lightId = raycastHit.transform.gameObject.GetComponent<Listen>().ButtonLightId;
						Lights[lightId].SetActive(true);
						GlobalState.PlayerSelectedColors.Add(lightId);
						hits++;
						StartCoroutine(DeactivateLightInSeconds(Lights[lightId], 1f));
					}
				}
			}
			if (hits == FindObjectOfType<MainGame>().NumberOfSegments)
			{
				GlobalState.canListen = false;
				GlobalState.roundEnded = true;
				// Resetting hits lets the next round count from zero.
				hits = 0;
			}
		}
	}

	IEnumerator DeactivateLightInSeconds(GameObject light, float time)
	{
		yield return new WaitForSecondsRealtime(time);
		light.SetActive(false);
	}
}
