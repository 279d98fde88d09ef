/*
 * Flashes one light of Lights at a time, switching every half second of real time to a randomly
 * chosen light.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class AlternateColors : MonoBehaviour
{
    public Light[] Lights;

    private int id = 0;

    void Start()
    {
        DisableAll();
        // Start lights element 0 first, so the array needs at least one entry.
        Lights[0].gameObject.SetActive(true);
        StartCoroutine("Alternate");
    }

    private void DisableAll()
    {
        foreach (var item in Lights)
        {
            item.gameObject.SetActive(false);
        }
    }

    private IEnumerator Alternate()
    {
        // Realtime waits ignore Time.timeScale, so switching goes on even when the time scale is
        // zero.
        yield return new WaitForSecondsRealtime(.5f);

        DisableAll();
        // Range with int arguments excludes the upper bound, so only indices 0, 1 and 2 are
        // picked.
        id = UnityEngine.Random.Range(0, 3);
        Lights[id].gameObject.SetActive(true);
        yield return new WaitForSecondsRealtime(.5f);
        StartCoroutine("Alternate");
    }

}
