using UnityEngine;

public class Blink : MonoBehaviour
{
    public float min;
    public float max;
    public float freq;

    public bool blinking;

    private SpriteRenderer sprite;

    // Start is called before the first frame update
    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // When not blinking, alpha stays at max.
        float alpha = max;
        if (blinking)
        {
            // A sine with a period of freq seconds is mapped to 0..1, then to min..max. With freq
            // 2, one full pulse takes 2 s.
            alpha = Mathf.Lerp(min, max, (Mathf.Sin(Time.time % freq * (2 * Mathf.PI) / freq) + 1) / 2);
        }
        sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
    }
}
