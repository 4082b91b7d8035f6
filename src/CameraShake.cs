using System.Collections;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    private Transform cam;
    private Vector3 offset;

    /// <summary>
    /// Moves the main camera back and forth along direction, by up to magnitude and less each
    /// frame, for duration seconds; then it stands where it was.
    /// </summary>
    public void StartCamShake(float duration, float magnitude, Vector2 direction)
    {
        StartCoroutine(Shake(duration, magnitude, direction.normalized));
    }

    IEnumerator Shake(float duration, float magnitude, Vector2 direction)
    {
        cam = Camera.main.transform;
        for (float t = 0; t < duration; t += Time.deltaTime)
        {
            magnitude = -magnitude;
            MoveTo(direction * (magnitude * (1 - t / duration)));
            yield return null;
        }
        MoveTo(new Vector3());
    }

    // Only the offset is undone, so that shakes of several skeletons add up.
    private void MoveTo(Vector3 newOffset)
    {
        cam.position = cam.position - offset + newOffset;
        offset = newOffset;
    }

    void OnDestroy()
    {
        if (cam != null)
        {
            MoveTo(new Vector3());
        }
    }
}
