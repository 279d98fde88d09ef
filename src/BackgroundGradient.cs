/*
 * Runs the same gradient cycle on the color of the first TextMeshPro text found on this object or
 * its children.
 */
using System.Security.Cryptography;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BackgroundGradient : MonoBehaviour
{
    public Gradient Background;
    private TextMeshProUGUI txt;
    public float Duration = 10f;

    void Awake()
    {
        txt = GetComponentInChildren<TextMeshProUGUI>();
    }

    void FixedUpdate()
    {
        // With Duration 10, at 15 seconds PingPong(1.5, 1) gives 0.5, which is halfway back down
        // the gradient.
        float t = Mathf.PingPong(Time.time / Duration, 1f);
        txt.color = Background.Evaluate(t);
    }
}
