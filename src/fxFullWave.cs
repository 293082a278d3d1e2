using UnityEngine;

// Scene sets: the template (ifcIngame.fxFullWave) with a SpriteRenderer, placed at the screen's centre.
/// <summary>
/// A wave that grows over the screen while it fades, then destroys itself.
/// </summary>
public class fxFullWave : MonoBehaviour
{
    const float maxScale = 30f;
    Color color;
    float delay;
    float time, maxTime;

    public void Setup(Color _color, float _delay, float _maxTime)
    {
        color = _color;
        delay = _delay;
        time = maxTime = _maxTime;
        gameObject.SetActive(true);
        Apply(0);
    }

    void Update()
    {
        if (delay > 0)
        {
            delay -= Time.deltaTime;
            return;
        }
        time -= Time.deltaTime;
        Apply(Mathf.Clamp01(1 - time / maxTime));
        if (time <= 0)
        {
            Destroy(gameObject);
        }
    }

    void Apply(float _prog)
    {
        transform.localScale = Vector3.one * maxScale * Easing.Quartic.Out(_prog);
        GetComponent<SpriteRenderer>().color = new Color(color.r, color.g, color.b, color.a * (1 - _prog));
    }
}
