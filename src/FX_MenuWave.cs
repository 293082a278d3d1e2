using UnityEngine;

// Scene sets: a SpriteRenderer on the same object (the level button's outline).
/// <summary>
/// Pulses a level button's outline: it grows and fades, then comes back.
/// </summary>
public class FX_MenuWave : MonoBehaviour
{
    const float maxTime = 1f;
    float time;
    Vector3 baseScale;

    public void Wave()
    {
        if (time <= 0)
        {
            baseScale = transform.localScale;
        }
        time = maxTime;
    }

    void Update()
    {
        if (time > 0)
        {
            time = Mathf.Max(0, time - Time.deltaTime);
            float p = 1 - time / maxTime;
            // Back to the base look when the pulse ends (p = 1 gives scale 1 and full alpha).
            float grow = time > 0 ? Easing.Quadratic.Out(p) : 0;
            transform.localScale = baseScale * (1 + 0.5f * grow);
            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            Color c = sr.color;
            sr.color = new Color(c.r, c.g, c.b, 1 - grow);
        }
    }
}
