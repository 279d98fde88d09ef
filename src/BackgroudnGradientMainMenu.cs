/*
 * Cycles the attached Image's color back and forth along the Background gradient, one sweep every
 * Duration seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroudnGradientMainMenu : MonoBehaviour
{
    public Gradient Background;
    private Image img;
    public float Duration = 10f;

    void Awake()
    {
        img = GetComponent<Image>();
    }

    void FixedUpdate()
    {
        float t = Mathf.PingPong(Time.time / Duration, 1f);
        img.color = Background.Evaluate(t);
    }
}
