using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public float health;

    /// <summary>
    /// x and y are the knockback direction of the player's attack; z is its damage.
    /// </summary>
    public Vector3 attackValues;

    public bool facingRight;
}
