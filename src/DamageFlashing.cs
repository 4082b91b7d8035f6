using System.Collections;
using UnityEngine;

public class DamageFlashing : MonoBehaviour
{
    public Color flashColor = new Color(1, 0, 0, 1);
    public float flashTime = .1f;

    private int flashes;
    private Color colorBefore;

    /// <summary>
    /// Tints the sprite for flashTime seconds; a flash during a flash lengthens it.
    /// </summary>
    public void DamageFlash()
    {
        StartCoroutine(Flash(GetComponent<SpriteRenderer>()));
    }

    IEnumerator Flash(SpriteRenderer rend)
    {
        if (flashes++ == 0)
        {
            colorBefore = rend.color;
        }
        rend.color = flashColor;

        yield return new WaitForSeconds(flashTime);

        if (--flashes == 0)
        {
            rend.color = colorBefore;
        }
    }
}
