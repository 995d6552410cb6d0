using UnityEngine;
using System.Collections;

public class ScreenShake : MonoBehaviour {
    // Singleton
    public static ScreenShake Instance;

    // Shake params
    [Tooltip("The default duration of the screenshake.")]
    public float defaultDuration = 0.1f;
    [Tooltip("The default amplitude the camera travels")]
    public float defaultAmplitude = 0.5f;

    // States
    Vector3 startPosition;

    // Effect
    public RGBEffect rgbEffect;

    /// <summary>
    /// Initialize
    /// </summary>
    void Start()
    {
        // Make this a singleton and store current instance
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Debug.LogWarning("Second ScoreManager created, deleting this script!");
            Destroy(this);
        }

        // Shakes always return to this position, so moving the camera later makes each shake snap
        // back here.
        startPosition = transform.position;
    }

    /// <summary>
    /// Shake layer with default parameters.
    /// </summary>
    public void Shake()
    {
        Shake(defaultDuration, defaultAmplitude);
    }

    /// <summary>
    /// Shake layer with default amplitude.
    /// </summary>
    /// <param name="duration">The custom duration in seconds.</param>
    public void ShakeDuration(float duration)
    {
        Shake(duration, defaultAmplitude);
    }

    /// <summary>
    /// Shake layer with default duration.
    /// </summary>
    /// <param name="amplitude">The custom amplitude (distance shaked).</param>
    public void ShakeAmplitude(float amplitude)
    {
        Shake(defaultDuration, amplitude);
    }

    /// <summary>
    /// Shake layer with custom params.
    /// </summary>
    /// <param name="duration">The custom duration in seconds.</param>
    /// <param name="amplitude">The custom amplitude (distance shaked).</param>
    public void Shake(float duration, float amplitude)
    {
        StartCoroutine(ShakeScreen(duration, amplitude));
    }

    /// <summary>
    /// Shake for some layer in a direction.
    /// </summary>
    /// <param name="direction">The direction to shake.</param>
    public void Shake(Vector2 direction)
    {
        Shake(defaultDuration, direction);
    }

    /// <summary>
    /// Shake for some layer in a direction.
    /// </summary>
    /// <param name="duration">The duration.</param>
    /// <param name="direction">The direction to shake.</param>
    public void Shake(float duration, Vector2 direction)
    {
        StartCoroutine(BounceScreen(direction, duration));
    }


    /// <summary>
    /// Shake the screen
    /// </summary>
    IEnumerator ShakeScreen(float duration, float amplitude)
    {
        float startTime = Time.time;
        // Jitters each frame within a circle of radius amplitude; overlapping shakes fight over
        // the position.
        while (Time.time - startTime < duration)
        {
            Vector2 rndm = Random.insideUnitCircle;
            transform.position = startPosition + (Vector3)rndm * amplitude;
            if (rgbEffect)
            {
                // Colour channel offsets move with the jitter in mirrored directions; amplitude
                // 0.5 gives at most 0.01.
                rgbEffect.redShift = rndm * 0.02f * amplitude;
                rgbEffect.greenShift = new Vector2(-rndm.x, rndm.y) * 0.02f * amplitude;
                rgbEffect.blueShift = new Vector2(-rndm.x, -rndm.y) * 0.02f * amplitude;
            }
            yield return new WaitForEndOfFrame();
        }
        transform.position = startPosition;
        if (rgbEffect)
        {
            transform.position = startPosition;
            rgbEffect.redShift = Vector2.zero;
            rgbEffect.greenShift = Vector2.zero;
            rgbEffect.blueShift = Vector2.zero;
        }
    }

    /// <summary>
    /// Shake for some time in some direction.
    /// </summary>
    /// <param name="direction">The direction to bounce.</param>
    /// <param name="duration">Duration.</param>
    /// <returns>IEnumerator</returns>
    IEnumerator BounceScreen(Vector2 direction, float duration)
    {
        // Offsets by the full direction vector; the colour shift uses only its normalised
        // direction at 0.01.
        transform.position += (Vector3)direction;
        if (rgbEffect)
        {
            rgbEffect.redShift = new Vector2(direction.x, direction.y).normalized * 0.01f;
            rgbEffect.greenShift = new Vector2(-direction.x, direction.y).normalized * 0.01f;
            rgbEffect.blueShift = new Vector2(direction.x, -direction.y).normalized * 0.01f;
        }
        yield return new WaitForSeconds(duration);
        transform.position = startPosition;
        if (rgbEffect)
        {
            rgbEffect.redShift = Vector2.zero;
            rgbEffect.greenShift = Vector2.zero;
            rgbEffect.blueShift = Vector2.zero;
        }
    }
}
