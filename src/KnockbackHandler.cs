using UnityEngine;

public class KnockbackHandler : MonoBehaviour
{
    /// <summary>
    /// Pushes this object by kb.
    /// </summary>
    public void addKB(Vector2 kb)
    {
        transform.position += kb;
    }
}
